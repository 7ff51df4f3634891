using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Extends the functionality of the touchpad so that the touchpad stick continues to swipe even if the 
/// finger has been removed.
/// </summary>
public class CNThrowableTouchpad : CNTouchpad {

	#region Serialized Properties
	/// <summary>
	/// Values of 1 or more never shrink the axis, so the glide would never stop.
	/// </summary>
	[SerializeField, HideInInspector]
	private float _speedDecay = 0.9f;
	#endregion
	
	#region Properties
	
	/// <summary>
	/// The rate at which the stick slows to a stop when coming out of swipe.
	/// </summary>
	public float SpeedDecay {
		get { return _speedDecay; }
		set { _speedDecay = value; }
	}
	#endregion
	
	#region Implemented or Overridden Methods and Properties

	/// <summary>
	/// See "CNAbstractTouchpad.ResetControlState".
	/// </summary>
	protected override void ResetControlState ()
	{
		// No longer force the touchpad back to the center.
		IsCurrentlyTweaking = false;
		
		// Rather than ResetState, simply call OnFingerLifted.
		OnFingerLifted();
	}

	/// <summary>
	/// Emits constant notification events for as long as the stick are swiping.
	/// </summary>
	protected override void Update()
	{
		// base.Update may set CurrentAxisValues from a live touch. The decay below applies to
		// whatever value it left.
		base.Update();
		
		// If the value of the axis is less than a small number, stop emitting.
		if (CurrentAxisValues.sqrMagnitude <= 0.001f)
		{
			// Decay happens per frame. At 0.9, a unit swipe (sqrMagnitude 1) falls under 0.001
			// after 33 frames (0.81^33 ≈ 0.00095). Snapping to zero then stops the events.
			CurrentAxisValues = Vector2.zero;
		} 
		else 
		{
			// Otherwise emit notifications on update.
			CurrentAxisValues *= SpeedDecay;
			OnControllerMoved(CurrentAxisValues);
		}
	}
	#endregion
}
