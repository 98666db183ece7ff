/*
 * Shop handler for boosters paid in diamonds. A click sends OnUseDiamond, applies the subclass's
 * booster, then deducts initPrice diamonds.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class PurchaseBoosterHandler : ShopHandler
    {
        public PurchaseBoosterHandler() : base()
        {

        }

        /// <summary>
        /// 使用钻石购买加成
        /// </summary>
        protected override bool OnProcessClickAction()
        {
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnUseDiamond);
            // Subclasses apply their effect here; affordability has already been checked through
            // isActionAble in the caller.
            OnPurchseBooster();
            DataClassHandler<PlayerInfo>.data.AddDiamondCount(-data.initPrice);
            return true;
        }

        protected virtual void OnPurchseBooster()
        {

        }
    }
}
