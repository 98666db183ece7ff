/*
 * While active, the star-price multiplier is the skill item's level plus the player's current
 * income multiplier. On finish it drops to 1 plus that multiplier, so the base income bonus is
 * kept. E.g. level 3 with multiplier 2 gives 5 during the skill and 3 afterwards.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class RevenueHandler : SkillHandler
    {

        public RevenueHandler() : base()
        {

        }

        protected override void OnSkillActive()
        {
            TSingleton<SimulationValueControl>.S.starPrice.SetMultipleValue(m_Info.GetItemLevel() + DataClassHandler<PlayerInfo>.data.GetCurrentIncomeMultier());
        }

        protected override void OnSkillFinish()
        {
            TSingleton<SimulationValueControl>.S.starPrice.SetMultipleValue(1 + DataClassHandler<PlayerInfo>.data.GetCurrentIncomeMultier());
            m_Info.RefreshLevel();
            FireValueUpdateEvent();
        }


        public override int lastMinute
        {
            get
            {
                return 30;
            }
        }
    }
}
