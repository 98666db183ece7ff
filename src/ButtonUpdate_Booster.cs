/*
 * Draws a BoosterButton from the state of a SkillHandler. Each of the four skill states sets
 * whether the button takes clicks, the time text, the action caption and the fill colour.
 * UpdateGuideUI draws the other layout, used by BoosterButton while a guide is active. The normal
 * draw switches the two roots back.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class ButtonUpdate_Booster : ButtonUpdater
    {
        private BoosterButton m_BooserButton;

        public override void UpdateBoosterButtonUI(BoosterButton button, UpgradeHandler handler)
        {
            button.m_GuideRoot.gameObject.SetActive(false);
            button.m_NormalRoot.gameObject.SetActive(true);
            // The title is looked up by a key built from the item id; for example, id 7 gives
            // Booster_7.
            button.title.text = TDLanguageTable.Get(string.Format("Booster_{0}", handler.data.id));

            button.bg.color = button.buttonColor;
            button.backImage.color = button.backImageColor;
            button.Icon.sprite = button.holderPanel.FindSprite(handler.data.icon, true);
            button.Icon.SetNativeSize();
            var skillHandler = handler as SkillHandler;
            // InitTime states show the item description as the time, and ActivedTime states show
            // the handler's remaining seconds. NoAd states disable the button and show Disabled.
            // Prepared states enable it and show Booster before activation or Extend while the
            // skill runs.
            switch (skillHandler.skillState)
            {
                case SkillHandler.SkillState.InitTimeAndNoAd:
                    button.skillActionButton.enabled = false;
                    button.time.text = "Time:" + handler.data.description;
                    button.skillActionState.text = "Disabled";
                    button.lockImage.sprite = button.holderPanel.FindSprite("UI-bonus-04", true);
                    button.lockImage.SetNativeSize();
                    button.skillActionButtonBg.color = new Color(77f / 255, 77f / 255, 77f / 255);
                    break;
                case SkillHandler.SkillState.InitTimeAndPrepared:
                    button.skillActionButton.enabled = true;
                    button.time.text = "Time:" + handler.data.description;
                    button.skillActionState.text = "Booster";
                    button.skillActionButtonBg.color = new Color(248f / 255, 186f / 255, 27f / 255);
                    button.lockImage.sprite = button.holderPanel.FindSprite("UI-bonus-04", true);
                    button.lockImage.SetNativeSize();
                    break;
                case SkillHandler.SkillState.ActivedTimeAndNoAd:
                    button.skillActionButton.enabled = false;
                    button.time.text = "Time:" + DateFormatHelper.FormatMaxUnitTimeOutTwo(skillHandler.timerLeftSecond);
                    button.skillActionState.text = "Disabled";
                    button.lockImage.sprite = button.holderPanel.FindSprite("UI-bonus-04", true);
                    button.lockImage.SetNativeSize();
                    button.skillActionButtonBg.color = new Color(77f / 255, 77f / 255, 77f / 255);
                    break;
                case SkillHandler.SkillState.ActivedTimeAndPrepared:
                    button.skillActionButton.enabled = true;
                    button.time.text = "Time:" + DateFormatHelper.FormatMaxUnitTimeOutTwo(skillHandler.timerLeftSecond);
                    button.skillActionState.text = "Extend";
                    button.skillActionButtonBg.color = new Color(248f / 255, 186f / 255, 27f / 255);
                    button.lockImage.sprite = button.holderPanel.FindSprite("UI-bonus-04", true);
                    button.lockImage.SetNativeSize();
                    break;              
                // Any other state keeps the time, caption, lock and button settings from the
                // previous draw; only the title, colours and icon above are refreshed.
                default:
                    break;
            }

        }

        public override void UpdateGuideUI(BoosterButton button, UpgradeHandler handler)
        {
            // Only the roots, the fill and the button's enabled state change here; the
            // normal-layout texts keep their values until the next normal draw.
            button.m_GuideRoot.gameObject.SetActive(true);
            button.m_NormalRoot.gameObject.SetActive(false);
            button.skillActionButtonBg.color = new Color(248f / 255, 186f / 255, 27f / 255);
            button.skillActionButton.enabled = true;
        }
    }
}
