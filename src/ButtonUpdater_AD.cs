/*
 * Fills an UpgradeButton for a skill driven by ads. The skill button is shown and the normal
 * action, ad-free button and item icon are hidden. Value labels are cleared and the count label is
 * set from the skill id. The rest depends on SkillHandler.skillState. Init states show a fixed
 * duration text, while Actived states show the remaining timer and use background index 1 instead
 * of 0. NoAd states disable the skill button with the "ui-button-1" sprite, and Prepared states
 * enable it with the "ui-botton-ADfree" sprite. The handler must be a SkillHandler, or the switch
 * dereferences null.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ButtonUpdater_AD : ButtonUpdater
    {
        /// <summary>
        /// 更新购买按钮
        /// </summary>
        public override void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
        {

            button.skillActionButton.gameObject.SetActive(true);
            button.actionButton.gameObject.SetActive(false);
            button.adFreeButton.gameObject.SetActive(false);
            button.currentValueLabel.gameObject.SetActive(true);
            button.itemIconImage.gameObject.SetActive(false);

            // The "as" cast yields null for any other handler type; the switch below relies on it
            // succeeding.
            SkillHandler skillHandler = handler as SkillHandler;
            button.currentValueLabel.text = string.Empty;
            button.valueUnitLabel.text = string.Empty;
            // Id 1 always costs one; every other id shows the current starPrice value from the
            // SimulationValueControl singleton.
            if (handler.data.id == 1)
            {
                button.count.text = "X 1";
            }
            else
            {
                button.count.text = string.Format("X {0}", TSingleton<SimulationValueControl>.S.starPrice.value);
            }

            switch (skillHandler.skillState)
            {
                // In both Init states the time label shows "Time↑" with "3MIN" for id 1, and
                // "Effect↑" with "10MIN" for any other id.
                case SkillHandler.SkillState.InitTimeAndNoAd:
                    button.skillTimeLabel.enabled = true;
                    if (handler.data.id == 1)
                    {
                        button.skillTimeLabel.text = "Time↑";
                        button.adSwitchState.text = "3MIN";
                    }
                    else
                    {
                        button.skillTimeLabel.text = "Effect↑";
                        button.adSwitchState.text = "10MIN";
                    }
                    button.adIcon.enabled = true;
                    button.skillActionButton.enabled = false;
                    button.bg0.sprite = button.holderPanel.GetBgSprite(0);
                    button.bg0.color = button.holderPanel.GetColorByIndex(0);
                    button.skillActionButtonBg0.sprite = button.holderPanel.FindSprite("ui-button-1");
                    break;

                case SkillHandler.SkillState.InitTimeAndPrepared:
                    button.skillTimeLabel.enabled = true;
                    button.adSwitchState.text = "Active";
                    if (handler.data.id == 1)
                    {
                        button.count.text = "X 1";
                        button.skillTimeLabel.text = "Time↑";
                        button.adSwitchState.text = "3MIN";
                    }
                    else
                    {
                        button.skillTimeLabel.text = "Effect↑";
                        button.adSwitchState.text = "10MIN";
                    }
                    button.adIcon.enabled = true;
                    button.skillActionButton.enabled = true;
                    button.bg0.sprite = button.holderPanel.GetBgSprite(0);
                    button.bg0.color = button.holderPanel.GetColorByIndex(0);
                    button.skillActionButtonBg0.sprite = button.holderPanel.FindSprite("ui-botton-ADfree");
                    break;

                case SkillHandler.SkillState.ActivedTimeAndNoAd:
                    button.skillTimeLabel.enabled = true;
                    // timerLeftSecond is formatted by DateFormatHelper for the countdown shown
                    // while the skill runs.
                    button.skillTimeLabel.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(skillHandler.timerLeftSecond);
                    button.adSwitchState.text = "Disabled";
                    // Only id 1 changes its count to "X 2" while active; other ids keep the
                    // starPrice count set at 400.
                    if (handler.data.id == 1)
                    {
                        button.count.text = "X 2";
                    }
                    button.adIcon.enabled = true;
                    button.skillActionButton.enabled = false;

                    button.bg0.sprite = button.holderPanel.GetBgSprite(1);
                    button.bg0.color = button.holderPanel.GetColorByIndex(1);
                    button.skillActionButtonBg0.sprite = button.holderPanel.FindSprite("ui-button-1");
                    break;

                case SkillHandler.SkillState.ActivedTimeAndPrepared:
                    button.skillTimeLabel.enabled = true;
                    button.skillTimeLabel.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(skillHandler.timerLeftSecond);
                    button.adIcon.enabled = true;
                    button.skillActionButton.enabled = true;
                    // Unlike ActivedTimeAndNoAd, this state enables the skill button and labels
                    // the switch "Upgrade".
                    button.adSwitchState.text = "Upgrade";
                    if (handler.data.id == 1)
                    {
                        button.count.text = "X 2";
                    }
                    button.bg0.sprite = button.holderPanel.GetBgSprite(1);
                    button.bg0.color = button.holderPanel.GetColorByIndex(1);
                    button.skillActionButtonBg0.sprite = button.holderPanel.FindSprite("ui-botton-ADfree");
                    break;

                // Any other state keeps the visibility and count set above, and the state labels
                // keep whatever an earlier call wrote.
                default:

                    break;
            }
        }
    }
}
