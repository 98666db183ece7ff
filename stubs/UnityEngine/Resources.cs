// Stand-in for UnityEngine.Resources: a name -> asset registry that the host fills.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, List<Object>> s_Assets = new Dictionary<string, List<Object>>();

		public static void Register(string name, Object asset)
		{
			List<Object> l;
			if (!s_Assets.TryGetValue(name, out l)) s_Assets[name] = l = new List<Object>();
			l.Remove(asset);
			l.Insert(0, asset);
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// This finds only assets passed to Register, newest first, rather than loading files from
		/// Resources folders as Unity does.
		/// </summary>
		public static Object Load(string path, System.Type type)
		{
			List<Object> l;
			if (s_Assets.TryGetValue(path, out l))
				foreach (Object o in l)
				{
					if (!o) continue;
					if (type.IsInstanceOfType(o)) return o;
					if (o is GameObject && typeof(Component).IsAssignableFrom(type)) { Component c = ((GameObject)o).GetComponent(type); if (c != null) return c; }
				}
			return null;
		}
		internal static void Clear() { s_Assets.Clear(); }
	}
}
