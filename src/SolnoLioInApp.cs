/*
 * Wraps Android in-app billing behind one lazily created shared instance. Init hooks the
 * billing-support event and starts the plugin, and CanMakePayments sends a single availability
 * request and returns the cached answer. Buy stores the caller's callbacks and product id and
 * restores transactions first; the purchase starts only after a successful restore. Each result
 * handler removes its subscriptions before calling back. A success stores an MD5 hash of the
 * product id plus device identifier in PlayerPrefs, and IsInAppPurchased later recomputes that
 * hash and compares it.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

public class SolnoLioInApp
{
	protected SolnoLioInApp () {}
	
	/// <summary>
	/// Created on the first read of Instance and shared by every caller after that.
	/// </summary>
	private static SolnoLioInApp instance = null;
	public static SolnoLioInApp Instance { 
		get 
		{
			if(instance == null)
			{
				instance = new SolnoLioInApp();
			}
			
			return instance;
		}
	}
	
	public delegate void OnSuccess(string productId, string receipt, int quantity);
    public delegate void OnError(string error);

    /// <summary>
    /// Callbacks and product id of the latest Buy. A second Buy made before the first finishes
    /// replaces them, so results then go to the newer callbacks.
    /// </summary>
    private SolnoLioInApp.OnSuccess onSuccess;
    private SolnoLioInApp.OnError onError;
    private SolnoLioInApp.OnError onCancel;

    private string id;
    private int quantity;
    /// <summary>
    /// Stays false until BillingSupported runs. paymentsCheck limits CanMakePayments to one
    /// availability request.
    /// </summary>
    private bool canMakePayments = false;
    private bool paymentsCheck = false;


    public void Init(string publicKey)
    {
        IABAndroidManager.billingSupportedEvent += BillingSupported;

        IABAndroid.init(publicKey);

    }

    /// <summary>
    /// Returns the cached flag at once. It reports whatever BillingSupported has stored so far, or
    /// false if that has not run, so callers poll again later.
    /// </summary>
    public bool CanMakePayments()
    {

        if (!paymentsCheck)
        {
            paymentsCheck = true;
            IABAndroid.startCheckBillingAvailableRequest();
        }
        return canMakePayments;

    }

    /// <summary>
    /// Forwards to the four-argument overload; quantity is not passed on, and success reports 1.
    /// </summary>
    public void Buy(string id, int quantity, SolnoLioInApp.OnSuccess onSuccess, SolnoLioInApp.OnError onError, SolnoLioInApp.OnError onCancel)
    {
        Buy(id, onSuccess, onError, onCancel);
    }
	
	public void Buy(string id, SolnoLioInApp.OnSuccess onSuccess, SolnoLioInApp.OnError onError, SolnoLioInApp.OnError onCancel)
    {

        this.onSuccess = onSuccess;       
        this.onError = onError;
        this.onCancel = onCancel;
        this.id = id;
        quantity = 1;

        Debug.Log("Buying: " + id);
                
        // The purchase starts only from OnRestoreTransactions, so a failed restore ends the flow
        // through onError without buying.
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
		
    void OnRestoreTransactions() {

        Debug.Log("Transactions restored!");
        // Detaching both restore handlers here and in OnRestoreTransactionsError keeps repeated
        // Buy calls from stacking subscriptions.
        IABAndroidManager.transactionsRestoredEvent -= OnRestoreTransactions;
        IABAndroidManager.transactionRestoreFailedEvent -= OnRestoreTransactionsError;

        // Each result handler removes all three subscriptions, so once the first result arrives
        // the other handlers are detached.
        IABAndroidManager.purchaseSucceededEvent += PurchaseSuccess;
        IABAndroidManager.purchaseCancelledEvent += PurchaseOnCancel;
        IABAndroidManager.purchaseFailedEvent += PurchaseOnError;
        IABAndroid.purchaseProduct(id);

    }

    void OnRestoreTransactionsError(string error) {
        IABAndroidManager.transactionsRestoredEvent -= OnRestoreTransactions;
        IABAndroidManager.transactionRestoreFailedEvent -= OnRestoreTransactionsError;

        Debug.Log("Restore Transactions Error!");
        if (onError != null)
        {
            onError(error);
        }
    }

    public bool IsInAppPurchased(string id)
    {
        Debug.Log("IsInAppPurchased");
        // Returns true only if the stored string equals Encrypt(id + uniqueIdentifier).
        // PurchaseSuccess stores under the Buy id but hashes the store's productIdentifier, so the
        // two match only when those names are equal.
        if (PlayerPrefs.HasKey(id))
        {
            string key = PlayerPrefs.GetString(id);

            // Compare the stored hash from PlayerPrefs with the expected one.
            if (key == Encrypt(id + iPhoneSettings.uniqueIdentifier))
            {
                return true;
            }		
        }

        return false;
    }


    void PurchaseSuccess(string productIdentifier) 
    {
        IABAndroidManager.purchaseSucceededEvent -= PurchaseSuccess;
        IABAndroidManager.purchaseCancelledEvent -= PurchaseOnCancel;
        IABAndroidManager.purchaseFailedEvent -= PurchaseOnError;

        PlayerPrefs.SetString(id, Encrypt(productIdentifier + iPhoneSettings.uniqueIdentifier));

        Debug.Log("Purchase Success! " + productIdentifier);

        if (onSuccess != null)
        {
            // The receipt argument passed here is always empty.
            onSuccess(productIdentifier, String.Empty, quantity);
        }
    }

    void PurchaseOnError(string error) 
    {
        IABAndroidManager.purchaseSucceededEvent -= PurchaseSuccess;
        IABAndroidManager.purchaseCancelledEvent -= PurchaseOnCancel;
        IABAndroidManager.purchaseFailedEvent -= PurchaseOnError;

        Debug.Log("Purchase Error!");
        if (onError != null)
        {
            onError(error);
        }
    }

    void PurchaseOnCancel(string purchaseId) 
    {
        IABAndroidManager.purchaseSucceededEvent -= PurchaseSuccess;
        IABAndroidManager.purchaseCancelledEvent -= PurchaseOnCancel;
        IABAndroidManager.purchaseFailedEvent -= PurchaseOnError;

        Debug.Log("Purchase Cancelled!");
        if (onCancel != null)
        {
            onCancel("Operation canceled by user");
        }
    }

    void BillingSupported(bool isSupported)
    {
        Debug.Log("Billing supported: " + isSupported);

        IABAndroidManager.billingSupportedEvent -= BillingSupported;

        canMakePayments = isSupported;
    }

    /// <summary>
    /// Returns the MD5 of str followed by the device identifier, encoded with Encoding.Default, as
    /// uppercase hex pairs joined by dashes: 16 bytes give 47 characters, like 3F-A0-…. Callers
    /// already append the identifier, so it appears twice in the hashed text.
    /// </summary>
    public string Encrypt(string str)
    {
        Debug.Log("Encrypt: " + str);

        // Declare needed variables.
        String result = String.Empty;
        byte[] buffer = null;
        byte[] hashedBytes = null;
        MD5CryptoServiceProvider cryptoService = new MD5CryptoServiceProvider();

        // Prepare the string for hashing.
        buffer = System.Text.Encoding.Default.GetBytes(str + iPhoneSettings.uniqueIdentifier);

        // Compute the hash of the string.
        hashedBytes = cryptoService.ComputeHash(buffer);

        // Convert the result to a string.
        result = BitConverter.ToString(hashedBytes);

        Debug.Log("Result: " + result);

        return result;
    }


}
