using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// The trigger callback does nothing.
	/// </summary>
	public class GoldFlyEdge : MonoBehaviour
	{
		void OnTriggerEnter2D(Collider2D collision)
		{
		}

	}
}
