/*
 * Pools prefab instances by name like ObjectPool, but also records each instance it hands out
 * together with its prefab, and takes back only instances found in that record. Awake fills the
 * configured entries. AddEntity and AddEntityForCoroutine add entries at run time, the latter
 * instantiating one object per frame. Pooled instances are inactive and parented under a shared
 * "ObjectPool" object, while handed-out ones are detached and active. Instances destroyed while
 * sitting in a queue are skipped when popping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectPool2 : MonoBehaviour
{
    protected GameObject ContainerObject;

    [SerializeField]
    protected List<ObjectPoolEntry> Entries = new List<ObjectPoolEntry>();

    /// <summary>
    /// Maps each handed-out instance to its prefab; PoolObject accepts only keys found here and
    /// removes them on return.
    /// </summary>
    Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Set in OnEnable; the most recently enabled pool wins.
    /// </summary>
    public static ObjectPool2 Instance { get; private set; }

    void OnEnable()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        // Destroys only the instances sitting in the queues; objects still handed out are left
        // alone.
        for (int i = 0; i < Entries.Count; ++i)
        {
            var entry = Entries[i];
            while(entry.pool.Count > 0)
            {
                GameObject obj = PopPool(entry);
                if(obj != null)
                    Destroy(obj);
            }
        }
    }

    void Awake()
    {
        //Initialize the objects 
        ContainerObject = GameObject.Find("ObjectPool");
        if (null == ContainerObject)
        {
            ContainerObject = new GameObject("ObjectPool");
        }

        for (int i = 0; i < Entries.Count; ++i)
        {
            ObjectPoolEntry entry = Entries[i];

            entry.pool = new Queue<GameObject>(entry.Count);
            for (int j = 0; j < entry.Count; ++j)
            {
                GameObject obj = InstantiatePrefab(entry);
            }
        }
    }

    /// <summary>
    /// Creates an inactive, prefab-named instance and enqueues it, so each call adds one to the
    /// entry's supply.
    /// </summary>
    private GameObject InstantiatePrefab(ObjectPoolEntry entry)
    {
        GameObject obj = Instantiate(entry.Prefab) as GameObject;
        obj.name = entry.Prefab.name;
        obj.SetActive(false);
        obj.transform.parent = ContainerObject != null ? ContainerObject.transform : null;
        
        PushPool(entry, obj);
        return obj;
    }

    /// <summary>
    /// 오브젝트 풀에 추가 등록
    /// </summary>
    public void AddEntity(GameObject prefab, int count = 1)
    {
        if(prefab == null)
            return;

        // Count is only the number made now, since GetObjectForType may create more later. A
        // prefab sharing its name with an earlier entry is served and returned through that
        // earlier entry.
        ObjectPoolEntry entry = new ObjectPoolEntry();
        entry.Prefab = prefab;
        entry.Count = count;
        entry.pool = new Queue<GameObject>(count);
        Entries.Add(entry);
        for (int j = 0; j < entry.Count; ++j)
        {
            GameObject obj = InstantiatePrefab(entry);
        }
    }

    /// <summary>
    /// 오브젝트 풀에 추가 등록 (코루틴)
    /// </summary>
    public System.Collections.IEnumerator AddEntityForCoroutine(GameObject prefab, int count = 1)
    {
        if (prefab == null)
            yield break;

        ObjectPoolEntry entry = new ObjectPoolEntry();
        entry.Prefab = prefab;
        entry.Count = count;
        entry.pool = new Queue<GameObject>(count);
        Entries.Add(entry);
        // The entry is registered before the first yield, so requests can find it while its
        // instances are still being made one per frame. Until then, onlyPooled false makes one on
        // demand.
        yield return null;
        for (int j = 0; j < entry.Count; ++j)
        {
            GameObject obj = InstantiatePrefab(entry);
            yield return null;
        }
    }

    public GameObject GetObjectForType(string objectType, bool onlyPooled)
    {
        // Matches on prefab name; the first matching entry is used.
        var entry = Entries.Find(item => item.Prefab.name == objectType);
        if (entry == null)
        {
            OcDebug.LogWarning(string.Format("{0} does not exist in the ObjectPool.Entries", objectType));
            return null;
        }

        GameObject obj = null;
        if (entry.pool.Count > 0)
        {
            obj = PopPool(entry);
        }
        else if(onlyPooled == false)
        {
            // Goes through the queue so that a fresh instance follows the same path as a pooled
            // one.
            InstantiatePrefab(entry);
            obj = PopPool(entry);
        }
        if (obj != null)
        {
            if(spawnedObjects.ContainsKey(obj))
            {
                OcDebug.LogWarning("already exists in the dictionary");
            }
            spawnedObjects.Add(obj, entry.Prefab);
            obj.transform.parent = null;
            obj.SetActive(true);
            return obj;
        }

        OcDebug.LogWarning(string.Format("{0} does not exist in the ObjectPool", objectType));
        return null;
    }

    #region Pool
    /// <summary>
    /// Skips queue slots whose object was destroyed; returns null only when the queue runs out.
    /// </summary>
    private GameObject PopPool(ObjectPoolEntry entry)
    {
        while (entry.pool.Count > 0)
        {
            GameObject obj = entry.pool.Dequeue();
            
            if (null == obj)
            {
                continue;
            }
            return obj;
        }
        return null;
    }

    private void PushPool(ObjectPoolEntry entry, GameObject obj)
    {
        if (obj == null)
            return;

        entry.pool.Enqueue(obj);
    }

    public void PoolObject(GameObject obj)
    {
        // Null or already inactive objects are ignored, so returning the same object twice in a
        // row has no effect.
        if (obj == null || obj.activeSelf == false)
            return;

        GameObject prefab;

        // The recorded prefab's name selects the entry. An object not handed out by this pool, or
        // one whose prefab has no entry, falls through to the warning and is destroyed.
        if (spawnedObjects.TryGetValue(obj, out prefab) == true)
        {
            spawnedObjects.Remove(obj);
            for (int i = 0; i < Entries.Count; ++i)
            {
                if (Entries[i].Prefab.name.Equals(prefab.name) == false)
                    continue;

                obj.SetActive(false);
                obj.transform.parent = ContainerObject != null ? ContainerObject.transform : null;
                PushPool(Entries[i], obj);
                return;
            }
        }

        OcDebug.LogWarning(string.Format("{2} Not Spawned! and Destory {0}({1})", obj.name, obj.GetHashCode(), Time.frameCount));
        Debug.Break();
        Destroy(obj);        
    }
    #endregion Pool

    /// <summary>
    /// 개체 풀 내용 정보.
    /// </summary>
    [Serializable]
    public class ObjectPoolEntry
    {
        [SerializeField]
        public GameObject Prefab;
        [SerializeField]
        public int Count;

        [HideInInspector]
        public Queue<GameObject> pool = new Queue<GameObject>();
    }
    #region
    #endregion
}
