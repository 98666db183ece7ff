/*
 * Fills a BallButton for a ball that needs unlocking, choosing one of three layouts in order:
 * already bought (m_ItemLevel is not -1), buyable (player level has reached unlockLevel), or
 * locked. Ids below 21 are read through BigIntUpgradeHandler with BigInteger formatting; other ids
 * go through FloatUpgradeHandler and show a fixed "+0.1" gain. The bought layout hands the labels
 * to UpdateActionButton and the lock icon to UpdateButtonState, the buyable one uses only
 * UpdateButtonState, and the locked one sets its lock visuals inline. Background colours are set
 * last for every handler, including ones with requireUnlock false, which get nothing else.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class ButtonUpdate_Unlock : ButtonUpdater
    {
        public override void UpdateBallButtonUI(BallButton button, UpgradeHandler handler)
        {
            // The cast yields null for non-BigInt handlers, so bigHandler is only dereferenced in
            // id-below-21 branches. Ids of 21 and up must be FloatUpgradeHandler or the casts
            // below throw InvalidCastException.
            BigIntUpgradeHandler bigHandler = handler as BigIntUpgradeHandler;
            if (handler.data.requireUnlock)
            {
                button.ballIcon.sprite = button.holderPanel.FindSprite(handler.data.icon, true);
                button.ballIcon.SetNativeSize();
                // An item level of -1 marks a ball that has never been bought.
                if (handler.info.m_ItemLevel != -1)
                {
                    // 购买方块过的
                    button.ballBg.enabled = true;
                    button.ballIcon.gameObject.SetActive(true);
                    button.ballTitle.gameObject.SetActive(true);
                    button.ballCurrentLevel.gameObject.SetActive(true);
                    button.ballCurrentDPS.gameObject.SetActive(true);
                    button.ballButton.gameObject.SetActive(true);
                    button.ballButton.enabled = true;
                    button.superBallText.gameObject.SetActive(false);
                    button.backImage.gameObject.SetActive(true);
                    button.ballTitle.text = TDLanguageTable.Get(handler.data.key);
                    // The displayed level is one below the stored level, so a stored level of 3
                    // shows as "Lv.2".
                    button.ballCurrentLevel.text = "Lv." + (handler.info.GetItemLevel() - 1).ToString();
                    // For an owned ball this label holds the next upgrade price; the other two
                    // layouts put the required player level here instead.
                    button.ballUpgradeValue.text = StringHelper.FormatBigMoney(handler.info.GetPrice());
                    if (handler.data.id < 21)
                    {
                        button.ballCurrentDPS.text = "Damage: " + StringHelper.FormatBigMoney(bigHandler.effectValue);
                        button.ballNextDPS.text = "+" + StringHelper.FormatBigMoney(new Qarth.BigInteger(handler.GetUpgradeEffect()));
                    }
                    else
                    {
                        button.ballCurrentDPS.text = "Damage: " + ((FloatUpgradeHandler)handler).effectValue;
                        button.ballNextDPS.text = "+0.1";
                    }
                    button.superBallText.gameObject.SetActive(false);
                    button.backImage.gameObject.SetActive(true);
                    // UpdateActionButton rewrites the same level, damage and price labels set
                    // above. UpdateButtonState then overrides the enabled flag set at 160 using
                    // isActionAble.
                    UpdateActionButton(button, handler);
                    UpdateButtonState(button, handler);
                }
                else if (DataClassHandler<PlayerInfo>.data.GetLevel() >= handler.data.unlockLevel)
                {
                    // 可购买方块
                    button.ballBg.enabled = true;
                    button.ballIcon.gameObject.SetActive(true);
                    button.ballTitle.gameObject.SetActive(true);
                    button.ballCurrentLevel.gameObject.SetActive(true);
                    button.ballCurrentDPS.gameObject.SetActive(true);
                    button.ballButton.gameObject.SetActive(true);
                    button.ballButton.enabled = true;
                    button.backImage.gameObject.SetActive(true);
                    button.superBallText.gameObject.SetActive(false);
                    button.ballTitle.text = TDLanguageTable.Get(handler.data.key);
                    // Not yet bought, so the row shows level 0 and zero damage and only previews
                    // the gain.
                    button.ballCurrentLevel.text = "LV. 0";
                    button.ballCurrentDPS.text = "Damage: " + "0";
                    button.ballUpgradeValue.text = "Lv." + handler.data.unlockLevel;
                    if (handler.data.id < 21)
                    {
                        button.ballNextDPS.text = "+" + StringHelper.FormatBigMoney(new Qarth.BigInteger(handler.GetUpgradeEffect()));
                    }
                    else
                    {
                        button.ballNextDPS.text = "+0.1";
                    }
                    button.backImage.gameObject.SetActive(true);
                    button.superBallText.gameObject.SetActive(false);
                    // UpdateActionButton is skipped here so the zeroed labels above stay; only the
                    // button state and lock icon are refreshed.
                    UpdateButtonState(button, handler);
                }
                else
                {
                    // 不可解锁方块
                    button.ballBg.enabled = true;
                    // 方块图片
                    button.ballIcon.gameObject.SetActive(true);
                    //方块名称
                    button.ballTitle.gameObject.SetActive(true);
                    // LV 0
                    button.ballCurrentLevel.gameObject.SetActive(true);
                    // Demage: 0
                    button.ballCurrentDPS.gameObject.SetActive(true);
                    button.ballButton.gameObject.SetActive(true);
                    // 按钮锁住
                    button.ballButton.enabled = false;
                    button.superBallText.gameObject.SetActive(false);
                    button.backImage.gameObject.SetActive(true);
                    button.ballTitle.text = TDLanguageTable.Get(handler.data.key);
                    button.ballCurrentLevel.text = "LV. 0";
                    button.ballCurrentDPS.text = "Damage: " + "0";
                    button.ballUpgradeValue.text = "Lv." + handler.data.unlockLevel;
                    if (handler.data.id < 21)
                    {
                        button.ballNextDPS.text = "+" + StringHelper.FormatBigMoney(new Qarth.BigInteger(bigHandler.GetUpgradeEffect()));
                    }
                    else
                    {
                        button.ballNextDPS.text = "+0.1";
                    }
                    button.superBallText.gameObject.SetActive(false);
                    button.backImage.gameObject.SetActive(true);
                    // These lines set the closed-lock sprite, grey tint and dark background
                    // inline.
                    button.LockImage.sprite = button.holderPanel.FindSprite("UI-bottom-lockclose", true);
                    button.LockImage.SetNativeSize();
                    // Color takes components from 0 to 1, so byte-style values are written as
                    // fractions.
                    button.ballButtonBg.color = new Color(77f/255, 77f/255, 77f / 256, 1);
                    button.LockImage.color = Color.gray;
                }
            }
            // colorArray needs at least four entries: slots 0 and 2 colour ids below 21, and slots
            // 1 and 3 colour the rest.
            if (handler.data.id < 21)
            {
                button.ballBg.color = button.colorArray[0];
                button.backImage.color = button.colorArray[2];
            }
            else
            {
                button.ballBg.color = button.colorArray[1];
                button.backImage.color = button.colorArray[3];
            }
        }

        /// <summary>
        /// Refreshes the labels of an owned ball from current handler values: level (stored level
        /// minus one), current damage, next gain and upgrade price. Handler type must match the id
        /// rule described at the top of UpdateBallButtonUI.
        /// </summary>
        protected void UpdateActionButton(BallButton button, UpgradeHandler handler)
        {
            BigIntUpgradeHandler bigHandler = handler as BigIntUpgradeHandler;
            button.ballCurrentLevel.text = "Lv." + (handler.info.GetItemLevel() - 1).ToString();
            if (handler.data.id < 21)
            {
                button.ballCurrentDPS.text = "Damage: " + StringHelper.FormatBigMoney(bigHandler.effectValue);
                button.ballNextDPS.text = "+" + StringHelper.FormatBigMoney(new Qarth.BigInteger(bigHandler.GetUpgradeEffect()));
            }
            else
            {
                button.ballCurrentDPS.text = "Damage: " + ((FloatUpgradeHandler)handler).effectValue;
                button.ballNextDPS.text = "+0.1";
            }
            
            button.ballUpgradeValue.text = StringHelper.FormatBigMoney(handler.info.GetPrice());
        }

        /// <summary>
        /// Sets button enablement from isActionAble. The lock image shows the upgrade sprite once
        /// the stored item level is above 0, otherwise an open or closed lock depending on
        /// isActionAble. Actionable rows get a white icon and a highlight background; the rest get
        /// a grey icon and a dark background.
        /// </summary>
        protected void UpdateButtonState(BallButton button, UpgradeHandler handler)
        {
            if (handler.isActionAble)
            {
                button.ballButton.enabled = true;
                if (handler.info.GetItemLevel() > 0)
                {
                    button.LockImage.sprite = button.holderPanel.FindSprite("ui-button-upgrade", true);
                }
                else
                {
                    button.LockImage.sprite = button.holderPanel.FindSprite("UI-bottom-lockopen", true);
                }
                button.LockImage.color = Color.white;
                button.ballButtonBg.color = new Color(248f / 255, 186f / 255, 27f / 256, 1);
            }
            else
            {
                button.ballButton.enabled = false;
                if (handler.info.GetItemLevel() > 0)
                {
                    button.LockImage.sprite = button.holderPanel.FindSprite("ui-button-upgrade", true);
                }
                else
                {
                    button.LockImage.sprite = button.holderPanel.FindSprite("UI-bottom-lockclose", true);
                }
                button.ballButtonBg.color = new Color(77f / 255, 77f / 255, 77f / 256, 1);
                button.LockImage.color = Color.gray;
            }
            // Resizes after the sprite has been swapped so the image matches whichever sprite was
            // chosen.
            button.LockImage.SetNativeSize();
        }
    }
}
