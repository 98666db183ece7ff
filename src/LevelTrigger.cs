/*
 * Trigger evaluated on each OnLevelUp event. It tells its listener whether the player's level now
 * equals the configured level and, when a booster key is set, whether the skill with that key is
 * still unused. SetParam reads the level from the first parameter and the optional key from the
 * second. Start registers the event handler, and Stop unregisters it and clears the listener.
 */
using UnityEngine;
using System;
using Qarth;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class LevelTrigger : ITrigger
    {
        private string m_BoosterKey;
        /// <summary>
        /// -1 means no level has been set, and isReady then stays false.
        /// </summary>
        private int m_TriggerLevel = -1;
        private Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get
            {
                if(m_TriggerLevel == -1)
                {
                    return false;
                }

                if(string.IsNullOrEmpty(m_BoosterKey))
                {
                    return DataClassHandler<PlayerInfo>.data.GetLevel() == m_TriggerLevel;
                }
                return DataClassHandler<PlayerInfo>.data.GetLevel() == m_TriggerLevel && !DataClassHandler<PlayerInfo>.data.GetIsUsedSkill(m_BoosterKey);
            }
        }

        public void SetParam(object[] param)
        {
            // int.Parse throws if the first parameter is not an integer string.
            m_TriggerLevel = int.Parse(param[0].ToString());
            if (param.Length > 1)
            {
                m_BoosterKey = param[1].ToString();
            }
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnLevelUp, OnlevelUpTrigger);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnLevelUp, OnlevelUpTrigger);
        }

        /// <summary>
        /// The listener is called on every level-up, with false when the condition fails, so it
        /// receives negative results too.
        /// </summary>
        private void OnlevelUpTrigger(int key, params object[] param)
        {
            if(m_Listener == null)
            {
                return;
            }

            if(isReady)
            {
                m_Listener(true, this);
            }
            else
            {
                m_Listener(false, this);
            }
        }
    }
}
