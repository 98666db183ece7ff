// Stand-in for UnityEngine.UI's Graphic, Image and Text: data only (what is shown is kept for the host to print).
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		[System.NonSerialized] public int nativeSizeCount;
		public void SetNativeSize() { nativeSizeCount++; }
	}

	public class Text : Graphic
	{
		public string text = "";
	}
}
