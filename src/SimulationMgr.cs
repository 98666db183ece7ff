/*
 * SimulationMgr starts every ISimulateControl component it finds under its own hierarchy.
 * MultipleValueWrap holds a float multiplier and notifies listeners whenever it is set or added
 * to.
 */
namespace SydaTia.Game
{
	using Qarth;
	using UnityEngine;

	public class SimulationMgr : TMonoSingleton<SimulationMgr>
	{
		ISimulateControl[] m_SimulateControlList;

		public void StartSimulate()
		{
			// The list of children is gathered only on the first call, so components added later
			// are not started by later calls.
			if (m_SimulateControlList == null)
			{
				m_SimulateControlList = GetComponentsInChildren<ISimulateControl>();
			}
			for (int index = 0; index < m_SimulateControlList.Length; index++)
			{
				// Controls start in the order GetComponentsInChildren returns them, which is the
				// hierarchy order.
				m_SimulateControlList[index].StartSimulate();
			}
		}
	}
	public class MultipleValueWrap
	{
		public System.Action On_ValueUpdateEvent;

		protected float m_MultipleValue;

		public MultipleValueWrap(float multipleValue)
		{
			m_MultipleValue = multipleValue;
		}

		public float value => m_MultipleValue;

		/// <summary>
		/// Add and Set both call this after the change, even when the new value equals the old one.
		/// </summary>
		protected void FireValueUpdateEvent()
		{
			if (On_ValueUpdateEvent != null)
			{
				On_ValueUpdateEvent();
			}
		}

		public void AddMultipleValue(float value)
		{
			m_MultipleValue += value;
			FireValueUpdateEvent();
		}
		public void SetMultipleValue(float value)
		{
			m_MultipleValue = value;
			FireValueUpdateEvent();
		}
	}
}
