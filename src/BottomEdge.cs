// -- 底部边沿类 用来触发移动方向

using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// The start hook is overridden with an empty body, so starting the simulation changes nothing
	/// on this edge.
	/// </summary>
	public class BottomEdge : ISimulateControl
    {
        [SerializeField]
        private SurfaceEffector2D m_SurfaceEffector2D;

        public override void StartSimulate()
        {

        }
    }
}
