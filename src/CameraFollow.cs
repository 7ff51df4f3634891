using UnityEngine;

/// <summary>
/// Side-scrolling camera: follows the player's x only, and raises move events once the camera
/// itself starts moving.
/// </summary>
public class CameraFollow : MonoBehaviour {
    
	// The distance in the x-axis the player can move before the camera follows.
	public float xMargin = 1f;
	// The distance in the y-axis the player can move before the camera follows.
 	public float yMargin = 1f;		
	// How smoothly the camera catches up with it's target movement in the x axis.
    public float xSmooth = 8f;		
	// How smoothly the camera catches up with it's target movement in the y axis.
   	public float ySmooth = 8f;
	// The maximum x and y coordinates the camera can have.
	public Vector2 maxXAndY;
	// The minimum x and y coordinates the camera can have.
 	public Vector2 minXAndY;
 	public StartMoveDelegate EventStopX;
 	public StartMoveDelegate EventStopY;

	private Player	playerState;
	private Transform playerTransform;
	private Transform camTransform;
	private Vector3 updatedPos = Vector3.zero;
	private bool isMoveXEventFire = false;
	private float targetX;
	private float targetY;
	private float lastTargetX;
 	public StartMoveDelegate EventMoveLeft;
 	public StartMoveDelegate EventMoveRight;
 	public StartMoveDelegate EventStop;
	private bool forceStop;

	// lerp x
	private float distance;
	private float xDetalSmooth;
	private bool fireLeftMoveEvent;
	private bool fireRightMoveEvent;

	void Awake () {
		playerTransform = GameObject.FindGameObjectWithTag(Const.TAG_PLAYER).transform;
		playerState = playerTransform.GetComponent<Player>();
		camTransform = transform;
		// Z is kept from the scene and y is never updated, so only x tracks the player.
		updatedPos.z = camTransform.position.z;
		lastTargetX = camTransform.position.x;
	}
	
	void OnEnable() {
		playerState.EventStop += new Player.MovementDelegate(OnStopEvent);
		playerState.EventMove += new Player.MovementDelegate(OnMoveEvent);
	}

	void OnDisable() {
		playerState.EventStop -= new Player.MovementDelegate(OnStopEvent);
		playerState.EventMove -= new Player.MovementDelegate(OnMoveEvent);
	}

	private bool CheckXMargin() {
		return Mathf.Abs(camTransform.position.x - playerTransform.position.x) > xMargin;
	}

	private bool CheckYMargin() {
		return Mathf.Abs(camTransform.position.y - playerTransform.position.y) > yMargin;
	}
 
	void Update () {
		if (forceStop) {
			return;
		}
		targetX = camTransform.position.x;
		xDetalSmooth = xSmooth * Time.deltaTime;
		// An unchanged camera x since the last recorded move counts as stopped, so pending move
		// events are cleared.
		if (targetX == lastTargetX) {
			fireLeftMoveEvent = false;
			fireRightMoveEvent = false;
			if (EventStopX != null) {
				EventStopX(0);
			}
		} else {
			// Movement must exceed one frame's smoothing step before lastTargetX updates, which
			// filters out small jitter.
			// isMoveXEventFire lets each move event fire only once until OnStopEvent clears it.
			if (!isMoveXEventFire && EventMoveRight != null) {
				// Moving left
				if (playerState.FaceLeft) {
					if (targetX + xDetalSmooth <= lastTargetX) {
						lastTargetX = targetX;
						fireLeftMoveEvent = true;
					}
				} else if (targetX - xDetalSmooth >= lastTargetX) { // Moving right
					lastTargetX = targetX;
					fireRightMoveEvent = true;
				}
			}
		}
		distance =  camTransform.position.x - playerTransform.position.x;
		distance = distance > 0 ? distance : -distance;
		if (distance > xMargin) {
			// The lerp factor is xSmooth*deltaTime, e.g. 8 * 0.016 = 0.128 of the gap per frame at
			// 60 fps.
			targetX = Mathf.Lerp(camTransform.position.x, playerTransform.position.x, xDetalSmooth);
		}
		targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
		if (EventStopX != null) {
			// Reaching the clamp edge in the facing direction reports a stop so listeners halt.
			if (!playerState.FaceLeft && targetX == maxXAndY.x) {
			 	EventStopX(0);
			} else if (playerState.FaceLeft && targetX == minXAndY.x) {
			 	EventStopX(0);
			}
		}
		updatedPos.x = targetX;
		transform.position = updatedPos;
		if (fireLeftMoveEvent && !isMoveXEventFire) {
			isMoveXEventFire = true;
			// EventMoveLeft is called without a null check, so it must be assigned whenever
			// EventMoveRight is.
			EventMoveLeft(playerState.speed);
			fireLeftMoveEvent = false;
		}
		if (fireRightMoveEvent && !isMoveXEventFire) {
			isMoveXEventFire = true;
			EventMoveRight(playerState.speed);
			fireRightMoveEvent = false;
		}
	}

	public void OnStopEvent() {
		forceStop = true;
		isMoveXEventFire = false;
		if (EventStopX != null) {
		 	EventStopX(0);
		}
		// Resets the reference point so the next movement is measured from where the camera
		// stopped.
		lastTargetX = camTransform.position.x;
	}

	public void OnMoveEvent() {
		forceStop = false;
	}
}
