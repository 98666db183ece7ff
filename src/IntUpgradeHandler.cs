/*
 * Upgrade handler with an integer effect of valueFactor * level + initValue; e.g. factor 2 and
 * init 5 at level 3 give 11. The number is shown unformatted as both display strings.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class IntUpgradeHandler : UpgradeHandler
    {
        protected int m_EffectValue;

        public IntUpgradeHandler() : base()
        {
        }

        public int effectValue { get { return m_EffectValue; } }

        protected override void CalculateValue()
        {
            m_EffectValue = m_Data.valueFactor * info.GetItemLevel() + m_Data.initValue;
        }

        protected override void DoUpdateDisplayString()
        {
            m_DisplayEffectValueCurrency = m_DisplayEffectValue = m_EffectValue.ToString();
        }
    }
}
