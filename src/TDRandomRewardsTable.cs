/*
 * Loads the reward rows once, on first access to dataList, and finds a row by iD, giving the first
 * match or null.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
	public static class TDRandomRewardsTable
	{
		static List<TDRandomRewards> s_DataList;

		public static List<TDRandomRewards> dataList
		{
			get
			{
				if (s_DataList == null)
				{
					s_DataList = TDTableReader.Load<TDRandomRewards>("TDRandomRewards");
				}
				return s_DataList;
			}
		}

		public static TDRandomRewards GetData(int id)
		{
			return dataList.Find(item => item.iD == id);
		}
	}
}
