/*
 * Handles the single "NoAds" product through EasyMobile's IAPManager. Two UI entry points,
 * PurchasePressed and RestorePressed, either start the store flow or show an alert and retry
 * initialization. Store results arrive through static events that are subscribed only while the
 * component is enabled. A completed purchase or restore removes ads through HeyzapController.
 * After a completed purchase on Android, the Google Play receipt is parsed and sent with price and
 * currency to TenjinInit.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine;
using EasyMobile;

/// <summary>
/// Billing. Google and IOS purchases realized.
/// Tenjin SDK calls when purchased
/// </summary>
public class Billing : MonoBehaviour
{
    /// <summary>
    /// IAPManager's events are static, so each subscription here needs its removal in OnDisable;
    /// otherwise a destroyed instance's handlers would stay attached.
    /// </summary>
    void OnEnable()
    {
        IAPManager.PurchaseCompleted += PurchaseCompletedHandler;
        IAPManager.PurchaseFailed += PurchaseFailedHandler;
        
        IAPManager.RestoreCompleted += RestoreCompletedHandler;
        IAPManager.RestoreFailed += RestoreFailedHandler;
    }
    
    void OnDisable()
    {
        IAPManager.PurchaseCompleted -= PurchaseCompletedHandler;
        IAPManager.PurchaseFailed -= PurchaseFailedHandler;        
        
        IAPManager.RestoreCompleted -= RestoreCompletedHandler;
        IAPManager.RestoreFailed -= RestoreFailedHandler;
    }

    public void PurchasePressed()
    {        
        // When the store isn't ready, nothing is queued: the player gets an alert, initialization
        // restarts, and they must press again afterwards.
        if (IAPManager.IsInitialized())
        {                        
            IAPManager.Purchase("NoAds");
        }
        else
        {
            MobileNativeUI.Alert("In-App purchase is unavailable", "Service is not initialized");
            IAPManager.InitializePurchasing();
        }        
    }       
    
    /// <summary>
    /// The product argument is not inspected, so any completed purchase removes ads before the
    /// receipt is read for reporting.
    /// </summary>
    void PurchaseCompletedHandler(IAPProduct probuct)
    {
        FindObjectOfType<HeyzapController>().RemoveAds();
        Debug.Log("In-app is purchased");

        ReadGooglePlayReceipt();
    }
    
    void PurchaseFailedHandler(IAPProduct probuct)
    {        
        MobileNativeUI.Alert("Remove Ads purchase", "Purchase failed");
    }
    
    public void RestorePressed()
    {
        if (IAPManager.IsInitialized())
        {
            IAPManager.RestorePurchases();
        }
        else
        {
            MobileNativeUI.Alert("Restore purchase is unavailable", "Service is not initialized");
            IAPManager.InitializePurchasing();
        }
    }


    /// <summary>
    /// If a restore finds no owned "NoAds", it starts a fresh purchase, so restoring on an account
    /// without the product leads straight into the buy flow.
    /// </summary>
    void RestoreCompletedHandler()
    {        
        if (IAPManager.IsProductOwned("NoAds"))
        {
            FindObjectOfType<HeyzapController>().RemoveAds();
            Debug.Log("In-app is restored");
        }
        else
        {
            IAPManager.Purchase("NoAds");
        }
    }

    void RestoreFailedHandler()
    {
        MobileNativeUI.Alert("Remove Ads restore", "Restore failed");
    }
    
    
    /// <summary>
    /// This is the iOS counterpart of ReadGooglePlayReceipt. It logs the receipt fields, then
    /// forwards product ID, currency, quantity, price, transaction ID and the full receipt string.
    /// </summary>
    void ReadAppleInAppPurchaseReceipt()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {        
            AppleInAppPurchaseReceipt receipt = IAPManager.GetAppleIAPReceipt("NoAds");

            if (receipt != null)
            {
                Debug.Log("Product ID: " + receipt.productID);                
                Debug.Log("Original Purchase Date: " + receipt.originalPurchaseDate.ToShortDateString());                
                Debug.Log("Original Transaction ID: " + receipt.originalTransactionIdentifier);
                Debug.Log("Purchase Date: " + receipt.purchaseDate.ToShortDateString());
                Debug.Log("Transaction ID: " + receipt.transactionID);
                Debug.Log("Quantity: " + receipt.quantity);

                Debug.Log("Cancellation Date: " + receipt.cancellationDate.ToShortDateString());
                Debug.Log("Subscription Expiration Date: " + receipt.subscriptionExpirationDate.ToShortDateString());
                
                // Currency and price come from the store product metadata, not from the receipt.
                FindObjectOfType<TenjinInit>().CompletedPurchaseIOS(receipt.productID,
                    IAPManager.GetProduct("NoAds").metadata.isoCurrencyCode,
                    receipt.quantity,
                    (double) IAPManager.GetProduct("NoAds").metadata.localizedPrice,
                    receipt.transactionID,
                    receipt.ToString());
            }            
        }                
    }
    
    void ReadGooglePlayReceipt()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            GooglePlayReceipt googleReceipt = IAPManager.GetGooglePlayReceipt("NoAds");

            if (googleReceipt != null)
            {
                Debug.Log("Package Name: " + googleReceipt.packageName);
                Debug.Log("Product ID: " + googleReceipt.productID);
                Debug.Log("Purchase Date: " + googleReceipt.purchaseDate.ToShortDateString());
                Debug.Log("Purchase State: " + googleReceipt.purchaseState.ToString());
                Debug.Log("Transaction ID: " + googleReceipt.transactionID);
                
                
                // The receipt string is JSON with "Store" and "Payload". Payload is itself a JSON
                // string holding "json" and "signature", hence the second decode. An undecodable
                // outer layer throws InvalidReceiptDataException after ads were already removed.
                Dictionary<string, object> dict = MiniJson.JsonDecode(googleReceipt.ToString()) as Dictionary<string, object>;
                
                if (dict == null) throw new InvalidReceiptDataException();   
            
                string store = (string)dict["Store"];
                string payload = (string)dict["Payload"];
            
                Dictionary<string, object> payloadDict = MiniJson.JsonDecode(payload) as Dictionary<string, object>;
                
                string json = (string)payloadDict["json"];            
                string signature = (string)payloadDict["signature"];

                // Quantity is fixed at 1 here, and the whole receipt string travels with the
                // extracted signature.
                FindObjectOfType<TenjinInit>().CompletedPurchaseAndroid(googleReceipt.productID,
                    IAPManager.GetProduct("NoAds").metadata.isoCurrencyCode,
                    1,
                    (double) IAPManager.GetProduct("NoAds").metadata.localizedPrice,
                    googleReceipt.ToString(),
                    signature);
            }
        }
    }
}
