// Stand-in for Unity IAP's receipt types and JSON helper (UnityEngine.Purchasing): plain stand-in; store keys are never decoded.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string isoCurrencyCode;
        public decimal localizedPrice;
    }

    public static class MiniJson
    {
        public static object JsonDecode(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public enum GooglePurchaseState { Purchased, Cancelled, Refunded }

    public class AppleInAppPurchaseReceipt
    {
        public string productID, originalTransactionIdentifier, transactionID;
        public DateTime originalPurchaseDate, purchaseDate, cancellationDate, subscriptionExpirationDate;
        public int quantity;
    }

    public class GooglePlayReceipt
    {
        public string packageName, productID, transactionID;
        public DateTime purchaseDate;
        public GooglePurchaseState purchaseState;

        public GooglePlayReceipt(string productID, string transactionID, string packageName, DateTime purchaseDate, GooglePurchaseState purchaseState)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.packageName = packageName;
            this.purchaseDate = purchaseDate;
            this.purchaseState = purchaseState;
        }

        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Builds a Unity IAP style unified receipt: Store, TransactionID, and a Payload holding
        /// json and signature. The purchase token and signature are made from the transaction id,
        /// not issued by Google Play.
        /// </summary>
        public override string ToString()
        {
            string json = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["orderId"] = transactionID,
                ["packageName"] = packageName,
                ["productId"] = productID,
                ["purchaseTime"] = new DateTimeOffset(purchaseDate.ToUniversalTime()).ToUnixTimeMilliseconds(),
                ["purchaseState"] = (int)purchaseState,
                ["purchaseToken"] = "token-of-" + transactionID
            }, plain);
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = json, ["signature"] = "signature-of-" + transactionID }, plain);
            return JsonSerializer.Serialize(new Dictionary<string, string> { ["Store"] = "GooglePlay", ["TransactionID"] = transactionID, ["Payload"] = payload }, plain);
        }
    }

    public class InvalidReceiptDataException : Exception
    {
    }

    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            throw new NotSupportedException("the stand-in does not decode store keys");
        }
    }
}
