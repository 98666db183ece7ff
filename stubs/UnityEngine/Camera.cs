// Stand-in for UnityEngine.Camera: orthographic camera; converts screen points to world points and back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal static readonly List<Camera> s_Cameras = new List<Camera>();
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in s_Cameras)
				{
					if (!c || !c.enabled || !c.gameObject.m_Live) continue;
					if (c.gameObject.CompareTag("MainCamera")) return c;
					// With no live, enabled camera tagged MainCamera, this returns the first live,
					// enabled camera instead; Unity returns null then.
					if (first == null) first = c;
				}
				return first;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
		}
	}
}
