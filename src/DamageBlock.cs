/*
 * Skill block that boosts the damage multiplier of notes it triggers on, and either follows the
 * pointer vertically or wanders on its own. While m_IsAutoControl is set, AutoControlBlock keeps
 * chaining random vertical tweens; otherwise DoInUpdate keeps the block at the pointer's height at
 * a fixed x.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class DamageBlock : BaseSkill
	{
		Tween m_AutoControlAnim;
		Vector3 m_CurrentPosition = new Vector3();
		Vector3 m_Offset = new Vector3(0f, 0.2f, 0f);

		public override void InitBaseSkill(TDUpgradeItem tDUpgradeItem)
		{
			base.InitBaseSkill(tDUpgradeItem);
		}

		public override void OnTriggerSkill(Note note)
		{
			// The rounded effect value becomes the note's multiplier for its next three ball hits.
			note.SetMultierValue(Mathf.RoundToInt(m_UpgradeHandler.effectValue), 3);
		}

		public override void AutoControlBlock()
		{
			if(m_AutoControlAnim != null)
			{
				m_AutoControlAnim.Kill();
			}
			// OnComplete calls this method again, so the block keeps wandering until
			// StopAutoControl kills the current tween.
			m_AutoControlAnim = transform.DOLocalMoveY(RandomHelper.Range(-5f, 5f), RandomHelper.Range(1f, 3f)).OnComplete(AutoControlBlock);
		}

		public override void StopAutoControl()
		{
			if (m_AutoControlAnim != null)
			{
				m_AutoControlAnim.Kill();
				m_AutoControlAnim = null;
			}
		}

		protected override void DoInUpdate()
		{
			if (!m_IsAutoControl)
			{
				// Only the pointer's y is kept; x and z are overwritten below.
				m_CurrentPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				m_CurrentPosition.z = 100f;
				m_CurrentPosition.x = 3.82f;
				transform.position = m_CurrentPosition;
			}
		}
	};
}
