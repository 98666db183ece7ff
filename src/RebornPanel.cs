using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// Asks before a reborn; confirming unlocks the super ball it was opened for and restarts the run.
	/// </summary>
	public class RebornPanel : AbstractPanel
	{
		[SerializeField]
		private Button m_ConfirmButton;

		[SerializeField]
		private Button m_CloseButton;

		private UpgradeHandler m_Handler;

		protected override void OnUIInit()
		{
			m_ConfirmButton.onClick.AddListener(OnConfirmButtonClick);
			m_CloseButton.onClick.AddListener(CloseSelfPanel);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			m_Handler = args != null && args.Length > 0 ? args[0] as UpgradeHandler : null;
		}

		// OnActiveReset adds the three unlock levels itself.
		private void OnConfirmButtonClick()
		{
			UpgradeHandler handler = m_Handler;
			m_Handler = null;
			if (handler != null)
			{
				TSingleton<ResetMgr>.S.OnActiveReset(handler);
			}
			CloseSelfPanel();
		}
	}
}
