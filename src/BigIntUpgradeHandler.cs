/*
 * Computes a BigInteger effect for an upgrade item from a three-tier formula whose A, B and C
 * coefficients come from the note value table, with the tier chosen by level. The result is cached
 * in m_EffectValue, filled when the base calls CalculateValue or lazily on read. GetUpgradeEffect
 * returns the gain from the current level to the next one as a string.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BigIntUpgradeHandler : UpgradeHandler
    {
        protected Qarth.BigInteger m_EffectValue;

        public BigIntUpgradeHandler() : base()
        {

        }

        /// <summary>
        /// A cached zero counts as not yet computed, so a level whose formula gives 0 is
        /// recalculated on every read.
        /// </summary>
        public Qarth.BigInteger effectValue { get { if (m_EffectValue == 0) { CalculateEffectValue(); } return m_EffectValue; } }

        protected override void CalculateValue()
        {
            CalculateEffectValue();
        }

        protected void CalculateEffectValue()
        {
            m_EffectValue = GetEffctValueByLevel(info.GetItemLevel());
        }

        protected Qarth.BigInteger GetEffctValueByLevel(int level)
        {
            Qarth.BigInteger result = 1;
            Qarth.BigInteger outerA = 1;
            // The level is shifted down by one and clamped at zero, so raw levels 0 and 1 both
            // land in the lowest branch.
            level--;
            if(level < 0)
            {
                level = 0;
            }
            // Tier bounds: above z uses group index 2, above y index 1, above x index 0, otherwise
            // the result is 0; item id 0 moves y and z to 50 and 100.
            int x = 0;
            int y = 20;
            int z = 50;

            if (m_Data.id == 0)
            {
                x = 0;
                y = 50;
                z = 100;
            }

            // An item with valueID -1 has no table row and always gets 1.
            if (m_Data.valueID == -1)
            {
                return result;
            }
            // Top tier: A^(B+level) * C / 10^(B+level), all in integer arithmetic, so the division
            // truncates; the loop bound re-reads the table each pass.
            if (level > z)
            {
                Qarth.BigInteger innerA = new Qarth.BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceAValueGroup()[2]);
                Qarth.BigInteger innerC = new Qarth.BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceCValueGroup()[2]);

                for (int i = 0; i < int.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[2]) + level; i++)
                {
                    result *= innerA;
                }

                for (int i = 0; i < int.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[2]) + level; i++)
                {
                    outerA *= 10;
                }
                result = result * innerC / outerA;
            }
            else if (level > y)
            {
                Qarth.BigInteger innerA = new Qarth.BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceAValueGroup()[1]);
                Qarth.BigInteger innerB = new Qarth.BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[1]);
                Qarth.BigInteger innerC = new Qarth.BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceCValueGroup()[1]);

                // Middle tier: A * (level - B)^C; e.g. A=2, B=10, C=2 at shifted level 30 gives
                // 2*20*20 = 800.
                for (int i = 0; i < innerC; i++)
                {
                    result *= level - innerB;
                }
                result *= innerA;
            }
            else if(level > x)
            {
                Qarth.BigInteger innerA = new Qarth.BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceAValueGroup()[0]);
                Qarth.BigInteger innerB = new Qarth.BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[0]);
                Qarth.BigInteger innerC = new Qarth.BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceCValueGroup()[0]);
                // Lowest tier is linear: A*level + B + C; e.g. A=5, B=3, C=2 at shifted level 4
                // gives 20+3+2 = 25.
                result = innerA * level + innerB + innerC;
            }
            else
            {
                result = 0;
            }
            return result;
        }



        public override string GetUpgradeEffect()
        {
            // Both levels go through the same shift; e.g. raw levels 1 and 2 compare shifted
            // levels 0 and 1, giving the lowest-tier value minus zero.
            return (GetEffctValueByLevel(info.GetItemLevel()+1)- GetEffctValueByLevel(info.GetItemLevel())).ToString();
        }
    }
}
