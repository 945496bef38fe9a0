// Stand-in for the Tenjin attribution SDK (BaseTenjin, AndroidTenjin): plain stand-in that prints what it would send.
using System.Globalization;
using UnityEngine;

public abstract class BaseTenjin : MonoBehaviour
{
    public string apiKey;

    public virtual void Init(string apiKey) { this.apiKey = apiKey; }
    public abstract void Connect();
    public abstract void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature);
}

public class AndroidTenjin : BaseTenjin
{
    public override void Connect() { Engine.Print("[tenjin] connect key=" + apiKey); }

    public override void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
    {
        // The receipt is dropped here. The real SDK sends it with the signature to validate the
        // purchase.
        string sent = productId + " " + currencyCode + " " + quantity + " " + unitPrice.ToString(CultureInfo.InvariantCulture)
            + (transactionId != null ? " id=" + transactionId : "") + (signature != null ? " signature=" + signature : "");
        Engine.Print("[tenjin] transaction " + sent);
    }
}
