/*
 * Sets the global crazy-mode flag on GameplayMgr while this skill runs, for fifteen minutes.
 */
namespace SydaTia.Game
{
	using UnityEngine;
	using Qarth;

	public class CrazyModeHandler : SkillHandler
	{
		protected override void OnSkillActive()
		{

			GameplayMgr.S.isCrazyMode = true;
		}

		protected override void OnSkillFinish()
		{
			GameplayMgr.S.isCrazyMode = false;
		}

		public override int lastMinute => 15;
	}
}
