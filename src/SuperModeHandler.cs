/*
 * Skill handler with a three-minute duration and empty activate and finish hooks.
 */
namespace SydaTia.Game
{

	public class SuperModeHandler : SkillHandler
	{

		protected override void OnSkillActive()
		{

		}

		protected override void OnSkillFinish()
		{
		}

		public override int lastMinute => 3;
	}
}
