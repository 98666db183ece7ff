/*
 * While active, the tap multiplier is 10 plus the player's current income multiplier, whatever the
 * item level. On finish it returns to 1 plus that multiplier, refreshes the level and fires the
 * value update. E.g. multiplier 2 gives 12 during the skill and 3 afterwards.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class TapDamageHandler : SkillHandler
    {
        public TapDamageHandler() : base()
        {

        }

        protected override void OnSkillActive()
        {
            TSingleton<SimulationValueControl>.S.tapMultiple.SetMultipleValue(10 + DataClassHandler<PlayerInfo>.data.GetCurrentIncomeMultier());
        }

        protected override void OnSkillFinish()
        {
            TSingleton<SimulationValueControl>.S.tapMultiple.SetMultipleValue(1 + DataClassHandler<PlayerInfo>.data.GetCurrentIncomeMultier());
            m_Info.RefreshLevel();
            FireValueUpdateEvent();
        }


        public override int lastMinute
        {
            get
            {
                return 5;
            }
        }
    }
}
