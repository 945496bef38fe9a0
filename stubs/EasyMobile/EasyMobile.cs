// Stand-in for the EasyMobile plug-in (IAP, game services, native UI, rating, share): plain stand-in; the store answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace EasyMobile
{
    public class IAPProduct
    {
        public string Name;
        public ProductMetadata metadata;
    }

    // Unpaid unless a test's own SetPaidForTest call paid for the product.
    public static class IAPManager
    {
        public static event Action<IAPProduct> PurchaseCompleted, PurchaseFailed;
        public static event Action RestoreCompleted, RestoreFailed;
        static bool initialized;
        static readonly Dictionary<string, DateTime> paid = new Dictionary<string, DateTime>();

        public static void SetPaidForTest(string productName) { paid[productName] = DateTime.UtcNow; }
        public static bool IsInitialized() { return initialized; }

        /// <summary>
        /// Initialization succeeds at once in this stub, without contacting any store.
        /// </summary>
        public static void InitializePurchasing()
        {
            initialized = true;
            Engine.Print("[iap] initialized");
        }

        public static IAPProduct GetProduct(string productName)
        {
            // For any name this stub returns a product priced 1.99 USD, rather than data from a
            // store.
            return new IAPProduct { Name = productName, metadata = new ProductMetadata { isoCurrencyCode = "USD", localizedPrice = 1.99m } };
        }

        public static void Purchase(string productName)
        {
            if (!initialized) { Engine.Print("[iap] purchase of " + productName + ": not initialized"); return; }
            if (paid.ContainsKey(productName))
            {
                Engine.Print("[iap] purchase completed: " + productName);
                PurchaseCompleted?.Invoke(GetProduct(productName));
            }
            else
            {
                Engine.Print("[iap] purchase failed: " + productName + " (unpaid)");
                PurchaseFailed?.Invoke(GetProduct(productName));
            }
        }

        public static void RestorePurchases()
        {
            if (!initialized) { Engine.Print("[iap] restore: not initialized"); return; }
            Engine.Print("[iap] restore completed: " + (paid.Count == 0 ? "nothing owned" : string.Join(", ", paid.Keys)));
            RestoreCompleted?.Invoke();
        }

        public static bool IsProductOwned(string productName) { return initialized && paid.ContainsKey(productName); }

        public static AppleInAppPurchaseReceipt GetAppleIAPReceipt(string productName)
        {
            if (!IsProductOwned(productName)) return null;
            DateTime date = paid[productName];
            return new AppleInAppPurchaseReceipt
            {
                productID = productName, transactionID = "txn-" + productName, originalTransactionIdentifier = "txn-" + productName,
                purchaseDate = date, originalPurchaseDate = date, quantity = 1
            };
        }

        public static GooglePlayReceipt GetGooglePlayReceipt(string productName)
        {
            if (!IsProductOwned(productName)) return null;
            return new GooglePlayReceipt(productName, "GPA.txn-" + productName, Application.identifier, paid[productName], GooglePurchaseState.Purchased);
        }

        internal static void HostReset()
        {
            initialized = false;
            paid.Clear();
            PurchaseCompleted = PurchaseFailed = null;
            RestoreCompleted = RestoreFailed = null;
        }
    }

    // Sign-in and leaderboards: Init signs the local player in; the best score per board is kept.
    public static class GameServiceManager
    {
        public static bool SignedIn;
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        /// <summary>
        /// Sign-in completes at once in this stub, with no platform dialog or wait.
        /// </summary>
        public static void Init()
        {
            if (SignedIn) return;
            SignedIn = true;
            Engine.Print("[games] local player signed in");
        }

        public static bool IsInitialized() { return SignedIn; }

        public static void ReportScore(long score, string leaderboardName, Action<bool> callback)
        {
            if (!SignedIn) { Engine.Print("[games] score not reported: not signed in"); callback?.Invoke(false); return; }
            if (!Scores.TryGetValue(leaderboardName, out long best) || score > best) Scores[leaderboardName] = score;
            Engine.Print("[games] score " + score + " reported to " + leaderboardName + " (best " + Scores[leaderboardName] + ")");
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            if (!SignedIn) { Engine.Print("[games] leaderboards unavailable: not signed in"); return; }
            Engine.Print("[games] leaderboards shown: " + (Scores.Count == 0 ? "no scores" : string.Join(", ", Scores.Select(s => s.Key + "=" + s.Value))));
        }
    }

    public class MobileNativeAlert
    {
        public string Title, Message;
    }

    public static class MobileNativeUI
    {
        /// <summary>
        /// The stub only prints the text; no native dialog appears.
        /// </summary>
        public static MobileNativeAlert Alert(string title, string message)
        {
            Engine.Print("[alert] " + title + ": " + message);
            return new MobileNativeAlert { Title = title, Message = message };
        }
    }

    public static class MobileNativeRatingRequest
    {
        public static int RequestCount;

        /// <summary>
        /// Always true in this stub, whereas EasyMobile's check applies its display limits.
        /// </summary>
        public static bool CanRequestRating() { return true; }

        public static void RequestRating()
        {
            RequestCount++;
            Engine.Print("[rating] native rating dialog shown");
        }
    }

    public static class MobileNativeShare
    {
        /// <summary>
        /// The stub only prints: it saves no image and opens no share sheet.
        /// </summary>
        public static void ShareTexture2D(Texture2D texture, string fileName, string text, string subject)
        {
            string size = texture == null ? "no image" : texture.width + "x" + texture.height;
            Engine.Print("[share] " + text + " | file " + fileName + ".png " + size);
        }
    }
}
