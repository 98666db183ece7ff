/*
 * Draws a MallButton for a diamond shop item in one of two layouts, chosen by requireShopFormat.
 * The header layout shows only the title text. The item layout shows the icon, title, description,
 * diamond price and a purchase button that the handler's actionable flag enables. For item id 51
 * in the header layout, the updater keeps the row and handler in fields and redraws them on each
 * damage-up event, adding the player's damage count to the title.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class ButtonUpdate_Diammond : ButtonUpdater
    {
        private MallButton button;
        private UpgradeHandler handler;

        public override void UpdateMallButtonUI(MallButton button, UpgradeHandler handler)
        {
            button.bg.color = button.buttonColor;
            button.backImage.color = button.backImageColor;
            // Ids 51 and 56 skip the icon, diamond sprite and background setup; all other ids get
            // them on every draw.
            if (handler.data.id != 51 && handler.data.id != 56)
            {
                button.Icon.sprite = button.holderPanel.FindSprite(handler.data.icon, true);
                button.bg.enabled = true;
                button.Icon.SetNativeSize();
                button.buttonIcon.sprite = button.holderPanel.FindSprite("UI-button-diamond", true);
                button.buttonIcon.SetNativeSize();
                button.backImage.gameObject.SetActive(true);
            }
            if (handler.data.requireShopFormat)
            {
                if (handler.data.id == 51)
                {
                    this.button = button;
                    this.handler = handler;
                    // For example, a damage count of 3 gives the localized title followed by two
                    // spaces, x, two spaces and 3.
                    button.totalTitle.text = TDLanguageTable.Get(handler.data.title) + "  x  " + DataClassHandler<PlayerInfo>.data.m_DamageCount.ToString();
                    TSingleton<EventSystem>.S.Register(EventID.OnDamageUp, OnDamageUp);
                }
                else
                {
                    button.totalTitle.text = TDLanguageTable.Get(handler.data.title);
                }
                // The header layout hides every item-layout element, so only totalTitle stays
                // visible.
                button.bg.enabled = false;
                button.Icon.gameObject.SetActive(false);
                button.title.gameObject.SetActive(false);
                button.description.gameObject.SetActive(false);
                button.purchaseButton.gameObject.SetActive(false);
                button.buttonIcon.gameObject.SetActive(false);
                button.totalTitle.gameObject.SetActive(true);
                button.backImage.gameObject.SetActive(false);
            }
            else
            {
                button.title.text = TDLanguageTable.Get(handler.data.title);
                button.description.text = handler.data.description;
                // The price shown is the item's initial price from its data, not a price from the
                // handler.
                button.diamondPrice.text = handler.data.initPrice.ToString();
                
                button.Icon.gameObject.SetActive(true);
                button.title.gameObject.SetActive(true);
                button.description.gameObject.SetActive(true);
                button.purchaseButton.gameObject.SetActive(true);
                button.buttonIcon.gameObject.SetActive(true);
                button.totalTitle.gameObject.SetActive(false);
                UpdateButtonState(button, handler);
            }
        }

        private void UpdateButtonState(MallButton button, UpgradeHandler handler)
        {
            // Ids below 56 are read as DamageUpHandler and the rest as PurchaseGoldHandler: id 55
            // takes the first branch and id 56 the second.
            if (handler.data.id < 56)
            {
                var diammondHandler = handler as DamageUpHandler;
                if (diammondHandler.isActionAble)
                {
                    button.purchaseButton.enabled = true;
                }
                else
                {
                    button.purchaseButton.enabled = false;
                }
            }
            else
            {
                var diammondHandler = handler as PurchaseGoldHandler;
                if (diammondHandler.isActionAble)
                {
                    button.purchaseButton.enabled = true;
                }
                else
                {
                    button.purchaseButton.enabled = false;
                }
            }
        }

        private void OnDamageUp(int key, params object[] param)
        {
            if (handler != null && button != null)
            {
                UpdateMallButtonUI(button, handler);
            }
        }
    }
}
