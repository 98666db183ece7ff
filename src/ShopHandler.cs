/*
 * Base for shop items paid in diamonds. On init it looks up the purchase record in the purchase
 * table by item key. A click passes that record to the purchase manager.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShopHandler : IntUpgradeHandler
    {
        private TDPurchase m_Purchase = null;

        public ShopHandler() : base()
        {

        }

        public TDPurchase purchase
        {
            get
            {
                // The lazy lookup runs only for items with an id below 51; otherwise the value set
                // by OnHandlerInit is returned.
                if (m_Purchase == null)
                {
                    if (data.id < 51)
                    {
                        m_Purchase = TDPurchaseTable.GetData(data.key);
                    }
                }
                return m_Purchase;
            }
        }

        protected override void OnHandlerInit()
        {
            m_Purchase = TDPurchaseTable.GetData(data.key);
        }

        public override bool isActionAble
        {
            get {
                // Compares diamonds against the price from UpgradeInfo; subclasses that charge
                // initPrice override this.
                return DataClassHandler<PlayerInfo>.data.GetDiamondCount() >= m_Info.GetPrice();
            }
        }

        protected override bool OnProcessClickAction()
        {
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(m_Purchase);
            return true;
        }
    }
}
