// -- 分身技能类

using UnityEngine;
using DG.Tweening;
using Qarth;
using System;

namespace SydaTia.Game
{
	public class CloneBlock : BaseSkill
	{
        private Tween m_AutoControlAnim;
        private Vector3 m_CurrentPosition;
        private Vector3 m_Offset = new Vector3(0, 0.2f, 0);

        /// <summary>
        /// bornPosition is scaled by the camera height ratio before the base init, so the base
        /// class places the block at the scaled spot.
        /// </summary>
        public override void InitBaseSkill(TDUpgradeItem tDUpgradeItem)
        {
            bornPosition *= TMonoSingleton<CameraControl>.S.heightRatio;
            base.InitBaseSkill(tDUpgradeItem);
        }

        public override void AutoControlBlock()
        {
            if (m_AutoControlAnim != null)
            {
                m_AutoControlAnim.Kill();
            }

            // Each tween moves to a random local X in [-3.75, 3.75] over 0.5–1 seconds. Its
            // completion calls this method again, so the movement loops until it is stopped.
            m_AutoControlAnim = transform.DOLocalMoveX(RandomHelper.Range(-3.75f, 3.75f), RandomHelper.Range(0.5f, 1f)).OnComplete(AutoControlBlock);
        }

        public override void StopAutoControl()
        {
            if (m_AutoControlAnim != null)
            {
                // Kill(false) skips the OnComplete callback, so the loop does not restart itself.
                m_AutoControlAnim.Kill(false);
                m_AutoControlAnim = null;
            }
        }

        /// <summary>
        /// Only parent notes clone. There are four allocations, each with a count of effectValue
        /// rounded, so an effectValue of 2.6 passes 3 each time. Clones spawn 0.2 above the block.
        /// </summary>
        public override void OnTriggerSkill(Note note)
        {
            if (note.isParent)
            {
                for (int i = 0; i < 4; i++)
                {
                    NoteControl.S.AllocateCloneNotes(note, transform.position + m_Offset, Mathf.RoundToInt(m_UpgradeHandler.effectValue));
                }
            }
        }

        /// <summary>
        /// While held, X follows the mouse, Y stays at bornPosition.y and Z is forced to 100.
        /// </summary>
        protected override void DoInUpdate()
        {
            if (!m_IsAutoControl)
            {
                m_CurrentPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                m_CurrentPosition.z = 100;
                m_CurrentPosition.y = bornPosition.y;
                transform.position = m_CurrentPosition;
            }
        }
    }
}
