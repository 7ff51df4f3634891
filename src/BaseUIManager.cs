using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Base user interface manager.
/// </summary>
public abstract class BaseUIManager : MonoBehaviour
{
	public UITweener[] tweens;
	public bool detroyOnHide = true;
	public GameObject transparent;

	protected bool isShowed = false;
	protected bool isTweening = false;
	Action<ButtonName> onButtonClickCallback;
	Action tweenFinishCallback;
	LayerMask tk2dInitLayerMask;

	/// <summary>
	/// Sorts tweens by end time (delay + duration) so the last one ends last. Its finish event then
	/// marks the end of the whole animation. An empty array throws here.
	/// </summary>
	private void Awake()
	{
		//sort the tween
		for (int i = 0; i < tweens.Length; i++) {
			for(int j = i; j < tweens.Length; j++){
				// Swaps whenever tween i ends later than tween j, which leaves the array in
				// ascending order of end time.
				if(tweens[i].delay + tweens[i].duration > tweens[j].delay + tweens[j].duration){
					UITweener tempTween = tweens[j];
					tweens[j] = tweens[i];
					tweens[i] = tempTween;
				}
			}
		}
		Utils.RegisterTweenFinishListener (tweens [tweens.Length - 1], OnAnimateTweenFinish);
	}

	/// <summary>
	/// Raises the animate tween finish event.
	/// </summary>
	void OnAnimateTweenFinish()
	{
		isTweening = false;
		// A hide asked for during the show, or a show during the hide, plays next: only a tween that
		// ends where isShowed points finishes the popup.
		if (isShowed != (tweens[tweens.Length - 1].tweenFactor == 1f)) {
			return;
		}
		if (tweenFinishCallback != null) {
			tweenFinishCallback();
		}
		if (isShowed) {
			//active
			if (transparent != null) {
				transparent.SetActive(true);
			}
			DisableTk2dTouchEvent();
		}else{
			if (transparent != null) {
				transparent.SetActive(false);
			}
			//destroy
			if (detroyOnHide) {
				DestroyPopup();
			}else{
				gameObject.SetActive(false);
			}
			EnableTk2dTouchEvent();
		}
	}
	/// <summary>
	/// this function is called from outside to pass the callback object function 
	/// </summary>
	/// <param name="onButtonClick">On button click.</param>
	public void RegisterTweenForButtonFinish(Action<ButtonName> onButtonClick){
		onButtonClickCallback = onButtonClick;
	}

	/// <summary>
	/// this function called in tween finish event from unity editor (inherit class of base ui manager)
	/// </summary>
	/// <param name="buttonName">Button name.</param>
	protected void DispatchTweenForButtonFinishEvent(ButtonName buttonName){
		if (onButtonClickCallback != null) {
			onButtonClickCallback(buttonName);
		}
	}
	/// <summary>
	/// Show the specified callbackWhenFinish.
	/// </summary>
	/// <param name="callbackWhenFinish">Callback when finish.</param>
	public virtual void Show( Action callbackWhenFinish = null )
	{
		if (!isShowed) {
			tk2dUICamera tkUICamera = FindObjectOfType<tk2dUICamera>();
			if(tkUICamera != null){
				// The current tk2d mask is stored so EnableTk2dTouchEvent can restore it after the
				// popup hides.
				tk2dInitLayerMask = tkUICamera.FilteredMask;
			}

			// Set before the coroutine starts, so a repeated Show call returns early instead of
			// restarting the tween.
			isShowed = true;
			ActivePopup();
			tweenFinishCallback = callbackWhenFinish;
			StartCoroutine( ShowWithTween() );
		}
	}


	/// <summary>
	/// Hide the specified callbackWhenFinish.
	/// </summary>
	/// <param name="callbackWhenFinish">Callback when finish.</param>
	public virtual void Hide( Action callbackWhenFinish = null )
	{
		if (isShowed) {
			isShowed = false;
			tweenFinishCallback = callbackWhenFinish;
			StartCoroutine( HideWithTween() );
		}
	}


	/// <summary>
	/// Shows the with tween.
	/// </summary>
	/// <returns>The with tween.</returns>
	protected IEnumerator ShowWithTween()
	{
		// A hide still playing finishes first; OnAnimateTweenFinish clears isTweening, which lets
		// this loop continue.
		while (isTweening) {
			yield return new WaitForEndOfFrame();
		}
		isTweening = true;
		for (int i = 0; i < tweens.Length; i++) {
			tweens[i].PlayForward();		
		}
	}

	/// <summary>
	/// Hides the with tween.
	/// </summary>
	/// <returns>The with tween.</returns>
	protected IEnumerator HideWithTween()
	{
		while (isTweening) {
			yield return new WaitForEndOfFrame();
		}
		isTweening = true;
		for (int i = 0; i < tweens.Length; i++) {
			tweens[i].PlayReverse();				
		}
	}

	/// <summary>
	/// Disables the tk2d camera touch event.
	/// </summary>
	void DisableTk2dTouchEvent()
	{
		tk2dUICamera tkUICamera = FindObjectOfType<tk2dUICamera>();
		if(tkUICamera != null){
			// While the popup is shown, tk2d raycasts hit only the NGUI layer, so touches do not
			// reach tk2d objects behind it.
			tkUICamera.AssignRaycastLayerMask(1 << LayerMask.NameToLayer("NGUI"));
		}
	}

	/// <summary>
	/// Enables the tk2d camera touch event.
	/// </summary>
	void EnableTk2dTouchEvent()
	{
		tk2dUICamera tkUICamera = FindObjectOfType<tk2dUICamera>();
		if(tkUICamera != null){
			tkUICamera.AssignRaycastLayerMask(tk2dInitLayerMask);
		}
	}

	#region Getters
	public bool IsShowed{
		get{
			return isShowed;
		}
	}

	public float TotalTweenTime{
		get{
			// Relies on the sort in Awake: the last tween ends latest.
			return tweens[tweens.Length-1].duration + tweens[tweens.Length-1].delay;
		}
	}
	#endregion

	#region Misc Function
	/// <summary>
	/// Destroies the popup.
	/// </summary>
	public void DestroyPopup(){
		if (gameObject.activeSelf) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Actives the popup.
	/// </summary>
	public void ActivePopup(){
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
	}
	#endregion

}
