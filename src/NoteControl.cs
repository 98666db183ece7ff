/*
 * Owns the notes on the field. At startup it records itself as the static instance and creates the
 * resource loader once. It then registers object pools for every note prefab. Next it places
 * eleven normal notes and nine super notes under m_ParentsRoot, each bound to its upgrade handler
 * from the player data. Clone notes are pulled from their own pool on request. Every note it
 * places, clones included, goes into m_NoteList, which is exposed live to other code. After a
 * reborn, the list is emptied and the base notes are placed again.
 */
namespace SydaTia.Game
{
	using UnityEngine;
	using Qarth;
	using System.Collections.Generic;

	public class NoteControl : ISimulateControl
	{
		private static NoteControl s_Instance;
		[SerializeField]
		private Transform m_ParentsRoot;

		public static NoteControl S => s_Instance;
		public Transform root => m_ParentsRoot;

		ResLoader m_Loader;
		/// <summary>
		/// Holds every note this class has placed, base and clone alike; callers get this same list
		/// through noteList, not a copy.
		/// </summary>
		List<Note> m_NoteList = new List<Note>();
		public List<Note> noteList => m_NoteList;

		public override void StartSimulate()
		{
			s_Instance = this;
			if (m_Loader == null)
			{
				// The loader is allocated only on the first start, so calling StartSimulate again
				// reuses it.
				m_Loader = ResLoader.Allocate("NoteControl");
			}
			// Pools must exist before the Init calls below, because those allocate from them by
			// the same names.
			InitNotePools();

			InitNormalNotes();
            
			InitSuperNotes();
		}

		public void AllocateCloneNote()
		{

		}

		private void InitNotePools()
		{
			// Each prefab is loaded synchronously and gets a pool under its own asset name with a
			// count of 3.
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote1", m_Loader.LoadSync("NormalNote1") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote2", m_Loader.LoadSync("NormalNote2") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote3", m_Loader.LoadSync("NormalNote3") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote4", m_Loader.LoadSync("NormalNote4") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote5", m_Loader.LoadSync("NormalNote5") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote6", m_Loader.LoadSync("NormalNote6") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote7", m_Loader.LoadSync("NormalNote7") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote8", m_Loader.LoadSync("NormalNote8") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote9", m_Loader.LoadSync("NormalNote9") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote10", m_Loader.LoadSync("NormalNote10") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("NormalNote11", m_Loader.LoadSync("NormalNote11") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("SuperNote1", m_Loader.LoadSync("SuperNote1") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("SuperNote2", m_Loader.LoadSync("SuperNote2") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("SuperNote3", m_Loader.LoadSync("SuperNote3") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("SuperNote4", m_Loader.LoadSync("SuperNote4") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("SuperNote5", m_Loader.LoadSync("SuperNote5") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("SuperNote6", m_Loader.LoadSync("SuperNote6") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("SuperNote7", m_Loader.LoadSync("SuperNote7") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("SuperNote8", m_Loader.LoadSync("SuperNote8") as GameObject, 3);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("SuperNote9", m_Loader.LoadSync("SuperNote9") as GameObject, 3);
			// The clone pool is set up with 500 and 5, much larger than the fixed notes, since any
			// number of clones may be requested.
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("CloneNote", m_Loader.LoadSync("CloneNote") as GameObject, 500, 5);
		}

		/// <summary>
		/// Takes an object from the clone pool, parents it under the note root at the given local
		/// position, and copies it from baseNote with the given multiplier. It is then added to
		/// m_NoteList. If baseNote is null, or the pooled object has no CloneNote component, it
		/// returns early.
		/// </summary>
		public void AllocateCloneNotes(Note baseNote, Vector3 position, int multier = 1)
		{
			CloneNote note = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("CloneNote").GetComponent<CloneNote>();
			if (baseNote == null)
			{
				return;
			}
			if (note == null)
			{
				return;
			}
			note.transform.SetParent(m_ParentsRoot);
			note.transform.localPosition = position;
			note.InitCloneNote(baseNote, multier);
			m_NoteList.Add(note);
		}

		/// <summary>
		/// Empties m_NoteList and places a fresh set of base notes, so clones placed earlier are no
		/// longer listed.
		/// </summary>
		public void OnRebornSuccess()
        {
			m_NoteList.Clear();
			InitNormalNotes();
			InitSuperNotes();
		}

		private void InitSuperNotes()
		{
			for (int index = 0; index < 9; index++)
			{
				// Prefab names count from 1 while handler keys count from 0, so SuperNote1 pairs
				// with SuperBall0.
				Note note = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("SuperNote" + (index + 1)).GetComponent<Note>();
				string superIndex = string.Format("SuperBall{0}", index);
				if (note != null)
				{
					note.transform.SetParent(m_ParentsRoot);
					// Every base note starts at local position (3, 3, 3) under the root.
					note.transform.localPosition = Vector3.one * 3;
					note.InitNote(DataClassHandler<PlayerInfo>.data.GetHandlerByKey(superIndex) as BigIntUpgradeHandler);
					m_NoteList.Add(note);
				}
			}
		}

		private void InitNormalNotes()
		{
			for (int index = 0; index < 11; index++)
			{
				Note note = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("NormalNote" + (index + 1)).GetComponent<Note>();
				// Prefab names count from 1 while handler keys count from 0, so NormalNote1 pairs
				// with Ball0 and NormalNote11 with Ball10.
				string normalIndex = string.Format("Ball{0}", index);
				if (note != null)
				{
					note.transform.SetParent(m_ParentsRoot);
					note.transform.localPosition = Vector3.one * 3;
					note.InitNote(DataClassHandler<PlayerInfo>.data.GetHandlerByKey(normalIndex) as BigIntUpgradeHandler);
					m_NoteList.Add(note);
				}
			}
		}
	}
}
