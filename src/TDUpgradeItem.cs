namespace SydaTia.Game
{
	/// <summary>
	/// One row of Data/TDUpgradeItem.txt: an upgrade, skill, booster, shop or mall item.
	/// </summary>
	public class TDUpgradeItem
	{
		public int id;
		public string key;
		public int group;
		public string handler;
		public string buttonUpdater;
		public string title;
		public string description;
		public string icon;
		public string unitDisplay;
		public bool requireUnlock;
		public int unlockLevel;
		public bool isReset;
		public bool isFloat;
		public bool reqLevel;
		public bool requireShopFormat;
		public int maxLevel;
		public int valueID = -1;
		public int priceValueID = -1;
		public int valueFactor;
		public int initValue;
		public int initPrice;
	}
}
