/*
 * Booster bought with diamonds. It adds the item's initValue to the player's damage count and
 * sends OnDamageUp. It is offered only while the player holds at least initPrice diamonds, and the
 * base class deducts that price.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class DamageUpHandler : PurchaseBoosterHandler
    {
        public DamageUpHandler() : base()
        {

        }

        protected override void OnPurchseBooster()
        {
            DataClassHandler<PlayerInfo>.data.AddDamageCount(data.initValue);
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnDamageUp);
        }

        public override bool isActionAble
        {
            get
            {
                return DataClassHandler<PlayerInfo>.data.GetDiamondCount() >= data.initPrice;
            }
        }
    }
}
