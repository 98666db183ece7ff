/*
 * Trigger that checks once, at Start, whether the player has used the skill named by the first
 * parameter, calling the listener with true or false in the same call. It subscribes to no event,
 * so Stop has nothing to undo and the listener is not called again.
 */
using UnityEngine;
using System;
using Qarth;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UsedSkillTrigger : ITrigger
    {
        private string m_BoosterKey;
        private Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get
            {
                return DataClassHandler<PlayerInfo>.data.GetIsUsedSkill(m_BoosterKey);
            }
        }

        public void SetParam(object[] param)
        {
            // SetParam must run before Start, since isReady reads this key.
            m_BoosterKey = param[0].ToString();
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            OnEventListener();
        }

        public void Stop()
        {
           
        }

        private void OnEventListener()
        {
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
