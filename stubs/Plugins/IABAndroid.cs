// Stand-in for the Android in-app billing plug-in: billing is supported, no purchase is restored
// and a purchase is never paid. Each answer comes a frame later as an IABAndroidManager event.
using UnityEngine;

public class IABAndroid
{
	/// <summary>Set only by tests, to see a paid purchase; the stand-in never sets it.</summary>
	public static bool testPurchasePaid;

	public static void init(string publicKey) {}

	public static void startCheckBillingAvailableRequest()
	{
		PluginAnswers.Later(delegate { IABAndroidManager.BillingSupported(true); });
	}

	public static void restoreTransactions()
	{
		PluginAnswers.Later(IABAndroidManager.TransactionsRestored);
	}

	public static void purchaseProduct(string productId)
	{
		PluginAnswers.Later(delegate
		{
			if (testPurchasePaid) IABAndroidManager.PurchaseSucceeded(productId);
			else IABAndroidManager.PurchaseFailed("not paid");
		});
	}
}
