namespace SydaTia.Game
{
	/// <summary>
	/// One row of Data/TDPurchase.txt: a paid pack (price in cents) and what it grants.
	/// </summary>
	public class TDPurchase
	{
		public string key;
		public int price;
		public string localPriceString;
		public int diamond;
		public bool removeAd;
	}
}
