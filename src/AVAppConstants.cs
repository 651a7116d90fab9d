using System.Linq;

/// <summary>
/// The store's products; index 9 is the premium bundle.
/// </summary>
public class AVAppConstants
{
	public class InAppPurchase
	{
		/// <summary>
		/// Empty until the store reports it.
		/// </summary>
		public string Price = "";
	}

	public static InAppPurchase[] InAppPurchases = Enumerable.Range(0, 10).Select(i => new InAppPurchase()).ToArray();
}
