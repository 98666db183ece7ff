/*
 * Base component whose StartSimulate hook SimulationMgr calls at startup; the default body is
 * empty.
 */
namespace SydaTia.Game
{
	using UnityEngine;

	public class ISimulateControl : MonoBehaviour
	{
		public virtual void StartSimulate() { }
	}

}
