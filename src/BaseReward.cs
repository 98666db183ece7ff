/*
 * Each reward loads its random-reward config by id and starts a countdown tick when it is
 * initialised. Every scaled second, the tick asks its RewardInfo to reduce the remaining time.
 * When that call returns true, the tick stops, the reward hides through DoHideWithAnim and the
 * info is dropped. Subclasses supply the selection behaviour in Active and may replace the hide
 * step. ActiveReward, DoTimeKeep and the tick all do nothing until InitReward has run.
 */
using UnityEngine;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class BaseReward : MonoBehaviour
	{
        protected TDRandomRewards m_Data;
        protected RewardInfo m_Info;
        protected bool m_IsInitReward;

        private int m_RewardCancleID = -1;

        /// <summary>
        /// Call order matters: m_Info and the init flag must be set before DoTimeKeep, because
        /// DoTimeKeep and the tick both return early while the flag is false.
        /// </summary>
        public void InitReward(int id, RewardInfo info)
        {
            m_Data = TDRandomRewardsTable.GetData(id);
            m_Info = info;
            m_IsInitReward = true;
            DoTimeKeep();
        }

        public void ActiveReward()
        {
            if (!m_IsInitReward)
            {
                return;
            }

            Active();
        }

        public void DoTimeKeep()
        {
            if (!m_IsInitReward)
            {
                return;
            }

            // Cancelling first keeps at most one countdown timer per reward, so a repeat call
            // restarts the count instead of running two timers at once.
            if (m_RewardCancleID > -1)
            {
                Timer.S.Cancel(m_RewardCancleID);
                
                m_RewardCancleID = -1;
            }

            m_RewardCancleID = Timer.S.Post2Scale(ReduceKeepTime, 1f, -1);
        }

        public virtual void DoHideWithAnim()
        {
            // -- 消亡动画
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
        }

        public virtual void Active()
        {
            //-- 选中Item后
        }

        /// <summary>
        /// Cancels the tick so the timer cannot call back into a destroyed component.
        /// </summary>
        void OnDestroy()
        {
            Timer.S.Cancel(m_RewardCancleID);
        }

        void ReduceKeepTime(int v)
        {
            if (!m_IsInitReward)
            {
                return;
            }

            if (m_Info.ReduceLeftTime())
            {
                Timer.S.Cancel(m_RewardCancleID);
                m_RewardCancleID = -1;

                DoHideWithAnim();
                m_Info = null;
            }
        }
    }
}
