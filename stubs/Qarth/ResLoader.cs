// Stand-in for Qarth's resource loading (ResLoader, ResMgr, IRes, ResHolder): all over UnityEngine.Resources.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public interface IRes
    {
        string name { get; }
        UnityEngine.Object asset { get; }
    }

    public class ResMgr : TSingleton<ResMgr>
    {
        private class Res : IRes
        {
            public string name { get; set; }
            public UnityEngine.Object asset { get; set; }
        }

        private Dictionary<string, Res> m_Loaded = new Dictionary<string, Res>();

        // Null until the name has been loaded by a ResLoader.
        public IRes GetRes(string name)
        {
            Res res;
            return m_Loaded.TryGetValue(name, out res) ? res : null;
        }

        internal IRes Load(string name)
        {
            UnityEngine.Object asset = Resources.Load(name);
            if (asset == null)
            {
                Log.e("ResMgr: missing resource " + name);
                return null;
            }
            var res = new Res { name = name, asset = asset };
            m_Loaded[name] = res;
            return res;
        }
    }

    public class ResLoader
    {
        private List<KeyValuePair<string, Action<bool, IRes>>> m_Wait = new List<KeyValuePair<string, Action<bool, IRes>>>();

        public static ResLoader Allocate(string name)
        {
            return new ResLoader();
        }

        public void Add2Load(string name, Action<bool, IRes> listener)
        {
            m_Wait.Add(new KeyValuePair<string, Action<bool, IRes>>(name, listener));
        }

        public void LoadSync()
        {
            var wait = m_Wait.ToArray();
            m_Wait.Clear();
            foreach (var pair in wait)
            {
                IRes res = ResMgr.S.Load(pair.Key);
                if (pair.Value != null)
                {
                    pair.Value(res != null, res);
                }
            }
        }

        public UnityEngine.Object LoadSync(string name)
        {
            IRes res = ResMgr.S.Load(name);
            return res == null ? null : res.asset;
        }

        public void Recycle2Cache()
        {
            m_Wait.Clear();
        }
    }

    public class ResHolder : TSingleton<ResHolder>
    {
        public ResLoader loader { get; } = ResLoader.Allocate("ResHolder");
    }
}
