/*
 * Shows an item or ad-skill row: Awake routes the level-up and skill buttons to the handler's
 * click action and the ad button to its free action, and redraws go through the row updater's
 * UpdateButtonUI. Clicks with no bound handler do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// Row for an item (ButtonUpdate_Normal) or an ad skill (ButtonUpdater_AD).
	/// </summary>
	public class UpgradeButton : UpgradeItemView
	{
		public Image bg0;
		public Image itemIconImage;
		public Text valueUnitLabel;
		public Text currentValueLabel;
		public Button actionButton;
		public Image actionButtonBg0;
		public Text priceLabel;
		public Image upgradeImage;
		public Text lockModelDesLabel;
		public Button adFreeButton;
		public Button skillActionButton;
		public Image skillActionButtonBg0;
		public Text count;
		public Text skillTimeLabel;
		public Text adSwitchState;
		public Image adIcon;

		protected void Awake()
		{
			actionButton.onClick.AddListener(OnActionButtonClick);
			// Both buttons share one click path, so the handler decides what a click does for this
			// row.
			skillActionButton.onClick.AddListener(OnActionButtonClick);
			adFreeButton.onClick.AddListener(OnAdFreeButtonClick);
		}

		protected override void Redraw()
		{
			m_Updater.UpdateButtonUI(this, m_Handler);
		}

		private void OnActionButtonClick()
		{
			if (m_Handler != null)
			{
				m_Handler.ProcessClickAction();
			}
		}

		// The free level comes through a rewarded ad.
		private void OnAdFreeButtonClick()
		{
			if (m_Handler != null)
			{
				m_Handler.ProcessClickFreeAction();
			}
		}
	}
}
