/*
 * Resets a run: adds three levels to the given handler, recycles notes and balls, resets player
 * data, notifies notes, refreshes HP, then applies zero damage.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class ResetMgr : TSingleton<ResetMgr>
    {
        public ResetMgr()
        {

        }

        public override void OnSingletonInit()
        {


        }

        public void OnActiveReset(UpgradeHandler handler)
        {
            handler.info.AddItemLevel(3);
            GainDevice gain = SkillControl.S.GetSkillByKey("GainDevice") as GainDevice;
            gain.RecyleAllNote();
            BallControl.S.OnReborn();

            DataClassHandler<PlayerInfo>.data.Reset();
            NoteControl.S.OnRebornSuccess();
            LevelControl.S.RefreshHpValue();
            LevelControl.S.ApplyDamage(0);

        }
    }
}
