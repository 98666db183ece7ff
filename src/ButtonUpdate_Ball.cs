/*
 * Draws a BallButton from a BigIntUpgradeHandler in three passes. It first sets visibility, icon,
 * colours and the localized title, then the level, damage, price and next-gain texts, then the
 * enabled state and lock sprite. Every redraw of a ball row comes through UpdateBallButtonUI, so
 * any change to a handler's level, price, value or actionable flag shows up here.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class ButtonUpdate_Ball : ButtonUpdater
    {
        public override void UpdateBallButtonUI(BallButton button, UpgradeHandler handler)
        {
            var ballHandler = handler as BigIntUpgradeHandler;
            button.ballBg.enabled = true;
            button.ballIcon.gameObject.SetActive(true);
            button.ballTitle.gameObject.SetActive(true);
            button.ballCurrentLevel.gameObject.SetActive(true);
            button.ballCurrentDPS.gameObject.SetActive(true);
            button.ballButton.gameObject.SetActive(true);
            button.backImage.gameObject.SetActive(true);
            button.superBallText.gameObject.SetActive(false);

            // Sprites are looked up by name through the holder panel, so the row needs a panel
            // before it is drawn.
            button.ballIcon.sprite = button.holderPanel.FindSprite(handler.data.icon, true);
            button.ballIcon.SetNativeSize();

            button.ballBg.color = button.colorArray[0];
            button.backImage.color = button.colorArray[2];

            button.ballTitle.text = TDLanguageTable.Get(handler.data.key);
            
            // The shown level is one less than the stored item level: a stored level of 1 shows as
            // Lv.0 and a stored level of 4 as Lv.3.
            button.ballCurrentLevel.text = "Lv." + (handler.info.GetItemLevel() - 1).ToString();
            button.ballCurrentDPS.text = "Damage: " + ballHandler.effectValue.FormatBigMoney();
            button.ballUpgradeValue.text = handler.info.GetPrice().FormatBigMoney();
            if (handler.info.GetItemLevel() > 1)
            {
                // The upgrade gain is wrapped in a BigInteger so it uses the same money format as
                // the price.
                button.ballNextDPS.text = "+" + new BigInteger(handler.GetUpgradeEffect()).FormatBigMoney();
            }
            else
            {
                button.ballNextDPS.text = "+" + new BigInteger(handler.GetUpgradeEffect()).FormatBigMoney();
            }

            button.superBallText.gameObject.SetActive(false);
            button.backImage.gameObject.SetActive(true);

            UpdateActionButton(button, handler);

            UpdateButtonState(button, handler);
        }

        protected void UpdateActionButton(BallButton button, UpgradeHandler handler)
        {
            var ballHandler = handler as BigIntUpgradeHandler;
            button.ballCurrentLevel.text = "Lv." + (handler.info.GetItemLevel() - 1).ToString();
            button.ballCurrentDPS.text = "Damage: " + ballHandler.effectValue.FormatBigMoney();
            button.ballUpgradeValue.text = handler.info.GetPrice().FormatBigMoney();
            if (handler.info.GetItemLevel() > 1)
            {
                button.ballNextDPS.text = "+" + new BigInteger(handler.GetUpgradeEffect()).FormatBigMoney();
            }
            else
            {
                button.ballNextDPS.text = "+" + new BigInteger(handler.GetUpgradeEffect()).FormatBigMoney();
            }
        }

        protected void UpdateButtonState(BallButton button, UpgradeHandler handler)
        {
            // The actionable flag decides whether the button takes clicks, which fill colour it
            // gets and how the lock image is tinted.
            if (handler.isActionAble)
            {
                button.ballButton.enabled = true;
                // Above level 1 the upgrade sprite shows in both states. At level 1 or lower the
                // lock shows open when the item can be bought and closed when it cannot.
                if (handler.info.GetItemLevel() > 1)
                {
                    button.LockImage.sprite = button.holderPanel.FindSprite("ui-button-upgrade", true);
                }
                else
                {
                    button.LockImage.sprite = button.holderPanel.FindSprite("UI-bottom-lockopen", true);
                }

                button.ballButtonBg.color = new Color(248f / 255, 186f / 255, 27f / 255);
                button.LockImage.color = Color.white;
            }
            else
            {
                button.ballButton.enabled = false;
                if (handler.info.GetItemLevel() > 1)
                {
                    button.LockImage.sprite = button.holderPanel.FindSprite("ui-button-upgrade", true);
                }
                else
                {
                    button.LockImage.sprite = button.holderPanel.FindSprite("UI-bottom-lockclose", true);
                }

                button.ballButtonBg.color = new Color(77f / 255, 77f / 255, 77f / 255);
                button.LockImage.color = Color.gray;
            }
            // Resizes the lock image to whichever sprite was just chosen.
            button.LockImage.SetNativeSize();
        }

    }
}
