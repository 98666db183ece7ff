using System.Diagnostics;
using System.IO;
using System.Linq;
using Qarth;
using SydaTia.Game;
using StoneHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace StoneTests
{
	// The holder panel's rows, driven through the host.
	public class PanelTests : Play
	{
		static string Row(string key)
		{
			// First throws if the row is not on the screen.
			return Do("show").Split('\n').First(l => l.StartsWith("row " + key + ":"));
		}

		static UpgradeHandler H(string key) { return player.GetHandlerByKey(key); }

		static float Star => TSingleton<SimulationValueControl>.S.starPrice.value;
		static float TapX => TSingleton<SimulationValueControl>.S.tapMultiple.value;

		static bool InGuide(string key)
		{
			return Object.FindObjectsOfType<BoosterButton>().First(b => b.name == key).m_GuideRoot.gameObject.activeSelf;
		}

		[Fact]
		public void BallRowBuysTheBallWhoseNoteDamagesStonesAndGreyRowsDoNothing()
		{
			Assert.Contains("clicked Ball0", Do("click Ball0"));
			// Ball0 costs 50 of the starting 100 gold.
			Assert.Equal("50", player.GetGoldCount().ToString());
			// 14 = base DPS 10 + Ball0's damage 4.
			Assert.Equal("14", player.GetTotalDPS().ToString());
			// The next level costs 60, more than the 50 gold left, so the button is disabled.
			Assert.Contains("ballCurrentLevel=Lv.1 ballCurrentDPS=Damage: 4 [button ballButton disabled] ballUpgradeValue=60 ballNextDPS=+2", Row("Ball0"));
			BallButton row = Object.FindObjectsOfType<BallButton>().First(b => b.name == "Ball0");
			Assert.Equal("ui-button-upgrade", row.LockImage.sprite.name);
			// Compared to three decimal places, since the colour is stored as a float.
			Assert.Equal(77f / 255, row.ballButtonBg.color.r, 3);
			Assert.Contains("disabled Ball1", Do("click Ball1"));
			// A locked row spends nothing.
			Assert.Equal("50", player.GetGoldCount().ToString());
			Assert.Contains("note Ball0", Do("wait 10", "show"));
			Assert.True(player.GetCurrrentExp() > 0);
		}

		[Fact]
		public void TapDamageRowRaisesTapDamage()
		{
			Do("click clickdps");
			// The clickdps upgrade costs 20.
			Assert.Equal("80", player.GetGoldCount().ToString());
			Assert.Contains("ballCurrentLevel=Lv.2 ballCurrentDPS=Damage: 15", Row("clickdps"));
			// A tap now deals 15: 195 - 15 = 180.
			Assert.Contains("label=180", Do("tap", "show"));
		}

		[Fact]
		public void SuperBallUnlocksAtItsLevelAndRebornRestartsWithItsNote()
		{
			player.AddLevel();
			Do("click Ball0", "click CloneBlock");
			Assert.Contains("ballCurrentLevel=Lv.1 ballCurrentDPS=Damage: 2", Row("CloneBlock"));
			Assert.Equal("1", player.m_DPSSkill);
			Assert.Contains("disabled SuperBall1", Do("click SuperBall1"));
			Assert.Contains("panel RebornPanel", Do("click SuperBall0", "show"));
			// The reborn only raises SuperBall0 once it is confirmed.
			Assert.Equal(-1, H("SuperBall0").info.GetItemLevel());
			string screen = Do("click ConfirmButton", "show");
			Assert.DoesNotContain("stone ", screen);
			Assert.DoesNotContain("note Ball0", screen);
			Assert.Contains("note SuperBall0", screen);
			Assert.Contains("gold=0 ", screen);
			Assert.Equal(2, H("SuperBall0").info.GetItemLevel());
			Assert.Equal(1, H("Ball0").info.GetItemLevel());
			Assert.Equal(1, player.m_ReBornCount);
			// Level 1's stone is back after 0.5 s.
			Assert.Contains("player level=1 ", Do("wait 0.5", "show"));
			Assert.Contains("stone ", Do("show"));
			// The notes the reborn sent back to their pools stay there when the ball is bought again.
			player.AddGoldCount(100);
			Do("wait 0.1", "click Ball0");
			// Only one active Ball0 note: the pooled notes from before the reborn are not brought
			// back alongside the new one.
			Assert.Single(Object.FindObjectsOfType<Note>(), n => n.gameObject.activeInHierarchy && n.handler == H("Ball0"));
		}

		[Fact]
		public void BoostersSetTheirValuesCountDownResumeAndEnd()
		{
			// An unrewarded ad leaves the booster off, so the star price stays 1.
			AdsMgr.adRewarded = false;
			Do("click DoublePrice", "wait 0.1");
			Assert.Equal(1f, Star);
			Assert.Contains("skillActionState=Booster", Row("DoublePrice"));
			AdsMgr.adRewarded = true;
			Do("click BallSpeed", "click TapDamage", "click CrazyMode", "click SuperMode", "wait 0.1");
			Assert.Equal(2f, Star);
			Assert.Equal(10f, TapX);
			Assert.True(GameplayMgr.S.isCrazyMode);
			Assert.Contains("time=Time:02:59 skillActionState=Extend", Row("SuperMode"));
			Do("click CrazyMode", "wait 0.1");
			// A second click extends CrazyMode to about 30 minutes.
			Assert.Contains("time=Time:29:5", Row("CrazyMode"));
			// Quit, two minutes in another run of the start command on this save, then start again.
			Do("quit");
			// A second host process runs 120 s on the same save while this process is quit.
			ProcessStartInfo run = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
			foreach (string arg in new[] { Path.Combine(System.AppContext.BaseDirectory, "Host.dll"), "--save", m_SaveDir }) run.ArgumentList.Add(arg);
			using (Process host = Process.Start(run))
			{
				host.StandardInput.Write("wait 120\nquit\n");
				host.StandardInput.Close();
				// Output is read before waiting so that a full pipe cannot block the child.
				host.StandardOutput.ReadToEnd();
				host.WaitForExit();
			}
			Program.Boot(m_SaveDir);
			Assert.Equal(2f, Star);
			Assert.Equal(10f, TapX);
			Assert.True(GameplayMgr.S.isCrazyMode);
			// 5 minutes less the 2 spent in the other run.
			Assert.Matches("time=Time:02:[0-5]", Row("TapDamage"));
			// 301 s takes TapDamage past its end while CrazyMode's 30 minutes still run.
			Do("wait 301");
			Assert.Equal(1f, TapX);
			Assert.Contains("time=Time:5min skillActionState=Booster", Row("TapDamage"));
			Assert.True(GameplayMgr.S.isCrazyMode);
		}

		[Fact]
		public void MallRowsSpendDiamondsForDamageAndGold()
		{
			player.AddDiamondCount(100);
			Do("wait 0.1", "click DamageUp1", "wait 0.1");
			// DamageUp1 costs 50 diamonds.
			Assert.Equal(50, player.GetDiamondCount());
			Assert.Contains("totalTitle=Damage  x  2", Row("DamageHeader"));
			Assert.Contains("disabled DamageUp2", Do("click DamageUp2"));
			Do("click GoldHours1");
			// GoldHours1 costs 20 diamonds and gives 200 gold.
			Assert.Equal("300", player.GetGoldCount().ToString());
			Assert.Equal(30, player.GetDiamondCount());
			// 30 diamonds are not enough for GoldHours4.
			Assert.Contains("[button purchaseButton disabled]", Row("GoldHours4"));
		}

		[Fact]
		public void ShopGrantsNothingUnpaidAndOnlyAReportedPaymentGrants()
		{
			Assert.Contains("diamondTitle=100 Diamonds diamondAmount=Diamond : 100 priceText=1.99", Row("Diamond100"));
			Assert.Contains("removeADTitle=Remove Ads priceText=2.99", Row("RemoveAd"));
			// A click alone grants nothing; only ReportPaid does.
			Do("click Diamond100", "click RemoveAd", "wait 1");
			Assert.Equal(0, player.GetDiamondCount());
			Assert.False(player.m_IsRemovedAd);
			TMonoSingleton<PurchaseMgr>.S.ReportPaid(TDPurchaseTable.GetData("Diamond100"));
			TMonoSingleton<PurchaseMgr>.S.ReportPaid(TDPurchaseTable.GetData("RemoveAd"));
			Assert.Equal(100, player.GetDiamondCount());
			Assert.True(player.m_IsRemovedAd);
		}

		[Fact]
		public void ItemRowsOfferAFreeLevelShowMaxAndAdSkillRowsShowFourStates()
		{
			Assert.Contains("valueUnitLabel=1 Gears [button actionButton enabled] priceLabel=30", Row("GearCount"));
			Do("click GearCount", "click GearCount", "wait 0.1");
			// 100 - 30 - 60 leaves 10 gold.
			Assert.Contains("valueUnitLabel=3 Gears priceLabel=90 [button adFreeButton enabled]", Row("GearCount"));
			Do("click adFreeButton", "wait 0.1");
			// The ad level is free: the gold stays at 10.
			Assert.Contains("valueUnitLabel=4 Gears", Row("GearCount"));
			Assert.Equal("10", player.GetGoldCount().ToString());
			H("GearCount").info.AddItemLevel(5);
			player.AddGoldCount(1000);
			Do("wait 0.1", "click GearCount");
			// 4 + 5 + 1 = 10 gears is the maximum, so the button is disabled.
			Assert.Contains("valueUnitLabel=10 Gears [button actionButton disabled] lockModelDesLabel=Max", Row("GearCount"));

			Assert.Contains("[button skillActionButton enabled] count=X 1 skillTimeLabel=Time↑ adSwitchState=3MIN", Row("SuperTime"));
			AdsMgr.adReady = false;
			// The skill button is enabled only while an ad is ready.
			Assert.Contains("[button skillActionButton disabled] count=X 1 skillTimeLabel=Time↑ adSwitchState=3MIN", Row("SuperTime"));
			AdsMgr.adReady = true;
			Do("click SuperTime", "wait 0.1");
			Assert.Contains("[button skillActionButton enabled] count=X 2 skillTimeLabel=02:59 adSwitchState=Upgrade", Row("SuperTime"));
			AdsMgr.adReady = false;
			Assert.Contains("[button skillActionButton disabled] count=X 2 skillTimeLabel=02:59 adSwitchState=Disabled", Row("SuperTime"));
		}

		[Fact]
		public void GuidesRunOnceFromTheirTriggersAndActivateTheirBoosterFree()
		{
			Assert.True(InGuide("AutoTapping"));
			Assert.False(player.GetIsNewPlayer());
			Do("click AutoTapping", "wait 1");
			Assert.False(InGuide("AutoTapping"));
			Assert.True(player.GetCurrrentExp() > 0 || player.GetLevel() > 1);
			// The guide's booster was activated free and runs about one minute.
			Assert.Contains("time=Time:00:5", Row("AutoTapping"));
			Do("wait 30");
			Assert.True(InGuide("TapDamage"));
			Do("click TapDamage", "wait 0.1");
			Assert.Equal(10f, TapX);
			Assert.False(InGuide("TapDamage"));
			Assert.Contains("time=Time:00:59 skillActionState=Extend", Row("TapDamage"));
			// 61 s ends the free minute, and the tap multiple falls back to 1.
			Do("wait 61");
			Assert.Equal(1f, TapX);
			Assert.Contains("skillActionState=Booster", Row("TapDamage"));
			Do("click AutoTapping", "wait 0.1");
			Restart();
			Assert.False(InGuide("AutoTapping"));
			Assert.False(InGuide("TapDamage"));
			// Finished guides stay off after a restart; the next one, BallSpeed, is shown.
			Assert.True(InGuide("BallSpeed"));
		}

		[Fact]
		public void DrillDownPanelScrollsShowsAReadyAdAndDrillsOnARewardedAd()
		{
			Do("click DrillDownButton");
			DrillDownPanel panel = Object.FindObjectOfType<DrillDownPanel>();
			Image ad = (Image)StoneHost.Scene.Get(panel, "m_AdStateImage");
			Transform drill = (Transform)StoneHost.Scene.Get(panel, "m_DrillDownTrandsform");
			Transform res = ((Image[])StoneHost.Scene.Get(panel, "m_Resources"))[0].transform;
			// Green shows that an ad is ready.
			Assert.Equal(Color.green, ad.color);
			float y = res.localPosition.y;
			Do("wait 1");
			Assert.True(res.localPosition.y > y);
			Do("click WatchAdButton", "wait 0.1");
			Assert.Equal(-20f, drill.position.y);
			AdsMgr.adRewarded = false;
			Do("click WatchAdButton", "wait 0.1");
			// An unrewarded ad does not drill further.
			Assert.Equal(-20f, drill.position.y);
		}
	}
}
