// Stand-in for the Naver in-app purchase (NIAP) plug-in: lists the products asked for, and answers every payment unpaid unless a test sets AnswerPaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using SimpleJSON;

public class NIAPNativeExtension
{
	/// <summary>
	/// False: no payment is ever made, so each payment request fails. Only a test's own code may
	/// set it true, to have payments answer paid.
	/// </summary>
	public static bool AnswerPaid;

	public static List<NIAPProductsInfo> productsInfoList = new List<NIAPProductsInfo>();

	private static NIAPNativeExtension instance;

	public static NIAPNativeExtension Instance
	{
		get
		{
			if (instance == null) instance = new NIAPNativeExtension();
			return instance;
		}
	}

	/// <summary>Paid purchases not yet consumed, each as the JSON element getPurchases lists.</summary>
	private readonly List<string> unconsumed = new List<string>();

	public void initialize(string base64EncodedPublicKey)
	{
	}

	/// <summary>The store knows no prices, so each product carries only its code.</summary>
	public void getProductDetails(List<string> productCodes, Action<NIAPResult> onSuccess, Action<NIAPResultError> onError)
	{
		var products = productCodes.Distinct().Select(code => new Dictionary<string, string> { { "productCode", code } });
		onSuccess(new NIAPResult(JsonSerializer.Serialize(products)));
	}

	public void getPurchases(Action<NIAPResult> onSuccess, Action<NIAPResultError> onError)
	{
		onSuccess(new NIAPResult("[" + string.Join(",", unconsumed) + "]"));
	}

	public void requestPayment(string productCode, int requestCode, string developerPayload, Action<NIAPPurchase> onPurchased, Action<NIAPResult> onCanceled, Action<NIAPResultError> onFailure)
	{
		if (!AnswerPaid)
		{
			onFailure(new NIAPResultError("PAYMENT_NOT_MADE", "No payment was made"));
			return;
		}
		string original = JsonSerializer.Serialize(new Dictionary<string, string> {
			{ "paymentSeq", Guid.NewGuid().ToString("N") }, { "purchaseToken", Guid.NewGuid().ToString("N") },
			{ "purchaseType", "CONSUMABLE" }, { "productCode", productCode },
			{ "paymentTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() },
			{ "nonce", Guid.NewGuid().ToString("N") }, { "developerPayload", developerPayload } });
		// The stand-in has no signing key, so the signature is empty.
		string element = JsonSerializer.Serialize(new Dictionary<string, string> {
			{ "originalPurchaseAsJsonText", original }, { "signature", string.Empty } });
		unconsumed.Add(element);
		onPurchased(NIAPPurchase.Build(JSON.Parse(element)));
	}

	public void requestConsume(string originalPurchaseAsJsonText, string signature, Action<NIAPResult> onSuccess, Action<NIAPResultError> onFailure)
	{
		string element = unconsumed.Find(e => JSON.Parse(e)["originalPurchaseAsJsonText"] == originalPurchaseAsJsonText);
		if (element == null)
		{
			onFailure(new NIAPResultError("NOT_PURCHASED", "No such purchase to consume"));
			return;
		}
		unconsumed.Remove(element);
		onSuccess(new NIAPResult(originalPurchaseAsJsonText));
	}
}

public class NIAPResult
{
	private readonly string result;

	public NIAPResult(string result)
	{
		this.result = result;
	}

	public string getResult() { return result; }

	public override string ToString() { return result; }
}

public class NIAPResultError
{
	private readonly string code;
	private readonly string message;

	public NIAPResultError(string code, string message)
	{
		this.code = code;
		this.message = message;
	}

	public string getCode() { return code; }

	public string getMessage() { return message; }
}

public class NIAPProductsInfo
{
	public string productCode;
	public string productPrice;
	public string sellPrice;

	public static NIAPProductsInfo Build(JSONNode node)
	{
		return new NIAPProductsInfo { productCode = node["productCode"], productPrice = node["productPrice"], sellPrice = node["sellPrice"] };
	}
}

public class NIAPPurchase
{
	private string original;
	private string signature;
	private JSONNode fields;

	/// <summary>Reads one element of a purchases answer: the purchase's JSON text and its signature.</summary>
	public static NIAPPurchase Build(JSONNode node)
	{
		NIAPPurchase purchase = new NIAPPurchase { original = node["originalPurchaseAsJsonText"], signature = node["signature"] };
		purchase.fields = JSON.Parse(purchase.original);
		return purchase;
	}

	public string getOriginalPurchaseAsJsonText() { return original; }
	public string getSignature() { return signature; }
	public string getPaymentSeq() { return fields["paymentSeq"]; }
	public string getPurchaseToken() { return fields["purchaseToken"]; }
	public string getPurchaseType() { return fields["purchaseType"]; }
	public string getProductCode() { return fields["productCode"]; }
	public string getPaymentTime() { return fields["paymentTime"]; }
	public string getNonce() { return fields["nonce"]; }
	public string getDeveloperPayload() { return fields["developerPayload"]; }

	public override string ToString() { return original; }
}
