// Stand-in for Qarth's GameObject pools: Allocate reuses recycled objects or instantiates the prefab; Recycle deactivates.
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class PoolObjectComponent : MonoBehaviour
    {
        public virtual void OnReset2Cache()
        {
        }
    }

    public class GameObjectPool
    {
        private string m_Name;
        private GameObject m_Prefab;
        private int m_MaxCount;
        private Transform m_Root;
        private Dictionary<GameObject, GameObjectPool> m_Owners;
        private Stack<GameObject> m_Cache = new Stack<GameObject>();
        private HashSet<GameObject> m_Cached = new HashSet<GameObject>();

        public string name => m_Name;

        internal GameObjectPool(string name, GameObject prefab, int maxCount, int initCount, Transform root, Dictionary<GameObject, GameObjectPool> owners)
        {
            m_Name = name;
            m_Prefab = prefab;
            m_MaxCount = maxCount;
            m_Root = root;
            m_Owners = owners;
            for (int i = 0; i < initCount && i < maxCount; i++)
            {
                Recycle(Create());
            }
        }

        public GameObject Allocate()
        {
            GameObject go = null;
            while (go == null && m_Cache.Count > 0)
            {
                go = m_Cache.Pop();
                m_Cached.Remove(go);
            }
            if (go == null)
            {
                go = Create();
            }
            go.SetActive(true);
            return go;
        }

        // Keeps up to maxCount recycled objects; the rest are destroyed.
        public void Recycle(GameObject go)
        {
            if (go == null || m_Cached.Contains(go))
            {
                return;
            }
            go.SetActive(false);
            foreach (var com in go.GetComponentsInChildren<PoolObjectComponent>(true))
            {
                com.OnReset2Cache();
            }
            if (m_Cache.Count >= m_MaxCount)
            {
                m_Owners.Remove(go);
                Object.Destroy(go);
                return;
            }
            go.transform.SetParent(m_Root);
            m_Cache.Push(go);
            m_Cached.Add(go);
        }

        private GameObject Create()
        {
            GameObject go = (GameObject)Object.Instantiate(m_Prefab);
            go.name = m_Prefab.name;
            go.transform.SetParent(m_Root);
            m_Owners[go] = this;
            return go;
        }
    }

    public class GameObjectPoolGroup
    {
        private Dictionary<string, GameObjectPool> m_Pools = new Dictionary<string, GameObjectPool>();

        public void AddPool(GameObjectPool pool)
        {
            if (!m_Pools.ContainsKey(pool.name))
            {
                m_Pools.Add(pool.name, pool);
            }
        }

        public GameObjectPool GetPool(string name)
        {
            GameObjectPool pool;
            return m_Pools.TryGetValue(name, out pool) ? pool : null;
        }
    }

    [TMonoSingletonAttribute("[App]/GameObjectPoolMgr")]
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private GameObjectPoolGroup m_Group = new GameObjectPoolGroup();
        private Dictionary<GameObject, GameObjectPool> m_Owners = new Dictionary<GameObject, GameObjectPool>();

        public GameObjectPoolGroup group => m_Group;

        // A name already pooled keeps its first pool.
        public void AddPool(string name, GameObject prefab, int maxCount, int initCount = 0)
        {
            if (m_Group.GetPool(name) == null)
            {
                m_Group.AddPool(CreatePool(name, prefab, maxCount, initCount));
            }
        }

        public GameObjectPool CreatePool(string name, GameObject prefab, int maxCount, int initCount)
        {
            return new GameObjectPool(name, prefab, maxCount, initCount, transform, m_Owners);
        }

        public GameObject Allocate(string name)
        {
            GameObjectPool pool = m_Group.GetPool(name);
            if (pool == null)
            {
                Log.e("GameObjectPoolMgr: no pool " + name);
                return null;
            }
            return pool.Allocate();
        }

        // Objects that did not come from a pool are destroyed.
        public void Recycle(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            GameObjectPool pool;
            if (m_Owners.TryGetValue(go, out pool))
            {
                pool.Recycle(go);
            }
            else
            {
                Object.Destroy(go);
            }
        }
    }
}
