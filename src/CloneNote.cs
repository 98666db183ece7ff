/*
 * Short-lived copies of a note that share the original's upgrade handler, scale its damage by a
 * fixed multiplier, launch upward at a random angle and return to the pool on their first ball
 * hit. InitCloneNote must run after each pool fetch, because it re-enables the collider and clears
 * the recycled flag that OnReset2Cache sets.
 */
using System.Collections.Generic;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class CloneNote : Note
	{
		bool m_IsRecyle = false;
		int m_Muliter = 1;

		public override bool isParent
		{
			get
			{
				return false;
			}
		}

		public override bool isActive 
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Once OnReset2Cache has set the flag, later hits do nothing, so a clone is not recycled
		/// or removed from the note list a second time.
		/// </summary>
		public override void OnBeCollison()
		{
			if (m_IsRecyle)
			{
				return; 
			}
			TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
			NoteControl.S.noteList.Remove(this);
		}

		public void InitCloneNote(Note note,int multier)
		{
			// Set before InitNote, because InitNote calls the overridden OnValueUpdate, which
			// reads this multiplier.
			m_Muliter = multier;
			collider2D.enabled = true;
			m_IsRecyle = false;
			handler = note.handler;
			InitNote(note.handler);
			// InitNote leaves the unscaled effect value in m_DamageValue; this restores the scaled
			// one, e.g. effect 10 with multiplier 3 gives 30.
			m_DamageValue = note.handler.effectValue * multier;
			SetDirection();
		}
			
		public void SetDirection()
		{
			rigibody2D.velocity = GetRandomDirecton() * 10.07f * 10.07f * TSingleton<SimulationValueControl>.S.noteSpeed.value;
		}

		Vector3 GetRandomDirecton()
		{
			// With x within ±0.707 and y from 0.707 to 1, the direction stays within 45 degrees of
			// straight up.
			float x = RandomHelper.Range(-0.707f, 0.707f);
			float y = RandomHelper.Range(0.707f, 1f);
			if (x == 0f && y == 0f)
			{
				x = y = 1f;
			}
			return new Vector3(x, y, 0f).normalized;
		}

		public override void OnReset2Cache()
		{
			m_IsRecyle = true;
			collider2D.enabled = false;
			if(handler != null)
			{
				handler.On_ValueUpdateEvent -= OnValueUpdate;
			}

		}

		public override void OnValueUpdate()
		{
			m_DamageValue =  m_Muliter * handler.effectValue;
		}
	}
}
