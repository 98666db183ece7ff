/*
 * Returns every object whose collider enters this trigger to the shared object pool.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class OutEdge : MonoBehaviour
	{
		void OnTriggerEnter2D(Collider2D collision)
		{
			TMonoSingleton<GameObjectPoolMgr>.S.Recycle(collision.gameObject);
		}
	}
}
