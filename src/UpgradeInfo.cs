/*
 * Holds the saved player state and its per-item and per-reward records. PlayerInfo keeps large
 * numbers both as BigInteger for arithmetic and as strings for saving. OnDataLoadFinish parses the
 * strings, then builds UpgradeInfoHelper and RewardInfoHelper over the saved lists, which add rows
 * for table entries the save lacks. Mutators update a value and its string copy where one exists,
 * mark the data dirty through PlayerInfoMgr's recorder and, for some, send an EventSystem event.
 * UpgradeInfo derives an item's price from its level and TDNoteValueTable, while RewardInfo counts
 * down a timer and removes itself from PlayerInfo's list at zero.
 */
using System.Collections.Generic;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class PlayerInfo : IDataClass
	{
		public int m_Level = 1;
		public bool m_IsRemovedAd = false;
		public bool m_IsReborn = false;

        public List<UpgradeInfo> m_UpgradeInfoList;
		public List<RewardInfo> m_RewardInfoList;
		public string m_GoldValue;
        public double m_Exp;
		public bool m_HasGrade = false;
		public int m_ADCount = 0;
		public int m_DiamondCount = 0;
		public string m_LeaveTime;
		public int m_CurrentIncomeMultier = 0;
		public List<string> m_UsedBoosterList;
		public int m_ReBornCount = 0;

		/// <summary>
		/// Runtime values parsed from m_GoldValue, m_TempGoldValue, m_DPSNote and m_DPSSuperNote in
		/// OnDataLoadFinish; every Add method rewrites the matching string after changing one, so
		/// the saved form stays in step.
		/// </summary>
		BigInteger m_GoldCount;
		BigInteger m_TempGoldCount;
        BigInteger m_DPSNoteValue = 0;
        BigInteger m_DPSSuperNoteValue;
        /// <summary>
        /// Parsed from m_DPSSkill; GetTotalDPS uses only its whole part.
        /// </summary>
        double m_DPSSkillValue = 0;
		UpgradeInfoHelper m_InfoHelper;
		RewardInfoHelper m_RewardInfoHelper;

		public string m_TempGoldValue = "0";
		public string m_DPSNote = "0";
		/// <summary>
		/// A fresh save starts with a super-note value of 10, so GetTotalDPS is 1 * (0 + 10) * (1 +
		/// 0) = 10 before any upgrade.
		/// </summary>
		public string m_DPSSuperNote = "10";
		public string m_DPSSkill = "0";
		public bool m_IsNewPlayer = true;
		public string m_QuitGameLevelCount = "0";

		public int m_DamageCount = 1;
	    float m_ExpStep = -1;

		public PlayerInfo()
		{
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
		}

		/// <summary>
		/// The gold and leave-time defaults apply only when those strings are empty, while the
		/// three lists are always replaced with empty ones.
		/// </summary>
		public override void InitWithEmptyData()
        {
            m_UpgradeInfoList = new List<UpgradeInfo>();
			m_UsedBoosterList = new List<string>();
			m_RewardInfoList = new List<RewardInfo>();

			if (string.IsNullOrEmpty(m_GoldValue))
			{
				m_GoldValue = "100";
				m_TempGoldValue = "0";
			}

			if (string.IsNullOrEmpty(m_LeaveTime))
			{
				m_LeaveTime = Helper.GetCurrentTimeSecond().ToString();
			}
		}

		public override void OnDataLoadFinish()
		{
			// Must run before the getters, Add methods or helper lookups, since the BigInteger
			// fields and both helpers are set only here.
			m_GoldCount = new BigInteger(m_GoldValue);
			m_TempGoldCount = new BigInteger(m_TempGoldValue);
			m_DPSNoteValue = new BigInteger(m_DPSNote);
			m_DPSSuperNoteValue = new BigInteger(m_DPSSuperNote);
			m_DPSSkillValue = float.Parse(m_DPSSkill);
			m_InfoHelper = new UpgradeInfoHelper("Player", m_UpgradeInfoList);
			// InitAsTable returning true means rows were added, so the data is marked dirty to
			// save them.
			if (m_InfoHelper.InitAsTable())
			{
				SetDataDirty();
			}

			m_RewardInfoHelper = new RewardInfoHelper(m_RewardInfoList);
			if (m_RewardInfoHelper.InitAsTable())
			{
				SetDataDirty();
			}
        }

		public List<UpgradeInfo> GetUpgradeInfoList()
        {
            return m_UpgradeInfoList;
        }

		public UpgradeHandler GetHandlerByKey(string key)
		{
			return m_InfoHelper.GetHandlerByKey(key);
		}

		public void AddGoldCount(BigInteger count)
		{
			m_GoldCount += count;
			m_GoldValue = m_GoldCount.ToString();
			SetDataDirty();
			TSingleton<EventSystem>.S.Send(EventID.OnGoldCountUpdate);
            TSingleton<EventSystem>.S.Send(EventID.OnAddCollectedMoney);
		}

		public void AddTempGoldCount(BigInteger count)
		{
			m_TempGoldCount += count;
			m_TempGoldValue = m_TempGoldCount.ToString();
			SetDataDirty();
			TSingleton<EventSystem>.S.Send(EventID.OnTempGoldCountUpdate);
        }

		public void AddDPSNoteValue(BigInteger value)
		{
			m_DPSNoteValue += value;
			m_DPSNote = m_DPSNoteValue.ToString();
			SetDataDirty();
		}

		public void AddDPSSuperNoteValue(BigInteger value)
		{
			m_DPSSuperNoteValue += value;
			m_DPSSuperNote = m_DPSSuperNoteValue.ToString();
			SetDataDirty();
		}

		public void AddDPSSkillValue(double value)
		{
			m_DPSSkillValue += value;
			m_DPSSkill = m_DPSSkillValue.ToString();
			SetDataDirty();
		}

		public BigInteger GetGoldCount()
		{
			return m_GoldCount;
		}

		public BigInteger GetTempGoldCount()
		{
			return m_TempGoldCount;
		}

		/// <summary>
		/// Only the whole part of the skill value counts: with m_DamageCount 2, note 5, super note
		/// 10 and skill 1.7, the result is 2 * 15 * (1 + 1) = 60.
		/// </summary>
		public BigInteger GetTotalDPS()
		{
            return m_DamageCount * (m_DPSNoteValue + m_DPSSuperNoteValue) * (1 +  (int)m_DPSSkillValue);
		}

		public void AddDamageCount(int value)
		{
			m_DamageCount += value;
			SetDataDirty();
		}

		public int GetLevel()
		{
			return m_Level;
		}

		/// <summary>
		/// Resets experience to 0, sends OnLevelUp, reports the level to DataAnalysisMgr and then
		/// sends OnPlayerLevelUp.
		/// </summary>
		public void AddLevel()
		{
			m_Level += 1;
			m_Exp = 0;
			SetDataDirty();
			TSingleton<EventSystem>.S.Send(EventID.OnLevelUp);
            TMonoSingleton<DataAnalysisMgr>.S.SetUserLevel(m_Level);
			TSingleton<EventSystem>.S.Send(EventID.OnPlayerLevelUp);
		}

		public double GetCurrrentExp()
        {
			return m_Exp;
        }

		public void SetCurrentExp(double exp)
		{
			m_Exp = exp;
		}

		/// <summary>
		/// long.Parse throws if m_LeaveTime is empty or not a number; InitWithEmptyData fills it
		/// for a new save.
		/// </summary>
		public long GetLeaveTimeTrick()
		{
            Log.i("GetLeaveTime==>" + m_LeaveTime);
            return long.Parse(m_LeaveTime);
		}

		public int GetAdCount()
		{
			return m_ADCount;
		}

		public void SetLeaveTimeTrick(long trick)
		{
			m_LeaveTime = trick.ToString();
			SetDataDirty();
		}

		public void AddAdCount()
		{
			m_ADCount++;
			SetDataDirty();
		}

		public void AddDiamondCount(int count)
		{
			m_DiamondCount += count;
			TSingleton<EventSystem>.S.Send(EventID.OnPurchaseDiamond);
			SetDataDirty();
		}

		public int GetDiamondCount()
		{
			return m_DiamondCount;
		}

		public bool GetGradeState()
        {
			return m_HasGrade;
        }

		public void SetGradeState(bool state)
        {
			m_HasGrade = state;
			SetDataDirty();
        }

		public void  RemoveAD()
		{
			m_IsRemovedAd = true;
		}

		public UpgradeInfoHelper GetInfoHelper()
		{
            return m_InfoHelper;
        }

		public bool GetIsNewPlayer()
        {
            return m_IsNewPlayer;
        }

		public void SetPlayerState()
        {
			m_IsNewPlayer = false;
        }

		public void AddIncomeMultier(int count)
		{
			m_CurrentIncomeMultier += count;
			SetDataDirty();
		}

		public int GetCurrentIncomeMultier()
		{
			return m_CurrentIncomeMultier;
		}

		public BigInteger GetQuitGameValue()
		{
			return new BigInteger(m_QuitGameLevelCount);
		}

		public void SetQuitGameValue(BigInteger value)
		{
			m_QuitGameLevelCount = value.ToString();
			SetDataDirty();
		}

		/// <summary>
		/// Clears gold, temporary gold, the quit value, experience, the level (to 0) and the note
		/// DPS value, resets the upgrade helper and counts one more rebirth. Super-note, skill,
		/// damage count, diamonds and reward rows are left as they are.
		/// </summary>
		public void Reset()
		{
			Time.timeScale = 0;
			SetCurrentExp(0);
			m_GoldCount = 0;
			m_GoldValue = "0";
			m_Level = 0;
			m_TempGoldValue = "0";
			m_TempGoldCount = 0;
			m_QuitGameLevelCount = "0";
			m_InfoHelper.Reset();
			Time.timeScale = 1;
			m_DPSNoteValue = 0;
			m_DPSNote = m_DPSNoteValue.ToString();
			m_ReBornCount++;
			SetDataDirty();
		}

		public bool GetIsUsedSkill(string key)
		{
			return m_UsedBoosterList.Contains(key);
		}

		/// <summary>
		/// A repeated key returns before the event, so OnSkillUsed is sent once per key.
		/// </summary>
		public void AddUsedBooster(string key)
        {
			if(GetIsUsedSkill(key))
            {
				return;
            }
			TSingleton<EventSystem>.S.Send(EventID.OnSkillUsed);
            m_UsedBoosterList.Add(key);
        }

		public RewardInfo GetRewardInfoByID(int id)
		{
			return m_RewardInfoHelper.GetRewardInfoByID(id);
		}

		/// <summary>
		/// Always returns true, which ReduceLeftTime passes on to its caller.
		/// </summary>
		public bool DeleteInvalidReward(RewardInfo info)
		{
			m_RewardInfoList.Remove(info);
			SetDataDirty();
			return true;
		}

        /// <summary>
        /// Adds a new row even when that id is already listed, and the reward helper's lookup is
        /// not updated, so GetRewardInfoByID keeps returning the earlier row.
        /// </summary>
        public RewardInfo AddRewardInfoByTable(TDRandomRewards rewards)
        {
            RewardInfo info = new RewardInfo();
            info.SetID(rewards.iD);
			info.SetLeftTime(rewards.time);
            m_RewardInfoList.Add(info);
            SetDataDirty();
            return info;
        }
    }

    public class RewardInfo : IDataClass
	{
		public int id;
		public int leftTime;
		TDRandomRewards m_Data;

		public RewardInfo()
		{
			SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
		}

		public void SetID(int id)
		{
			this.id = id;
			SetDataDirty();
		}

        public int GetID()
        {
            return id;
        }

		/// <summary>
		/// Adds to the current time rather than replacing it; a new RewardInfo starts at 0, so the
		/// first call sets it to second.
		/// </summary>
		public void SetLeftTime(int second)
        {
			leftTime += second;
			SetDataDirty();
        }

		public int GetLeftTime()
        {
            return leftTime;
        }

		/// <summary>
		/// Counts down by one per call. When the result reaches 0 or below, the row is removed from
		/// PlayerInfo's list and true is returned, so a leftTime of 1 expires on the next call.
		/// </summary>
		public bool ReduceLeftTime()
		{
			leftTime -= 1;
			SetDataDirty();
			if (leftTime <= 0)
			{
				return DataClassHandler<PlayerInfo>.data.DeleteInvalidReward(this);
			}
			else
			{
				return false;
			}
		}
	}

    public class RewardInfoHelper
	{
		List<RewardInfo> m_dataList = new List<RewardInfo>();
		Dictionary<int, RewardInfo> m_DataWrap = new Dictionary<int, RewardInfo>();

		/// <summary>
		/// The list is shared with PlayerInfo, so items added here are saved with it. When the
		/// saved list holds an id twice (a spawned reward beside its table entry), the first wins.
		/// </summary>
		public RewardInfoHelper(List<RewardInfo> list)
		{
			m_dataList = list;
			// Walking backwards lets earlier entries overwrite later ones with the same id, which
			// is how the first one wins.
			for (int i = m_dataList.Count- 1; i >= 0 ; i--)
            {
		 		m_DataWrap[m_dataList[i].id] = m_dataList[i];
            }
		}

		/// <summary>
		/// Adds a row for each table id not yet present and returns true if any was added.
		/// </summary>
		public bool InitAsTable()
        {
			var list = TDRandomRewardsTable.dataList;
			bool state = false;
			for (int i = 0; i < list.Count; i++)
            {
				if(!m_DataWrap.ContainsKey(list[i].iD))
                {
					AddItem(list[i].iD);
					state = true;
				}
            }

			return state;
        }

		public RewardInfo GetRewardInfoByID(int id)
        {
            RewardInfo info;
			if(m_DataWrap.TryGetValue(id, out info))
            {
				return info;
            }
			return null;
        }

		void AddItem(int iD)
		{
			RewardInfo info = new RewardInfo();
			info.SetID(iD);
			m_dataList.Add(info);
			// Dictionary.Add throws on a duplicate id; InitAsTable only calls this for ids not yet
			// in the map.
			m_DataWrap.Add(iD, info);
		}
	}

	public class UpgradeInfo : IDataClass
    {
		/// <summary>
		/// -1 marks a locked item; Init raises it to 1 unless the table says the item requires
		/// unlocking.
		/// </summary>
		public int m_ItemLevel = -1;
		BigInteger m_Price = new BigInteger(1);

		public int m_ItemID;

		//Ad state over time trick
		public string ADStateOverTrick;

        TDUpgradeItem m_Data;

		string m_DisplayPriceValue;
		string m_DisplayPriceValueCurrency;
        UpgradeHandler m_Handler;

        public UpgradeInfo()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        /// <summary>
        /// m_ItemID must be set first, since the table row is looked up by it; an unknown id logs
        /// an error and leaves the handler null. When InitAsNewPlayer is used, it runs before
        /// InitValue.
        /// </summary>
        public void Init(bool newPlayer)
        {
            m_Data = TDUpgradeItemTable.GetData(m_ItemID);
            if (m_Data == null)
            {
                Log.e("Invalid UpgradeItem:" + m_ItemID);
                return;
            }

            if (m_ItemLevel < 0 && !m_Data.requireUnlock)
            {
                m_ItemLevel = 1;
            }

            CalculatePrice();

            m_Handler = UpgradeHandlerMgr.CreateItemHandler(m_Data.handler);

            m_Handler.SetInfo(m_Data, this);

            if (newPlayer)
                m_Handler.InitAsNewPlayer();

            m_Handler.InitValue();
        }

        public UpgradeHandler GetHandler()
        {
            return m_Handler;
        }

        public TDUpgradeItem GetData()
        {
            return m_Data;
        }

        public int GetItemID()
        {
            return m_ItemID;
        }

        public void SetItemID(int id)
        {
            m_ItemID = id;
            SetDataDirty();
        }

        public void AddItemLevel(int level)
        {
            m_ItemLevel += level;
            CalculatePrice();
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UpdateItemLevelUp", m_Data.key + " - " + GetItemLevel());
			SetDataDirty();
        }

        public int GetItemLevel()
        {
            return m_ItemLevel;
        }

        public BigInteger GetPrice()
        {
            return m_Price;
        }

        public void RefreshLevel()
        {
			m_ItemLevel = 1;
            SetDataDirty();
        }

		public string GetDisplayPriceValue(bool currency)
		{
			m_DisplayPriceValueCurrency = m_DisplayPriceValue = StringHelper.FormatBigMoney(m_Price);
			if(currency)
            {
				return m_DisplayPriceValueCurrency;
			}
			return m_DisplayPriceValue;
        }

		public string GetOverTimeTricks()
		{
			if(string.IsNullOrEmpty(ADStateOverTrick))
			{
				ADStateOverTrick = Helper.GetCurrentTimeSecond().ToString();
			}

			return ADStateOverTrick;
		}

		/// <summary>
		/// Extends the stored end time only while it is still in the future and the handler's data
		/// has reqLevel set; otherwise it counts from now. With now at 1000 and tricks 600, a
		/// stored 1300 becomes 1900 and a stored 900 becomes 1600.
		/// </summary>
		public void SetAdStateTime(long tricks)
		{
			
			var current = long.Parse(GetOverTimeTricks());

			if (current > Helper.GetCurrentTimeSecond() && m_Handler.data.reqLevel)
            {
				current +=  tricks;
			}
			else
            {
				current = Helper.GetCurrentTimeSecond() + tricks;
			}
			
			ADStateOverTrick = current.ToString();
			SetDataDirty();
		}

        void CalculatePrice()
        {
            if (m_Data == null)
            {
                m_Data = TDUpgradeItemTable.GetData(m_ItemID);
            }

            // A priceValueID of -1 makes the item free.
            if (m_Data.priceValueID == -1)
            {
				m_Price = 0;
                return;
            }

			m_Price = 1;

			BigInteger outerA = 1;
			//判断等级段
			if (GetItemLevel() > 50)
			{
				// Above level 50 the third group gives price = A^(B + level) * C / 10^(B + level),
				// so A acts as a factor in tenths. With A 12, B 0 and C 100 at level 51, this is
				// 100 * 1.2^51, truncated by integer division.
				BigInteger innerA = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceAValueGroup()[2]);
                BigInteger innerC = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceCValueGroup()[2]);
                for (int i = 0; i < int.Parse(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceBValueGroup()[2]) + GetItemLevel(); i++)
                {
                    m_Price *= innerA;
                }
                for (int i = 0; i < int.Parse(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceBValueGroup()[2]) + GetItemLevel(); i++)
                {
                    outerA *= 10;
                }
                m_Price = m_Price * innerC / outerA;
            }
			else if (GetItemLevel() > 20)
			{
				// Levels 21 to 50 use the second group: price = (level - B)^C * A. With A 3, B 10
				// and C 2 at level 25, this is 15 * 15 * 3 = 675.
				BigInteger innerA = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceAValueGroup()[1]);
                BigInteger innerB = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceBValueGroup()[1]);
                BigInteger innerC = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceCValueGroup()[1]);
                for (int i = 0; i < innerC; i++)
                {
                    m_Price *= GetItemLevel() - innerB;
                }
                m_Price *= innerA;
			}
			else
			{
				// Levels up to 20, and the locked level -1, use the first group linearly: A *
				// level + B + C, so A 5, B 2 and C 3 at level 4 give 25.
				BigInteger innerA = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceAValueGroup()[0]);
				BigInteger innerB = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceBValueGroup()[0]);
				BigInteger innerC = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceCValueGroup()[0]);
                m_Price = innerA * m_ItemLevel + innerB + innerC;
			}

        }

        public void Reset()
        {
            // Sets the level without recalculating, so GetPrice keeps the previous price until
            // AddItemLevel or Init runs CalculatePrice.
            m_ItemLevel = 1;
            SetDataDirty();
        }
    }
}
