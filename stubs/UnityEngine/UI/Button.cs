// Stand-in for UnityEngine.UI.Button: onClick listeners; the host clicks with Press() (or onClick.Invoke()).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// a click as the event system sends it: only an active, enabled button reacts
		public void Press() { if (enabled && gameObject.activeInHierarchy) onClick.Invoke(); }
	}
}
