using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// Loads the player data, then saves it once a second while it is dirty and when the game quits.
	/// </summary>
	public class PlayerInfoMgr
	{
		public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

		public PlayerInfoMgr()
		{
			DataClassHandler<PlayerInfo>.Load();
			TMonoSingleton<Timer>.S.Post2Really(OnSaveCheck, 1f, -1);
			Application.quitting -= Save;
			Application.quitting += Save;
		}

		private void OnSaveCheck(int count)
		{
			if (dataDirtyRecorder.isDirty)
			{
				Save();
			}
		}

		private static void Save()
		{
			dataDirtyRecorder.isDirty = false;
			DataClassHandler<PlayerInfo>.Save();
		}
	}
}
