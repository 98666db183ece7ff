using System.Collections.Generic;

namespace SydaTia.Game
{
	public static class TDColorConfigTable
	{
		static List<TDColorConfig> s_DataList;

		/// <summary>
		/// The colours of one group (1..6, see LevelControl.GetLevelState) in file order.
		/// </summary>
		public static List<TDColorConfig> GetColorByGroup(int group)
		{
			if (s_DataList == null)
			{
				s_DataList = TDTableReader.Load<TDColorConfig>("TDColorConfig");
			}
			return s_DataList.FindAll(item => item.group == group);
		}
	}
}
