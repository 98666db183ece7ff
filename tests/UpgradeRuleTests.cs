using Qarth;
using SydaTia.Game;
using Xunit;

namespace StoneTests
{
	// The upgrade rules the panel rows rest on: price bands, click branches, skill states, the continuous count.
	public class UpgradeRuleTests : Play
	{
		static UpgradeHandler H(string key) { return player.GetHandlerByKey(key); }

		// Ball0's price row: linear A*level+B+C up to 20, A*(level-B)^C to 50, C*A^(B+level)/10^(B+level) above.
		[Theory]
		[InlineData("Ball0", 20, "240")]
		[InlineData("Ball0", 21, "242")]
		[InlineData("Ball0", 50, "3200")]
		[InlineData("Ball0", 51, "3357")]
		[InlineData("AutoTapping", 30, "0")]
		public void PriceFollowsTheLevelBandAndIsFreeWithoutAPriceRow(string key, int level, string price)
		{
			UpgradeInfo info = H(key).info;
			// Adding the difference sets the level absolutely.
			info.AddItemLevel(level - info.GetItemLevel());
			Assert.Equal(price, info.GetPrice().ToString());
		}

		/// <summary>
		/// Locked Ball1 and maxed GearCount (1 + 9 = 10) gain nothing, SuperBall0 only opens the
		/// reborn panel, and the CloneBlock and reset SuperBall1 rows gain 3 levels free.
		/// </summary>
		[Theory]
		[InlineData("Ball0", 0, false, 1, 50, false)]
		[InlineData("Ball1", 0, false, 0, 0, false)]
		[InlineData("clickdps", 0, false, 1, 20, false)]
		[InlineData("SuperBall0", 0, false, 0, 0, true)]
		[InlineData("CloneBlock", 0, false, 3, 0, false)]
		[InlineData("SuperBall1", 0, true, 3, 0, false)]
		[InlineData("GearCount", 9, false, 0, 0, false)]
		public void ClickActionTakesItsBranch(string key, int addLevels, bool isReset, int levelGain, int spent, bool reborn)
		{
			UpgradeHandler h = H(key);
			h.info.AddItemLevel(addLevels);
			h.data.isReset = isReset;
			try
			{
				int level = h.info.GetItemLevel();
				h.ProcessClickAction();
				Assert.Equal(levelGain, h.info.GetItemLevel() - level);
				Assert.Equal((100 - spent).ToString(), player.GetGoldCount().ToString());
				Assert.Equal(reborn, TMonoSingleton<UIMgr>.S.openPanels.Exists(p => p is RebornPanel));
			}
			finally
			{
				// Put back even when an assertion fails, so that later tests see the data
				// unchanged.
				h.data.isReset = false;
			}
		}

		[Fact]
		public void SkillStateFollowsAdsAndRunningTime()
		{
			SkillHandler h = (SkillHandler)H("TapDamage");
			Assert.Equal(SkillHandler.SkillState.InitTimeAndPrepared, h.skillState);
			AdsMgr.adReady = false;
			Assert.Equal(SkillHandler.SkillState.InitTimeAndNoAd, h.skillState);
			// A direct call still raises the level with no ad ready.
			h.ProcessClickAction();
			Assert.Equal(1, h.info.GetItemLevel());
			AdsMgr.adReady = true;
			Do("click TapDamage", "wait 0.1");
			Assert.Equal(SkillHandler.SkillState.ActivedTimeAndPrepared, h.skillState);
			Assert.Equal(2, h.info.GetItemLevel());
			AdsMgr.adReady = false;
			Assert.Equal(SkillHandler.SkillState.ActivedTimeAndNoAd, h.skillState);
			h.info.AddItemLevel(3);
			AdsMgr.adReady = true;
			// At level 5 the state stays NoAd even with an ad ready.
			Assert.Equal(SkillHandler.SkillState.ActivedTimeAndNoAd, h.skillState);
		}

		[Fact]
		public void ContinuousCountGrowsOnTheSameItemAndRestartsOnAnother()
		{
			player.AddGoldCount(1000);
			Do("wait 0.1", "click GearCount", "click GearCount");
			Assert.Equal(2, UpgradeHandlerMgr.S.continuousCount);
			Do("click Ball0");
			// Another item restarts the count at 1 and becomes the tracked info.
			Assert.Equal(1, UpgradeHandlerMgr.S.continuousCount);
			Assert.Same(H("Ball0").info, UpgradeHandlerMgr.S.info);
		}
	}
}
