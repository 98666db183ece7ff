// Stand-in for UnityEngine.RectTransform: a UI Transform (positions as for Transform).
namespace UnityEngine
{
	public class RectTransform : Transform { }
}
