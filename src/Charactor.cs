/*
 * Base for game characters that keeps configured hp, power and speed alongside protected current
 * values. Awake caches the transform and SkeletonAnimation, and every enable calls the virtual
 * ResetAll, so subclasses reinitialise current stats when reused.
 */
using UnityEngine;
using Spine;

public class Charactor : MonoBehaviour {
	public float hp;
	protected float currentHp;
	public float power;
	protected float currentPower;
	public float speed;
	protected float currentSpeed;

	protected SkeletonAnimation skeletonAnimation;
	protected Transform myTransform;

	/// <summary>
	/// Empty Spine event handler.
	/// </summary>
	public void Event (Spine.AnimationState state, int trackIndex, Spine.Event e) {
	}

	protected bool faceLeft;
	protected bool isAlive = true;
	protected MoveState moveState = MoveState.Stop;

	/// <summary>
	/// Protected, so subclasses defining Awake must call this to get the cached references.
	/// </summary>
	protected void Awake() {
		myTransform = transform;
		skeletonAnimation = GetComponent<SkeletonAnimation>();
	}

	void OnEnable() {	
		ResetAll();
	}

	public bool FaceLeft {
		get {
			return faceLeft;
		}
	}

	public virtual void ResetAll() {
	}

	public float CurrentHp {
		get {
			return currentHp;
		}
	}

	public float CurrentPower {
		get {
			return currentPower;
		}
	}

	public float CurrentSpeed {
		get {
			return currentSpeed;
		}
	}

	public MoveState GetMoveState {
		get {
			return moveState;
		}
	}
}
