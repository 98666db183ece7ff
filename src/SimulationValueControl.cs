using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Multipliers the boosters change: gold per star, tap damage and note speed, all starting at 1.
	/// </summary>
	public class SimulationValueControl : TSingleton<SimulationValueControl>
	{
		public MultipleValueWrap starPrice = new MultipleValueWrap(1);
		public MultipleValueWrap tapMultiple = new MultipleValueWrap(1);
		public MultipleValueWrap noteSpeed = new MultipleValueWrap(1);
	}
}
