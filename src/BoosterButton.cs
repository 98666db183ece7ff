/*
 * Draws and drives one list row for a booster skill, binding to one UpgradeHandler and letting the
 * named ButtonUpdater draw it. It also shows a countdown from the handler's tick event and has a
 * guide mode. A guide event that names this row's item key switches the row to its guide layout
 * and swaps the button's click listener. The next click activates the skill and swaps the listener
 * back. While the guide shows, the per-frame actionable check is skipped so the guide layout is
 * not overwritten.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BoosterButton : IUListItemView
    {
        public Image bg;
        public Image Icon;
        public Button skillActionButton;
        public Text title;
        public Text time;
        public Image skillActionButtonBg;
        public Image lockImage;
        public Image backImage;
        public Text skillActionState;

        public Color buttonColor;
        public Color backImageColor;

        public Transform m_GuideRoot;
        public Transform m_NormalRoot;

        protected UpgradeHandler m_Handler;
        protected ButtonUpdater m_Updater;

        protected UpgradeButtonHolderPanel m_HolderPanel;

        protected bool m_IsActionAble;

        /// <summary>
        /// Set only between a matching guide event and the guide click.
        /// </summary>
        private bool m_IsInGuide;

        public UpgradeButtonHolderPanel holderPanel
        {
            get
            {
                return m_HolderPanel;
            }
        }

        public void SetUpgradeHandler(UpgradeButtonHolderPanel panel, UpgradeHandler handler)
        {
            if (m_Handler == handler)
            {
                return;
            }
            UnBindHandler();

            m_HolderPanel = panel;
            m_Handler = handler;
            BindHandler();

            m_Updater = ButtonUpdater.GetUpdater(handler.data.buttonUpdater);
            UpdateUI(0);
        }

        /// <summary>
        /// Drops the handler and guide-event subscriptions so a destroyed row gets no more
        /// callbacks.
        /// </summary>
        protected void OnDestroy()
        {
            UnBindHandler();
        }

        protected void BindHandler()
        {
            if (m_Handler != null)
            {
                m_Handler.On_ActionStateUpdateEvent += OnHandlerActionStateUpdate;
                m_Handler.On_SkillTimeTickEvent += OnHandlerTimeTickEvent;
                // The guide subscription is tied to having a handler, so it is added and removed
                // together with the handler events.
                TSingleton<EventSystem>.S.Register(EventID.OnGuideSkill, OnGuideSkill);
            }
        }

        protected void UnBindHandler()
        {
            if (m_Handler != null)
            {
                m_Handler.On_ActionStateUpdateEvent -= OnHandlerActionStateUpdate;
                m_Handler.On_SkillTimeTickEvent -= OnHandlerTimeTickEvent;
                TSingleton<EventSystem>.S.UnRegister(EventID.OnGuideSkill, OnGuideSkill);
            }
        }

        private void OnGuideSkill(int key, params object[] param)
        {
            if (param == null || param.Length == 0)
            {
                return;
            }
            // Only the first parameter is used, compared as text with the item key.
            var skillKey = param[0].ToString();
            if (skillKey == m_Handler.data.key)
            {
                m_IsInGuide = true;
                m_Updater.UpdateGuideUI(this, m_Handler);
                // Removing the normal listener first means a guide click only runs ActiveSkill and
                // does not also run ProcessClickAction.
                skillActionButton.onClick.RemoveListener(OnClickSkillActionButton);
                skillActionButton.onClick.AddListener(OnClickGuideSkillButton);
            }
        }

        private void OnClickGuideSkillButton()
        {
            var skill = m_Handler as SkillHandler;
            skill.ActiveSkill(true);
            m_IsInGuide = false;
            // Redraws the normal layout, which also hides the guide root, before the normal
            // listener is restored.
            m_Updater.UpdateBoosterButtonUI(this, m_Handler);
            skillActionButton.onClick.AddListener(OnClickSkillActionButton);
            skillActionButton.onClick.RemoveListener(OnClickGuideSkillButton);

        }

        protected void UpdateUI(int key, params object[] param)
        {
            if (m_Updater == null)
            {
                return;
            }
            m_Updater.UpdateBoosterButtonUI(this, m_Handler);
            m_IsActionAble = m_Handler.isActionAble;
        }

        protected void Awake()
        {
            skillActionButton.onClick.AddListener(OnClickSkillActionButton);

        }

        protected void Update()
        {
            if (m_IsInGuide)
            {
                return;
            }
            if (m_Handler != null && m_IsActionAble != m_Handler.isActionAble)
            {
                m_Updater.UpdateBoosterButtonUI(this, m_Handler);
                m_IsActionAble = m_Handler.isActionAble;
            }
        }

        protected void OnClickSkillActionButton()
        {
            if (m_Handler == null)
            {
                return;
            }
            m_Handler.ProcessClickAction();
        }

        protected void OnHandlerActionStateUpdate()
        {
            m_Updater.UpdateBoosterButtonUI(this, m_Handler);
        }
        protected void OnHandlerTimeTickEvent(int second)
        {
            if (time != null)
            {
                // Writes the countdown straight into the text without a full redraw; the row's
                // other fields keep what the last redraw set.
                time.text = "Time:" + DateFormatHelper.FormatMaxUnitTimeOutTwo(second);
            }
        }
    }
}
