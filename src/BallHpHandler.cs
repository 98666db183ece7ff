using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// A stone's HP label; it stays on its stone's position every frame and is hidden while that
	/// stone is off the field.
	/// </summary>
	public class BallHpHandler : MonoBehaviour
	{
		public Text hpLabel;

		private Transform m_Target;

		public void SetTarget(Transform target)
		{
			m_Target = target;
			Follow();
		}

		private void LateUpdate()
		{
			Follow();
		}

		private void Follow()
		{
			bool visible = m_Target && m_Target.gameObject.activeInHierarchy;
			if (hpLabel.enabled != visible)
			{
				hpLabel.enabled = visible;
			}
			if (visible)
			{
				transform.position = m_Target.position;
			}
		}
	}
}
