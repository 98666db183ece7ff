// Stand-in for Qarth's singletons: TSingleton (plain object) and TMonoSingleton (a scene component, created at its attribute's path).
using System;
using UnityEngine;

namespace Qarth
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TMonoSingletonAttribute : Attribute
    {
        public string path { get; private set; }

        public TMonoSingletonAttribute(string path)
        {
            this.path = path;
        }
    }

    public class TSingleton<T> where T : class, new()
    {
        private static T s_Instance;

        static TSingleton()
        {
            Engine.OnReset += () => s_Instance = null;
        }

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                    (s_Instance as TSingleton<T>)?.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }

    public class TMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_Instance;

        static TMonoSingleton()
        {
            Engine.OnReset += () => s_Instance = null;
        }

        public static T S
        {
            get
            {
                if ((UnityEngine.Object)s_Instance == null)
                {
                    s_Instance = FindObjectOfType<T>();
                    if ((UnityEngine.Object)s_Instance == null)
                    {
                        s_Instance = CreateAtPath().AddComponent<T>();
                    }
                    (s_Instance as TMonoSingleton<T>)?.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        // Once per instance, when S first finds or creates it.
        public virtual void OnSingletonInit()
        {
        }

        // "[App]/Name": root "[App]", child "Name"; without the attribute a root named after the class.
        private static GameObject CreateAtPath()
        {
            var attr = (TMonoSingletonAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TMonoSingletonAttribute));
            string[] parts = (attr != null ? attr.path : typeof(T).Name).Split('/');
            GameObject go = GameObject.Find(parts[0]);
            if (go == null)
            {
                go = new GameObject(parts[0]);
            }
            for (int i = 1; i < parts.Length; i++)
            {
                Transform child = go.transform.Find(parts[i]);
                if (child == null)
                {
                    var next = new GameObject(parts[i]);
                    next.transform.SetParent(go.transform);
                    child = next.transform;
                }
                go = child.gameObject;
            }
            return go;
        }
    }
}
