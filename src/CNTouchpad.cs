using System;
using UnityEngine;

/// <summary>
/// Communicates finger movement along a two-dimensional plane. This controller allows for unlimited touch but can 
/// only process touch events within its dimensions.
/// </summary>
public class CNTouchpad : CNAbstractController {
	#region Serialized Properties
	
	[HideInInspector]
	[SerializeField]
	private bool _isAlwaysNormalized = true;
	#endregion

	#region Properties
	
	/// <summary>
	/// Controls whether or not the touchpad will report a normalized or non-normalized vector.
	/// </summary>
	public bool IsAlwaysNormalized {
		get { return _isAlwaysNormalized; }
		set { _isAlwaysNormalized = value; }
	}
	
	public Vector3 PreviousPosition {
		get;
		set;
	}
	#endregion
	
	#region Methods

	/// <summary>
	/// See "CNAbstractController.TweakControl".
	/// </summary>
	protected virtual void Update () {
		// When TweakIfNeeded returns false, a captured touch only refreshes PreviousPosition. The
		// next TweakControl then measures from there, so first contact produces no jump.
		if (!TweakIfNeeded()) {
			Touch theTouch;
			if (!IsTouchCaptured(out theTouch)) {
				return;		
			}
			
			PreviousPosition = ParentCamera.ScreenToWorldPoint(theTouch.position);
		}
	}

	/// <summary>
	/// See "CNAbstractController.TweakControl".
	/// </summary>
	protected override void TweakControl (Vector2 touchPosition)
	{
		// Convert the touch position into a new CurrentPosition_World Vector.
		var currentTouchPosition = ParentCamera.ScreenToWorldPoint(touchPosition);
		
		// Find the difference between the new value and the previous value of CurrentPosition_World.
		var deltaDifference = (currentTouchPosition - PreviousPosition);
		// Only the direction is kept. A move of 0.02 and a move of 2 both report length 1. Unity's
		// Normalize turns a near-zero delta into zero.
		if (IsAlwaysNormalized) {
			deltaDifference.Normalize();
		}

		CurrentAxisValues = deltaDifference;
		OnControllerMoved(deltaDifference);	
		
		// Set the local PreviousPosition variable to point to the current instance of CurrentPosition_World.
		PreviousPosition = currentTouchPosition;
	}
	#endregion
}
