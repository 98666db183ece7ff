/*
 * Holds inspector references to an edge root and four side transforms, and its StartSimulate
 * override does nothing.
 */
namespace SydaTia.Game
{
	using UnityEngine;

	public class EdgeControl : ISimulateControl
	{
		[SerializeField]
		private Transform m_EdgeRoot;
		[SerializeField]
		private Transform m_LeftEdge;
		[SerializeField]
		private Transform m_RightEdge;
		[SerializeField]
		private Transform m_TopEdge;
		[SerializeField]
		private Transform m_BottomEdge;

		public override void StartSimulate()
		{

		}
	}

}
