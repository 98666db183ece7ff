/*
 * Fills an UpgradeButton for a plain upgrade item. UpdateButtonUI shows the normal action button
 * and the item icon, hides the skill and ad-free buttons, and writes the effect value, background
 * and icon. It then calls UpdateActionButton for the price or "Max" label, which in turn calls
 * UpdateActionButtonState to set enablement and colour. That last step may show adFreeButton and
 * hide actionButton again, so it must run after the visibility settings at the top of
 * UpdateButtonUI or they would undo it.
 */
using Qarth;

namespace SydaTia.Game
{
    // 道具
    public class ButtonUpdate_Normal : ButtonUpdater
    {
        public override void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
        {
            button.actionButton.gameObject.SetActive(true);
            button.skillActionButton.gameObject.SetActive(false);
            button.adFreeButton.gameObject.SetActive(false);
            button.currentValueLabel.gameObject.SetActive(false);
            button.itemIconImage.gameObject.SetActive(true);

            // The effect value comes back as a string and must parse as a float under the current
            // culture. Format "g3" keeps three significant digits, so "0.4567" shows as 0.457 and
            // "1234.5" as 1.23E+03, followed by the localized unit.
            button.valueUnitLabel.text = string.Format("{0:g3}", float.Parse(handler.GetDisplayEffectValue(true))) + " " + TDLanguageTable.Get(handler.data.unitDisplay);
            button.bg0.sprite = button.holderPanel.GetBgSprite(0);
            button.bg0.color = CommonPalette.StringToColor("27414a");
            button.itemIconImage.sprite = button.holderPanel.FindSprite(handler.data.icon, false);
            button.itemIconImage.SetNativeSize();

            UpdateActionButton(button, handler);
        }

        protected void UpdateActionButton(UpgradeButton button, UpgradeHandler handler)
        {
            // At max level the price and upgrade arrow are hidden and the lock label is reused to
            // show "Max".
            if (handler.isMaxLevel)
            {
                button.priceLabel.enabled = false;
                button.upgradeImage.enabled = false;
                button.lockModelDesLabel.enabled = true;
                button.lockModelDesLabel.text = "Max";
            }
            else
            {
                button.priceLabel.enabled = true;
                button.upgradeImage.enabled = true;
                button.lockModelDesLabel.enabled = false;
                button.priceLabel.text = handler.info.GetDisplayPriceValue(true);
            }

            // Runs after the labels so the enabled flag and colour match the level just shown.
            UpdateActionButtonState(button, handler);
        }

        protected void UpdateActionButtonState(UpgradeButton button, UpgradeHandler handler)
        {
            if (handler.isMaxLevel)
            {
                button.actionButton.enabled = false;
                button.actionButtonBg0.color = CommonPalette.StringToColor("777777");
            }
            else if (handler.isActionAble)
            {
                button.actionButton.enabled = true;
                button.actionButtonBg0.color = CommonPalette.StringToColor("25c0b7");
            }
            else
            {
                // The ad-free offer replaces the action button only when all of these hold: this
                // handler's info is the one UpgradeHandlerMgr currently tracks, its
                // continuousCount is at least 2, the data id is not 12, and the "Reward0" rewarded
                // ad is ready.
                if (handler.info == UpgradeHandlerMgr.S.info && UpgradeHandlerMgr.S.continuousCount >= 2 && (handler.data.id != 12) && AdsMgr.S.GetAdInterface("Reward0").isAdReady)
                {
                    button.adFreeButton.gameObject.SetActive(true);
                    button.actionButton.gameObject.SetActive(false);
                }
                // This runs whether or not the ad-free swap happened, so the action button is
                // disabled and greyed even while it is hidden.
                button.actionButton.enabled = false;
                button.actionButtonBg0.color = CommonPalette.StringToColor("777777");
            }
        }
    }
}
