/*
 * Runs a timed skill that a rewarded ad can start. It combines two facts into SkillState: whether
 * the timer is running, and whether the "Reward0" ad is ready. The end time is stored in info as a
 * seconds string. A real-time timer ticks once a second, counting m_TimerLeftSecond down until
 * OnSkillFinish runs. Subclasses set lastMinute and override the activate and finish hooks. On
 * init, a skill whose saved end time is still ahead is resumed. Ad readiness changes and failed ad
 * shows both feed OnAdStateUpdate to keep the state in step.
 */
namespace SydaTia.Game
{
	using Qarth;
	using UnityEngine;

	public class SkillHandler : FloatUpgradeHandler
	{

		/// <summary>
		/// Init means no time is left and Actived means the timer is running; Prepared means a
		/// rewarded ad can be offered and NoAd means it cannot.
		/// </summary>
		public enum SkillState
		{
			InitTimeAndNoAd,
			InitTimeAndPrepared,
			ActivedTimeAndNoAd,
			ActivedTimeAndPrepared,
		}

		SkillState m_SkillState;
		long m_OverTicks;

		protected int m_TimerID = -1;
		protected int m_TimerLeftSecond;
		public bool m_IsReqLevel;

		public virtual int lastMinute => 1;

		public SkillState skillState
		{
			get { return m_SkillState; }
			protected set
			{
				// Listeners are told only on a real change, so setting the same state twice fires
				// nothing.
				if (m_SkillState == value)
				{
					return;
				}
				m_SkillState = value;
				FireActionStateUpdateEvent();
			}
		}

		public int timerLeftSecond => m_TimerLeftSecond;

		/// <summary>
		/// Starts or restarts the skill: it stores a duration, recomputes the time left from the
		/// stored end, replaces the tick timer, runs the subclass hook, then chooses the ad state.
		/// </summary>
		public void ActiveSkill(bool isGuide = false)
		{
			TSingleton<EventSystem>.S.Send(EventID.OnActiveSkill, data.id);
			if (isGuide)
			{
				info.SetAdStateTime(60);
			}
			else
			{
				// Guide activations last 60 s and are not recorded as used boosters; others last
				// lastMinute * 60, for example 15 * 60 = 900 s for crazy mode.
				info.SetAdStateTime(lastMinute * 60);
				DataClassHandler<PlayerInfo>.data.AddUsedBooster(data.key);
			}
			// Remaining seconds are the stored end minus now; if the end is 900 s ahead, this
			// gives 900, and the immediate tick below lowers it to 899.
			m_TimerLeftSecond = (int)(long.Parse(info.GetOverTimeTricks()) - Helper.GetCurrentTimeSecond());

            // Cancelling first keeps a second activation from leaving two repeating timers on the
            // same countdown.
            TMonoSingleton<Timer>.S.Cancel(m_TimerID);
			m_TimerID = TMonoSingleton<Timer>.S.Post2Really(OnSkillActiveTicks, 1.0f, -1);

			OnSkillActiveTicks(0);

			OnSkillActive();

			// An ad is offered again only while the item can still level up; at max level the
			// running skill shows NoAd.
			if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady && data.maxLevel > m_Info.GetItemLevel())
			{
				skillState = SkillState.ActivedTimeAndPrepared;
			}
			else
			{
				skillState = SkillState.ActivedTimeAndNoAd;
			}

			FireValueUpdateEvent();
		}

		/// <summary>
		/// Resumes a skill whose saved end time is still ahead. It rebuilds the countdown and timer
		/// the same way as ActiveSkill, but stores no new duration and records no booster.
		/// </summary>
		public void ReActiveSkill()
		{
			m_TimerLeftSecond = (int)(long.Parse(info.GetOverTimeTricks()) - Helper.GetCurrentTimeSecond());
			m_TimerID = TMonoSingleton<Timer>.S.Post2Really(OnSkillActiveTicks, 1.0f, -1);

			OnSkillActiveTicks(0);

			OnSkillActive();

			if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
			{
				if (isMaxLevel)
				{
					skillState = SkillState.ActivedTimeAndNoAd;
				}
				else
				{
					skillState = SkillState.ActivedTimeAndPrepared;
				}
			}
			else
			{
				skillState = SkillState.ActivedTimeAndNoAd;
			}
		}

		/// <summary>
		/// Clicks do anything only in the two Prepared states; the return value tells the caller
		/// whether an ad was requested.
		/// </summary>
		protected override bool OnProcessClickAction()
		{
			if (skillState != SkillState.InitTimeAndPrepared && skillState != SkillState.ActivedTimeAndPrepared)
			{
				return false;
			}
			AdDisplayer.Builder().SetPlacementID("ShopReward").SetOnAdShowResultCallback(OnAdShowResult).Show(m_Data.key);

			return true;
		}

		protected virtual void OnSkillActive()
		{

		}

		protected virtual void OnSkillFinish()
		{

		}

		/// <summary>
		/// Each call lowers the count by one. When it goes below zero, the timer is cancelled, the
		/// finish hook runs and the state returns to an Init state. Otherwise listeners receive the
		/// seconds left.
		/// </summary>
		protected void OnSkillActiveTicks(int count)
		{
			m_TimerLeftSecond--;

			if (m_TimerLeftSecond < 0)
			{
				TMonoSingleton<Timer>.S.Cancel(m_TimerID);
				m_TimerID = -1;

				OnSkillFinish();
				if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
				{
					skillState = SkillState.InitTimeAndPrepared;
				}
				else
				{
					skillState = SkillState.InitTimeAndNoAd;
				}
			}
			else
			{
				if (On_SkillTimeTickEvent != null)
				{
					On_SkillTimeTickEvent(m_TimerLeftSecond);
				}
			}
		}

		/// <summary>
		/// Only a shown and rewarded ad activates the skill; any other result sends OnOverADShow,
		/// which makes every registered handler re-check ad readiness.
		/// </summary>
		protected void OnAdShowResult(bool showResult, bool rewardResult, string rewardID)
		{
			if (showResult && rewardResult)
			{
				ActiveSkill();
				DataClassHandler<PlayerInfo>.data.AddAdCount();
			}
			else
			{
				TSingleton<EventSystem>.S.Send(EventID.OnOverADShow);
			}
		}

		/// <summary>
		/// ReCheckSkillState runs first, while the countdown is still at its default of 0, so the
		/// state starts as an Init one. CheckSkillState then moves it to an Actived state if the
		/// saved end time is still ahead.
		/// </summary>
		protected override void OnHandlerInit()
		{
			ReCheckSkillState();
			CheckSkillState();
			TSingleton<EventSystem>.S.Register(EventID.OnOverADShow, OverADShow);
			TSingleton<AdsMgr>.S.GetAdInterface("Reward0").On_AdStateUpdateEvent += OnAdStateUpdate;
		}

		private void OverADShow(int key, params object[] param)
		{
			OnAdStateUpdate(TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady);
		}

		public void ReCheckSkillState()
		{
			if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
			{
				if (m_TimerLeftSecond <= 0)
				{
					skillState = SkillState.InitTimeAndPrepared;
				}
				else
				{
					skillState = SkillState.ActivedTimeAndPrepared;
				}
			}
			else
			{
				if (m_TimerLeftSecond <= 0)
				{
					skillState = SkillState.InitTimeAndNoAd;
				}
				else
				{
					skillState = SkillState.ActivedTimeAndNoAd;
				}
			}
		}

		protected void CheckSkillState()
		{
			// long.Parse throws if the stored end time is not a valid integer string.
			long tricks = long.Parse(info.GetOverTimeTricks());
			if (tricks > Helper.GetCurrentTimeSecond())
			{
				ReActiveSkill();
			}
			else
			{
				// An expired skill gets its level refreshed and listeners updated, with no timer
				// started.
				m_Info.RefreshLevel();
				FireValueUpdateEvent();
			}
		}

		/// <summary>
		/// Moves between Prepared and NoAd as the ad becomes ready or not. A running skill at max
		/// level stays in the NoAd state even when an ad becomes ready.
		/// </summary>
		protected void OnAdStateUpdate(bool state)
		{
			if (state)
			{
				if (skillState == SkillState.InitTimeAndNoAd)
				{
					if (m_TimerLeftSecond <= 0)
					{
						skillState = SkillState.InitTimeAndPrepared;
					}
					else
					{
						skillState = SkillState.ActivedTimeAndPrepared;
					}
				}
				if (skillState == SkillState.ActivedTimeAndNoAd)
				{
					if (m_TimerLeftSecond <= 0)
					{
						skillState = SkillState.InitTimeAndPrepared;
					}
					else if (data.maxLevel > m_Info.GetItemLevel())
					{
						skillState = SkillState.ActivedTimeAndPrepared;
					}
				}
			}
			else
			{
				if (skillState == SkillState.InitTimeAndPrepared)
				{
					if (m_TimerLeftSecond <= 0)
					{
						skillState = SkillState.InitTimeAndNoAd;
					}
					else
					{
						skillState = SkillState.ActivedTimeAndNoAd;
					}
				}
				if (skillState == SkillState.ActivedTimeAndPrepared)
				{
					if (m_TimerLeftSecond <= 0)
					{
						skillState = SkillState.InitTimeAndNoAd;
					}
					else
					{
						skillState = SkillState.ActivedTimeAndNoAd;
					}
				}
			}
		}
	}
}
