/*
 * Turns a BallButton into a plain heading row: every ball element and the background image are
 * hidden, and only superBallText is shown.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class ButtonUpdate_Title : ButtonUpdater
    {
        public override void UpdateBallButtonUI(BallButton button, UpgradeHandler handler)
        {
            button.ballBg.enabled = false;
            button.ballIcon.gameObject.SetActive(false);
            button.ballTitle.gameObject.SetActive(false);
            button.ballCurrentLevel.gameObject.SetActive(false);
            button.ballCurrentDPS.gameObject.SetActive(false);
            button.ballButton.gameObject.SetActive(false);
            button.superBallText.gameObject.SetActive(true);
            button.backImage.gameObject.SetActive(false);
            // The key is shown as is, not looked up in TDLanguageTable as the other updaters do
            // with their titles.
            button.superBallText.text = handler.data.key;
        }
    }
}
