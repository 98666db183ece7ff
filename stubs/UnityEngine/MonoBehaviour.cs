// Stand-in for UnityEngine.MonoBehaviour: scripts; messages are found by name (see Engine), coroutines run per frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[System.NonSerialized] internal bool m_Awoken, m_Started;
		[System.NonSerialized] internal List<Coroutine> m_Routines = new List<Coroutine>();

		internal override void OnEnabledChanged()
		{
			if (m_GameObject != null && m_GameObject.m_Live && m_Awoken) Engine.Send(this, enabled ? "OnEnable" : "OnDisable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Engine.Send(this, methodName, value) as IEnumerator;
			return e == null ? null : StartCoroutine(e, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string method)
		{
			if (m_GameObject == null || !m_GameObject.m_Live)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, method);
			m_Routines.Add(c);
			Engine.s_Coroutines.Add(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_Routines.ToArray()) if (c.m_Routine == routine) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in m_Routines.ToArray()) if (c.m_Method == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_Routines.ToArray()) c.Stop(); }

	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal bool m_Done;
		private float m_Wake = float.MinValue;
		private Coroutine m_Wait;
		private int m_Frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method) { m_Owner = owner; m_Routine = routine; m_Method = method; }

		internal void Stop() { m_Done = true; m_Owner.m_Routines.Remove(this); }

		internal bool Ready()
		{
			return !m_Done && m_Frame != Time.frameCount && Time.time + 1e-4f >= m_Wake
				&& (m_Wait == null || m_Wait.m_Done);
		}

		internal void Advance()
		{
			m_Frame = Time.frameCount;
			m_Wait = null;
			bool more;
			try { more = m_Routine.MoveNext(); }
			catch (System.Exception e) { Debug.LogException(e); more = false; }
			if (!more) { Stop(); return; }
			object y = m_Routine.Current;
			// Any other yielded value, such as an AsyncOperation, only waits one frame in this
			// stub, while Unity waits until it has finished.
			if (y is WaitForSeconds) m_Wake = Time.time + ((WaitForSeconds)y).m_Seconds;
			else if (y is Coroutine) m_Wait = (Coroutine)y;
			else if (y is IEnumerator) m_Wait = m_Owner.StartCoroutine((IEnumerator)y);
		}
	}
}
