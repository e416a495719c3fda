// Stand-in for the Android Native plug-in's Google Play billing: connects, lists the added products, and answers every purchase unpaid unless a test sets AnswerPaid.
using System;
using System.Collections.Generic;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	/// <summary>
	/// False: no payment is ever made, so each purchase fails as cancelled by the buyer. Only a
	/// test's own code may set it true, to have purchases answer paid.
	/// </summary>
	public static bool AnswerPaid;

	public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
	public static event Action<BillingResult> ActionProductPurchased = delegate { };
	public static event Action<BillingResult> ActionProductConsumed = delegate { };

	public AndroidInventory inventory = new AndroidInventory();

	/// <summary>A new start of the app (Host.Reset): no screen of the last one listens any more.</summary>
	internal static void Restart()
	{
		ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = ActionProductConsumed = delegate { };
	}

	private readonly List<string> skus = new List<string>();

	public void AddProduct(string SKU)
	{
		if (!skus.Contains(SKU)) skus.Add(SKU);
	}

	public void LoadStore()
	{
		ActionBillingSetupFinished(new BillingResult(BillingResult.OK, "Billing set up"));
	}

	/// <summary>The store knows no titles or prices, so each product carries only its SKU.</summary>
	public void RetrieveProducDetails()
	{
		foreach (string sku in skus)
		{
			if (!inventory.products.Exists(p => p.SKU == sku))
				inventory.products.Add(new GoogleProductTemplate { SKU = sku });
		}
		ActionRetrieveProducsFinished(new BillingResult(BillingResult.OK, "Products retrieved"));
	}

	public void Purchase(string SKU, string DeveloperPayload = "")
	{
		if (!AnswerPaid)
		{
			ActionProductPurchased(new BillingResult(BillingResult.USER_CANCELED, "No payment was made"));
			return;
		}
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate
		{
			SKU = SKU,
			orderId = Guid.NewGuid().ToString("N"),
			token = Guid.NewGuid().ToString("N"),
			time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
		};
		purchase.originalJson = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "orderId", purchase.orderId }, { "productId", SKU }, { "purchaseTime", purchase.time },
			{ "developerPayload", DeveloperPayload }, { "purchaseToken", purchase.token } });
		inventory.purchases.Add(purchase);
		ActionProductPurchased(new BillingResult(BillingResult.OK, "Purchased", purchase));
	}

	public void Consume(string SKU)
	{
		GooglePurchaseTemplate purchase = inventory.GetPurchaseDetails(SKU);
		if (purchase == null)
		{
			ActionProductConsumed(new BillingResult(BillingResult.ITEM_NOT_OWNED, "Item not owned"));
			return;
		}
		inventory.purchases.Remove(purchase);
		ActionProductConsumed(new BillingResult(BillingResult.OK, "Consumed", purchase));
	}

	// The same calls under the plug-in's older names.
	public void addProduct(string SKU) { AddProduct(SKU); }
	public void loadStore() { LoadStore(); }
	public void retrieveProducDetails() { RetrieveProducDetails(); }
	public void purchase(string SKU, string DeveloperPayload = "") { Purchase(SKU, DeveloperPayload); }
	public void consume(string SKU) { Consume(SKU); }
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string SKU)
	{
		return GetPurchaseDetails(SKU) != null;
	}

	public GooglePurchaseTemplate GetPurchaseDetails(string SKU)
	{
		return purchases.Find(p => p.SKU == SKU);
	}
}

public class BillingResult
{
	// Google Play billing response codes.
	internal const int OK = 0;
	internal const int USER_CANCELED = 1;
	internal const int ITEM_NOT_OWNED = 8;

	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess { get { return response == OK; } }
}

public class GoogleProductTemplate
{
	public string SKU;
	public string title;
	public string price;
	public string priceCurrencyCode;
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string orderId;
	public string packageName;
	public string token;
	public long time;
	public string originalJson;
}
