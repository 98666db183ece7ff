using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// The trigger callback reads the entering object and does nothing else.
	/// </summary>
	public class GoldFlyEdge : MonoBehaviour
	{
		void OnTriggerEnter2D(Collider2D collision)
		{
			GameObject otherGo = collision.gameObject;

		}

	}
}
