/*
 * Shows a paid-pack row: Awake wires the purchase button to the bound handler's purchase action,
 * and each redraw passes this view and its handler to the row updater, which fills the fields.
 * Clicks before a handler is bound do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// Row for a paid pack (ButtonUpdate_Shop); its button goes to the store.
	/// </summary>
	public class ShopButton : UpgradeItemView
	{
		public Image bg;
		public Color buttonColor;
		public Image backImage;
		public Color backImageColor;
		public Image icon;
		public Text removeADTitle;
		public Text diamondTitle;
		public Text diamondAmount;
		public Text priceText;
		public Button purchaseButton;

		protected void Awake()
		{
			purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
		}

		protected override void Redraw()
		{
			m_Updater.UpdateShopButtonUI(this, m_Handler);
		}

		private void OnPurchaseButtonClick()
		{
			if (m_Handler != null)
			{
				m_Handler.ProcessPurchaseAction();
			}
		}
	}
}
