/*
 * Base class and cached factory for button updaters. GetUpdater looks a class name up in a static
 * map and, on first request, builds the updater by reflection and stores it, so each name yields
 * one shared instance. The virtual update methods do nothing by default. A subclass overrides only
 * the button kinds it handles, and calls for any other kind are silently ignored.
 */
using Qarth;
using System;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class ButtonUpdater
    {
        /// <summary>
        /// Static, so one cache is shared by every caller for the whole app domain.
        /// </summary>
        protected static Dictionary<string, ButtonUpdater> m_UpdaterMap = new Dictionary<string, ButtonUpdater>();

        public static ButtonUpdater GetUpdater(string name)
        {
            ButtonUpdater updater = null;
            // The name must not be null, since Dictionary.TryGetValue throws on a null key. A
            // failed creation stores null too, so a bad name is logged once and later calls return
            // null without retrying.
            if (!m_UpdaterMap.TryGetValue(name, out updater))
            {
                updater = CreateButtonUpdater(name);
                m_UpdaterMap.Add(name, updater);
            }
            return updater;
        }

        protected static ButtonUpdater CreateButtonUpdater(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }

            // Type.GetType needs the namespace-qualified name, for example
            // "SydaTia.Game.ButtonUpdate_Shop", or it returns null.
            Type type = Type.GetType(className);
            if (type == null)
            {
                Log.e("Not Find ButtonUpdater Class:" + className);
                return null;
            }

            try
            {
                // The true argument lets a non-public parameterless constructor be used. The "as"
                // cast gives null for a type that does not derive from ButtonUpdater.
                object obj = Activator.CreateInstance(type, true);
                return obj as ButtonUpdater;
            }
            catch (Exception e)
            {
                Log.e(e);
            }

            return null;
        }

        /// <summary>
        /// Empty defaults, so a subclass overrides only the hooks it supports.
        /// </summary>
        public virtual void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler) { }
        public virtual void UpdateShopButtonUI(ShopButton button, UpgradeHandler handler) { }
        public virtual void UpdateBallButtonUI(BallButton button, UpgradeHandler handler) { }
        public virtual void UpdateBoosterButtonUI(BoosterButton button, UpgradeHandler handler) { }
        public virtual void UpdateMallButtonUI(MallButton button, UpgradeHandler handler) { }
        public virtual void UpdateGuideUI(BoosterButton button, UpgradeHandler handler) { }
    }

}
