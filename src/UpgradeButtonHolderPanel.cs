/*
 * Hosts the list of upgrade rows and gives them sprites, colours and particle effects. OnUIInit
 * builds one row per upgrade info and binds it to that info's handler; the rows later call back
 * here for sprites. The coin rain runs as a timed sequence. PlayDoubleCoin sets a target and
 * allocates the particle buffer, and Play starts emission. Update then lets the coins fly, pulls
 * them into the target's space and tweens them toward it, and finally stops emission.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;

namespace SydaTia.Game
{
    public class UpgradeButtonHolderPanel : AbstractPanel
    {
        [SerializeField]
        private Sprite[] m_BgSprites;

        [SerializeField]
        private Sprite[] m_ButtonBgSprites;

        [SerializeField]
        private Color[] m_SuperModeColor;

        [SerializeField]
        private ParticleSystem m_ParticleSystem;

        [SerializeField]
        private ParticleSystem m_CoinRain;

        [SerializeField]
        private ParticleSystem m_CoinRainTrail;

        private ParticleSystem.Particle[] m_ArrPar;

        private int m_arrCount;

        private float m_DelayTimer;

        private float m_Speed = 0.001f;

        private float m_Timer = -1f;

        private RectTransform m_Target;

        private float m_TempTime;

        private bool m_IsLerp;

        /// <summary>
        /// One row per upgrade item, of the list item kind its updater draws, named by the item
        /// key; the drill-down button comes last.
        /// </summary>
        protected override void OnUIInit()
        {
            ResLoader loader = ResLoader.Allocate("UpgradeButtonHolderPanel");
            var infoList = DataClassHandler<PlayerInfo>.data.GetUpgradeInfoList();
            for (int i = 0; i < infoList.Count; i++)
            {
                UpgradeHandler handler = infoList[i].GetHandler();
                string updater = handler.data.buttonUpdater;
                // Suffixes are tested in order. A name ending in Normal or _AD gets UpgradeButton,
                // and a name that matches no suffix falls back to BallButton.
                string itemName = updater.EndsWith("Booster") ? "BoosterButton" : updater.EndsWith("Shop") ? "ShopButton"
                    : updater.EndsWith("Diammond") ? "MallButton" : (updater.EndsWith("Normal") || updater.EndsWith("_AD")) ? "UpgradeButton" : "BallButton";
                GameObject item = Instantiate(loader.LoadSync(itemName) as GameObject, transform);
                item.name = handler.data.key;
                // The binding is chosen by the view's runtime type; a view that matches none of
                // the three cases gets no handler.
                switch (item.GetComponent<IUListItemView>())
                {
                    case BallButton ball: ball.SetUpgradeHandler(this, handler); break;
                    case BoosterButton booster: booster.SetUpgradeHandler(this, handler); break;
                    case UpgradeItemView view: view.SetUpgradeHandler(this, handler); break;
                }
            }
            // Created after the loop, so it is the last child under this transform.
            Instantiate(loader.LoadSync("DrillDownButton") as GameObject, transform).name = "DrillDownButton";
        }

        public Sprite GetBgSprite(int index)
        {
            return m_BgSprites[index];
        }

        public Sprite GetButtonBgSprite(int index)
        {
            return m_ButtonBgSprites[index];
        }

        public Color GetColorByIndex(int index)
        {
            return m_SuperModeColor[index];
        }

        public void PlayParticle(Vector3 pos)
        {
            m_ParticleSystem.transform.position = pos;
            var localPosition = m_ParticleSystem.transform.localPosition;
            // Keeps the effect at local z -30 whatever world z was passed in.
            m_ParticleSystem.transform.localPosition = new Vector3(localPosition.x, localPosition.y, -30);
            // Passing true includes inactive children, and the result also holds m_ParticleSystem
            // itself. Each one is cleared so the replay starts with no old particles.
            var particleSystems = m_ParticleSystem.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].Clear();
                particleSystems[i].Play();
            }
        }

        public void Update()
        {
            // m_Timer starts at -1, so nothing runs until Play sets it to 9. The pull phase starts
            // once m_DelayTimer, set to 6, falls below 3, about 3 seconds after Play. Emission
            // stops after about 6 seconds and the block stops after about 9.
            if (m_Timer > 0)
            {
                if (m_DelayTimer < 3)
                {
                    SetVelocityOverLifeTime(0);
                    SetTarget(m_Target);
                    if (m_Target && m_CoinRain && m_CoinRain.isPlaying)
                    {
                        // m_ArrPar is sized to the system's maxParticles in PlayDoubleCoin, so it
                        // can hold every live particle.
                        m_arrCount = m_CoinRain.GetParticles(m_ArrPar);
                        if (m_IsLerp)
                        {
                            for (int i = 0; i < m_arrCount; i++)
                            {
                                // A copy of i for each pass, because every lambda would otherwise
                                // capture the shared loop variable and see its last value.
                                int index = i;
                                // The tweens start only on the first pull frame and move the
                                // buffered positions toward the origin of the target's space over
                                // 3 seconds. SetParticles below writes the buffer back every
                                // frame, so the particles follow.
                                DOTween.To(() => m_ArrPar[index].position, x => m_ArrPar[index].position = x, Vector3.zero, 3);
                            }
                            m_IsLerp = false;
                        }
                        m_CoinRain.SetParticles(m_ArrPar, m_arrCount);
                    }
                }
                if (m_DelayTimer < 0)
                {
                    m_CoinRain.enableEmission = false;
                }
                m_Timer -= Time.deltaTime;
                m_DelayTimer -= Time.deltaTime;
            }
        }

        public void Play()
        {
            // A call while the coin rain is still playing does nothing, so the timers are not
            // restarted partway through the effect.
            if (m_CoinRain.isStopped)
            {
                SetLocal();
                SetVelocityOverLifeTime(3);
                m_CoinRain.enableEmission = true;
                m_CoinRain.Play(true);
                m_Timer = 9;
                m_DelayTimer = 6;
                m_IsLerp = true;
                m_TempTime = Time.time;
            }
        }

        public void PlayDoubleCoin(RectTransform target)
        {
            m_Target = target;
            m_ArrPar = new ParticleSystem.Particle[m_CoinRain.main.maxParticles];
            Play();
        }

        private void SetTarget(RectTransform transform)
        {
            var mainModule = m_CoinRain.main;

            mainModule.simulationSpace = ParticleSystemSimulationSpace.Custom;
            mainModule.customSimulationSpace = transform;
        }

        private void SetVelocityOverLifeTime(float speed)
        {
            var velocity = m_CoinRain.velocityOverLifetime;
            velocity.z = new ParticleSystem.MinMaxCurve() { constant = speed };
        }

        private void SetLocal()
        {
            var mainModule = m_CoinRain.main;

            mainModule.simulationSpace = ParticleSystemSimulationSpace.Local;
            mainModule.customSimulationSpace = transform;
        }
    }
}
