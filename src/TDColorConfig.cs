namespace SydaTia.Game
{
	/// <summary>
	/// One row of Data/TDColorConfig.txt: a stone colour (hex, no #) of a level colour group.
	/// </summary>
	public class TDColorConfig
	{
		public int id;
		public int group;
		public string colorValue;
	}
}
