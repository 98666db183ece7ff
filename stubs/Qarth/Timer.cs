// Stand-in for Qarth's Timer: delayed and repeating callbacks on game time (Post2Scale) or unscaled time (Post2Really).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    [TMonoSingletonAttribute("[App]/Timer")]
    public class Timer : TMonoSingleton<Timer>
    {
        private class Item
        {
            public int id;
            public Action<int> callback;
            public float next;
            public float interval;
            public int repeat;
            public int count;
            public bool real;
            public bool dead;
        }

        private List<Item> m_Items = new List<Item>();
        private int m_NextID;

        // repeat: times to fire; -1 (or 0) = until Cancel. The callback gets how many times it has fired.
        public int Post2Scale(Action<int> callback, float delay, int repeat = 1)
        {
            return Add(callback, delay, repeat, false);
        }

        public int Post2Scale<T>(Action<T> callback, float delay, int repeat = 1)
        {
            return Add(c => callback((object)c is T t ? t : default(T)), delay, repeat, false);
        }

        public int Post2Really(Action<int> callback, float delay, int repeat = 1)
        {
            return Add(callback, delay, repeat, true);
        }

        public void Cancel(int id)
        {
            foreach (var item in m_Items)
            {
                if (item.id == id)
                {
                    item.dead = true;
                }
            }
        }

        private int Add(Action<int> callback, float delay, int repeat, bool real)
        {
            var item = new Item { id = m_NextID++, callback = callback, interval = delay, repeat = repeat, real = real };
            item.next = (real ? Time.unscaledTime : Time.time) + delay;
            m_Items.Add(item);
            return item.id;
        }

        protected void Update()
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                Item item = m_Items[i];
                float now = item.real ? Time.unscaledTime : Time.time;
                while (!item.dead && now >= item.next)
                {
                    item.count++;
                    item.next += Math.Max(item.interval, 0.0001f);
                    if (item.repeat > 0 && item.count >= item.repeat)
                    {
                        item.dead = true;
                    }
                    try
                    {
                        item.callback(item.count);
                    }
                    catch (Exception e)
                    {
                        Log.e(e);
                    }
                }
            }
            m_Items.RemoveAll(x => x.dead);
        }
    }
}
