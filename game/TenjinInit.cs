using UnityEngine;

/// <summary>
/// Reports installs, sessions and purchases to Tenjin using the key set in the inspector.
/// </summary>
public class TenjinInit : MonoBehaviour
{
	public string tenjinApiKey;

	// Use this for initialization
	void Start()
	{
		BaseTenjin instance = Tenjin.getInstance(tenjinApiKey);

		// Send install and session info to Tenjin
		instance.Connect();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Connecting again on resume lets Tenjin count each return from background as a session.
		if (pauseStatus == false)
		{
			// App coming back from having been in background
			BaseTenjin instance = Tenjin.getInstance(tenjinApiKey);

			instance.Connect();
		}
	}

	public void CompletedPurchaseIOS(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string TransactionId, string Receipt)
	{
		Tenjin.getInstance(tenjinApiKey).Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, TransactionId, Receipt, null);
	}

	public void CompletedPurchaseAndroid(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string Receipt, string Signature)
	{
		// Android has no transaction ID here; the receipt and signature are sent instead.
		Tenjin.getInstance(tenjinApiKey).Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, null, Receipt, Signature);
	}
}
