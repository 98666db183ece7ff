// Stand-in for DOTween's entry points: Init, Sequence, To, and the hidden updater that advances tweens by game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly,
    }

    public static class DOTween
    {
        private static List<Tween> s_Tweens = new List<Tween>();
        private static DOTweenComponent s_Updater;

        static DOTween()
        {
            Engine.OnReset += () => s_Tweens.Clear();
        }

        /// <summary>
        /// Only creates the updater object; the recycle, safe-mode and log arguments are ignored,
        /// whereas DOTween applies them as settings.
        /// </summary>
        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
        {
            EnsureUpdater();
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// Moves linearly to endValue, while DOTween eases with OutQuad by default.
        /// </summary>
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                Vector3 from = getter();
                return t => setter(from + (endValue - from) * t);
            });
        }

        internal static void Add(Tween t)
        {
            EnsureUpdater();
            s_Tweens.Add(t);
        }

        private static void EnsureUpdater()
        {
            if (s_Updater == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Updater = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.m_Killed || t.m_Nested)
                {
                    continue;
                }
                t.m_Elapsed += dt;
                try
                {
                    if (t.Goto(t.m_Elapsed))
                    {
                        t.m_Killed = true;
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[DOTween] " + e);
                    t.m_Killed = true;
                }
            }
            s_Tweens.RemoveAll(t => t.m_Killed || t.m_Nested);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        protected void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
