/*
 * Guide command that broadcasts OnGuideSkill when it starts, carrying a skill key taken from its
 * second parameter so listeners can point at that skill.
 */
using UnityEngine;
using Qarth;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ButtonActiveSkillCommand : ButtonCommand
    {
        private string m_Key;

        public ButtonActiveSkillCommand():
            base()
        {
        }

        public override void SetParam(object[] param)
        {
            base.SetParam(param);
            // With fewer than two parameters the key stays unset, and OnStart then sends null.
            if (param.Length < 2)
            {
                return;
            }

            m_Key = param[1].ToString();
        }
        protected override void OnStart()
        {
            base.OnStart();
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnGuideSkill, m_Key);
        }

        protected override void OnFinish(bool forceClean)
        {
            base.OnFinish(forceClean);
        }
    }
}
