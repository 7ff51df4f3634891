/*
 * Ejects a spent casing scaled by bullet size. It is pushed up with force 70 and sideways with a
 * random force of 40 to 69 toward the chosen side, then returned to "GamePool" after two seconds.
 */
using UnityEngine;

public class BulletShell : PoolObject {
	
	private Vector2 forcePos = Vector2.zero;
	private Vector2 force;

	public BulletShell Fall(bool toRightSide, BulletSize bulletType) {
		float scale = ResizeBulletShell(bulletType);
		myTransform.localScale = new Vector3(scale, scale, scale);
		force.x = toRightSide ? Random.Range(40, 70) : -Random.Range(40, 70);
		force.y = 70;
		// The position is in world space, so the force is applied at the world origin, not at the
		// shell.
		GetComponent<Rigidbody2D>().AddForceAtPosition(force, forcePos);
		Invoke("OnAutoRelease", 2);
		return this;
	}

	private void OnAutoRelease() {
		// Skips despawn if the shell was already released.
		if (gameObject.activeSelf) {
			PoolUtil.Despawn("GamePool", myTransform);
		}
	}
	
	public float ResizeBulletShell(BulletSize bulletType) {
		switch(bulletType) {
			case BulletSize.X1: return 1f;
			case BulletSize.X2: return 1f;
			case BulletSize.X3: return 1f;
			case BulletSize.X4: return 1f;
			case BulletSize.X5: return 1f;
			case BulletSize.X6: return 1f;
			case BulletSize.X7: return 1f;
			case BulletSize.X8: return 1f;
			case BulletSize.X9: return 1f;
			// Only X10 doubles the casing size.
			case BulletSize.X10: return 2f;
			default: return 1f;
		}
	}
}
