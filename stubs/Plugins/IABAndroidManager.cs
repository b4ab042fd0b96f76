// Stand-in for the Android in-app billing plug-in's events, raised by the IABAndroid stand-in.
using System;

public class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action transactionsRestoredEvent;
	/// <summary>
	/// Nothing here raises this or purchaseCancelledEvent, unlike the plug-in on failed restores or
	/// cancels.
	/// </summary>
	public static event Action<string> transactionRestoreFailedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void BillingSupported(bool supported) { if (billingSupportedEvent != null) billingSupportedEvent(supported); }
	internal static void TransactionsRestored() { if (transactionsRestoredEvent != null) transactionsRestoredEvent(); }
	internal static void PurchaseSucceeded(string productId) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); }
	internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}
