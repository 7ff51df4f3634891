/*
 * Plays a cooldown overlay on a button. ClipDown disables the button and runs a coroutine that
 * grows the sprite's bottom clip from 0 past 1. When the loop ends, the button is re-enabled and
 * the optional callback runs unless StopClip cut it short.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening.Core;
using DG.Tweening;

public class ClipMark : MonoBehaviour {

	public tk2dUIItem button;

	private Vector2 clipVector = Vector2.zero;
	private tk2dClippedSprite sprite;
	private float delay;
	private System.Action completeCallback;
	private bool forceStop;
	private MeshRenderer mesh;

	void Start() {
		button.enabled = true;
		sprite = GetComponent<tk2dClippedSprite>();
		mesh = GetComponent<MeshRenderer>();
		SetVisible(false);
	}

	public void ClipDown(float time) {
		button.enabled = false;
		clipVector.y = 0;
		delay = time / 60f; // 60f = 1 giay
		forceStop = false;
		StartCoroutine(SpriteClip());
	}

	public void ClipDown(float time, System.Action callback) {
		completeCallback = callback;
		ClipDown(time);
	}

	public void StopClip() {
		// The next ClipDown clears forceStop and starts a fresh cooldown.
		forceStop = true;
	}

	IEnumerator SpriteClip() {
		while (clipVector.y <= 1 && !forceStop) {
			// Adds only the frame's deltaTime while waiting delay seconds, so the fill time
			// depends on both values.
			clipVector.y += Time.deltaTime * 1;
			sprite.clipBottomLeft = clipVector;
			yield return new WaitForSeconds(delay);
		}
		if (completeCallback != null && !forceStop) {
			completeCallback();
		}
		button.enabled = true;
		// Cleared so a later ClipDown(time) does not reuse an old callback.
		completeCallback = null;
		StopCoroutine(SpriteClip());
	}

	public void SetVisible(bool visible) {
		mesh.enabled = visible;
	}
}
