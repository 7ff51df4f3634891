/*
 * Shows one of two blood-hit sprites (Random.Range(0, 2) yields 0 or 1), then despawns after 0.1s.
 */
using UnityEngine;

public class Explosion : PoolObject {
	
	public tk2dSprite sprite;

	public void Explode(bool bulletFromLeft) {
		
		if (Random.Range(0, 2) == 0) {
			sprite.SetSprite("blood_hit01");
		} else {
			sprite.SetSprite("blood_hit02");
		}
		Invoke("OnAutoDespawn", 0.1f);
	}

	public void OnAutoDespawn() {
		if (myTransform.gameObject.activeSelf) {
			PoolUtil.Despawn("GamePool", myTransform);
		}
	}
}
