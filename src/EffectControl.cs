/*
 * Plays pooled particle effects. InitMgr loads four prefabs through one ResLoader and registers
 * each in a named GameObjectPoolMgr pool. Each Play method then allocates from one of those pools,
 * may recolor its particle systems, and hands the object to a PlayParticleSystem overload that
 * parents it, positions it and restarts the systems it collects. Explosions are scaled by their
 * state. InitMgr must run before any Play method, since allocation reads the pools it creates.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class EffectControl : TMonoSingleton<EffectControl>
    {
        /// <summary>
        /// Resource names passed to LoadSync; the pool keys used by the Play methods are separate
        /// strings set in InitMgr.
        /// </summary>
        public const string BALL_PARTICLE = "Secondar";
        public const string BUTTON_SHOW_PARTICLE = "Button_Particle";
        public const string BALL_SHOW_PARTICLE = "Show_Particle";
        public const string DAMAGE_PARTICKE = "Damage_Particle";
        public const string EXPLOSION_PARTICLE = "Explosion_Particle";

        [SerializeField]
        Transform m_EffectRoot;

        ResLoader m_ResLoader;

        /// <summary>
        /// Cleared only in RecyleGearParticle, which recycles them when both are set.
        /// </summary>
        GameObject m_RightGearPar;
        GameObject m_LeftGearPar;

        public void InitMgr()
        {
            m_ResLoader = ResLoader.Allocate("EffectControl");
            GameObject ballPrefab = m_ResLoader.LoadSync(BALL_PARTICLE) as GameObject;
            // The pool key given here must match the string passed to Allocate in the matching
            // Play method, for example "BallParticle" in PlayBallParticle.
            GameObjectPoolMgr.S.AddPool("BallParticle", ballPrefab, 15, 3);

            GameObject ballShowPrefab = m_ResLoader.LoadSync(BALL_SHOW_PARTICLE) as GameObject;
            GameObjectPoolMgr.S.AddPool("BallShowParticle", ballShowPrefab, 20, 3);

            GameObject damageParticlePrefab = m_ResLoader.LoadSync(DAMAGE_PARTICKE) as GameObject;
            GameObjectPoolMgr.S.AddPool("DamageParticle", damageParticlePrefab, 100, 10);

            GameObject explosionParticlePrefab = m_ResLoader.LoadSync(EXPLOSION_PARTICLE) as GameObject;
            GameObjectPoolMgr.S.AddPool("ExplosionParticle", explosionParticlePrefab, 50, 5);
        }

        public void PlayBallParticle(Vector3 position)
        {
            GameObject particle = GameObjectPoolMgr.S.Allocate("BallParticle");
            PlayParticleSystem(particle, position, m_EffectRoot);
        }

        public void PlayDamageParticle(GameObject parent , Color color)
        {
            // The gradient runs from white to the given color, with alpha falling from 0.8 to 0.3
            // over each particle's lifetime.
            GradientColorKey[] startColors = new GradientColorKey[2]
            {
                new GradientColorKey( Color.white, 0f),
                new GradientColorKey( color, 1f)
            };
            GradientAlphaKey[] startAlphaKeys = new GradientAlphaKey[2]
            {
                new GradientAlphaKey(0.8f, 0f),
                new GradientAlphaKey(0.3f, 1f)
            };

            GameObject particle = GameObjectPoolMgr.S.Allocate("DamageParticle");
            // Expects the ParticleSystem on the pooled root itself; the gradient is set on the
            // module before playback so it applies to this run.
            var colorOverLifetime = particle.GetComponent<ParticleSystem>().colorOverLifetime;
            colorOverLifetime.enabled = true;
            Gradient g = new Gradient();
            g.SetKeys(startColors, startAlphaKeys);
            colorOverLifetime.color = g;

            // Parenting to parent makes the effect follow that object instead of sitting under
            // m_EffectRoot.
            PlayParticleSystem(particle, parent.transform.position, parent.transform);
        }

        public void PlayExplosionParticle(Vector3 position, int state , Color color)
        {
            GradientColorKey[] startColors = new GradientColorKey[2]
            {
                new GradientColorKey( Color.white, 0f),
                new GradientColorKey( color, 1f)
            };
            GradientAlphaKey[] startAlphaKeys = new GradientAlphaKey[2]
            {
                new GradientAlphaKey(1, 0f),
                new GradientAlphaKey(1, 1f)
            };

            GameObject particle = GameObjectPoolMgr.S.Allocate("ExplosionParticle");
            // Inactive children are included here, and the prefab must hold at least five systems:
            // the first four get the gradient and the fifth gets its start color.
            var particles = particle.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < 4; i++)
            {
                var colorOverLifetime = particles[i].colorOverLifetime;
                colorOverLifetime.enabled = true;
                Gradient g = new Gradient();
                g.SetKeys(startColors, startAlphaKeys);
                colorOverLifetime.color = g;
            }
            var main = particles[4].main;
            main.startColor = color;
            PlayParticleSystem(particle, position, m_EffectRoot, state);
        }

        public void PlayBallShow(Vector3 position)
        {
            GameObject particle = GameObjectPoolMgr.S.Allocate("BallShowParticle");
            PlayParticleSystem(particle, position, m_EffectRoot);
        }

        /// <summary>
        /// Activates p and restarts every child system, inactive ones included; Clear before Play
        /// drops particles left over from the pooled object's previous use.
        /// </summary>
        protected void PlayParticleSystem(GameObject p, Vector3 position, Transform root)
        {
            p.transform.SetParent(root);
            p.transform.position = position;
            p.SetActive(true);
            var arrParticleSystem = p.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < arrParticleSystem.Length; i++)
            {
                arrParticleSystem[i].Clear();
                arrParticleSystem[i].Play();
            }
        }

        /// <summary>
        /// A state below 5 recycles p with no sound and no playback. The scale is 0.8^state: state 5
        /// gives about 0.33 and state 6 about 0.26. Unlike the first overload, this one does not
        /// activate p and collects only active child systems.
        /// </summary>
        protected void PlayParticleSystem(GameObject p, Vector3 position, Transform root, int state)
        {
            if(state < 5)
            {
                GameObjectPoolMgr.S.Recycle(p);
                return ;
            }
            else
            {
                TMonoSingleton<SoundControl>.S.PlayExplosionSound();
            }
            p.transform.localScale = Mathf.Pow(0.8f, state) * Vector3.one;
            p.transform.SetParent(root);
            p.transform.position = position;
            var arrParticleSystem = p.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < arrParticleSystem.Length; i++)
            {
                arrParticleSystem[i].Clear();
                arrParticleSystem[i].Play();
            }
        }

        /// <summary>
        /// Places p at root's own position and, unlike the first overload, leaves p's active state
        /// unchanged and skips inactive child systems.
        /// </summary>
        protected void PlayParticleSystem(GameObject p, Transform root)
        {
            p.transform.SetParent(root);
            p.transform.position = root.position;
            var arrParticleSystem = p.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < arrParticleSystem.Length; i++)
            {
                arrParticleSystem[i].Clear();
                arrParticleSystem[i].Play();
            }
        }

        public void RecyleGearParticle()
        {
            // Returns without recycling either object unless both are set; nulling both afterwards
            // makes a second call do nothing.
            if(m_LeftGearPar == null || m_RightGearPar == null)
            {
                return;
            }

            GameObjectPoolMgr.S.Recycle(m_LeftGearPar);
            GameObjectPoolMgr.S.Recycle(m_RightGearPar);
            m_LeftGearPar = null;
            m_RightGearPar = null;
        }
    }
}
