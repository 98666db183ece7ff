// Stand-in for DOTween's tweens: Tweener (one value), Sequence (tweens placed on a timeline), loops and OnComplete.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float m_Duration;
        internal float m_Elapsed;
        internal int m_Loops = 1;
        internal bool m_Killed;
        internal bool m_Nested;
        internal TweenCallback m_OnComplete;
        private int m_Loop = -1;
        private bool m_Complete;

        internal float total => m_Loops < 0 ? float.PositiveInfinity : m_Duration * Math.Max(m_Loops, 1);

        public void Kill(bool complete = false)
        {
            if (m_Killed)
            {
                return;
            }
            if (complete && !float.IsInfinity(total))
            {
                Goto(total);
            }
            m_Killed = true;
        }

        internal abstract bool targetDestroyed { get; }

        // p: time within the current loop, 0..duration.
        internal abstract void Render(float p);

        internal virtual void OnLoopStart()
        {
        }

        internal void ResetLoops()
        {
            m_Loop = -1;
            m_Complete = false;
        }

        // Moves to a time from the start (delay excluded); true once complete (or its target is gone: no callback then).
        internal bool Goto(float time)
        {
            if (m_Complete)
            {
                return true;
            }
            if (targetDestroyed)
            {
                m_Complete = true;
                return true;
            }
            bool done = time >= total;
            if (done)
            {
                time = total;
            }
            int loop = m_Duration <= 0 ? 0 : (done ? Math.Max(m_Loops, 1) - 1 : (int)(time / m_Duration));
            while (m_Loop < loop)
            {
                if (m_Loop >= 0)
                {
                    Render(m_Duration);
                }
                m_Loop++;
                OnLoopStart();
            }
            Render(done ? m_Duration : time - loop * m_Duration);
            if (done)
            {
                m_Complete = true;
                if (m_OnComplete != null)
                {
                    m_OnComplete();
                }
            }
            return done;
        }
    }

    public sealed class Tweener : Tween
    {
        private UnityEngine.Object m_Target;
        private Func<Action<float>> m_Setup;
        private Action<float> m_Apply;

        // setup runs when the tween first plays (start values are read then) and returns the applier of 0..1.
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Setup = setup;
            DOTween.Add(this);
        }

        internal override bool targetDestroyed => !ReferenceEquals(m_Target, null) && m_Target == null;

        internal override void Render(float p)
        {
            if (m_Apply == null)
            {
                m_Apply = m_Setup();
            }
            m_Apply(m_Duration <= 0 ? 1 : p / m_Duration);
        }
    }

    public sealed class Sequence : Tween
    {
        private List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            DOTween.Add(this);
        }

        internal override bool targetDestroyed => false;

        public Sequence Append(Tween t)
        {
            return Insert(m_Duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.m_Nested = true;
            m_Items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            // A nested tween with infinite loops makes the sequence endless here, whereas DOTween
            // plays such a nested tween's loops only once.
            m_Duration = Math.Max(m_Duration, atPosition + t.total);
            return this;
        }

        internal override void OnLoopStart()
        {
            foreach (var item in m_Items)
            {
                item.Value.ResetLoops();
            }
        }

        internal override void Render(float p)
        {
            foreach (var item in m_Items)
            {
                if (p >= item.Key && !item.Value.m_Killed)
                {
                    item.Value.Goto(p - item.Key);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        // -1 = forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops == 0 ? 1 : loops;
            return t;
        }
    }
}
