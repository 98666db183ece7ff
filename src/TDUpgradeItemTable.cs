/*
 * Loads the upgrade rows once and indexes them by id; the dataList getter fills both, so a
 * repeated id maps to its last row while group queries keep file order.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
	public static class TDUpgradeItemTable
	{
		static List<TDUpgradeItem> s_DataList;
		static Dictionary<int, TDUpgradeItem> s_IdMap;

		/// <summary>
		/// Rows in file order, which is also the order of the upgrade list.
		/// </summary>
		public static List<TDUpgradeItem> dataList
		{
			get
			{
				if (s_DataList == null)
				{
					s_DataList = TDTableReader.Load<TDUpgradeItem>("TDUpgradeItem");
					s_IdMap = new Dictionary<int, TDUpgradeItem>();
					foreach (var item in s_DataList)
					{
						s_IdMap[item.id] = item;
					}
				}
				return s_DataList;
			}
		}

		public static TDUpgradeItem GetData(int id)
		{
			TDUpgradeItem item;
			// Reading dataList first is what fills s_IdMap; without it TryGetValue would run on a
			// null map.
			return dataList != null && s_IdMap.TryGetValue(id, out item) ? item : null;
		}

		public static List<TDUpgradeItem> GetUpgradeItemByGroup(int group)
		{
			return dataList.FindAll(item => item.group == group);
		}
	}
}
