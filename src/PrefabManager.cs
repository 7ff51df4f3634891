using UnityEngine;
using System.Collections.Generic;

public class PrefabManager : MonoBehaviour {

    public Transform[] prefabReferences;

    public static Dictionary<string, Transform> Prefabs = new Dictionary<string, Transform>();
    /// <summary>
    /// A prefab is registered by object name and the first one wins; empty slots are skipped. The
    /// static dictionary outlives scenes, so a reload adds no duplicates.
    /// </summary>
    void Awake()
    {
        try
        {
            foreach (var item in prefabReferences)
            {
                if (item != null && !Prefabs.ContainsKey(item.name))
                {
                    Prefabs.Add(item.name, item);
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("==========================" + ex.Message);
        }
    }

    #region Singleton ==========================================================================
    private static PrefabManager mInstance = null;

    public static PrefabManager Instance
    {
        get
        {
            // This searches the scene on every access. The cached field is overwritten each time
            // and never reused.
            mInstance = FindObjectOfType<PrefabManager>();
            return mInstance;
        }
    }
    #endregion  // Singleton ========================================================================
}
