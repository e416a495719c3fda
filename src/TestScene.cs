/*
 * Test screen for the in-app purchase flow. Start sets the network header and the analytics user
 * ID. The init button downloads the item XML, loads the shop tabs from the server, registers their
 * product IDs with the billing manager, and then subscribes to billing events and loads the store.
 * When billing setup succeeds, product details are requested. When those arrive, leftover
 * purchases are consumed and diamond-tab prices are replaced with store prices. A completed
 * purchase is sent to the server, and only a code 100 reply consumes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class TestScene : MonoBehaviour {
	string str = "com.synevan.pp.moonstone.pack1";
	string coupon = string.Empty;
	private readonly string TEST_SKU = "com.synevan.pp.test_sku_moonstone100";

	private static readonly int  MAX_STORE_LENGTH = 12;				//상점에 최대로 설정할 수 있는 아이템의 갯수
	private static readonly int  SHOP_TAB_COUNT = 5;				//상점 탭 개수

	/// <summary>
	/// One list per shop tab, indexed by tab id minus 1. It is static, so it outlives this
	/// component and is shared by every instance.
	/// </summary>
	private static List<ShopInfoData>[] ShopDataList = new List<ShopInfoData>[SHOP_TAB_COUNT];
	/// <summary>
	/// Set at the end of init, so any init press after that returns at once.
	/// </summary>
	private static bool ListnersAdded = false;

	private static bool isInited = false;

	// Use this for initialization
	void Start () {
	
		// Replaces the whole header table, so any header set earlier on NetworkConnect is dropped.
		Singleton<NetworkConnect>.Instance._Header = new Hashtable();
		Singleton<NetworkConnect>.Instance._Header.Add("UserCode", 19);
		Singleton<NetworkConnect>.Instance._Header.Add("Token", "YOUR_TOKEN");

		Singleton<IGAWManager>.Instance.setUserId("99999998");

	}

	private IEnumerator init(){
		if(ListnersAdded) {
			yield break;
		}

		// Order matters here. The XML is loaded first because setShopListData looks items up with
		// FindItemList, and the shop list runs before loadStore so its product IDs are already
		// added through addProduct by then.
		yield return StartCoroutine(Singleton<XMLSingleton>.Instance.DownloadXML());
		yield return StartCoroutine(LoadShopListAPI());

		AndroidInAppPurchaseManager.ActionProductPurchased     += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed      += OnProductConsumed;
		// Billing setup completion drives the rest of the chain through OnBillingConnected.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		SA_Singleton< AndroidInAppPurchaseManager >.instance.loadStore();
		ListnersAdded = true;
	}

	//상점 로딩
	private IEnumerator LoadShopListAPI() {
		WWWForm form = new WWWForm();
		form.AddField("item_division", 0);
		
		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_LOADITEM, r, form));
		
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		
		if(r.isOK) {
			if(err == 100) {
				// Each element of the response node is one shop tab.
				for(int i=0; i < node.Count;i++) {
					setShopListData(node[i]);
				}
			} else {
				MsgBox.showBugMsg(r.url, r.responseCode); //call debugging
			}
		}
	}

	//상점 데이터 세팅
	private void setShopListData(SimpleJSON.JSONNode jsonData) {
		List<ShopInfoData> dataList = new List<ShopInfoData>();
		Debug.Log(jsonData);

		// Tab ids are 1-based and the list is stored at index tabCode - 1. Ids above
		// SHOP_TAB_COUNT are ignored.
		int tabCode = jsonData["id"].AsInt;

		if(tabCode > SHOP_TAB_COUNT) {
			return;
		}

		// The increment sits at the top of the body, so i runs from 1 to 12 and builds the keys
		// NTT_BuyItem1 to NTT_BuyItem12.
		for (int i = 0; i < MAX_STORE_LENGTH; ){
			++i;

			////!해당 상점에 아이템없음
			if(jsonData["NTT_BuyItem"+i] == null) break;

			int itemIndex    = jsonData["NTT_BuyItem"+i].AsInt;
			ItemData itemData = Singleton<XMLSingleton>.Instance.FindItemList(itemIndex);
			// An item missing from the XML is skipped with continue, so later slots are still
			// read. A missing key, by contrast, ends the tab.
			if(itemData == null) {
				continue;
			}

			ShopInfoData  infoData = new ShopInfoData();

			// The product ID and amount are read with the same slot number as the item key.
			string  productID  = (string)jsonData["NTT_ProductID"+i];
			int     amount     = jsonData["NTT_Amount"+i].AsInt;

			string  name       = string.Empty ;
			string  icon       = string.Empty ;
			string  price      = string.Empty ;
			shopBuyType buyType    = shopBuyType.free;
			string  iconName   = string.Empty ;		

			name = itemData.name;
			icon = itemData.icon;
			
			// Price and currency come from the first nonzero cost, checked in the order gold,
			// diamond, heart, battle coin. With none, the item is free and gets no currency icon
			// name.
			if(itemData.buyMoney != 0) {							//!골드 아이템			
				
				price   = string.Format("{0}", itemData.buyMoney);
				buyType = shopBuyType.gold;
				iconName = "IC_Gold_1";
				
			} else if(itemData.buyDiamond != 0) {					//!다이아 아이템
				
				price   = string.Format("{0}", itemData.buyDiamond);
				buyType = shopBuyType.diamond;
				iconName = "IC_IT_JEWEL";
				
			} else if(itemData.buyLove != 0) {						//!우정 아이템
	
				price   = string.Format("{0}", itemData.buyLove);
				buyType = shopBuyType.heart;
				iconName = "IC_IT_HEART";
				
			} else if(itemData.buyBattleCoin != 0) {				//!레이드 코인 아이템
				
				price   = string.Format("{0}", itemData.buyBattleCoin);
				buyType = shopBuyType.battlecoin;
				iconName = "IC_IT_WARCOIN";
				
			} else {
				price   = string.Empty;
				buyType = shopBuyType.free;
			}
			
			// Diamond-tab items are real-money products. The name is rebuilt from localized text
			// code.309 with the amount, overriding whichever cost type was picked above.
			if(tabCode == (int)WORLD_DEFINE.STORE_TYPE.DIAMOND) {
				name    = string.Format( LanguageManager.Instance.GetTextValue("code.309"), amount);
				buyType = shopBuyType.realMoney;
				iconName = "IC_IT_JEWEL";
			}

			// Only entries that have a product ID are registered with the billing manager.
			if( !string.IsNullOrEmpty(productID)) SA_Singleton< AndroidInAppPurchaseManager >.instance.addProduct(productID);
			
			infoData.ItemIndex     = itemIndex;
			infoData.productID     = productID;
			
			infoData.amount        = amount;
			infoData.labelName     = name;
			infoData.icon          = icon;
			infoData.buyType       = buyType;
			infoData.price         = price;
			infoData.buyTypeIconName = iconName;

			// Gacha flags and free time are filled in from the same tab node.
			setShopInfo(ref infoData, jsonData);

			dataList.Add ( infoData );

			Debug.Log(tabCode + "-" + i + ":" + infoData);
		}

		ShopDataList[tabCode - 1] = dataList;
	}

	private void setShopInfo(ref ShopInfoData data, SimpleJSON.JSONNode node) {
		int itemIdx = data.ItemIndex;
		
		// The key is the item index followed by Time; for example, item 9000 reads 9000Time.
		data.FreeTime = (string)node[itemIdx + "Time"];
		
		// Indexes not listed below leave b_gacha and gachaCategory as they were.
		if(itemIdx == 9000) {												//뽑기류 1: 툭 누르면 나오는 개체
			data.b_gacha = true;
			data.gachaCategory = 1;
		} else if(itemIdx == 9001) {											//뽑기류 1: 두번째 툭
			data.b_gacha = true;
			data.gachaCategory = 1;
		} else if(itemIdx == 9002) {										//뽑기류 2: 삑삑이
			data.b_gacha = true;
			data.gachaCategory = 2;
		} else if(itemIdx == 9101 ||										//뽑기류 3: 캡슐형
		          itemIdx == 9102) {
			data.b_gacha = true;
			data.gachaCategory = 3;
		} else if(itemIdx == 9100) {										//뽑기류 4:장비뽑기
			data.b_gacha = true;
			data.gachaCategory = 4;
		} else if(itemIdx == 9106) {
			data.b_gacha = true;
			data.gachaCategory = 5;
		} else if(itemIdx == 9107) {
			data.b_gacha = true;
			data.gachaCategory = 6;
		}
	}

	/// <summary>
	/// Expects LoadShopListAPI to have filled the diamond tab. Each store product whose SKU matches
	/// an entry's productID sets that entry's price to the store price followed by the currency
	/// code.
	/// </summary>
	private void SetMoonStoneShopInfo() {
		foreach (GoogleProductTemplate template in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products) {
			Debug.Log("Loaded product: " + template.title + ":" + template.price + "," + template.priceCurrencyCode);

			List<ShopInfoData> list = ShopDataList[(int)WORLD_DEFINE.STORE_TYPE.DIAMOND -1];
			for (int i=0; i<list.Count; ++i){
				ShopInfoData shopInfoData = list[i];
				if (shopInfoData.productID == template.SKU) {

					Debug.Log("SetMoonStoneShopInfo:"+ template.SKU + ":" + template.price + template.priceCurrencyCode);
					
					shopInfoData.price = template.price + template.priceCurrencyCode;
				}
			}
		}
	}

	#region 마켓 관련 함수 - Copy
	private void OnBillingConnected(BillingResult result) {
		// Unsubscribes first so this handler runs once per subscription. On success it chains to
		// product-detail retrieval.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

		if(result.isSuccess) {						
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished 	+=  OnRetrieveProductsFinised;
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.retrieveProducDetails ();
		}

		AndroidMessage.Create("Connection Responce", result.response + " " + result.message );
		Debug.Log("Connection Responce: " + result.response + " " + result.message);
	}
	
	private void OnRetrieveProductsFinised(BillingResult result) {
		
		// isInited is set only when retrieval succeeds; a failure only shows the response.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

		//This event will return inventory object, that will contain all aquired players products and thier purchases
		if(result.isSuccess) {
			UpdateStoreData();	
			Debug.Log("OnRetrieveProductsFinised");
			isInited = true;
		} else {
			AndroidMessage.Create("Connection Responce", result.response + " " + result.message );	
		}
	}
	private void UpdateStoreData() {
		// Consumes products the inventory still reports as purchased, looked up by title, then
		// every entry in the purchases list, and finally refreshes the diamond-tab prices.
		foreach (GoogleProductTemplate template in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products) {
			
			if(SA_Singleton< AndroidInAppPurchaseManager >.instance.inventory.IsProductPurchased(template.title)) {	//! 아직 보내지지 못했던 데이터를 다시 전송
				Debug.LogWarning("소모 되지 않음!:" + template.title);
				GooglePurchaseTemplate p = SA_Singleton< AndroidInAppPurchaseManager >.instance.inventory.GetPurchaseDetails(template.title);
				//! 컨슘시킴
				SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(p.SKU);		
			}		
		}

		
		//! 가끔 이렇게 컨슘이 안된 아이템이 있음!
		foreach (GooglePurchaseTemplate template in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases) {
			Debug.Log("purchases product: " + template.SKU);
			SA_Singleton< AndroidInAppPurchaseManager >.instance.consume(template.SKU);		//! 상품을 컨슘시킴
		}

		SetMoonStoneShopInfo();
	}
	
	/// <summary>
	/// The block panel is hidden whatever the outcome.
	/// </summary>
	private void OnProductPurchased(BillingResult result) {
		BlockPannel.ShowBlock(false);

		if(result.isSuccess) {
			Debug.Log("originalJson:"+result.purchase.originalJson);
			str = result.purchase.originalJson;

			StartCoroutine(SuccessPurchaseAPI(result.purchase));
		} else {

			string errorMessage = string.Empty;

			// Response codes without a case, such as 2, leave the message empty, so only the
			// number is shown.
			switch (result.response){
			case 1: //IABHELPER_USER_CANCELLED:
				errorMessage = "사용자 취소";
				break;
			case 3: //IABHELPER_SEND_INTENT_FAILED:
				errorMessage = "네트워크 연결이 다운되었습니다.";
				break;
			case 4: //IABHELPER_VERIFICATION_FAILED:
				errorMessage = "고객센터에 문의해주세요.";
				break;
			case 5: //IABHELPER_BAD_RESPONSE:
				errorMessage = "고객센터에 문의해주세요.";
				break;
			case 6: //IABHELPER_REMOTE_EXCEPTION:
				errorMessage = "고객센터에 문의해주세요.";
				break;
			case 7: //IABHELPER_UNKNOWN_ERROR:
				errorMessage = "고객센터에 문의해주세요.";
				break;
			case 8: //IABHELPER_UNKNOWN_PURCHASE_RESPONSE:
				errorMessage = "고객센터에 문의해주세요.";
				break;
			}

			Debug.Log(result.response + ":" + errorMessage);
			MsgBox.show(result.response + ":" + errorMessage, "null");
		}	
	}
	
	/// <summary>
	/// A successful consume only records the purchase JSON for the text field.
	/// </summary>
	private void OnProductConsumed(BillingResult result) {
		Debug.Log("Cousume Responce: " + result.response + " " + result.message );
		
		if(result.isSuccess) {
			Debug.Log("originalJson:"+result.purchase.originalJson);
			str = result.purchase.originalJson;
		} else {
			AndroidMessage.Create("Product Cousume Failed", result.response + " " + result.message );
		}
	}

	//! 페이로드를 받음
	private IEnumerator GetPayloadAPI(string sku) {
		WWWForm form = new WWWForm();
		form.AddField("sku", sku);
		
		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_GETPAYLOAD, r, form));
		
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		
		if(r.isOK) {
			if(err == 100) {
				
				// Starts the purchase of sku with the payload returned by the server.
				SA_Singleton< AndroidInAppPurchaseManager >.instance.purchase(sku, (string)node["payload"]);
				
			} else {
				MsgBox.showBugMsg(r.url, r.responseCode); //call debugging
			}
		}
	}	
	
	//! 성공 시 호출
	private IEnumerator SuccessPurchaseAPI( GooglePurchaseTemplate purchase) {
		Debug.Log("call SuccessPurchaseAPI:" + purchase.originalJson);
		WWWForm form = new WWWForm();
		form.AddField("package_name", purchase.packageName);
		form.AddField("product_name", purchase.SKU);
		form.AddField("purchase_token", purchase.token);
		form.AddField("order_Id", purchase.orderId);
		form.AddField("purchaseTime", purchase.time + string.Empty);
		form.AddField("original_json", purchase.originalJson);
		
		ResponseData r = new ResponseData();
		// The purchase is consumed only after a code 100 reply. Otherwise it stays in the
		// inventory, where UpdateStoreData consumes it on a later retrieval or button press.
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_GETRTOCKEN, r, form));
		
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		
		if(r.isOK) {
			if(err == 100) {
				SA_Singleton< AndroidInAppPurchaseManager >.instance.consume(purchase.SKU);				
				
				Debug.Log("구매 성공.");
			} else {
				MsgBox.showBugMsg(r.url, r.responseCode); //call debugging
			}
		}
	}

	
	
	/// <summary>
	/// Buttons are stacked in 50-pixel rows from y 50. Each press runs its step directly, without
	/// checking whether init has run.
	/// </summary>
	void OnGUI() {
		GUI.Label(new Rect(50, 50, 200, 100), "test");


		int w = 100;
		
		int x = w;
		
		int y = 0;
		
		//init버튼
		if(GUI.Button (new Rect(x, ++y*50, 200, 50), "init"	)) {
			StartCoroutine(init());
		}
		
		//컨슘 안된 데이터 다시 보내기
		if(GUI.Button (new Rect(x, ++y*50, 200, 50), "컨슘 안된 데이터 서버에 전송"	)) {
			UpdateStoreData();
		}
		if(GUI.Button (new Rect(x, ++y*50, 200, 50), "SetMoonStoneShopInfo"	)) {
			SetMoonStoneShopInfo();
		}
		
		//페이로드 받음
		if(GUI.Button (new Rect(x, ++y*50, 200, 50), "페이로드 받음"	)) {
			StartCoroutine(GetPayloadAPI(TEST_SKU));
		}
		
		//퍼체이스
		if(GUI.Button (new Rect(x, ++y*50, 200, 50), "강제 구매"	)) {
			SA_Singleton< AndroidInAppPurchaseManager >.instance.purchase(TEST_SKU);
		}
		
		//컨슘
		if(GUI.Button (new Rect(x, ++y*50, 200, 50), "강제 소모시킴"	)) {
			SA_Singleton< AndroidInAppPurchaseManager >.instance.consume(TEST_SKU);
		}
		
		// Shows the last purchase JSON. Edits are discarded because the return value is not kept.
		GUI.TextField(new Rect(x,++y*50,600,20), str);
		
		
		if(GUI.Button (new Rect(x, ++y*50, 200, 50), "Logo"	)) {
			// Loads the Logo scene asynchronously.
			Application.LoadLevelAsync("Logo");
		}

		if(GUI.Button (new Rect(x, ++y*50, 200, 50), "강제 isWait"	)) {
		}
	}
	#endregion
}
