/*
 * Draws and drives one list row for a ball-style upgrade item. It binds to one UpgradeHandler and
 * passes all drawing to the ButtonUpdater named in that handler's data. Redraws come from three
 * handler events, the player level-up event, and a per-frame check on the handler's actionable
 * flag. Clicks go straight to the handler's ProcessClickAction. m_IsActionable caches the last
 * drawn flag, so Update redraws only when that flag changes.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BallButton : IUListItemView
    {
        public Image ballBg;
        public Image ballButtonBg;
        public Image ballIcon;
        public Text ballTitle;
        public Text ballCurrentLevel;
        public Text ballCurrentDPS;
        public Button ballButton;
        public Text ballUpgradeValue;
        public Text ballNextDPS;
        public Image LockImage;
        public Text superBallText;
        public Image backImage;

        /// <summary>
        /// The ball updater reads entry 0 for ballBg and entry 2 for backImage, so the array needs
        /// at least three entries.
        /// </summary>
        public Color[] colorArray;

        protected UpgradeHandler m_Handler;
        protected ButtonUpdater m_Updater;

        protected UpgradeButtonHolderPanel m_HolderPanel;

        protected bool m_IsActionable;
        public UpgradeButtonHolderPanel holderPanel
        {
            get
            {
                return m_HolderPanel;
            }
        }
        public void SetUpgradeHandler(UpgradeButtonHolderPanel panel, UpgradeHandler handler)
        {
            // Setting the same handler again does nothing, which avoids subscribing twice to its
            // events.
            if (m_Handler == handler)
            {
                return;
            }
            // The old subscriptions are dropped before m_Handler is replaced; otherwise the
            // previous handler's events would keep redrawing this row with the new handler.
            UnBindHandler();

            m_HolderPanel = panel;
            m_Handler = handler;
            BindHandler();

            m_Updater = ButtonUpdater.GetUpdater(handler.data.buttonUpdater);
            // Draws at once and records the actionable flag, so Update does not redraw again on
            // the next frame.
            UpdateUI(0);
        }
        protected void BindHandler()
        {
            if (m_Handler != null)
            {
                m_Handler.On_ActionStateUpdateEvent += OnHandlerActionStateUpdate;
                m_Handler.On_PriceUpdateEvent += OnHandlerPriceUpdate;
                m_Handler.On_ValueUpdateEvent += OnHandlerEffectValueUpdate;
            }
        }

        protected void UnBindHandler()
        {
            if (m_Handler != null)
            {
                m_Handler.On_ActionStateUpdateEvent -= OnHandlerActionStateUpdate;
                m_Handler.On_PriceUpdateEvent -= OnHandlerPriceUpdate;
                m_Handler.On_ValueUpdateEvent -= OnHandlerEffectValueUpdate;
            }
        }
        protected void Awake()
        {
            ballButton.onClick.AddListener(OnBallButtonClick);
            // Registered before any handler is set; UpdateUI ignores the event until m_Updater
            // exists.
            TSingleton<EventSystem>.S.Register(EventID.OnPlayerLevelUp, UpdateUI);
        }

        protected void Update()
        {
            if (m_Handler != null && m_IsActionable != m_Handler.isActionAble)
            {
                // This sends whenever the flag changes while the item level is 1 or lower, in
                // either direction.
                if (m_Handler.info.GetItemLevel() <= 1)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnNewItemUpgradable, m_Handler.data);
                }
                m_Updater.UpdateBallButtonUI(this, m_Handler);
                m_IsActionable = m_Handler.isActionAble;
            }
        }
        private void OnBallButtonClick()
        {
            if (m_Handler == null)
            {
                return;
            }

            m_Handler.ProcessClickAction();

        }

        private void OnHandlerActionStateUpdate()
        {
            m_Updater.UpdateBallButtonUI(this, m_Handler);
        }

        protected void UpdateUI(int key, params object[] param)
        {
            if (m_Updater == null)
            {
                return;
            }
            m_Updater.UpdateBallButtonUI(this, m_Handler);
            m_IsActionable = m_Handler.isActionAble;
        }

        protected void OnHandlerPriceUpdate()
        {
            m_Updater.UpdateBallButtonUI(this, m_Handler);
        }

        protected void OnHandlerEffectValueUpdate()
        {
            m_Updater.UpdateBallButtonUI(this, m_Handler);
        }
    }
}
