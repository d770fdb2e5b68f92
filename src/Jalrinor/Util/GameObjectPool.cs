using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Jalrinor.Util
{
    /// <summary>
    /// Finds objects by name, inactive ones too, and caches them; an object destroyed by a level
    /// load is looked up again.
    /// </summary>
    public class GameObjectPool
    {
        private static GameObjectPool instance;
        private readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        public static GameObjectPool GetInstance()
        {
            if (instance == null)
            {
                instance = new GameObjectPool();
            }
            return instance;
        }

        public GameObject Find(string name)
        {
            GameObject go;
            if (!cache.TryGetValue(name, out go) || go == null)
            {
                go = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(o => o.name == name);
                cache[name] = go;
            }
            return go;
        }

        public T FindComponent<T>(string name) where T : Component
        {
            GameObject go = Find(name);
            return go == null ? null : go.GetComponent<T>();
        }
    }
}
