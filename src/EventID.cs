namespace SydaTia.Game
{
	/// <summary>
	/// Game events sent and registered through Qarth's EventSystem.
	/// </summary>
	public enum EventID
	{
		OnGoldCountUpdate = 10000,
		OnAddCollectedMoney,
		OnTempGoldCountUpdate,
		OnLevelUp,
		OnPlayerLevelUp,
		OnPurchaseDiamond,
		OnSkillUsed,
		OnDPSChange,
		OnItemLevelUp,
		OnNewItemUpgradable,
		OnActiveSkill,
		OnOverADShow,
		OnAutoTapping,
		OnGuideSkill,
		OnDamageUp,
		OnUseDiamond,
		OnTimeTravel,
		OnGearCountUpdate,
	}
}
