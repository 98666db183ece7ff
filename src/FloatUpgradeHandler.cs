/*
 * Upgrade handler whose effect is a float, A*level + B + C, using group index 0 of the note value
 * table. CalculateValue caches the current level's value, DoUpdateDisplayString writes it to both
 * display strings, and GetUpgradeEffect returns the gain from one more level.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class FloatUpgradeHandler : UpgradeHandler
    {

        protected float m_EffectValue;

        public FloatUpgradeHandler() : base()
        {

        }

        public float effectValue { get { return m_EffectValue; } }

        protected override void CalculateValue()
        {
            m_EffectValue = GetEffectValueByLevel(info.GetItemLevel());
        }

        /// <summary>
        /// Calculate current display string and update value;
        /// </summary>
        public void UpdateDisplayStringAndCalculateValue()
        {
            // The value must be recalculated first, because the display string is built from
            // m_EffectValue.
            CalculateValue();
            DoUpdateDisplayString();
        }

        /// <summary>
        /// 获取升级的效果
        /// </summary>
        public override string GetUpgradeEffect()
        {
            return (GetEffectValueByLevel(info.GetItemLevel() + 1) - GetEffectValueByLevel(info.GetItemLevel())).ToString();
        }

        protected float GetEffectValueByLevel(int level)
        {
            // The level is shifted down by one and raised to at least 1, so raw levels 0, 1 and 2
            // all use 1; e.g. A=0.5, B=1, C=0 gives 1.5 for each of them.
            level--;
            if (level <= 0)
            {
                level = 1;
            }
            // valueID -1 means there is no table row, and the effect is fixed at 1.
            if (m_Data.valueID == -1)
            {
                return 1;
            }
            float aValue = float.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceAValueGroup()[0]);
            float bValue = float.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[0]);
            float cValue = float.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceCValueGroup()[0]);
            return aValue * level + bValue + cValue;
        }

        protected override void DoUpdateDisplayString()
        {
            m_DisplayEffectValueCurrency = m_DisplayEffectValue = m_EffectValue.ToString();
        }
    }
}
