/*
 * Drives one fired round: StartMove gives it a mirrored sprite and a velocity, while
 * SimulateBullet keeps it hidden and only waits out a hit window. Both store a DOTween sequence
 * that despawns the round back to "GamePool" when it ends, and ResetAll kills that sequence on
 * reuse. Power starts at the weapon's power, and DecreasePower wears it down until the round
 * despawns.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class Bullet : PoolObject {

	public float speed;

	/// <summary>
	/// Set by StartMove or SimulateBullet; DecreasePower reads it, so one of them must run first.
	/// </summary>
	private Weapon weapon;
	private bool moveToLeft;

	public float lenght;
	public float penetration;

	private float currentPower;

	private Rigidbody2D rigidBody;
	private MeshRenderer mesh;
	private tk2dSprite sprite;
	private BoxCollider2D box;
	private Sequence sequence;

	void Awake() {
		mesh = GetComponent<MeshRenderer>();
		rigidBody = GetComponent<Rigidbody2D>();
		sprite = GetComponent<tk2dSprite>();
		box = GetComponent<BoxCollider2D>();
		myTransform = transform;
	}

	public Weapon Weapon {
		get {
			return weapon;
		}
	}

	public override void ResetAll() {
		// A pooled round stops the despawn timer of its earlier use.
		if (sequence != null) {
			sequence.Kill();
		}
		moveToLeft = false;
		mesh.enabled = true;
		box.offset = Vector2.zero;
		// Restores the default collider size, undoing the wider box SimulateBullet gives the
		// FL-X1.
		box.size = new Vector2(2.49f, 0.59f);
	}

	public bool IsShootToLeft {
		get {
			return moveToLeft;
		}
	}

	public void SimulateBullet(bool faceLeft, Weapon weaponInfo) {
		mesh.enabled = false;
		moveToLeft = faceLeft;
		weapon = weaponInfo;
		// Default window is 0.2s; FL-X1 waits 0.5s with a wider box shifted 0.24 to the side
		// opposite the facing, and GF-X0 waits 0.09s.
		currentPower = weaponInfo.power;
		float delay = 0.2f;
		if (weaponInfo.name == Const.GUN_FLX1) {
			// Thêm độ tạo thẩm mỹ cho game vì đạn với tốc độ lớn đôi khi làm chảy máu mắt
			delay = 0.5f;
			if (!faceLeft) {
				box.offset = new Vector2(-0.24f, 0f);	
			} else {
				box.offset = new Vector2(0.24f, 0f);	
			}
			box.size = new Vector2(2.52f, 0.59f);
		} 
		if (weaponInfo.name == Const.GUN_GFX0) {
			// Thêm độ tạo thẩm mỹ cho game vì đạn với tốc độ lớn đôi khi làm chảy máu mắt
			delay = 0.09f;
		} 
		sequence = DOTween.Sequence().AppendInterval(delay).AppendCallback(delegate {
			// Skips Explode if the round was already despawned earlier, for example by
			// DecreasePower.
			if (gameObject.activeSelf) {
				Explode();
			}
		});
	}

	public Bullet StartMove(bool moveToLeft = false, Weapon weaponInfo = null) {
		if (weaponInfo == null) {
			// Null weapon leaves the round unmoved and schedules no despawn.
			return this;
		}
		float scaleValue = ResizeBullet(weaponInfo.bulletType);
		this.weapon = weaponInfo;
		this.currentPower = weaponInfo.power;
		this.moveToLeft = moveToLeft;
		if (moveToLeft) {
			// X carries the ±2 mirror for direction, and Y and Z use the size factor.
			sprite.scale = new Vector3(-2, scaleValue, scaleValue);
			rigidBody.velocity = Vector2.right * -speed;
		} else {
			sprite.scale = new Vector3(2, scaleValue, scaleValue);
			rigidBody.velocity = Vector2.right * speed;
		}
		mesh.enabled = false;
		// Hidden for 0.05s, then shown, then despawned 0.2s later, about 0.25s in all.
		sequence = DOTween.Sequence().AppendInterval(0.05f).AppendCallback(delegate {
			mesh.enabled = true;
		}).AppendInterval(0.2f).AppendCallback(delegate { 
			if (gameObject.activeSelf) {
				Explode();
			}
		});
		return this;
	}

	public void Explode() {
		PoolUtil.Despawn("GamePool", myTransform);
	}

	public float Power {
		get {
			return currentPower;
		}
	}

	public void DecreasePower() {
		// Each hit removes the share that does not penetrate: power 100 with penetration 60 loses
		// 40 per hit, so 100→60→20→-20, and it despawns on the third hit.
		currentPower -= (100f - weapon.penetration) * weapon.power / 100f;
		if (currentPower <= 0) {
			Explode();
		}
	}

	/// <summary>
	/// X1 to X9 give 0.1, while X10 and any other value give 1.
	/// </summary>
	public float ResizeBullet(BulletSize bulletType) {
		switch(bulletType) {
			case BulletSize.X1: return 0.1f;
			case BulletSize.X2: return 0.1f;
			case BulletSize.X3: return 0.1f;
			case BulletSize.X4: return 0.1f;
			case BulletSize.X5: return 0.1f;
			case BulletSize.X6: return 0.1f;
			case BulletSize.X7: return 0.1f;
			case BulletSize.X8: return 0.1f;
			case BulletSize.X9: return 0.1f;
			case BulletSize.X10: return 1f;
			default: return 1f;
		}
	}
}
