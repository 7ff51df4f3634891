/*
 * Empty component; its attribute requires a DebugLog on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(DebugLog))]
public class SSDebug : MonoBehaviour {
}
