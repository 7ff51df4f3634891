using UnityEngine;

public class MouseTracker : MonoBehaviour {
	Player player;

	void Start () {
		player = FindObjectOfType<Player>();
	}
	void OnMouseDrag () {
		// Dragging only redirects a player who is already moving. Input.mousePosition is in screen
		// pixels.
		if (player.GetMoveState == MoveState.MovingLeft || player.GetMoveState == MoveState.MovingRight) {
			if (Input.mousePosition.x < 1.86f)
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
