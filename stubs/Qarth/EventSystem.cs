// Stand-in for Qarth's EventSystem: handlers keyed by the event enum's int value; a handler registered twice runs once.
using System;
using System.Collections.Generic;

namespace Qarth
{
    public delegate void OnEvent(int key, params object[] param);

    public class EventSystem : TSingleton<EventSystem>
    {
        private Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public bool Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            int k = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(k, out list))
            {
                m_Handlers[k] = list = new List<OnEvent>();
            }
            if (fun == null || list.Contains(fun))
            {
                return false;
            }
            list.Add(fun);
            return true;
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            List<OnEvent> list;
            if (m_Handlers.TryGetValue(Convert.ToInt32(key), out list))
            {
                list.Remove(fun);
            }
        }

        public bool Send<T>(T key, params object[] param) where T : IConvertible
        {
            int k = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(k, out list) || list.Count == 0)
            {
                return false;
            }
            foreach (var fun in list.ToArray())
            {
                fun(k, param);
            }
            return true;
        }
    }
}
