/*
 * Draggable treasure box that pays gold on each press. OnMouseDown grabs the box and calls
 * AddGold, which plays a shrink-and-grow pulse, adds the level-based amount to the player, shows
 * floating text and plays the child particles. After 150 presses the box deactivates itself.
 * Start, which Active also runs, resets the press count and gesture components; it must run before
 * the first press because it caches the particle systems.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class TreasureBoxNormal : BaseReward
	{
		[SerializeField] QuickDrag m_QuickDrag;
		[SerializeField] QuickTap m_QuickTap;
		[SerializeField] GameObject m_test;

		int count;

		Sequence m_CollectAnim;
		ParticleSystem[] ps;

		//移动相关
		Vector3 m_CurrentPosition = new Vector3();
		protected bool m_IsAutoControl = true;

		void Start()
		{
			gameObject.SetActive(true);
			count = 0;
			m_CollectAnim = DOTween.Sequence();
			ResetQuickGesture();

			ps = m_test.GetComponentsInChildren<ParticleSystem>();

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
			AddGold();
		}

		void OnMouseUp()
		{
			m_IsAutoControl = true;
		}

		public void AddGold()
		{
			ShowCollectAnim();
			DataClassHandler<PlayerInfo>.data.AddGoldCount(ReturnGoldAmount());
			WorldUIPanel.S.AllocateGoldText(transform.position, "+$" + StringHelper.FormatBigMoney(ReturnGoldAmount()), Color.yellow, 300f);
			for (int i = 0; i < ps.Length; i++)
			{
				ps[i].Play();
			}
			count++;
			// The 150th press hides the box; count goes back to 0 only when Start runs again.
			if (count >= 150)
			{
				gameObject.SetActive(false);
			}
		}

		public override void DoHideWithAnim()
		{
			TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
		}

		public override void Active()
		{
			Start();
		}

		void ShowCollectAnim()
		{
			// Killing the running pulse and resetting the scale lets rapid presses restart the
			// pulse from full size.
			m_CollectAnim.Kill();
			transform.localScale = Vector3.one;
			m_CollectAnim = DOTween.Sequence();
			m_CollectAnim.Append(transform.DOScale(0.1f * Vector3.one, 0.5f))
			.Append(transform.DOScale(Vector3.one, 0.5f)).SetLoops(1);
		}

		/// <summary>
		/// 金币的计算
		/// </summary>
		BigInteger ReturnGoldAmount()
		{
			int level = DataClassHandler<PlayerInfo>.data.GetLevel();
			BigInteger gold = 1;
			// Up to level 15 gold grows linearly: level 10 gives 30.
			if (level <= 15)
			{
				gold = 3 * level;
			}
			else if (level <= 50)
			{
				gold = level;
				// gold starts at level and is multiplied by level four more times, giving level to
				// the fifth power: level 20 gives 3,200,000 before the division by 9332.
				for (int i=0;i<4;i++)
				{
					gold = level * gold;
				}
				gold = gold / 9332;
			}
			else
			{
				// Above 50, gold is 3 to the power of level, then halved level times and divided
				// by 26666, so it grows by about 1.5 times per level.
				for (int i=0; i<level; i++)
				{
					gold = gold * 3;
				}
				for(int i=0; i<level; i++)
				{
					gold = gold / 2;
				}
				gold = gold / 26666;
			}

			return gold;
		}

		public void ResetQuickGesture()
		{
			m_QuickDrag.enabled = false;
			m_QuickTap.enabled = false;
			m_QuickDrag.enabled = true;
			m_QuickTap.enabled = true;
		}
	}
}
