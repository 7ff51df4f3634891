// Stand-in for the touch-controls base class (CNAbstractController): captures a touch that
// begins inside its zone (TouchZoneSize world units around the object), tweaks while it moves,
// resets and raises FingerLiftedEvent when it is lifted. Not the library's code.
using System;
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
	public Vector2 TouchZoneSize = new Vector2(4, 4);

	public event Action<Vector3, CNAbstractController> ControllerMovedEvent;
	public event Action<CNAbstractController> FingerLiftedEvent;

	public Vector2 CurrentAxisValues { get; set; }
	protected bool IsCurrentlyTweaking { get; set; }
	protected int CurrentFingerId { get; set; }
	/// <summary>The camera that the control sits under; the main camera where there is none.</summary>
	protected Camera ParentCamera
	{
		get
		{
			var t = transform;
			while (t != null && t.GetComponent<Camera>() == null) t = t.parent;
			return t != null ? t.GetComponent<Camera>() : Camera.main;
		}
	}

	protected abstract void TweakControl(Vector2 touchPosition);

	protected virtual bool TweakIfNeeded()
	{
		Touch touch;
		if (IsCurrentlyTweaking && IsTouchCaptured(out touch) && touch.phase == TouchPhase.Moved)
		{
			TweakControl(touch.position);
			return true;
		}
		return false;
	}

	/// <summary>While tweaking: the captured finger, reset when it ends or is gone. Else: a touch that begins in the zone.</summary>
	protected virtual bool IsTouchCaptured(out Touch capturedTouch)
	{
		capturedTouch = default(Touch);
		foreach (var touch in Input.touches)
		{
			if (IsCurrentlyTweaking)
			{
				if (touch.fingerId != CurrentFingerId) continue;
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) break;
				capturedTouch = touch;
				return true;
			}
			if (touch.phase == TouchPhase.Began && InZone(touch.position))
			{
				CurrentFingerId = touch.fingerId;
				IsCurrentlyTweaking = true;
				capturedTouch = touch;
				return true;
			}
		}
		if (IsCurrentlyTweaking) ResetControlState();
		return false;
	}

	bool InZone(Vector2 screenPosition)
	{
		Vector3 p = ParentCamera.ScreenToWorldPoint(screenPosition);
		Vector3 c = transform.position;
		return Mathf.Abs(p.x - c.x) <= TouchZoneSize.x / 2 && Mathf.Abs(p.y - c.y) <= TouchZoneSize.y / 2;
	}

	protected virtual void ResetControlState()
	{
		CurrentAxisValues = Vector2.zero;
		IsCurrentlyTweaking = false;
		OnFingerLifted();
	}

	protected virtual void OnControllerMoved(Vector2 input)
	{
		if (ControllerMovedEvent != null) ControllerMovedEvent(input, this);
	}

	protected virtual void OnFingerLifted()
	{
		if (FingerLiftedEvent != null) FingerLiftedEvent(this);
	}
}
