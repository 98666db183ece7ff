// Stand-in for UnityEngine's renderers and render assets (Renderer, SpriteRenderer, LineRenderer, Material, Sprite, AudioClip): data only.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		/// <summary>
		/// Unity has no parameterless Material constructor; it needs a Shader or a Material, but
		/// this stub allows an empty one.
		/// </summary>
		public Material() { }
		public Material(Material source) { name = source.name; foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value; }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST", Vector2.one); } set { m_Props["_MainTex_ST"] = value; } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Off", Vector2.zero); } set { m_Props["_MainTex_Off"] = value; } }
		public void SetColor(string n, Color v) { m_Props[n] = v; }
		public void SetFloat(string n, float v) { m_Props[n] = v; }
		public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
		// what was set, for the host to print
		public T Get<T>(string n, T d) { object v; return m_Props.TryGetValue(n, out v) ? (T)v : d; }
	}

	public class Sprite : Object
	{
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[System.NonSerialized] private bool m_OwnMaterial;
		// like the engine: the first read of material gives this renderer its own copy
		public Material material
		{
			get
			{
				if (!m_OwnMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); m_OwnMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_OwnMaterial = true; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = new Vector3[0];
		public int positionCount { get { return m_Positions.Length; } set { System.Array.Resize(ref m_Positions, value); } }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
	}
}
