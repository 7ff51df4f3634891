using System;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class AutoTweenPosition : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
