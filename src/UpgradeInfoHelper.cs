using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Indexes the saved upgrade list by item id and by key, adding an entry for every table row.
	/// </summary>
	public class UpgradeInfoHelper
	{
		List<UpgradeInfo> m_DataList;
		Dictionary<int, UpgradeInfo> m_DataWrap = new Dictionary<int, UpgradeInfo>();
		Dictionary<string, UpgradeHandler> m_KeyWrap = new Dictionary<string, UpgradeHandler>();

		/// <summary>
		/// The list is shared with PlayerInfo, so entries added here are saved with it.
		/// </summary>
		public UpgradeInfoHelper(string name, List<UpgradeInfo> list)
		{
			m_DataList = list;
			for (int i = 0; i < m_DataList.Count; i++)
			{
				m_DataWrap[m_DataList[i].m_ItemID] = m_DataList[i];
			}
		}

		/// <summary>
		/// Adds the missing rows, then inits every entry (as new player when just added). Returns
		/// true if anything was added.
		/// </summary>
		public bool InitAsTable()
		{
			var added = new HashSet<UpgradeInfo>();
			var list = TDUpgradeItemTable.dataList;
			for (int i = 0; i < list.Count; i++)
			{
				if (!m_DataWrap.ContainsKey(list[i].id))
				{
					UpgradeInfo info = new UpgradeInfo();
					info.SetItemID(list[i].id);
					m_DataList.Add(info);
					m_DataWrap.Add(list[i].id, info);
					added.Add(info);
				}
			}

			for (int i = 0; i < m_DataList.Count; i++)
			{
				m_DataList[i].Init(added.Contains(m_DataList[i]));
				if (m_DataList[i].GetHandler() != null)
				{
					m_KeyWrap[m_DataList[i].GetData().key] = m_DataList[i].GetHandler();
				}
			}
			return added.Count > 0;
		}

		public UpgradeHandler GetHandlerByKey(string key)
		{
			UpgradeHandler handler;
			return m_KeyWrap.TryGetValue(key, out handler) ? handler : null;
		}

		/// <summary>
		/// Reborn: the items whose gain went to note DPS (rows without requireUnlock; boosters and
		/// shop items aside) go back to level 1 and redraw. Super balls, skill blocks and tap
		/// damage keep their levels.
		/// </summary>
		public void Reset()
		{
			for (int i = 0; i < m_DataList.Count; i++)
			{
				UpgradeHandler handler = m_DataList[i].GetHandler();
				if (handler == null || handler.data.requireUnlock || handler is SkillHandler || handler is ShopHandler)
				{
					continue;
				}
				m_DataList[i].Reset();
				// Recomputes the price for the new level.
				m_DataList[i].AddItemLevel(0);
				handler.InitValue();
				handler.FireValueUpdateEvent();
			}
		}
	}
}
