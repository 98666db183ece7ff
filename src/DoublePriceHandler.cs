/*
 * Raises the star price multiplier while this fifteen... ten-minute skill runs, and restores it
 * when the skill ends.
 */
namespace SydaTia.Game
{
	using Qarth;

	public class DoublePriceHandler : SkillHandler
	{
		bool m_IsReqLevel;

		protected override void OnSkillActive()
		{
			// While active, the multiplier is item level plus income multiplier; for example,
			// level 2 with an income multiplier of 0.5 gives 2.5.
			TSingleton<SimulationValueControl>.S.starPrice.SetMultipleValue(m_Info.GetItemLevel() + DataClassHandler<PlayerInfo>.data.GetCurrentIncomeMultier());
		}

		protected override void OnSkillFinish()
		{
			// Back to the base of 1 plus the income multiplier, so the example above drops from
			// 2.5 to 1.5.
			TSingleton<SimulationValueControl>.S.starPrice.SetMultipleValue(1 + DataClassHandler<PlayerInfo>.data.GetCurrentIncomeMultier());
			m_Info.RefreshLevel();
			FireValueUpdateEvent();
		}

		public override int lastMinute => 10;
	}
}
