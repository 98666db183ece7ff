/*
 * Gameplay module. On awake it finds the scene's GameplayRoot or instantiates one from the
 * "GamePlayRoot" resource. StartGame then runs the start-up sequence. It sizes the camera,
 * initialises purchases and starts the simulation. It removes the quit-game value from temporary
 * gold and spends that same value on the initial balls. It initialises effects, sound and
 * background, starts the once-per-tick gold income, and applies the income multiplier. The mode
 * flags and isInitAlready are plain shared switches; BallControl.StartSimulate sets the latter.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	public class GameplayMgr : AbstractModule
	{
		public static GameplayMgr S = null;

		private GameplayRoot 	m_PlayRoot = null;

        private bool m_IsCrazyMode = false;
        public bool isADCrazyMode { get => m_IsADCrazyMode; set => m_IsADCrazyMode = value; }
        public bool isCrazyMode { get => m_IsCrazyMode; set => m_IsCrazyMode = value; }

        private bool m_IsDoublePriceMode = false;
        public bool isDoublePriceMode { get => m_IsDoublePriceMode; set => m_IsDoublePriceMode = value; }

        private bool m_IsADCrazyMode = false;
        
        private bool m_BallInitAlready = false;

        public bool isInitAlready
        {
            get => m_BallInitAlready;
            set => m_BallInitAlready = value;
        }

        private int m_TotalLevel = 1;

        public GameplayMgr()
        {
        }
        protected override void OnComAwake()
		{
			S = this;
			LoadGamePlayRoot();
		}

		private void LoadGamePlayRoot()
		{
			// Runs only when no root is cached. A root already in the scene is preferred over
			// loading a new copy.
			if (m_PlayRoot == null)
			{
				GameplayRoot root = FindObjectOfType<GameplayRoot>();		
				if (root == null) {
					root = LoadRootFromRes ();
				}

				m_PlayRoot = root;
				// The loader returns null when the asset is missing, is not a GameObject, or has
				// no GameplayRoot component. That case is only logged, and m_PlayRoot stays null.
				if (m_PlayRoot == null)
				{
					Log.e("Error : GamePlay root  is Null");
					return;
				}
			}
		}

        GameObject LoadLevelRoot()
        {
            string path = "LevelRoot";
            ResLoader loader = ResLoader.Allocate("GameplayMgr");
            loader.Add2Load(path, null);
            loader.LoadSync();
            IRes res = ResMgr.S.GetRes(path);
            // Each exit path returns the loader to its cache, including the successful one after
            // instantiation.
            if (null == res || res.asset == null)
            {
                loader.Recycle2Cache();
                return null;
            }
            GameObject prefab = res.asset as GameObject;
            if (null == prefab)
            {
                loader.Recycle2Cache();
                return null;
            }
            GameObject go = GameObject.Instantiate(prefab);
            loader.Recycle2Cache();
            return go;
        }

        GameplayRoot LoadRootFromRes()
        {
            string path = "GamePlayRoot";
            ResLoader loader = ResLoader.Allocate("GameplayMgr");
            loader.Add2Load(path, null);
            loader.LoadSync();
            IRes res = ResMgr.S.GetRes(path);
            if (null == res || res.asset == null)
            {
                loader.Recycle2Cache();
                return null;
            }
            GameObject prefab = res.asset as GameObject;
            if (null == prefab)
            {
                loader.Recycle2Cache();
                return null;
            }
            GameObject go = GameObject.Instantiate(prefab);
            loader.Recycle2Cache();
            return go.GetComponent<GameplayRoot>();
        }

        private void OnApplicationFocusChange(int key, params object[] args)
        {
            bool hasFocus = (bool)args[0];
            if (hasFocus)
            {
                return;
            }
        }

        public void StartGame()
        {
            AdjustCameraSize();
            PlayerInfoMgr playerMgr = new PlayerInfoMgr();
            TSingleton<PurchaseModule>.S.Init();

            TMonoSingleton<SimulationMgr>.S.StartSimulate();

            // The quit-game value is subtracted from temporary gold and then passed to
            // AllocateInitBall, so both use the same amount.
            DataClassHandler<PlayerInfo>.data.AddTempGoldCount(-DataClassHandler<PlayerInfo>.data.GetQuitGameValue());
            LevelControl.S.AllocateInitBall(DataClassHandler<PlayerInfo>.data.GetQuitGameValue());

            LevelControl.S.OpenCheckListCount();

            TMonoSingleton<EffectControl>.S.InitMgr();
            TMonoSingleton<SoundControl>.S.InitMgr();
            TMonoSingleton<BackgroundMgr>.S.Init();

            StartAddGold();

            // The multiplier is added only when starPrice is exactly 1.
            if (TSingleton<SimulationValueControl>.S.starPrice.value == 1)
            {
                TSingleton<SimulationValueControl>.S.starPrice.AddMultipleValue(DataClassHandler<PlayerInfo>.data.GetCurrentIncomeMultier());
            }
        }

        void AdjustCameraSize()
        {
            CameraControl.S.CheckDeviceAspect();
        }

        void StartAddGold()
        {
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnItemLevelUp, RecalculateTotalLevel);
            TMonoSingleton<Timer>.S.Post2Scale(RunGold, 1, -1);
        }

        void RecalculateTotalLevel(int key,params object[] param)
        {
        }

        /// <summary>
        /// Adds m_TotalLevel * 2 * starPrice, truncated to long, each tick. With the initial level
        /// 1 and a starPrice of 3.5, each tick adds 7 gold.
        /// </summary>
        void RunGold(int v)
        {
            DataClassHandler<PlayerInfo>.data.AddGoldCount((long)(m_TotalLevel * 2 * TSingleton<SimulationValueControl>.S.starPrice.value));
        }

    }
}
