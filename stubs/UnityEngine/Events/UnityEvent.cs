// Stand-in for UnityEngine.Events.UnityEvent/UnityAction: a listener list; instantiated copies start empty.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[System.Serializable]
	public class UnityEvent
	{
		/// <summary>
		/// Only runtime listeners are held, while Unity's UnityEvent also keeps persistent
		/// listeners set in the editor.
		/// </summary>
		[System.NonSerialized] private List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in m_Calls.ToArray()) a(); }
	}
}
