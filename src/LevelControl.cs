/*
 * Tracks the current level's hit points, turns damage into level progress and gold, and advances
 * the level once the field is clear. Damage lowers m_HPValue and recomputes progress from the
 * remaining HP. When HP reaches zero, a CheckScene call is queued 0.2 s later. That call only
 * moves to the next level if BallControl has no active balls. Update can also trigger that check
 * once OpenCheckListCount has been called. A level change resets the HP pool through
 * RefreshHpValue and reseeds the balls. The queued timer id is shared through m_CheckCancleID,
 * where -1 means no check is pending.
 */
namespace SydaTia.Game
{
	using UnityEngine;
	using Qarth;

	public class LevelControl : ISimulateControl
	{
		[SerializeField]
		private Transform m_InitPosition;

		private static LevelControl s_Instance;
		public static LevelControl S => s_Instance;
		BigInteger m_HPValue = new BigInteger(1);
		BigInteger m_CurrentLevelMaxHp = new BigInteger(1);
        bool m_IsCanCheck;

		public BigInteger hpValue
		{
			get { return m_HPValue; }
		}
		public BigInteger maxHp
		{
			get { return m_CurrentLevelMaxHp; }
		}
		int m_CheckCancleID = -1;

        public override void StartSimulate()
		{
			s_Instance = this;

			RefreshHpValue();
		}

        /// <summary>
        /// The array holds five entries, so level must be 1 to 5; any other value throws an index
        /// exception.
        /// </summary>
        public double GetCurrentHpRatio(int level)
        {
            return m_HpRatioArray[level-1];
        }

		//处理伤害规则
		public void ApplyDamage(BigInteger damage)
		{
			// A damage of 0 is accepted and is used elsewhere to refresh exp and queue the clear
			// check without lowering HP.
			if (damage < 0)
				return;

			m_HPValue = m_HPValue - damage;
			// Progress is measured in thousandths of the pool; for example, 50 damage on a 195 HP
			// level gives 50000 / 195, or 256 under integer division, stored as 0.256 exp.
			BigInteger progress = ((m_CurrentLevelMaxHp - m_HPValue) * 1000) / m_CurrentLevelMaxHp;
			if (progress > 1000)
				progress = 1000;
			else if (progress < 0)
				progress = 0;
			float currentExp = BigInteger.ToInt64(progress) / 1000f;
			DataClassHandler<PlayerInfo>.data.SetCurrentExp(currentExp);
			DataClassHandler<PlayerInfo>.data.AddTempGoldCount(damage);
			DataClassHandler<PlayerInfo>.data.SetQuitGameValue(m_CurrentLevelMaxHp - m_HPValue);
			// HP can go below zero, so any non-positive value counts as cleared; an earlier
			// pending check is cancelled so that only one is ever queued.
			if (m_HPValue <= 0)
			{
				if (m_CheckCancleID != -1)
				{
					TMonoSingleton<Timer>.S.Cancel(m_CheckCancleID);
					m_CheckCancleID = -1;
				}
				m_CheckCancleID = TMonoSingleton<Timer>.S.Post2Scale(CheckScene, 0.2f);
			}
		}

		public void AllocateInitBall(BigInteger damage)
		{
			BallControl.S.InitMaxBall(damage);
		}

		public BigInteger GetHPByState(int state)
		{
			return m_CurrentLevelMaxHp;
		}

        readonly double[] m_HpRatioArray = { 0.15, 0.2, 0.2, 0.2, 1 };

        /// <summary>
        /// The pool grows in three bands: level 1 gives 195 and level 15 gives 3345; level 16 gives
        /// 6^6 = 46656; and above 50 it is 256013 times 1.5 to the power level - 30.
        /// </summary>
        public void RefreshHpValue()
		{
			int level = DataClassHandler<PlayerInfo>.data.GetLevel();
			if (level <= 15)
			{
				m_CurrentLevelMaxHp = m_HPValue = 225 * level - 30;
			}
			else if (DataClassHandler<PlayerInfo>.data.GetLevel() <= 50)
			{
				m_CurrentLevelMaxHp = 1;
				for (int index = 0; index < 6; index++)
				{
					m_CurrentLevelMaxHp *= (level - 10);
				}
				m_HPValue = m_CurrentLevelMaxHp;
			}
			else
			{
                m_CurrentLevelMaxHp = 1;
                // 15的n-30次方
                for (int index = 0; index < level - 30; index++)
				{
					m_CurrentLevelMaxHp *= 15;	
				}
                BigInteger denominator = 1;
                for (int index = 0; index < level - 30; index++)
				{
					denominator *= 10;
				}
				// The powers of 15 and 10 are built as whole numbers and divided last, so the
				// fraction 1.5 is never held in a float.
				m_CurrentLevelMaxHp = m_CurrentLevelMaxHp * 256013 / denominator;
				m_HPValue = m_CurrentLevelMaxHp;
			}
		}

		public int GetLevelState()
		{
			// Maps the level onto 1 to 6; for example, level 12 gives 6 and level 13 gives 1.
			int state = DataClassHandler<PlayerInfo>.data.GetLevel() % 6;
			if (state == 0)
				return 6;
			return state;
		}

		public void OpenCheckListCount()
		{
			m_IsCanCheck = true;
		}

		void Update()
		{
			// Once checking is enabled, an empty ball list counts as a cleared level, unless a
			// check is already queued.
			if (m_IsCanCheck)
			{
				if (BallControl.S.ActiveBallList.Count == 0 && m_CheckCancleID == -1)
				{
					m_HPValue = 0;
					ApplyDamage(0);
				}
			}
		}

		/// <summary>
		/// Clears the pending id first so a later check can be queued; if balls are still active,
		/// nothing happens here and the level stays.
		/// </summary>
		private void CheckScene(int v)
		{
			m_CheckCancleID = -1;
			if (BallControl.S.ActiveBallList.Count == 0)
			{
				// Order matters: the level is raised before RefreshHpValue, so the new pool
				// matches the new level, and ApplyDamage(0) then reports zero progress and zero
				// quit value.
				DataClassHandler<PlayerInfo>.data.AddLevel();
				RefreshHpValue();
				ApplyDamage(0);
				AllocateInitBall(0);
				DataClassHandler<PlayerInfo>.data.SetCurrentExp(0);
				if (m_CheckCancleID != -1)
				{
					TMonoSingleton<Timer>.S.Cancel(m_CheckCancleID);
					m_CheckCancleID = -1;
				}
			}
		}
	}
}
