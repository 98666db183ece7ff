// Stand-in for Qarth's UI manager and panels: a panel is the Resources prefab named after its UI id, instantiated once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    [TMonoSingletonAttribute("[App]/UIMgr")]
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        public List<AbstractPanel> openPanels = new List<AbstractPanel>();
        private Dictionary<string, AbstractPanel> m_Panels = new Dictionary<string, AbstractPanel>();

        public AbstractPanel OpenPanel(Enum uiID, params object[] args)
        {
            string name = uiID.ToString();
            AbstractPanel panel;
            if (!m_Panels.TryGetValue(name, out panel) || panel == null)
            {
                var prefab = Resources.Load(name) as GameObject;
                if (prefab == null)
                {
                    Log.e("UIMgr: no panel prefab " + name);
                    return null;
                }
                GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
                go.name = name;
                go.transform.SetParent(transform);
                panel = go.GetComponent<AbstractPanel>();
                if (panel == null)
                {
                    Log.e("UIMgr: no AbstractPanel on " + name);
                    return null;
                }
                m_Panels[name] = panel;
            }
            panel.gameObject.SetActive(true);
            openPanels.Remove(panel);
            openPanels.Add(panel);
            panel.DoOpen(args);
            return panel;
        }

        public void ClosePanel(AbstractPanel panel)
        {
            if (panel == null)
            {
                return;
            }
            openPanels.Remove(panel);
            panel.gameObject.SetActive(false);
        }
    }

    public class AbstractPanel : MonoBehaviour
    {
        private static Dictionary<string, Sprite> s_Sprites = new Dictionary<string, Sprite>();
        private bool m_Inited;

        internal void DoOpen(object[] args)
        {
            if (!m_Inited)
            {
                m_Inited = true;
                OnUIInit();
            }
            OnPanelOpen(args);
            OnOpen();
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnOpen()
        {
        }

        // A blank placeholder sprite with that name (the same one for the same name).
        public Sprite FindSprite(string name, bool global = false)
        {
            Sprite sprite;
            if (!s_Sprites.TryGetValue(name, out sprite) || sprite == null)
            {
                sprite = NewSprite(name);
                s_Sprites[name] = sprite;
            }
            return sprite;
        }

        public void CloseSelfPanel()
        {
            UIMgr.S.ClosePanel(this);
        }

        private static Sprite NewSprite(string name)
        {
            var sprite = new Sprite();
            sprite.name = name;
            return sprite;
        }
    }

    public class IUListItemView : MonoBehaviour
    {
    }
}
