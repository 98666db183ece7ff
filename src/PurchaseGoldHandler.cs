/*
 * Diamond purchase that grants gold for the number of hours given by initValue and deducts
 * initPrice diamonds. It then logs a PurchaseGoldBooster analytics event with the item key and
 * sends OnTimeTravel.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class PurchaseGoldHandler : ShopHandler
    {
        public PurchaseGoldHandler() : base()
        {

        }

        protected override bool OnProcessClickAction()
        {
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnUseDiamond);
            DataClassHandler<PlayerInfo>.data.AddGoldCount(CalculateEarnGold(data.initValue));
            DataClassHandler<PlayerInfo>.data.AddDiamondCount(-data.initPrice);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("PurchaseGoldBooster", data.key);
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnTimeTravel);
            return true;
        }

        private BigInteger CalculateEarnGold(int hours)
        {
            // Ten times total DPS per hour; e.g. DPS 500 with initValue 2 gives 500*10*2 = 10000
            // gold.
            return DataClassHandler<PlayerInfo>.data.GetTotalDPS() * 10 * hours;
        }


        public override bool isActionAble
        {
            get
            {
                // Compares diamonds against initPrice, the amount this class deducts, instead of
                // the info price used by ShopHandler.
                return DataClassHandler<PlayerInfo>.data.GetDiamondCount() >= data.initPrice;
            }
        }
    }
}
