/*
 * Finds or loads the cross-ads manager when the scene starts.
 */
using UnityEngine;

public class CrossAdsTest : MonoBehaviour {

	void Start () {
		Utils.FindOrLoadResource<CrossAdsManager> ("CrossAdsManager");
	}

	void Update () {
	
	}
}
