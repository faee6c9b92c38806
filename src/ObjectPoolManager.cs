/*
 * Keeps one scene-persistent registry of the EZObjectPool components under this object, keyed by
 * pool name. The static helpers look up a pool by name and take the next object from it. They
 * return false when there is no manager or no pool with that name.
 */
using DG.Tweening;
using EZObjectPools;
using System.Collections.Generic;
using UnityEngine;
public class ObjectPoolManager : MonoBehaviour
{
    private static ObjectPoolManager sInstance = null;

    public Dictionary<string, EZObjectPool> objectPoolTable;

    public static ObjectPoolManager Instance { get => sInstance; private set { } }

    public static bool ContainsKeyTable(string name)
    {
        // Returns false instead of throwing when no manager exists yet.
        if (Instance != null)
            return Instance.objectPoolTable.ContainsKey(name);
        else
            return false;
    }
    public static bool TryGetNextObject(string name, Vector3 pos, Quaternion rot, out GameObject obj)
    {
        if (ContainsKeyTable(name))
            return Instance.objectPoolTable[name].TryGetNextObject(pos, rot, out obj);
        else
        {
            // On a miss the out value is set to null, so callers must check the return value.
            obj = null;
            return false;
        }
    }
    private void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            objectPoolTable = new Dictionary<string, EZObjectPool>();
            EZObjectPool[] pools = GetComponentsInChildren<EZObjectPool>();
            for (int i = 0; i < pools.Length; i++)
            {
                // Pool names must be unique; Dictionary.Add throws on a duplicate name.
                objectPoolTable.Add(pools[i].PoolName, pools[i]);
            }

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }
    /// <summary>
    /// Calls AllInActive on every registered pool, for example to clear spawned objects at once.
    /// </summary>
    public void AllDisable()
    {
        foreach (var pool in objectPoolTable)
        {
            pool.Value.AllInActive();
        }
    }
}
