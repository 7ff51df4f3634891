// Stand-in for PoolManager (PoolManager.Pools and SpawnPool): a scene's SpawnPool registers by
// poolName; Spawn reuses a despawned copy of the prefab (re-enabled) or makes a new one named
// after it; Despawn deactivates. Not PoolManager's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PoolManager
{
	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour
{
	public string poolName;
	public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
	readonly List<(Transform prefab, Transform instance)> instances = new List<(Transform, Transform)>();

	void Awake() { PoolManager.Pools[poolName] = this; }

	void OnDestroy()
	{
		if (PoolManager.Pools.TryGetValue(poolName, out var pool) && pool == this) PoolManager.Pools.Remove(poolName);
	}

	/// <summary>Host: a prefab of this pool, spawned by its object's name.</summary>
	public void RegisterPrefab(GameObject prefab) { prefabs[prefab.name] = World.MakePrefab(prefab).transform; }

	public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation); }

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		var free = instances.FirstOrDefault(i => i.prefab == prefab && i.instance != null && !i.instance.gameObject.activeSelf).instance;
		if (free != null)
		{
			free.position = pos;
			free.rotation = rot;
			free.gameObject.SetActive(true);
			return free;
		}
		var copy = (Transform)Instantiate(prefab, pos, rot);
		copy.name = prefab.name + "(Clone)" + (instances.Count + 1).ToString("000");
		copy.parent = transform;
		instances.Add((prefab, copy));
		return copy;
	}

	public void Despawn(Transform instance)
	{
		if (!instance.gameObject.activeSelf) { Debug.LogWarning("Despawn: " + instance.name + " is already despawned"); return; }
		instance.gameObject.SetActive(false);
	}

	public void DespawnAll()
	{
		foreach (var i in instances.Where(i => i.instance != null && i.instance.gameObject.activeSelf).ToList()) Despawn(i.instance);
	}
}
