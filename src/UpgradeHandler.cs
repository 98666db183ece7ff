/*
 * Base class for one upgrade item. SetInfo binds the table row and the player's UpgradeInfo.
 * InitValue computes the effect, builds the display strings and runs the subclass init hook. The
 * Process methods apply a purchase or level gain, then recalculate and notify subscribers.
 * Subclasses plug in through CalculateValue, DoUpdateDisplayString, OnProcessClickAction,
 * GetUpgradeEffect and isActionAble, and the normal upgrade paths record the item with
 * UpgradeHandlerMgr so repeated upgrades are counted.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class UpgradeHandler
    {
        /// <summary>
        /// Plain delegate fields; each Fire method checks for null, so firing with no subscribers
        /// does nothing.
        /// </summary>
        public System.Action On_ActionStateUpdateEvent;
        public System.Action On_ValueUpdateEvent;
        public System.Action On_PriceUpdateEvent;
        public System.Action<int> On_SkillTimeTickEvent;

        /// <summary>
        /// Both stay null until SetInfo, and most members dereference them, so SetInfo must run
        /// before anything else.
        /// </summary>
        protected TDUpgradeItem m_Data;
        protected UpgradeInfo m_Info;

        /// <summary>
        /// Filled by DoUpdateDisplayString; the currency variant is returned by
        /// GetDisplayEffectValue(true).
        /// </summary>
        protected string m_DisplayEffectValue;
        protected string m_DisplayEffectValueCurrency;

        public UpgradeHandler()
        {

        }

        public TDUpgradeItem data { get { return m_Data; } }

        public UpgradeInfo info { get { return m_Info; } }

        public void FireActionStateUpdateEvent()
        {
            if (On_ActionStateUpdateEvent != null)
                On_ActionStateUpdateEvent();
        }

        public void FireValueUpdateEvent()
        {
            if (On_ValueUpdateEvent != null)
                On_ValueUpdateEvent();
        }

        public void FirePriceUpdateEvent()
        {
            if (On_PriceUpdateEvent != null)
                On_PriceUpdateEvent();
        }

        public void FireSkillTimeTickEvent(int tick)
        {
            if (On_SkillTimeTickEvent != null)
                On_SkillTimeTickEvent(tick);
        }

        public string GetDisplayEffectValue(bool currency)
        {
            if(currency)
            {
                return m_DisplayEffectValueCurrency;
            }
            return m_DisplayEffectValue; 
        }

        public void SetInfo(TDUpgradeItem data, UpgradeInfo info)
        {
            m_Data = data;
            m_Info = info;
        }

        public virtual bool isActionAble
        {
            get
            {
                return DataClassHandler<PlayerInfo>.data.GetGoldCount() >= m_Info.GetPrice();

            }
        }

        public virtual bool isMaxLevel
        {
            get
            {
                // A maxLevel of zero or below means the item has no level cap.
                if (m_Data.maxLevel <= 0)
                {
                    return false;
                }

                return m_Info.GetItemLevel() >= m_Data.maxLevel;
            }
        }

        public virtual void InitAsNewPlayer()
        {

        }

        /// <summary>
        /// Reward-ad callback: only when the ad both showed and granted its reward does the item
        /// gain one level for free, with the ad count increased and the value refreshed.
        /// </summary>
        private void OnAdShowResult(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                m_Info.AddItemLevel(1);
                DataClassHandler<PlayerInfo>.data.AddAdCount();

                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }

        /// <summary>
        /// The value is computed before the display strings, which format it; OnHandlerInit runs
        /// last.
        /// </summary>
        public void InitValue()
        {
            CalculateValue();
            UpdateDisplayString();
            OnHandlerInit();
        }

        public void ProcessClickAction()
        {
            // Nothing happens if the item is unaffordable or at its cap; the subclass hook then
            // runs and can stop the upgrade by returning false.
            if (!isActionAble || isMaxLevel)
                return;

            if (OnProcessClickAction())
            {
                // Items that need unlocking and sit at level -1 charge no gold; reset or float
                // items gain 3 levels here, and others open the reborn panel and gain no level in
                // this method.
                if (data.requireUnlock)//需要解鎖
                {
                    if (info.m_ItemLevel == -1)//代表需要特殊解鎖
                    {

                        if (m_Data.isReset)
                        {
                            m_Info.AddItemLevel(3);//重置的叠加3级
                            TSingleton<UpgradeHandlerMgr>.S.SetLastUpGradeItem(m_Info);
                        }
                        else
                        {
                            if (!m_Data.isFloat)
                            {//弹出转盘界面

                                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.RebornPanel, this);
                            }
                            else
                            {
                                m_Info.AddItemLevel(3);//float型的添加3级
                                TSingleton<UpgradeHandlerMgr>.S.SetLastUpGradeItem(m_Info);
                            }
                        }

                        // Ids below 21 add to the super-note DPS as a BigInteger, and the others
                        // add to the skill DPS as a double; in this branch the effect is read
                        // after the levels were added.
                        if (data.id < 21)
                        {
                            DataClassHandler<PlayerInfo>.data.AddDPSSuperNoteValue(new BigInteger(GetUpgradeEffect()));//添加super型
                        }
                        else
                        {
                            DataClassHandler<PlayerInfo>.data.AddDPSSkillValue(double.Parse(GetUpgradeEffect()));//添加技能型
                        }

                    }
                    else
                    {
                        //执行正常的升级操作

                        DataClassHandler<PlayerInfo>.data.AddGoldCount(-m_Info.GetPrice());
                        // The price and effect are read before AddItemLevel(1), so both describe
                        // the step from the current level to the next.
                        TSingleton<UpgradeHandlerMgr>.S.SetLastUpGradeItem(m_Info);
                        if (data.id < 21)
                        {
                            DataClassHandler<PlayerInfo>.data.AddDPSSuperNoteValue(new BigInteger(GetUpgradeEffect()));//添加super型
                        }
                        else
                        {
                            DataClassHandler<PlayerInfo>.data.AddDPSSkillValue(double.Parse(GetUpgradeEffect()));//添加技能型
                        }
                        m_Info.AddItemLevel(1);
                    }
                }
                else
                {
                    //执行正常的升级操作
                    DataClassHandler<PlayerInfo>.data.AddGoldCount(-m_Info.GetPrice());
                    TSingleton<UpgradeHandlerMgr>.S.SetLastUpGradeItem(m_Info);
                    // Items without unlocking always add to the note DPS, parsing the effect as a
                    // BigInteger.
                    DataClassHandler<PlayerInfo>.data.AddDPSNoteValue(new BigInteger(GetUpgradeEffect()));//添加note型
                    m_Info.AddItemLevel(1);
                }
                // Sent on every path that passed the hook, including the reborn-panel case where
                // no level was added.
                TSingleton <EventSystem>.S.Send<EventID>(EventID.OnDPSChange);

                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }

        /// <summary>
        /// Adds 3 levels only; the cached value and display strings stay unchanged until another
        /// refresh.
        /// </summary>
        public void OnRebornSucess()
        {
            m_Info.AddItemLevel(3);//重置的叠加3级

        }

        /// <summary>
        /// Skips the affordability and cap checks and adds no level; only the subclass hook runs
        /// before the refresh.
        /// </summary>
        public void ProcessClickDailyGiftAction()
        {
            if (OnProcessClickAction())
            {

                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }

        /// <summary>
        /// Checks affordability but not the cap, changes no level, and fires both the action-state
        /// and value events.
        /// </summary>
        public void ProcessPurchaseAction()
        {
            if (!isActionAble)
                return;

            if (OnProcessClickAction())
            {
                FireActionStateUpdateEvent();
                FireValueUpdateEvent();
            }
        }

        /// <summary>
        /// Skips the affordability and cap checks and charges no gold; one level is added only when
        /// the subclass hook returns true.
        /// </summary>
        public void ProcessClickAction(bool force)
        {
            if (OnProcessClickAction())
            {
                m_Info.AddItemLevel(1);
                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }
        /// <summary>
        /// Adds one level and refreshes, with no checks, no gold and no subclass hook.
        /// </summary>
        public void ProcessClickAction(bool force, bool isskill)
        {
            m_Info.AddItemLevel(1);
            CalculateValue();
            UpdateDisplayString();
            FireValueUpdateEvent();

        }

        /// <summary>
        /// Process click action.
        /// </summary>
        public virtual void ProcessClickFreeAction()
        {
            // Shows a rewarded ad; the level gain happens later, in OnAdShowResult.
            AdDisplayer.Builder().SetPlacementID("ShopReward")
                         .SetOnAdShowResultCallback(OnAdShowResult)
                         .Show("FreeLevelUp");
        }

        /// <summary>
        /// 获取某种类型的升级效果
        /// </summary>
        public virtual string GetUpgradeEffect()
        {
            return string.Empty;
        }

        protected void UpdateDisplayString()
        {
            DoUpdateDisplayString();
        }
        protected virtual void CalculateValue()
        {

        }


        /// <summary>
        /// Process click action.
        /// </summary>
        protected virtual bool OnProcessClickAction()
        {
            // The default accepts every click, so plain upgrade items pay only the gold charged in
            // ProcessClickAction.
            return true;
        }

        protected virtual void DoUpdateDisplayString()
        {

        }

        protected virtual void OnHandlerInit()
        {

        }
    }
}
