/*
 * Trigger that reports on Start whether the player is new, calling the listener with true or false
 * within the same call. Stop clears the listener and calls SetPlayerState on the player data, so
 * stopping the trigger is what updates the player's state.
 */
using UnityEngine;
using System;
using Qarth;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class FirstStartTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get
            {
                // Returns false while player data is not yet loaded, instead of reading from null.
                if (DataClassHandler<PlayerInfo>.data == null)
                {
                    return false;
                }
                return DataClassHandler<PlayerInfo>.data.GetIsNewPlayer();

            }
        }

        public void SetParam(object[] param)
        {
            
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            if(isReady)
            {
                m_Listener(true, this);
            }
            else
            {
                m_Listener(false, this);
            }
        }

        public void Stop()
        {
            m_Listener = null;
            DataClassHandler<PlayerInfo>.data.SetPlayerState();
        }

        private void OnFirstStartTrigger(int key, params object[] param)
        {
            if(m_Listener == null)
            {
                return;
            }

            
        }
    }
}
