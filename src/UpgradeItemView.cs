/*
 * Keeps a row view in step with one upgrade handler. SetUpgradeHandler moves the event
 * subscriptions from the old handler to the new one, picks the updater named in the row's
 * buttonUpdater column and draws once. After that the handler's action, price, value and
 * skill-tick events redraw it, and Update compares isActionAble with the value stored at the last
 * redraw to catch changes no event reports. OnDestroy drops the subscriptions so a destroyed view
 * is not called back.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// Base of the item, shop and mall rows: binds a handler, takes its row updater and redraws on
	/// the handler's events and whenever affordability flips.
	/// </summary>
	public abstract class UpgradeItemView : IUListItemView
	{
		protected UpgradeHandler m_Handler;
		protected ButtonUpdater m_Updater;
		protected UpgradeButtonHolderPanel m_HolderPanel;
		protected bool m_IsActionAble;

		public UpgradeButtonHolderPanel holderPanel
		{
			get { return m_HolderPanel; }
		}

		public void SetUpgradeHandler(UpgradeButtonHolderPanel panel, UpgradeHandler handler)
		{
			// Binding the same handler again is skipped, which keeps each event from being
			// subscribed twice.
			if (m_Handler == handler)
			{
				return;
			}
			UnBindHandler();

			m_HolderPanel = panel;
			m_Handler = handler;
			BindHandler();

			m_Updater = ButtonUpdater.GetUpdater(handler.data.buttonUpdater);
			UpdateUI();
		}

		protected abstract void Redraw();

		protected void UpdateUI()
		{
			if (m_Updater == null)
			{
				return;
			}
			Redraw();
			m_IsActionAble = m_Handler.isActionAble;
		}

		protected void Update()
		{
			if (m_Handler != null && m_IsActionAble != m_Handler.isActionAble)
			{
				UpdateUI();
			}
		}

		protected void OnDestroy()
		{
			UnBindHandler();
		}

		private void BindHandler()
		{
			if (m_Handler != null)
			{
				m_Handler.On_ActionStateUpdateEvent += UpdateUI;
				m_Handler.On_PriceUpdateEvent += UpdateUI;
				m_Handler.On_ValueUpdateEvent += UpdateUI;
				m_Handler.On_SkillTimeTickEvent += OnTimeTick;
			}
		}

		private void UnBindHandler()
		{
			if (m_Handler != null)
			{
				m_Handler.On_ActionStateUpdateEvent -= UpdateUI;
				m_Handler.On_PriceUpdateEvent -= UpdateUI;
				m_Handler.On_ValueUpdateEvent -= UpdateUI;
				m_Handler.On_SkillTimeTickEvent -= OnTimeTick;
			}
		}

		private void OnTimeTick(int second)
		{
			UpdateUI();
		}
	}
}
