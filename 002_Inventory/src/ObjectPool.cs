/*
 * Keeps inactive instances of each configured prefab under a shared "ObjectPool" object and hands
 * them out by prefab name. Start fills each entry's queue with Count instances, so
 * GetObjectForType depends on Start having run. PoolObject parks an object again by matching its
 * name to a prefab name, and destroys it when nothing matches. Every instance this pool creates is
 * recorded in its entry's list and destroyed along with the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    [SerializeField]
    protected ObjectPoolEntry[] Entries;

    /// <summary>
    /// Set in OnEnable, so the most recently enabled pool is the one reached here.
    /// </summary>
    public static ObjectPool instance { get; private set; }

    void OnEnable()
    {
        instance = this;
    }

    void OnDestroy()
    {
        for(int i = 0; i < Entries.Length; ++i)
        {
            ObjectPoolEntry entry = Entries[i];
            for(int j = 0; j < entry.list.Count; ++j)
            {
                Destroy(entry.list[j]);
            }
        }
    }

    protected GameObject ContainerObject;

    void Start()
    {
        //Initialize the objects 
        ContainerObject = GameObject.Find("ObjectPool");
        // An existing object with this name is reused as the container, so several pools can share
        // one.
        if (null == ContainerObject)
        {
            ContainerObject = new GameObject("ObjectPool");
        }

        for (int i = 0; i < Entries.Length; ++i)
        {
            ObjectPoolEntry entry = Entries[i];

            entry.pool = new Queue<GameObject>(entry.Count);
            for (int j = 0; j < entry.Count; ++j)
            {
                GameObject obj = Instantiate(entry.Prefab) as GameObject;
                // Instances take the prefab's name because PoolObject and GetObjectForType match
                // on names; a renamed instance is destroyed when it is returned.
                obj.name = entry.Prefab.name;
                PoolObject(obj);
                entry.list.Add(obj);
            }
        }
    }

    public GameObject GetObjectForType(string objectType, bool onlyPooled)
    {
        for (int i = 0; i < Entries.Length; i++)
        {
            GameObject prefab = Entries[i].Prefab;

            // The first entry with a matching prefab name wins; no match gives null.
            if (prefab.name != objectType)
                continue;

            return GetObjectForTypeByIndex(i, onlyPooled);
        }

        return null;
    }

    /// <summary>
    /// Pooled objects are detached and activated. With the queue empty, onlyPooled false makes a
    /// new recorded instance, while true returns null.
    /// </summary>
    public GameObject GetObjectForTypeByIndex(int index, bool onlyPooled)
    {
        if (Entries[index].pool.Count > 0)
        {
            GameObject obj = Entries[index].pool.Dequeue();
            obj.transform.parent = null;
            obj.SetActive(true);
            return obj;
        }

        if (onlyPooled == false)
        {
            GameObject obj = Instantiate(Entries[index].Prefab) as GameObject;
            obj.name = Entries[index].Prefab.name;
            obj.SetActive(true);
            Entries[index].list.Add(obj);
            return obj;
        }

        return null;
    }

    #region Pool
    public void PoolObject(GameObject obj)
    {
        for (int i = 0; i < Entries.Length; ++i)
        {
            if (Entries[i].Prefab.name != obj.name)
                continue;

            obj.SetActive(false);
            obj.transform.parent = ContainerObject.transform;
            Entries[i].pool.Enqueue(obj);
            return;
        }

        Destroy(obj);
    }
    #endregion Pool

    #region
    [Serializable]
    public class ObjectPoolEntry
    {
        [SerializeField]
        public GameObject Prefab;
        [SerializeField]
        public int Count;

        [HideInInspector]
        public Queue<GameObject> pool;
        [HideInInspector]
        public List<GameObject> list;
    }
    #endregion
}
