// Plain stand-ins for the SDK services that are not rebuilt (ads, billing, analytics, crash reporting, social, audio device): they log and keep what they are given.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    // Ads: nothing is shown. Readiness and reward are settings a test may change; a readiness change notifies the ad interfaces.
    public class AdsMgr : TSingleton<AdsMgr>
    {
        private static bool s_AdReady = true;
        private static Dictionary<string, AdInterface> s_Ads = new Dictionary<string, AdInterface>();
        public static bool adRewarded = true;

        static AdsMgr()
        {
            Engine.OnReset += () => s_Ads.Clear();
        }

        public static bool adReady
        {
            get { return s_AdReady; }
            set
            {
                if (s_AdReady == value)
                {
                    return;
                }
                s_AdReady = value;
                foreach (var ad in new List<AdInterface>(s_Ads.Values))
                {
                    ad.FireStateUpdate(value);
                }
            }
        }

        public void Init()
        {
            Log.i("AdsMgr: init");
        }

        public AdInterface GetAdInterface(string name)
        {
            AdInterface ad;
            if (!s_Ads.TryGetValue(name, out ad))
            {
                s_Ads[name] = ad = new AdInterface(name);
            }
            return ad;
        }
    }

    public class AdInterface
    {
        public string name { get; private set; }
        public event Action<bool> On_AdStateUpdateEvent;

        public AdInterface(string name)
        {
            this.name = name;
        }

        public bool isAdReady => AdsMgr.adReady;

        internal void FireStateUpdate(bool ready)
        {
            if (On_AdStateUpdateEvent != null)
            {
                On_AdStateUpdateEvent(ready);
            }
        }
    }

    // Shows no ad: answers on the next frame, as a closed ad would, with (shown = adReady, rewarded = adReady && adRewarded, the tag).
    public class AdDisplayer
    {
        private string m_PlacementID;
        private Action<bool, bool, string> m_Callback;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetPlacementID(string id)
        {
            m_PlacementID = id;
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> callback)
        {
            m_Callback = callback;
            return this;
        }

        public void Show(string tag)
        {
            bool shown = AdsMgr.adReady, rewarded = shown && AdsMgr.adRewarded;
            Log.i("Ad " + m_PlacementID + " " + tag + ": shown " + shown);
            Action<bool, bool, string> callback = m_Callback;
            if (callback != null)
            {
                TMonoSingleton<Timer>.S.Post2Really(c => callback(shown, rewarded, tag), 0);
            }
        }
    }

    // Billing: every purchase answers unpaid; only a test's own ReportPaid call reports a paid one.
    [TMonoSingletonAttribute("[App]/PurchaseMgr")]
    public class PurchaseMgr : TMonoSingleton<PurchaseMgr>
    {
        public Action<object> On_PurchaseSuccessEvent;
        public Action<object> On_PurchaseFailedEvent;

        public void DoPurchase(object item)
        {
            Log.i("PurchaseMgr: not paid " + item);
            if (On_PurchaseFailedEvent != null)
            {
                On_PurchaseFailedEvent(item);
            }
        }

        public void ReportPaid(object item)
        {
            if (On_PurchaseSuccessEvent != null)
            {
                On_PurchaseSuccessEvent(item);
            }
        }
    }

    [TMonoSingletonAttribute("[App]/DataAnalysisMgr")]
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void Init()
        {
            Log.i("DataAnalysisMgr: init");
        }

        public void SetUserLevel(int level)
        {
            Log.i("DataAnalysisMgr: level " + level);
        }

        public void CustomEvent(string name, string value)
        {
            Log.i("DataAnalysisMgr: " + name + " " + value);
        }
    }

    public class BuglyMgr : TSingleton<BuglyMgr>
    {
        public void Init()
        {
            Log.i("BuglyMgr: init");
        }
    }

    public class FacebookSocialAdapter : TSingleton<FacebookSocialAdapter>
    {
        public void Init()
        {
            Log.i("FacebookSocialAdapter: init");
        }
    }

    public class SocialMgr : TSingleton<SocialMgr>
    {
        public void Init()
        {
            Log.i("SocialMgr: init");
        }
    }

    // Audio device: plays nothing, keeps the names of the last sounds asked for.
    [TMonoSingletonAttribute("[App]/AudioMgr")]
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        public bool isSoundEnable = true;
        public List<string> playedSounds = new List<string>();
        private int m_NextID;

        public int PlaySound(string name)
        {
            if (!isSoundEnable)
            {
                return -1;
            }
            Log.i("AudioMgr: play " + name);
            playedSounds.Add(name);
            if (playedSounds.Count > 100)
            {
                playedSounds.RemoveAt(0);
            }
            return ++m_NextID;
        }

        public void SetVolume(int serialId, float volume)
        {
        }
    }
}
