/*
 * Fills a ShopButton from its handler. The colours come from the button's own fields and the icon
 * from the holder panel. Id 41 shows a single localized title, and every other id shows a title
 * plus a "Diamond : " line built from the description text. Last, the price label is written from
 * the handler's purchase data.
 */
using Qarth;

namespace SydaTia.Game
{
    public class ButtonUpdate_Shop : ButtonUpdater
    {
        public override void UpdateShopButtonUI(ShopButton button, UpgradeHandler handler)
        {
            button.bg.color = button.buttonColor;
            button.backImage.color = button.backImageColor;
            button.icon.sprite = button.holderPanel.FindSprite(handler.data.icon, true);
            button.icon.SetNativeSize();
            // Only id 41 gets the single-title layout, and each branch hides the labels of the
            // other one.
            if (handler.data.id == 41)
            {
                button.removeADTitle.gameObject.SetActive(true);
                button.diamondAmount.gameObject.SetActive(false);
                button.diamondTitle.gameObject.SetActive(false);
                button.removeADTitle.text = TDLanguageTable.Get(handler.data.title);
            }
            else
            {
                button.removeADTitle.gameObject.SetActive(false);
                button.diamondTitle.gameObject.SetActive(true);
                button.diamondAmount.gameObject.SetActive(true);
                button.diamondTitle.text = TDLanguageTable.Get(handler.data.title);
                button.diamondAmount.text = "Diamond : " + handler.data.description;
            }

            // This assumes the handler is a ShopHandler; any other type leaves shopHandler null and
            // the next line throws.
            ShopHandler shopHandler = handler as ShopHandler;

            // With no localized price string the raw price is scaled by 0.01, so a price of 199
            // displays as "1.99".
            if (string.IsNullOrEmpty(shopHandler.purchase.localPriceString))
            {
                button.priceText.text = (shopHandler.purchase.price * 0.01f).ToString(); 
            }
            else
            {
                button.priceText.text = shopHandler.purchase.localPriceString;
            }
        }
    }
}
