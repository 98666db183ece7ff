// Stand-in for EasyTouch's QuickDrag/QuickTap gesture components: only `enabled` is used by the game.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class QuickDrag : MonoBehaviour { }

	public class QuickTap : MonoBehaviour { }
}
