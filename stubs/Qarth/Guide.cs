// Stand-in for Qarth's guide runner: Data/TDGuide.txt rows (id, triggers, commands); when all of a guide's triggers
// report ready they are stopped and its commands run; a guide whose commands finished is saved and not run again.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qarth
{
    public interface ITrigger
    {
        bool isReady { get; }
        void SetParam(object[] param);
        void Start(Action<bool, ITrigger> listener);
        void Stop();
    }

    // A guide step. Finishes right after OnStart.
    public class ButtonCommand
    {
        protected object[] m_Params;
        private Action<ButtonCommand> m_OnFinish;
        private bool m_Finished;

        public virtual void SetParam(object[] param)
        {
            m_Params = param;
        }

        public void Start(Action<ButtonCommand> onFinish)
        {
            m_OnFinish = onFinish;
            OnStart();
            Finish(false);
        }

        public void Finish(bool forceClean)
        {
            if (m_Finished)
            {
                return;
            }
            m_Finished = true;
            OnFinish(forceClean);
            if (m_OnFinish != null)
            {
                m_OnFinish(this);
            }
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnFinish(bool forceClean)
        {
        }
    }

    public class GuideData : IDataClass
    {
        public List<int> finishedGuides = new List<int>();
    }

    public class GuideMgr : TSingleton<GuideMgr>
    {
        private class Guide
        {
            public int id;
            public Dictionary<ITrigger, bool> triggers = new Dictionary<ITrigger, bool>();
            public string commands;
            public bool started;
            public bool running;
        }

        private List<Guide> m_Guides;

        public void StartGuideTrack()
        {
            if (m_Guides != null)
            {
                return;
            }
            m_Guides = new List<Guide>();
            if (DataClassHandler<GuideData>.data == null)
            {
                DataClassHandler<GuideData>.Load();
            }
            foreach (var row in TDTable.Read("TDGuide"))
            {
                var guide = new Guide { id = int.Parse(row["id"]), commands = row["commands"] };
                if (DataClassHandler<GuideData>.data.finishedGuides.Contains(guide.id))
                {
                    continue;
                }
                foreach (var trigger in Create<ITrigger>(row["triggers"]))
                {
                    guide.triggers[trigger] = false;
                }
                m_Guides.Add(guide);
            }
            foreach (var guide in m_Guides.ToArray())
            {
                Guide g = guide;
                foreach (var trigger in g.triggers.Keys.ToArray())
                {
                    trigger.Start((ready, t) => OnTrigger(g, ready, t));
                }
                g.started = true;
                TryRun(g);
            }
        }

        private void OnTrigger(Guide guide, bool ready, ITrigger trigger)
        {
            if (guide.running)
            {
                return;
            }
            guide.triggers[trigger] = ready;
            if (guide.started)
            {
                TryRun(guide);
            }
        }

        private void TryRun(Guide guide)
        {
            if (guide.running || guide.triggers.Count == 0 || guide.triggers.Values.Any(r => !r))
            {
                return;
            }
            guide.running = true;
            Log.i("Guide " + guide.id + ": start");
            foreach (var trigger in guide.triggers.Keys)
            {
                trigger.Stop();
            }
            var commands = Create<ButtonCommand>(guide.commands);
            int left = commands.Count;
            Action<ButtonCommand> onFinish = c =>
            {
                if (--left == 0)
                {
                    FinishGuide(guide);
                }
            };
            if (left == 0)
            {
                FinishGuide(guide);
            }
            foreach (var command in commands)
            {
                command.Start(onFinish);
            }
        }

        private void FinishGuide(Guide guide)
        {
            Log.i("Guide " + guide.id + ": finished");
            m_Guides.Remove(guide);
            DataClassHandler<GuideData>.data.finishedGuides.Add(guide.id);
            DataClassHandler<GuideData>.Save();
        }

        // "Ns.Class:p1,p2;Ns.Class2" -> new instances with SetParam(string params) called.
        private static List<T> Create<T>(string spec) where T : class
        {
            var list = new List<T>();
            foreach (string part in (spec ?? "").Split(';'))
            {
                if (part.Trim().Length == 0)
                {
                    continue;
                }
                string[] split = part.Split(new[] { ':' }, 2);
                string name = split[0].Trim();
                object[] param = split.Length > 1 ? split[1].Split(',').Select(p => (object)p.Trim()).ToArray() : new object[0];
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
                T obj = type == null ? null : Activator.CreateInstance(type) as T;
                if (obj == null)
                {
                    Log.e("GuideMgr: no " + typeof(T).Name + " class " + name);
                    continue;
                }
                if (obj is ITrigger trigger)
                {
                    trigger.SetParam(param);
                }
                else
                {
                    (obj as ButtonCommand).SetParam(param);
                }
                list.Add(obj);
            }
            return list;
        }
    }
}
