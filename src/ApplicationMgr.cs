/*
 * Application singleton whose overridden base hooks cap the frame rate at 60, set up DOTween and
 * several SDK managers, keep the screen awake, and start the game manager.
 */
using UnityEngine;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
	[TMonoSingletonAttribute("[App]/ApplicationMgr")]
	public class ApplicationMgr : AbstractApplicationMgr<ApplicationMgr>
	{
		public ApplicationMgr()
			: base()
		{
		}


		protected override void InitThirdLibConfig()
		{
			Application.targetFrameRate = 60;
			// Tweens are not recycled, safe mode is on, and DOTween logs only errors.
			DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
			InitSDK();
		}


		private void InitSDK()
		{
			TSingleton<BuglyMgr>.S.Init();
			TSingleton<FacebookSocialAdapter>.S.Init();
			TMonoSingleton<DataAnalysisMgr>.S.Init();
			TSingleton<AdsMgr>.S.Init();
			TSingleton<SocialMgr>.S.Init();
		}

		protected override void InitAppEnvironment()
		{
			// Stops the device screen from dimming during play.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		protected override void StartGame()
		{
			GameMgr.S.InitGameMgr(); //初始化游戏模块
		}
	}
}
