using UnityEngine;

public class MouseTracker : MonoBehaviour {
	Player player;

	void Start () {
		player = FindObjectOfType<Player>();
	}
	void OnMouseDrag () {
		// Dragging only redirects a player who is already moving. Input.mousePosition is in screen
		// pixels, so it is taken to world units from the camera's centre before the test.
		if (player.GetMoveState == MoveState.MovingLeft || player.GetMoveState == MoveState.MovingRight) {
			if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - Camera.main.transform.position.x < 1.86f)
				player.MoveLeft();
			else 
				player.MoveRight();
		}
	}

	void OnClick () {

	}

	void Update () {
		if (Input.touchCount > 0) {
			var touch = Input.GetTouch(0);
			var touchPos = touch.position;
		}
	}
}
