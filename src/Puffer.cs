/*
 * Draggable reward that pulses a damage area and pushes away any Stone-tagged ball that enters its
 * trigger. It stays put until pressed, then follows the pointer until released. The trigger's
 * scale animation loops for as long as the object lives and replays the green particles each
 * cycle.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class Puffer : BaseReward
	{
		[SerializeField] Transform m_DamageTrigger;
		[SerializeField] QuickDrag m_QuickDrag;
		[SerializeField] GameObject m_GreenParticle;

		Sequence m_TriggerSequence;
		ParticleSystem[] ps;

		//移动相关
		Vector3 m_CurrentPosition = new Vector3();
		/// <summary>
		/// True while the reward is not held; Update moves the object only while this is false.
		/// </summary>
		protected bool m_IsAutoControl = true;
		void Start()
		{
			ps = m_GreenParticle.GetComponentsInChildren<ParticleSystem>();
			ShowTriggerAnim();
			ResetQuickGesture();
		}

		void Update()
		{
			if (!m_IsAutoControl)
			{
				m_CurrentPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				m_CurrentPosition.z = 0;
				transform.position = m_CurrentPosition;
			}
		}

		void OnMouseDown()
		{
			m_IsAutoControl = false;
		}

		void OnMouseUp()
		{
			m_IsAutoControl = true;
		}

		void ShowTriggerAnim()
		{
			m_TriggerSequence = DOTween.Sequence();
			m_DamageTrigger.transform.localScale = Vector3.zero;
			ShowGreenParticle();
			// The first step scales toward zero for 0.5 s and then restarts the particles; the
			// second grows the trigger to full size over 0.5 s; SetLoops(-1) repeats the pair.
			m_TriggerSequence.Append(m_DamageTrigger.DOScale(Vector3.zero, 0.5f).OnComplete(ShowGreenParticle))
			.Append(m_DamageTrigger.DOScale(new Vector3(1.219339f, 1.219339f, 1.219339f), 0.5f)).SetLoops(-1);
		}
		void ShowGreenParticle()
		{
			for (int i = 0; i < ps.Length; i++)
			{
				ps[i].Clear();
				ps[i].Play();
			}
		}
		void OnTriggerEnter2D(Collider2D collision)
		{

			if (collision.transform.tag == "Stone")
			{
				// Negated below, so the push points from the puffer toward the ball, that is,
				// outward.
				Vector2 passingDir = (transform.position - collision.transform.position).normalized;
				// Stone-tagged objects must carry a Ball component.
				collision.transform.GetComponent<Ball>().OnAreaDamageBall(-passingDir);
			}
		}

		public override void DoHideWithAnim()
		{
			TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
		}


		public void ResetQuickGesture()
		{
			// Switching the component off and on again reruns its disable and enable handling.
			m_QuickDrag.enabled = false;
			m_QuickDrag.enabled = true;
		}
	}
}
