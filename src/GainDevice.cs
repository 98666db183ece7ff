/*
 * Periodic skill that, once its upgrade level passes 1, appears at a random spot, pulls every
 * active note into itself, then shoots the notes one by one at active balls and shrinks away.
 * CheckAndActiveSkill owns the repeating timer and runs again on each upgrade-value change, so the
 * schedule follows the level. Absorbed notes are parented to the device and kept in m_ActiveList
 * until DoFireTheBall relaunches them. RecyleAllNote instead pulls every listed note back and
 * returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class GainDevice : BaseSkill
	{
		[SerializeField]
		Rigidbody2D m_RigidBody;
		List<Note> m_ActiveList = new List<Note>();
		Coroutine m_FireCoroutine;

		/// <summary>
		/// -1 means no timer is currently scheduled.
		/// </summary>
		int m_CancleID = -1;

		public override void InitBaseSkill(TDUpgradeItem tDUpgradeItem)
		{
			gameObject.SetActive(false);
			// The cast uses as, so a handler of another type leaves this field null.
			m_UpgradeHandler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(tDUpgradeItem.key) as FloatUpgradeHandler;
			CheckAndActiveSkill();

			m_UpgradeHandler.On_ValueUpdateEvent += OnValueUpdate;
		}

		public void ActiveGainDevice(bool isClear = false)
		{
			m_ActiveList.Clear();
			transform.localScale = Vector3.one;
			for (int i = 0; i < NoteControl.S.noteList.Count;i++)
			{
				if (NoteControl.S.noteList[i].isActive)
				{
					NoteControl.S.noteList[i].OnBeAbsorb(transform);
					m_ActiveList.Add(NoteControl.S.noteList[i]);
				}
			}
			// With isClear the notes stay absorbed and hidden, and nothing is fired.
			if(isClear)
			{
				return;
			}
			// Stopping an earlier run keeps two coroutines from firing the same list.
			if(m_FireCoroutine!= null)
			{
				StopCoroutine(m_FireCoroutine);
				m_FireCoroutine = null;
			}
			m_FireCoroutine = StartCoroutine(DoFireTheBall());
		}

		IEnumerator DoFireTheBall()
		{
			Ball ball = null;
			// Waits out the 0.2 s absorb tweens before firing.
			yield return new WaitForSeconds(1);
			for(int i = 0; i < m_ActiveList.Count;i++)
			{
				// The same ball stays the target until it leaves the active list; when no ball is
				// active, the loop checks every 0.1 s until one appears.
				if(ball == null || !BallControl.S.ActiveBallList.Contains(ball))
				{
					if (BallControl.S.ActiveBallList.Count == 0)
					{
						while(BallControl.S.ActiveBallList.Count == 0)
						{
							yield return new WaitForSeconds(0.1f);
						}
					}
					ball = BallControl.S.ActiveBallList[RandomHelper.Range(0,BallControl.S.ActiveBallList.Count)];
				}
				FireTheBall(ball.transform, m_ActiveList[i]);
				// Shots are spaced 0.09 s apart, so ten notes take about 0.9 s after the first
				// wait.
				yield return new WaitForSeconds(0.09f);
			}
			transform.DOScale(0, 0.75f).OnComplete(()=> { gameObject.SetActive(false); });
		}

		public void FireTheBall(Transform target,Note note)
		{
			//计算坐标
			Vector2 dir = Vector2.zero;
			if(target == null)
			{
				// With no target, the note heads toward the world origin.
				dir = -note.transform.position;
			}
			else{
				dir = new Vector2(target.position.x - note.transform.position.x, target.position.y - note.transform.position.y);
			}
			note.SetParents();
			note.collider2D.enabled = true;
			note.gameObject.SetActive(true);
			note.OnFireBall();
			note.rigibody2D.velocity = dir.normalized * 10.07f * 4;
			// The default count of 1 makes the boost last for a single ball hit.
			note.SetMultierValue(Mathf.RoundToInt(m_UpgradeHandler.effectValue));
			m_RigidBody.velocity = Vector3.zero;
			// The device recoils opposite to the shot at unit speed.
			m_RigidBody.velocity = -dir.normalized;
		}

		void CheckAndActiveSkill()
		{
			// Cancelling first keeps at most one timer alive across repeated calls.
			if(m_CancleID >= 0)
			{
				TMonoSingleton<Timer>.S.Cancel(m_CancleID);
				m_CancleID = -1;
			}
			if(m_UpgradeHandler.info.GetItemLevel() > 1)
			{
				m_CancleID = TMonoSingleton<Timer>.S.Post2Scale(ShowActiveSkill, 10, -1);
			}
		}

		void ShowActiveSkill(int v)
		{
			// The level is checked again on each tick; a tick at level 1 or below does nothing.
			if (m_UpgradeHandler.info.GetItemLevel() > 1)
			{
				transform.position = GetRandomPosition();
				gameObject.SetActive(true);
				ActiveGainDevice();
			}
		}

		Vector3 GetRandomPosition()
		{
			float x = RandomHelper.Range(-3.5f, 3.5f);
			float y = RandomHelper.Range(-5, 5);
			return new Vector3(x, y);
		}

		public void RecyleAllNote()
		{
			transform.position = GetRandomPosition();
			gameObject.SetActive(true);
			transform.localScale = Vector3.one;
			for (int i = 0; i < NoteControl.S.noteList.Count; i++)
			{
				NoteControl.S.noteList[i].OnReborn(transform);
			}
			transform.DOScale(0, 0.75f).OnComplete(() => { gameObject.SetActive(false); });
			m_ActiveList.Clear();
		}

		void OnValueUpdate()
		{
			CheckAndActiveSkill();
		}
	}
}
