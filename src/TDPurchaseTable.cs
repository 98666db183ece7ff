using System.Collections.Generic;

namespace SydaTia.Game
{
	public static class TDPurchaseTable
	{
		static List<TDPurchase> s_DataList;

		/// <summary>
		/// Null when no pack has that key.
		/// </summary>
		public static TDPurchase GetData(string key)
		{
			if (s_DataList == null)
			{
				s_DataList = TDTableReader.Load<TDPurchase>("TDPurchase");
			}
			return s_DataList.Find(item => item.key == key);
		}
	}
}
