using UnityEngine;

public class CrossAdsTest : MonoBehaviour {

	void Start () {
		BPUtils.FindOrLoadResource<CrossAdsManager> ("CrossAdsManager");
	}

	void Update () {
	
	}
}
