namespace SydaTia.Game
{
	/// <summary>
	/// One row of Data/TDNoteValue.txt: the A, B and C factors of the three level bands, each
	/// column holding "band0,band1,band2".
	/// </summary>
	public class TDNoteValue
	{
		public int id;
		public string priceA;
		public string priceB;
		public string priceC;

		public string[] GetPriceAValueGroup()
		{
			return priceA.Split(',');
		}

		public string[] GetPriceBValueGroup()
		{
			return priceB.Split(',');
		}

		public string[] GetPriceCValueGroup()
		{
			return priceC.Split(',');
		}
	}
}
