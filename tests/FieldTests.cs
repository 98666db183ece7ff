using System;
using System.Linq;
using Qarth;
using SydaTia.Game;
using StoneHost;
using UnityEngine;
using Xunit;

namespace StoneTests
{
	public class FieldTests : Play
	{
		static string[] Lines(string screen, string prefix)
		{
			return Array.FindAll(screen.Split('\n'), l => l.StartsWith(prefix));
		}

		/// <summary>
		/// Reads the two numbers after " at " as x and y; z stays 0.
		/// </summary>
		static Vector3 At(string line)
		{
			string[] a = line.Substring(line.IndexOf(" at ") + 4).Split(' ');
			return new Vector3(float.Parse(a[0]), float.Parse(a[1]));
		}

		// Taps the first stone until none is left; returns the highest stone state seen.
		static int TapAllStones()
		{
			int top = 0;
			// The 200-tap cap ends the test instead of looping forever if the stones never clear.
			for (int i = 0; i < 200 && BallControl.S.ActiveBallList.Count > 0; i++)
			{
				// The maximum is taken before the tap because the last tap can empty the list, and
				// Max on an empty list throws.
				top = Math.Max(top, BallControl.S.ActiveBallList.Max(b => b.state));
				Do("tap");
			}
			return top;
		}

		// Presses on a wandering block until it takes the pointer (it may slip away in the frame of the press).
		static void Grab(string key)
		{
			BaseSkill b = SkillControl.S.GetSkillByKey(key);
			// Each retry releases first so the next press is a fresh one; at most 20 tries.
			for (int i = 0; i < 20 && (bool)Scene.Get(b, "m_IsAutoControl"); i++)
				Do("release", FormattableString.Invariant($"press {b.transform.position.x} {b.transform.position.y}"));
		}

		static RewardInfo Spawn(int id, float x, float y)
		{
			RandomRewardsControl.S.SpawnRandomRewards(id, new Vector3(x, y));
			// This assumes the spawn appends its info at the end of the list.
			return player.m_RewardInfoList.Last();
		}

		[Fact]
		public void TapDamagesTheStoneAndItSplitsDownToBursts()
		{
			TSingleton<SimulationValueControl>.S.tapMultiple.SetMultipleValue(2);
			string s = Do("tap", "show");
			// A tap at multiple 2 deals 20: the label falls from 195 to 175, which is live 9 plus
			// held 166, and the 20 also goes to tempgold.
			Assert.Contains("player level=1 exp=0.102 gold=100 tempgold=20 ", s);
			Assert.Contains("stone state=1 live=9 held=166 label=175", s);
			Assert.Contains("GoldTextPrefab=20", s);
			Assert.Equal(5, TapAllStones());
			// Five states halve down to 16 state-5 stones: 1 + 2 + 4 + 8 = 15 splits, and only the
			// 16 smallest explode.
			Assert.Contains("sounds: split=15 explosion=16", Do("show"));
		}

		[Fact]
		public void SplitStonesShareTheHeldBackHpAndTheOverDamage()
		{
			TSingleton<SimulationValueControl>.S.tapMultiple.SetMultipleValue(5);
			string s = Do("tap", "show");
			Assert.Equal(2, Lines(s, "stone state=2 live=16 held=67 label=83 ").Length);
			// The two halves are pushed apart, perpendicular to the hit and mirrored.
			Vector2[] v = BallControl.S.ActiveBallList.Select(b => b.GetComponent<Rigidbody2D>().velocity).ToArray();
			// The two velocities cancel to under 1% of one of them, so they are equal and
			// opposite.
			Assert.True(v[0].magnitude > 0 && (v[0] + v[1]).magnitude < v[0].magnitude / 100);
			s = Do("wait 0.6", "show");
			// Each half loses 10 of its live HP (16 to 6) while held stays 67, so the label goes
			// from 83 to 73.
			Assert.Equal(2, Lines(s, "stone state=2 live=6 held=67 label=73 ").Length);
			Assert.Contains("tempgold=49 ", s);
		}

		[Fact]
		public void StonesClearedRightAfterASplitTakeNotItsPendingDamageIntoTheirReuse()
		{
			TSingleton<SimulationValueControl>.S.tapMultiple.SetMultipleValue(7);
			Do("tap");
			// Cleared as a reborn clears them; the next level's stone splits into the same pooled stones.
			BallControl.S.OnReborn();
			// The 0.25 s wait covers the queued level check (0.2 s) that brings level 2's stone
			// before the tap.
			Do("wait 0.25", "tap", "wait 0.3");
			Assert.Equal(2, Lines(Do("show"), "stone state=2 live=35 held=143 label=178 ").Length);
		}

		[Fact]
		public void ClearedLevelBringsTheNextLevelsStone()
		{
			TapAllStones();
			// Waits at most 60 × 0.02 = 1.2 s for the level-up.
			for (int i = 0; i < 60 && player.GetLevel() == 1; i++) Do("wait 0.02");
			string s = Do("show");
			Assert.Contains("player level=2 exp=0.000 ", s);
			Assert.Contains("stone state=1 live=63 held=357 label=420 ", Lines(s, "stone ").Single());
			// One check is queued at a time: a field emptied again at once rises one level, 0.2 s later.
			BallControl.S.OnReborn();
			Do("wait 0.1");
			Assert.Equal(2, player.GetLevel());
			// 0.25 s after the reborn is past the 0.2 s check; 0.1 s was not.
			Do("wait 0.15");
			Assert.Equal(3, player.GetLevel());
		}

		/// <summary>
		/// The levels sit on both sides of each boundary between curves, 15|16 and 50|51.
		/// </summary>
		[Theory]
		[InlineData(15, "3345")]
		[InlineData(16, "46656")]
		[InlineData(50, "4096000000")]
		[InlineData(51, "1276963426")]
		public void LevelHpFollowsItsThreeCurves(int level, string hp)
		{
			player.m_Level = level;
			Restart();
			Assert.Equal(hp, LevelControl.S.maxHp.ToString());
			Ball stone = BallControl.S.ActiveBallList.Single();
			// A stone's count plus its held-back HP equals the level's max HP.
			Assert.Equal(hp, (BigInteger)Scene.Get(stone, "m_Count") + (BigInteger)Scene.Get(stone, "m_LeftHp") + "");
		}

		[Fact]
		public void GoldIncomeRunsEverySecond()
		{
			// Income is 2 × the star price (1) per second: three ticks in 3.5 s give 100 + 6.
			Assert.Contains("gold=106 ", Do("wait 3.5", "show"));
		}

		[Fact]
		public void GoldIncomeIsTwiceTheStarPriceRaisedByTheIncomeMultiplier()
		{
			player.AddIncomeMultier(2);
			// The restart lets the boot apply the multiplier; the star price is then 3.
			Restart();
			Assert.Equal(3f, TSingleton<SimulationValueControl>.S.starPrice.value);
			BigInteger gold = player.GetGoldCount();
			Do("wait 2.5");
			// 2 × 3 = 6 per tick, and two ticks fall within 2.5 s.
			Assert.Equal((gold + 12).ToString(), player.GetGoldCount().ToString());
		}

		[Fact]
		public void SkillBlocksCloneMultiplyGatherAndDrag()
		{
			for (int i = 0; i < 3; i++) player.AddLevel();
			Restart();
			string s = Do("click GainDevice", "click CloneBlock", "click DamageBlock", "click Ball0", "show");
			Assert.Contains("block DamageBlock at 3.82 ", s);
			Note note = NoteControl.S.noteList.Single(n => n.gameObject.activeSelf);
			// The stone is put aside, the clone block dragged under the note's way down, then let go.
			BallControl.S.ActiveBallList[0].transform.position = new Vector3(-2.5f, -4.2f);
			Assert.Single(Lines(s, "block CloneBlock"));
			Grab("CloneBlock");
			Do("move 2 0");
			note.transform.position = new Vector3(2, -3f);
			note.rigibody2D.velocity = new Vector2(0, -10);
			s = Do("wait 0.3", "show");
			Assert.Contains("block CloneBlock at 2.00 -4.50", s);
			CloneNote[] clones = NoteControl.S.noteList.OfType<CloneNote>().ToArray();
			// Clones come in fours, and every clone shows as a CloneNote line on the screen.
			Assert.True(clones.Length >= 4 && clones.Length % 4 == 0 && Lines(s, "note Ball0 CloneNote").Length == clones.Length);
			// A clone deals twice its note's effect value.
			Assert.Equal((note.handler.effectValue * 2).ToString(), Scene.Get(clones[0], "m_DamageValue").ToString());
			s = Do("release", "wait 1", "show");
			Assert.DoesNotContain("block CloneBlock at 2.00 -4.50", s);
			// The damage block follows the pointer up and down at its own x.
			Grab("DamageBlock");
			Do("move 0 1");
			note.transform.position = new Vector3(2.5f, 1);
			note.rigibody2D.velocity = new Vector2(10, 0);
			s = Do("wait 0.3", "show", "release");
			// The x stays at 3.82 and only y follows the pointer.
			Assert.Contains("block DamageBlock at 3.82 1.00", s);
			Assert.Contains("note Ball0 NormalNote1 x2 ", s);
			// Ten seconds after it was bought the gain device gathers the notes, then fires them.
			s = Do("wait 8.7", "show");
			Assert.Contains("block GainDevice", s);
			Assert.Empty(Lines(s, "note "));
			Assert.Single(Lines(Do("wait 1.2", "show"), "note Ball0 NormalNote1 "));
		}

		[Fact]
		public void RewardsAppearAndPayDamageOrShoot()
		{
			Spawn(1, 0, 4);
			BigInteger gold = player.GetGoldCount();
			string s = Do("press 0 4", "release", "show");
			// At level 1 a treasure-box press pays $3.
			Assert.Contains("GoldTextPrefab=+$3", s);
			Assert.Equal((gold + 3).ToString(), player.GetGoldCount().ToString());
			// The gun above the stone: its beam ends on the top edge, then on the stone below it.
			Spawn(3, -2, 3);
			Assert.Contains("beam -2.00 3.60 > -2.00 6.77", Do("press -2 3", "move -2 5", "show"));
			string beam = Lines(Do("move 0 0", "show"), "reward LaserGun").Single();
			Vector3 end = At(beam.Substring(beam.IndexOf(" > ") + 1).Replace(">", " at"));
			// The beam ends about 1.4 from the origin, on the stone.
			Assert.InRange(end.magnitude, 1.35f, 1.45f);
			// The gun turns toward the beam's end.
			Transform gun = UnityEngine.Object.FindObjectsOfType<LaserGun>().Single().transform;
			// The gun's local -x axis points along the beam.
			Assert.True(Vector3.Distance(gun.rotation * new Vector3(-1, 0, 0), (end - gun.position).normalized) < 0.01f);
			Assert.DoesNotContain(" beam", Do("release", "show"));
			Spawn(2, 0, 0);
			Assert.DoesNotContain("label=195", Do("wait 1.5", "show"));
			// One more, of the game's own choosing, comes 20 s after the start.
			Assert.Matches("reward \\w+ left=(20|30) ", Do("wait 19", "show"));
		}

		[Fact]
		public void RewardCountsDownAndGoesAway()
		{
			RewardInfo info = Spawn(2, 3, 5);
			BaseReward reward = UnityEngine.Object.FindObjectsOfType<BaseReward>().Single();
			Do("wait 5.5");
			// A type-2 reward lives 20 s: 15 whole seconds are left after 5.5 s.
			Assert.Equal(15, info.GetLeftTime());
			// 20.5 s in total is past its life.
			Do("wait 15");
			Assert.DoesNotContain(info, player.m_RewardInfoList);
			Assert.False(reward.gameObject.activeSelf);
		}

		[Fact]
		public void TreasureBoxHidesAfter150Presses()
		{
			Spawn(1, 0, 4);
			BaseReward box = UnityEngine.Object.FindObjectsOfType<BaseReward>().Single();
			// 149 presses are not enough to hide it.
			for (int i = 0; i < 149; i++) Do("press 0 4", "release");
			Assert.True(box.gameObject.activeSelf);
			Do("press 0 4", "release");
			Assert.False(box.gameObject.activeSelf);
		}

		[Theory]
		[InlineData(16, "112")]
		[InlineData(51, "35867")]
		public void TreasureBoxPaysByLevel(int level, string gold)
		{
			player.m_Level = level;
			Restart();
			Spawn(1, 0, 4);
			BigInteger before = player.GetGoldCount();
			Do("press 0 4", "release");
			Assert.Equal(gold, (player.GetGoldCount() - before).ToString());
		}

		[Fact]
		public void RewardOutAtQuitComesBackWithItsTimeLeft()
		{
			Spawn(3, 0, 4);
			Do("wait 2.5");
			Restart();
			// The laser gun's entry is counted twice after the restart.
			Assert.Equal(2, player.m_RewardInfoList.Count(r => r.id == 3));
			// The 2.5 s spent before the quit still count: 18 s are left, not the full time.
			Assert.Contains("reward LaserGun left=18 ", Lines(Do("show"), "reward ").Single());
		}

		[Fact]
		public void QuitAndStartAgainKeepsProgress()
		{
			player.AddDiamondCount(5);
			Spawn(1, 3, 5);
			string s = Do("click Ball0", "click AutoTapping", "tap", "tap", "show");
			string figures = Lines(s, "player ").Single(), done = player.GetQuitGameValue().ToString();
			Restart();
			s = Do("show");
			Assert.StartsWith(figures.Substring(0, figures.IndexOf(" tempgold")), Lines(s, "player ").Single());
			Assert.Contains(" diamonds=5 ", s);
			Assert.Contains("row Ball0: ballTitle=Ball 1 ballCurrentLevel=Lv.1 ", s);
			Assert.Single(Lines(s, "note Ball0 "));
			Assert.Contains("reward TreasureBoxNormal left=30 ", s);
			Assert.Contains("skillActionState=Extend", Lines(s, "row AutoTapping").Single());
			Ball stone = BallControl.S.ActiveBallList.Single();
			Do("wait 0.6");
			// The quit value is damage done while away, so within 0.6 s the 195-HP stone is down
			// by at least that much.
			Assert.True((BigInteger)Scene.Get(stone, "m_Count") + (BigInteger)Scene.Get(stone, "m_LeftHp") <= 195 - new BigInteger(done));
		}

		[Fact]
		public void SkillDamageSurvivesTwoRestarts()
		{
			player.AddLevel();
			Restart();
			Do("click CloneBlock");
			string dps = player.GetTotalDPS().ToString();
			// 10 is the DPS with no skill bought.
			Assert.NotEqual("10", dps);
			Restart();
			// The second restart checks that a value loaded at boot is saved again unchanged.
			Restart();
			Assert.Equal(dps, player.GetTotalDPS().ToString());
		}

		[Fact]
		public void BackgroundCrossFadesAroundTheCamera()
		{
			Assert.Contains("bg Bg0 sprite=bg-3 alpha=1.00", Do("show"));
			string s = Do("wait 15.5", "show");
			// The first cross-fade is complete after 15.5 s.
			Assert.Contains("bg Bg0 sprite=bg-3 alpha=0.00", s);
			Assert.Contains("bg Bg1 sprite=bg-1 alpha=1.00", s);
			Camera.main.transform.position = new Vector3(1, 2, -10);
			s = Do("wait 5", "show");
			// The backgrounds move with the camera.
			Assert.Matches("bg Bg0 sprite=bg-2 alpha=0.[0-9]+ at 1.00 2.00", s);
			Assert.Matches("bg Bg1 sprite=bg-1 alpha=0.[0-9]+ at 1.00 2.00", s);
		}

		[Fact]
		public void EffectsPlay()
		{
			Assert.Contains("effects: Damage_Particle=1", Do("tap", "show"));
			UpgradeButtonHolderPanel holder = UnityEngine.Object.FindObjectOfType<UpgradeButtonHolderPanel>();
			ParticleSystem tap = (ParticleSystem)Scene.Get(holder, "m_ParticleSystem"), rain = (ParticleSystem)Scene.Get(holder, "m_CoinRain");
			holder.PlayParticle(new Vector3(1, 2, 0));
			Assert.True(tap.isPlaying);
			// The tap particle is drawn at z = -30, in front.
			Assert.Equal(-30, tap.transform.localPosition.z);
			holder.PlayDoubleCoin(new GameObject("target").AddComponent<RectTransform>());
			Assert.True(rain.isPlaying && rain.enableEmission);
			Do("wait 6.5");
			// The coin rain stops emitting within 6.5 s.
			Assert.False(rain.enableEmission);
		}

		[Theory]
		[InlineData(4, "sounds:")]
		[InlineData(5, "sounds: explosion=1")]
		public void OnlyTheSmallestStoneExplodes(int state, string sounds)
		{
			EffectControl.S.PlayExplosionParticle(Vector3.zero, state, Color.white);
			string s = Do("show");
			// The "\n" after the expected text means nothing follows it; stripping "\r" makes this
			// hold on CRLF output.
			Assert.Contains(sounds + "\n", s.Replace("\r", ""));
			Assert.Equal(state == 5, s.Contains("Explosion_Particle=1"));
			// Below state 5 the explosion goes straight back to its pool.
			Assert.Equal(state == 5 ? 1 : 0, UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "Explosion_Particle" && p.gameObject.activeInHierarchy));
		}
	}
}
