using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Grants what a paid pack buys: its diamonds, or no more ads for the remove-ad pack.
	/// </summary>
	public class PurchaseModule : TSingleton<PurchaseModule>
	{
		public void Init()
		{
			PurchaseMgr mgr = TMonoSingleton<PurchaseMgr>.S;
			mgr.On_PurchaseSuccessEvent -= OnPurchaseSuccess;
			mgr.On_PurchaseSuccessEvent += OnPurchaseSuccess;
		}

		private void OnPurchaseSuccess(object item)
		{
			TDPurchase purchase = item as TDPurchase;
			if (purchase == null)
			{
				return;
			}
			PlayerInfo player = DataClassHandler<PlayerInfo>.data;
			if (purchase.diamond > 0)
			{
				player.AddDiamondCount(purchase.diamond);
			}
			if (purchase.removeAd)
			{
				player.RemoveAD();
				player.SetDataDirty();
			}
		}
	}
}
