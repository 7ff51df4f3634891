//==================================================================//
// This object used in Pool                                         //
// Any object want to be sent into the pool, it must be inherited   // 
//==================================================================//
using UnityEngine;

/// <summary>
/// Base class for pooled objects. ResetAll runs on every enable, so each spawn from the pool starts
/// from reset state.
/// </summary>
public class PoolObject : MonoBehaviour
{
    protected Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        ResetAll();
    }

    public virtual void ResetAll()
    {
    }
}
