/*
 * A mall row whose Awake wires the purchase button to its handler, and whose Redraw passes the
 * row's widgets and handler to the updater to fill in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// Row for a diamond item or a mall header (ButtonUpdate_Diammond).
	/// </summary>
	public class MallButton : UpgradeItemView
	{
		public Image bg;
		public Color buttonColor;
		public Image backImage;
		public Color backImageColor;
		public Image Icon;
		public Image buttonIcon;
		public Text totalTitle;
		public Text title;
		public Text description;
		public Text diamondPrice;
		public Button purchaseButton;

		protected void Awake()
		{
			purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
		}

		protected override void Redraw()
		{
			m_Updater.UpdateMallButtonUI(this, m_Handler);
		}

		private void OnPurchaseButtonClick()
		{
			// Until a handler is set, a tap on the button does nothing.
			if (m_Handler != null)
			{
				m_Handler.ProcessPurchaseAction();
			}
		}
	}
}
