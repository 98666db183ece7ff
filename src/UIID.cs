namespace SydaTia.Game
{
	/// <summary>
	/// Panels opened through UIMgr; the panel prefab is named after the value.
	/// </summary>
	public enum UIID
	{
		UpgradeButtonHolderPanel,
		WorldUIPanel,
		RebornPanel,
		DrillDownPanel,
	}
}
