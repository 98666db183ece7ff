using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Reads a tab-separated table from Data/<name>.txt (first row = column names, # lines skipped)
	/// into rows whose public fields are named after the columns.
	/// </summary>
	public static class TDTableReader
	{
		public static List<T> Load<T>(string name) where T : new()
		{
			var list = new List<T>();
			string path = Path.Combine(AppContext.BaseDirectory, "Data", name + ".txt");
			if (!File.Exists(path))
			{
				Log.e("Table not found: " + path);
				return list;
			}

			string[] header = null;
			foreach (string line in File.ReadAllLines(path))
			{
				if (line.Trim().Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				string[] cells = line.TrimEnd('\r').Split('\t');
				if (header == null)
				{
					header = cells;
					continue;
				}
				T row = new T();
				for (int i = 0; i < header.Length && i < cells.Length; i++)
				{
					var field = typeof(T).GetField(header[i]);
					if (field != null && cells[i].Length > 0)
					{
						field.SetValue(row, Convert.ChangeType(cells[i], field.FieldType, CultureInfo.InvariantCulture));
					}
				}
				list.Add(row);
			}
			return list;
		}
	}
}
