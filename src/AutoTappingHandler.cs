/*
 * Runs the auto-tapping skill. On activation it sends OnAutoTapping with the seconds left, but if
 * gameplay is not yet initialised it polls every 0.1 seconds on a timer until it is, then sends
 * the event and cancels the poll. On finish it stops auto-tapping on the ball controller,
 * refreshes the level and fires the value update.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class AutoTappingHandler : SkillHandler
    {
        bool m_IsReqLevel = false;
        /// <summary>
        /// Id of the pending poll timer, or -1 when no poll is posted.
        /// </summary>
        private int m_cancleID = -1;

        public AutoTappingHandler() : base()
        {

        }

        protected override void OnSkillActive()
        {
            if(GameplayMgr.S.isInitAlready)
            {
                TSingleton<EventSystem>.S.Send<EventID>(EventID.OnAutoTapping, timerLeftSecond);
            }
            else
            {
                m_cancleID = TMonoSingleton<Timer>.S.Post2Scale(Check4ActiveSkill, 0.1f, -1);
            }
        }

        private void Check4ActiveSkill(int v)
        {
            if (GameplayMgr.S.isInitAlready)
            {
                TSingleton<EventSystem>.S.Send<EventID>(EventID.OnAutoTapping, timerLeftSecond);
                // Cancelling here stops the poll after the first successful send, so the event is
                // sent only once per activation.
                TMonoSingleton<Timer>.S.Cancel(m_cancleID);
                m_cancleID = -1;
            }
        }

        protected override void OnSkillFinish()
        {
            BallControl.S.CancelAutoTapping();
            m_Info.RefreshLevel();
            FireValueUpdateEvent();
        }


        public override int lastMinute
        {
            get
            {
                return 3;
            }
        }
    }
}
