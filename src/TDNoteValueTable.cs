/*
 * Finds a note-value row by id from a map built on the first call; a repeated id keeps its last
 * row, and an unknown id gives null.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
	public static class TDNoteValueTable
	{
		static Dictionary<int, TDNoteValue> s_IdMap;

		public static TDNoteValue GetData(int id)
		{
			if (s_IdMap == null)
			{
				s_IdMap = new Dictionary<int, TDNoteValue>();
				foreach (var row in TDTableReader.Load<TDNoteValue>("TDNoteValue"))
				{
					s_IdMap[row.id] = row;
				}
			}
			TDNoteValue data;
			return s_IdMap.TryGetValue(id, out data) ? data : null;
		}
	}
}
