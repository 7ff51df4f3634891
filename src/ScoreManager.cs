using UnityEngine;

/// <summary>
/// Empty Unity behaviour with no logic of its own.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
