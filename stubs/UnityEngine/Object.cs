// Stand-in for UnityEngine.Object: base of engine objects; destroyed objects compare equal to null.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextId;
		private int m_Id = ++s_NextId;
		private string m_Name = "";
		internal bool m_Destroyed;

		internal Object Copy() { Object o = (Object)MemberwiseClone(); o.m_Id = ++s_NextId; return o; }
		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return m_Id; }

		static bool Dead(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		/// <summary>
		/// This does nothing in this stub, while Unity keeps the target alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(System.Type type)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy) { Component c = go.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> l = new List<T>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy) foreach (Component c in go.m_Components) if (c is T && !c.m_Destroyed) l.Add((T)(object)c);
			return l.ToArray();
		}
	}
}
