using UnityEngine;

/// <summary>
/// This only logs clicks and mouse-downs. Start and Update do nothing.
/// </summary>
public class TouchTracker : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick() {
        Debug.Log("Click");
    }

    public void OnMouseDown() {
        Debug.Log("OnMouseDown");
    }
}
