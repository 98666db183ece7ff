using Xunit;

namespace StoneTests
{
	public class StartTests : Play
	{
		[Fact]
		public void NewGameStartsAtLevelOneWithOneStoneAndEveryRow()
		{
			string screen = Do("show");
			Assert.Contains("player level=1 exp=0.000 gold=100 ", screen);
			Assert.Single(Lines(screen, "stone "));
			// 195 is a level-1 stone's full HP, live plus held.
			Assert.Contains("label=195", screen);
			Assert.Contains("row Ball0:", screen);
			Assert.Contains("row DrillDownButton:", screen);
		}

		static string[] Lines(string screen, string prefix)
		{
			return System.Array.FindAll(screen.Split('\n'), l => l.StartsWith(prefix));
		}
	}
}
