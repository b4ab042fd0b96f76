/*
 * Wraps the IABAndroid billing plugin in a lazily created singleton that turns plugin events into
 * per-purchase callbacks and records purchases in PlayerPrefs. Init subscribes to the
 * billing-supported event and starts the plugin. Buy stores the callbacks and the product id, then
 * restores transactions. Only a successful restore subscribes to the purchase events and starts
 * the purchase. Each handler unsubscribes its own group of events before it calls the stored
 * callback, and a success writes an MD5 token that IsInAppPurchased recomputes and compares.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class SolnoLioInApp
{
	public delegate void OnError(string error);
	public delegate void OnSuccess(string productId, string receipt, int quantity);
	
	private OnSuccess onSuccess;
	private OnError onError;
	private OnError onCancel;
	
	private string id;
	private int quantity;
	
	private static SolnoLioInApp instance = null;
	
	/// <summary>
	/// True from the first CanMakePayments call until BillingSupported replies.
	/// </summary>
	private bool waitingResponse;
    private bool canMakePayments;
    private bool paymentsCheck;

	protected SolnoLioInApp ()
	{
		waitingResponse = false;
	}

	public static SolnoLioInApp Instance
	{
		get
		{
			if (instance == null) 
			{
				instance = new SolnoLioInApp ();
			}
			return instance;
		}
	}
	
	public void Init(string publicKey)
	{
        IABAndroidManager.billingSupportedEvent += BillingSupported;
		
		IABAndroid.init(publicKey);
	}
	
	/// <summary>
	/// Only the first call sends the request, and calls made before the reply return the default
	/// false.
	/// </summary>
	public bool CanMakePayments()
    {
        if(!paymentsCheck)
        {
            paymentsCheck = true;
            waitingResponse = true;
			IABAndroid.startCheckBillingAvailableRequest();
        }
        return canMakePayments;
    }
	
	/// <summary>
	/// The quantity argument is dropped, and the purchase records a quantity of 1.
	/// </summary>
	public void Buy (string id, int quantity, OnSuccess onSuccess, OnError onError, OnError onCancel)
	{
		Buy(id, onSuccess, onError, onCancel);
	}

	public void Buy(string id, OnSuccess onSuccess, OnError onError, OnError onCancel)
	{
		this.onSuccess = onSuccess;
        this.onError = onError;
        this.onCancel = onCancel;
        this.id = id;
        this.quantity = 1;
        Debug.Log ("Buying: " + id);
		
		//restore transactions before making new purchase
		IABAndroidManager.transactionsRestoredEvent += OnRestoreTransactions;
        IABAndroidManager.transactionRestoreFailedEvent += OnRestoreTransactionsError;
		IABAndroid.restoreTransactions();
	}
	
	public string[] GetAllTransactions()
	{
		return null;
	}
	
	public string[] GetAllTransactionsReceipts()
	{
		return null;
	}
	
	//listener for the completion of asynchronous call to restore transactions
	void OnRestoreTransactions()
	{
		Debug.Log("Transactions restored!");

		// Every Buy adds these handlers again, so removing both here stops a later Buy from
		// running the purchase twice.
		IABAndroidManager.transactionsRestoredEvent -= OnRestoreTransactions;
        IABAndroidManager.transactionRestoreFailedEvent -= OnRestoreTransactionsError;

		IABAndroidManager.purchaseSucceededEvent += PurchaseSuccess;
        IABAndroidManager.purchaseCancelledEvent += PurchaseOnCancel;
        IABAndroidManager.purchaseFailedEvent += PurchaseOnError;
		
		IABAndroid.purchaseProduct (id);
	}
	
	void OnRestoreTransactionsError(string error)
	{
		IABAndroidManager.transactionsRestoredEvent -= OnRestoreTransactions;
        IABAndroidManager.transactionRestoreFailedEvent -= OnRestoreTransactionsError;
        Debug.Log("Restore Transactions Error!");
        if(onError != null) {
        	onError.Invoke(error);
		}
	}

	public bool IsInAppPurchased (string pid)
	{
		if (PlayerPrefs.HasKey (pid)) 
		{
			string receipt = PlayerPrefs.GetString(pid);
			// The stored token must equal the hash built from this product id and this device's
			// identifier, so a token written under a different identifier does not match.
			if(receipt == Encrypt(pid + iPhoneSettings.uniqueIdentifier))
			{
				return true;
			}
			else
			{
				Debug.Log ("HasKey but receipt does not match");	
			}
		}
		return false;
	}
	
	void PurchaseSuccess(string productIdentifier)
	{
		IABAndroidManager.purchaseSucceededEvent -= PurchaseSuccess;
        IABAndroidManager.purchaseCancelledEvent -= PurchaseOnCancel;
        IABAndroidManager.purchaseFailedEvent -= PurchaseOnError;
		
		// The key is the product id, so buying the same id again overwrites the earlier token.
		PlayerPrefs.SetString (id, Encrypt(id + iPhoneSettings.uniqueIdentifier));
		Debug.Log(string.Format("Purchase Success! id: {0}",id));
		if(onSuccess != null)
		{
			// No receipt is passed on, so callers always get an empty string.
			onSuccess(id, string.Empty, quantity);
		}
	}
	
	void PurchaseOnError(string error)
	{
		IABAndroidManager.purchaseSucceededEvent -= PurchaseSuccess;
        IABAndroidManager.purchaseCancelledEvent -= PurchaseOnCancel;
        IABAndroidManager.purchaseFailedEvent -= PurchaseOnError;
		Debug.Log("Purchase Error!");
		if(onError != null)
		{
			onError.Invoke(error);
		}
	}
	
	void PurchaseOnCancel()
	{
		IABAndroidManager.purchaseSucceededEvent -= PurchaseSuccess;
        IABAndroidManager.purchaseCancelledEvent -= PurchaseOnCancel;
        IABAndroidManager.purchaseFailedEvent -= PurchaseOnError;
		Debug.Log("Purchase Cancelled!");
		if(onCancel != null)
		{
			onCancel.Invoke("Operation canceled by user");

		}
	}
	
	void BillingSupported( bool isSupported )
    {
        Debug.Log("Billing supported: " + isSupported);
		IABAndroidManager.billingSupportedEvent -= BillingSupported;
		canMakePayments = isSupported;
		waitingResponse = false;	
	}
	
	public string Encrypt(string str)
	{
		string hashString = string.Empty;
		
		byte[] plainText = null;
		byte[] hashBytes = null;
		
		MD5 md5 = new MD5CryptoServiceProvider();
		// Callers already append the identifier and this line appends it again; both appends must
		// stay for stored tokens to keep matching.
		plainText = System.Text.Encoding.Default.GetBytes(str + iPhoneSettings.uniqueIdentifier);
		hashBytes = md5.ComputeHash(plainText);
		// Gives 47 characters: 16 upper-case hex pairs joined by 15 dashes.
		hashString = BitConverter.ToString(hashBytes);
		
		return hashString;
	}
	
	public static bool IsWaitingResponse()
	{
		// Reads the static field directly, so Instance must be accessed before this call.
		return instance.waitingResponse;
	}
}
