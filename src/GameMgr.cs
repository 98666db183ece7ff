using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	[TMonoSingletonAttribute("[App]/GameMgr")]
	public class GameMgr : AbstractModuleMgr<GameMgr>
	{
		/// <summary>
		/// The world UI opens before the first stone asks it for an HP label; the holder panel opens
		/// after StartGame, since its rows are built from the loaded player data.
		/// </summary>
		public void InitGameMgr()
		{
			AddCom<CommonResModule>();
			AddCom<GameplayMgr>();
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.WorldUIPanel);
			GameplayMgr.S.StartGame();
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.UpgradeButtonHolderPanel);
			TSingleton<GuideMgr>.S.StartGuideTrack();
		}
	}
}
