/*
 * Static helpers that look up a prefab by name in a named PoolManager pool, then spawn or despawn
 * its instances. The pool name must exist in PoolManager.Pools; if the prefab name is not found,
 * the prefab is still null when Spawn is called. The generic overloads return GetComponent<T> of
 * the spawned transform.
 */
using UnityEngine;

public class PoolUtil : MonoBehaviour
{
    /// <summary>
    /// The rotation is given as Euler angles in degrees and turned into a quaternion; the overload
    /// that takes only a position passes zero, which is the identity rotation.
    /// </summary>
    public static Transform Spawn(string poolName, string prefabName, Vector3 atPos, Vector3 rotation)
    {
        var rot = new Quaternion();
        rot.eulerAngles = rotation;
        Transform prefab = null;
        PoolManager.Pools[poolName].prefabs.TryGetValue(prefabName, out prefab);
        return PoolManager.Pools[poolName].Spawn(prefab, atPos, rot);
    }

    public static Transform Spawn(string poolName, string prefabName, Vector3 atPos)
    {
        return PoolUtil.Spawn(poolName, prefabName, atPos, Vector3.zero);
    }

    public static Transform Spawn(string poolName, string prefabName)
    {
        Transform prefab = null;
        PoolManager.Pools[poolName].prefabs.TryGetValue(prefabName, out prefab);
        return PoolManager.Pools[poolName].Spawn(prefab);
    }

    public static T Spawn<T>(string poolName, string prefabName) where T : MonoBehaviour
    {
        Transform prefab = null;
        PoolManager.Pools[poolName].prefabs.TryGetValue(prefabName, out prefab);
        // Returns null if the spawned object has no T component.
        return PoolManager.Pools[poolName].Spawn(prefab).GetComponent<T>();
    }
    /// <summary>
    /// Spawn a object to scene
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="poolName"></param>
    /// <param name="prefabName"></param>
    /// <param name="atPos"></param>
    /// <returns></returns>
    public static T Spawn<T>(string poolName, string prefabName, Vector3 atPos) where T : MonoBehaviour
    {
        Transform prefab = null;
        PoolManager.Pools[poolName].prefabs.TryGetValue(prefabName, out prefab);
        return PoolManager.Pools[poolName].Spawn(prefab, atPos, Quaternion.identity).GetComponent<T>();
    }

    /// <summary>
    /// Destroy a prefab from game
    /// </summary>
    /// <param name="poolName"></param>
    /// <param name="tran"></param>
    public static void Despawn(string poolName, Transform tran)
    {
        PoolManager.Pools[poolName].Despawn(tran);
    }

    /// <summary>
    /// Despawn all spawned objects
    /// </summary>
    /// <param name="poolName"></param>
    public static void DespawnAll(string poolName)
    {
        PoolManager.Pools[poolName].DespawnAll();
    }
}
