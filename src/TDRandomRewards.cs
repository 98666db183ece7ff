namespace SydaTia.Game
{
	/// <summary>
	/// One row of Data/TDRandomRewards.txt: a field reward, its prefab and how long it stays.
	/// </summary>
	public class TDRandomRewards
	{
		public int iD;
		public string resName;
		public int time;
		public bool isPlayerControl;
	}
}
