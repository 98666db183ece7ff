/*
 * While active, sets the star-price multiplier to the skill item's current level. On finish it
 * resets the multiplier to 1, refreshes the level and fires the value update so listeners redraw.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BallSpeedHandler : SkillHandler
    {

        public BallSpeedHandler() : base()
        {

        }

        protected override void OnSkillActive()
        {
            TSingleton<SimulationValueControl>.S.starPrice.SetMultipleValue(m_Info.GetItemLevel());
        }

        protected override void OnSkillFinish()
        {
            TSingleton<SimulationValueControl>.S.starPrice.SetMultipleValue(1);
            m_Info.RefreshLevel();
            FireValueUpdateEvent();
        }


        public override int lastMinute
        {
            get
            {
                return 20;
            }
        }
    }
}
