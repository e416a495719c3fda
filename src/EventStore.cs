/*
 * Runs an in-game store screen. It loads the catalog from the game server into a static list once
 * per process, turns each entry into display data, and fills a pooled grid of slots for the
 * selected tab. The item index and the tab decide how a purchase goes. Gacha and item purchases
 * run on the server and copy the player's currencies from the reply. Real-money purchases go
 * through Google Play or the Naver store: a payload is fetched from the server first, and the
 * receipt is sent back to the server before the store purchase is consumed. Once product details
 * arrive, store prices replace the displayed prices on the diamond and package tabs, and purchases
 * left unconsumed at startup are resent to the server. Ten-draw results are revealed card by card,
 * with buttons and a counter tracking progress.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using System.Collections;
using IgaworksUnityAOS;
using SmartLocalization;
using SimpleJSON;

/// <summary>
/// A scene MonoBehaviour that exposes itself through a static field. Most shop data is static, so a
/// second instance shares the loaded catalog instead of reloading it.
/// </summary>
public class EventStore : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Assigned in Awake, so other objects can reach the store before its Start has run.
    /// ItemGachaItem also goes through this field rather than through this instance.
    /// </summary>
    public static EventStore _EventStore;
    #endregion

    #region Material
    /// <summary>
    /// Root of the store window. Tab lists, the battle coin label and the scroll view are found
    /// under it by child path, so those paths must match the prefab hierarchy.
    /// </summary>
    public GameObject SHOP;
    /// <summary>
    /// Hidden whenever the store opens, so an open odds table never overlaps the item list.
    /// </summary>
    public GameObject PercentageTable;

    public GameObject Btn_Basic;      //10개 뽑았을 때 카드 전부 확인 전 버튼
    public GameObject Btn_RePurchase; //10개 뽑았을 때 카드 전부 확인 후 버튼
    /// <summary>
    /// Counts cards revealed one at a time by SingleOpen. At 10 the basic button is swapped for the
    /// repurchase button. TengachaOK and RePurchase reset it to 0.
    /// </summary>
    private int singleCount;

    public GameObject Tap_Gacha;     //뽑기
    public GameObject Tap_Buff;      //버프아이템
    public GameObject Tap_Charge;    //에너지/골드충전
    public GameObject Tap_Diamond;   //다이아
    public GameObject Tap_Package;   //패키지

    public GameObject Navi_Gacha; //뽑기 네비게이션
    public GameObject Navi_Buff;  //버프 네비게이션

    public GameObject UI_TenCreatureView;
    public GameObject GachaList;  //10단 뽑기 아이템을 뽑을 때 나오는 뷰

    public enum tempGachaMode
    {
        none = 0,
        getPetForTutorial,
        getItemForTutorial,
    };

    public tempGachaMode showTempGacha = tempGachaMode.none;

    #endregion

    #region FilterIndex

    /// <summary>
    /// Static, so it survives the window closing. OnStoreOpen reopens whichever tab LoadItemAPI
    /// last selected, starting with the package tab.
    /// </summary>
    public static WORLD_DEFINE.STORE_TYPE tapType = WORLD_DEFINE.STORE_TYPE.PACKAGE;

    #endregion

    #region Public Variables

    /// <summary>
    /// Gate values used by OnStoreOpen and by the level checks before gacha, buff and energy
    /// purchases. Each is compared against player progress, and the gacha and buff limits are also
    /// shown inside the refusal message.
    /// </summary>
    public static readonly short LIMIT_STAGE = 0;
    public static readonly short LIMIT_LEVEL_BUY_BUFF = 0;
    public static readonly short LIMIT_LEVEL_BUY_GACHA = 0;

    #endregion

    #region Private Variables

    /// <summary>
    /// Set at the end of init, after the catalog request has returned. Later instances then skip
    /// the network load and keep the entries already in ShopDataList.
    /// </summary>
    private static bool isShopDataLoad = false;
    /// <summary>
    /// Becomes true only after Google Play product details have been retrieved successfully.
    /// </summary>
    private static bool isInited = false;

    /// <summary>
    /// Every accepted catalog entry, across all tabs. The tab is stored in ShopGroup, and
    /// SetShopList filters by it. Entries are reference objects, so price and FreeTime updates made
    /// through other lists or loops change these same entries.
    /// </summary>
    private static List<ShopInfoData> ShopDataList = new List<ShopInfoData>();   //상점 데이타
    /// <summary>
    /// SKUs the server reported as already granted (code 100003) that are being consumed anyway.
    /// OnProductConsumed removes a SKU once its consume succeeds.
    /// </summary>
    private static List<string> ForceConsumedSKU = new List<string>();

    /// <summary>
    /// The entry chosen by ClickGacha or PurchaseItem and read by OnPurchaseItem. Each purchase
    /// coroutine replaces it with an empty entry as soon as it starts.
    /// </summary>
    private ShopInfoData currentShopStruct;

    //이펙트
    public GameObject EFF_SHOP;
    public GameObject EFF_CardOpen;

    /// <summary>
    /// A single reused UIInfo. setData overwrites its fields and returns the same object rather
    /// than a new one.
    /// </summary>
    private UIInfo m_uiinfo = new UIInfo();
    /// <summary>
    /// Naver product codes collected while parsing the catalog. The Google path registers products
    /// directly with the billing plugin instead, so under Google this list stays empty.
    /// </summary>
    private List<string> productCodeList = new List<string>();
    /// <summary>
    /// Product code of the Naver purchase most recently sent to the server. OnConsumeSuccessByNaver
    /// reads it to credit the event manager and the analytics call, then clears it.
    /// </summary>
    private string CurrentNaverProductID = string.Empty;

    public BuyEventManager m_BuyEventManager;
    public GameObject DailyCashMsgBox;
    public GameObject Prefab_ShopItem;

    #endregion

    /// <summary>
    /// Copies the window object, layer, title, callback target, callback method name and background
    /// flag into m_uiinfo. Callers pass the result to BackgroundManager.SetdicBS to register the
    /// window.
    /// </summary>
    public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName,
        bool showType)
    {
        m_uiinfo.m_UIObject = go; // 이 UI
        m_uiinfo.m_UILayername = layer; // 이 UI 레이어 명
        m_uiinfo.m_UITitle = title; // 이 UI 타이틀
        m_uiinfo.m_Target = target; // 이 UI의 버튼 대리자
        m_uiinfo.m_functionName = functionName; // 이 UI의 버튼 대리자 함수명 
        m_uiinfo.b_showBackground = showType; // 배경 처리 유무

        return m_uiinfo;
    }

    /// <summary>
    /// Runs before Start. The singleton field and the event manager are ready before the catalog
    /// load begins and before any billing callback can arrive.
    /// </summary>
    private void Awake()
    {
        _EventStore = this;
        m_BuyEventManager.Init();
    }

    // Use this for initialization
    private void Start()
    {
        //Init Shop Data
        StartCoroutine(init());

        // init has already run up to its first yield, the catalog network call, by the time this
        // switch executes. Products are therefore registered with the billing plugin later, as the
        // catalog reply is parsed. For Google Play, purchase, consume and setup callbacks are
        // subscribed before LoadStore, so the setup result is not missed. The Naver store needs no
        // setup here; its details are requested from init.
        switch (BuildDefine.storeType)
        {
            case STORE_TYPE.GOOGLE_PLAY:
                AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
                AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
                AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

                // Starts billing setup. OnBillingConnected continues the chain by requesting
                // product details once the connection succeeds.
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
                break;

            case STORE_TYPE.NAVER_NSTORE:
                break;
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }


    #region Init & Load

    //게임 정보를 받아온다.
    private IEnumerator init()
    {
        // Skips the whole load when an earlier instance already filled the static catalog, so
        // entries are not added twice.
        if (isShopDataLoad)
        {
            yield break;
        }

        //상품정보 로드
        yield return StartCoroutine(LoadShopListAPI());
        // Updates prices from any product details already known. Under Google the details usually
        // arrive later, and UpdateStoreData applies the prices again then.
        SetMoonStoneShopInfo();

        if (BuildDefine.storeType == STORE_TYPE.NAVER_NSTORE)
        {
            // Naver only: the event manager's SKUs are placed in front of the catalog codes, and
            // details for the whole list are requested. The result handler parses the details and
            // then asks for pending purchases.
            productCodeList =
                m_BuyEventManager.GetSkuList()
                    .Concat(productCodeList)
                    .ToList();
            NIAPNativeExtension.Instance.getProductDetails(
                productCodeList,
                OnRetrieveProductsFinisedByNaver,
                OnRetrieveProductsErrorByNaver);
        }

        // Set even when the catalog request failed, so a failed load is not retried by later
        // instances.
        isShopDataLoad = true;
    }

    //상품구매 목록
    IEnumerator LoadShopListAPI()
    {
        //네트워크
        WWWForm form = new WWWForm();
        // Requests catalog division 0. Each element of the reply array becomes one shop entry
        // through setShopListData. Entries are parsed only when the request succeeded and the
        // response code is 100; otherwise nothing is added.
        form.AddField("item_division", 0);
        ResponseData response = new ResponseData();
        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_LOADITEM,
                response, form));
        //JSON 추출
        JSONNode node = response.node;
        int err = response.responseCode;
        //끝
        if (response.isOK && err == 100)
        {
            for (int i = 0; i < node.Count; i++)
            {
                setShopListData(node[i]);
            }
        }
    }

    /// <summary>
    /// Converts one catalog JSON element into a ShopInfoData and appends it to ShopDataList. The
    /// element is dropped when its tab index is above 5, when it has no purchase item, or when the
    /// item index is missing from the local item table.
    /// </summary>
    private void setShopListData(JSONNode jsonData)
    {
        List<ShopInfoData> _list = new List<ShopInfoData>();

        // Tab number 1 to 5. Tabs 4 and 5 are priced in real money further down, and SetShopList
        // later filters entries by this value.
        int shopIndex = jsonData["NTT_Index"].AsInt; // 탭 번호 1,2,3,4,5탭
        if (shopIndex > 5)
            return;

        if (jsonData["NTT_BuyItem"] == null)
            return;

        int buyItemIndex = jsonData["NTT_BuyItem"].AsInt;
        // Name, icon and in-game prices all come from the local item table, not from the catalog
        // JSON.
        ItemData findItemData = Singleton<XMLSingleton>.Instance.FindItemList(buyItemIndex);

        if (findItemData == null)
        {
            Debug.Log("아이템이 없쪙!!!:" + buyItemIndex);
            return;
        }

        ShopInfoData item = new ShopInfoData();

        string productID = string.Empty;

        // Each store has its own product ID column. An unlisted store type leaves the ID empty, so
        // no store product is registered for the entry.
        switch (BuildDefine.storeType)
        {
            case STORE_TYPE.GOOGLE_PLAY:
                productID = (string)jsonData["NTT_ProductID"];
                break;
            case STORE_TYPE.NAVER_NSTORE:
                productID = (string)jsonData["NTT_NaverIAPID"];
                break;
        }

        int amount = jsonData["NTT_Amount"].AsInt;
        string labelName = string.Empty;
        string icon = string.Empty; // 아이템 아이콘
        string price = string.Empty; // 아이템 가격
        shopBuyType buyType = shopBuyType.free; // 구매 타입
        string buyTypeIconName = string.Empty;

        labelName = findItemData.name;
        icon = findItemData.icon; // 아이템 아이콘
        // The first nonzero currency in the order gold, diamond, heart, battle coin sets the
        // price, the currency and its icon. For example, buyMoney 0 and buyDiamond 300 gives price
        // "300" with the diamond icon, even if buyLove is also set.
        if (findItemData.buyMoney != 0)
        {
            price = string.Format("{0}", findItemData.buyMoney); // 아이템 가격
            buyType = shopBuyType.gold; // 구매 타입
            buyTypeIconName = "IC_Gold_1";
        }
        else if (findItemData.buyDiamond != 0)
        {
            price = string.Format("{0}", findItemData.buyDiamond); // 아이템 가격
            buyType = shopBuyType.diamond; // 구매 타입
            buyTypeIconName = "IC_IT_JEWEL";
        }
        else if (findItemData.buyLove != 0)
        {
            price = string.Format("{0}", findItemData.buyLove); // 아이템 가격
            buyType = shopBuyType.heart; // 구매 타입
            buyTypeIconName = "IC_IT_HEART";
        }
        else if (findItemData.buyBattleCoin != 0)
        {
            price = string.Format("{0}", findItemData.buyBattleCoin); // 아이템 가격
            buyType = shopBuyType.battlecoin; // 구매 타입
            buyTypeIconName = "IC_IT_WARCOIN";
        }
        else
        {
            // No currency cost: the price label stays empty and the type is free, with no currency
            // icon.
            price = string.Empty;
            buyType = shopBuyType.free;
        }

        // Tab 4 entries are real-money purchases. The label becomes the localized template filled
        // with the amount, and the currency icon is replaced. For amount 100, the label is the
        // "code.309" text with 100 inserted.
        if (shopIndex == 4)
        {
            labelName = string.Format(LanguageManager.Instance.GetTextValue("code.309"), amount);
            buyType = shopBuyType.realMoney; // 다이아 구매방식
            buyTypeIconName = "EMPTY";
        }

        // Tab 5 is also real money but keeps the item's own name as its label.
        if (shopIndex == 5)
        {
            buyType = shopBuyType.realMoney; // 다이아 구매방식
            buyTypeIconName = "EMPTY";
        }

        // Only real IDs are registered; an empty ID or "0" means the entry has no store product.
        // Google gets the SKU through AddProduct so details and purchases can be queried. Naver
        // gets it queued for a later details request.
        if (!string.IsNullOrEmpty(productID) && productID != "0")
        {
            switch (BuildDefine.storeType)
            {
                case STORE_TYPE.GOOGLE_PLAY:
                    SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(productID);
                    break;

                case STORE_TYPE.NAVER_NSTORE:
                    productCodeList.Add(productID);
                    break;
            }
        }

        item.ShopGroup = shopIndex;
        item.ItemIndex = buyItemIndex;
        item.productID = productID;
        item.amount = amount;
        item.labelName = labelName;
        item.icon = icon;
        item.buyType = buyType;
        item.price = price;
        item.buyTypeIconName = buyTypeIconName;

        // Adds the free-claim timers and the gacha category, which depend only on the item index.
        setShopInfo(ref item, jsonData);

        _list.Add(item);
        // Entries are appended in catalog order, and SetShopList shows them in that same order
        // within each tab.
        ShopDataList.Add(item);
        // This block runs after every parsed entry whenever Naver codes are queued. The event
        // manager SKUs are prepended to the list each time, prices are refreshed, and product
        // details are requested for the whole list. Under Google the list is empty, so it is
        // skipped.
        if (productCodeList.Count > 0)
        {
            productCodeList =
                m_BuyEventManager.GetSkuList()
                    .Concat(productCodeList)
                    .ToList();
            SetMoonStoneShopInfo();
            NIAPNativeExtension.Instance.getProductDetails(productCodeList, OnRetrieveProductsFinisedByNaver,
                OnRetrieveProductsErrorByNaver);
        }
    }

    /// <summary>
    /// Fills the per-item free-claim state and the gacha category for one entry. data is a
    /// reference parameter, but only its fields are changed here.
    /// </summary>
    private void setShopInfo(ref ShopInfoData data, JSONNode node)
    {
        int _itemindex = data.ItemIndex;

        PlayerData _player = Singleton<WorldData>.Instance.m_playerData;

        //무료 시간대
        if (_itemindex == 6001)
        {
            // Next free-claim time for the listed items, counted in seconds since app start: the
            // current time plus the delay in the "<index>Time" field. For example, "6001Time" of
            // 3600 read at time 120 stores 3720.
            _player.NextExpItemCheckTime = Time.realtimeSinceStartup + node[_itemindex + "Time"].AsFloat;
        }

        else if (_itemindex == 6101)
        {
            _player.NextGoldItemCheckTime = Time.realtimeSinceStartup + node[_itemindex + "Time"].AsFloat;
        }

        else if (_itemindex == 6201)
        {
            _player.NextSpeedItemCheckTime = Time.realtimeSinceStartup + node[_itemindex + "Time"].AsFloat;
        }

        else if (_itemindex == 9000)
        {
            _player.NextCreatureCheckTime = Time.realtimeSinceStartup + node[_itemindex + "Time"].AsFloat;
        }

        else if (_itemindex == 9101)
        {
            _player.NextItemCheckTime = Time.realtimeSinceStartup + node[_itemindex + "Time"].AsFloat;
        }

        // For these indices the free-time text from the catalog is copied verbatim onto the entry,
        // where the cash-item slot can show it.
        if (_itemindex == 9039 ||
            _itemindex == 9040 ||
            _itemindex == 9045 ||
            _itemindex == 9046 ||
            _itemindex == 9047 ||
            _itemindex == 9048 ||
            _itemindex == 9049 ||
            _itemindex == 9050
            )
        {
            data.FreeTime = (string)node[_itemindex + "Time"];
        }


        //가차 정보 설정
        if (_itemindex == 9000 ||
            _itemindex == 9001)
        {
            // Category numbers are handed to the odds button (EventGachaPercentage) in
            // SetShopItem. Indices not matched in this chain keep b_gacha false, and the odds
            // button stays hidden.
            data.b_gacha = true;
            data.gachaCategory = 1;
        }

        else if (_itemindex == 9002)
        {
            data.b_gacha = true;
            data.gachaCategory = 2;
        }

        else if (_itemindex == 9101 ||
                 _itemindex == 9102)
        {
            data.b_gacha = true;
            data.gachaCategory = 3;
        }

        else if (_itemindex == 9100)
        {
            data.b_gacha = true;
            data.gachaCategory = 4;
        }

        else if (_itemindex == 9106)
        {
            data.b_gacha = true;
            data.gachaCategory = 5;
        }

        else if (_itemindex == 9107)
        {
            data.b_gacha = true;
            data.gachaCategory = 6;
        }
        else if (_itemindex == 9039)
        {
            data.b_gacha = true;
            data.gachaCategory = 17;
        }
        else if (_itemindex == 9040)
        {
            data.b_gacha = true;
            data.gachaCategory = 18;
        }
        else if (_itemindex == 9044)
        {
            data.b_gacha = true;
            data.gachaCategory = 25;
        }
        else if (_itemindex == 9045)
        {
            data.b_gacha = true;
            data.gachaCategory = 19;
        }
        else if (_itemindex == 9046)
        {
            data.b_gacha = true;
            data.gachaCategory = 20;
        }
        else if (_itemindex == 9047)
        {
            data.b_gacha = true;
            data.gachaCategory = 21;
        }
        else if (_itemindex == 9048)
        {
            data.b_gacha = true;
            data.gachaCategory = 22;
        }
        else if (_itemindex == 9049)
        {
            data.b_gacha = true;
            data.gachaCategory = 23;
        }
        else if (_itemindex == 9050)
        {
            data.b_gacha = true;
            data.gachaCategory = 24;
        }
    }

    /// <summary>
    /// Replaces the displayed prices of diamond and package entries with the prices the active
    /// store reports. Because the entries are shared objects, this updates ShopDataList and any
    /// slot built from it afterwards.
    /// </summary>
    private void SetMoonStoneShopInfo()
    {
        // Only diamond and package tabs are sold through the stores. Entries of other tabs keep
        // their in-game price strings.
        List<ShopInfoData> _list = new List<ShopInfoData>();

        foreach (ShopInfoData _shop in ShopDataList)
        {
            if (_shop.ShopGroup == (int)WORLD_DEFINE.STORE_TYPE.DIAMOND)
            {
                _list.Add(_shop);
            }

            else if (_shop.ShopGroup == (int)WORLD_DEFINE.STORE_TYPE.PACKAGE)
            {
                _list.Add(_shop);
            }
        }

        //없으면 return
        if (_list == null || _list.Count == 0)
        {
            // Returns before any store lookup while the catalog has not yet produced a diamond or
            // package entry, for example when Naver details arrive before the catalog reply.
            GameUtils.GameDebug.Log("아직 샵 정보가 없음");
            return;
        }

        // Labels on the event manager are refreshed before prices are matched, whether or not any
        // store detail matches.
        m_BuyEventManager.SetLabel();

        switch (BuildDefine.storeType)
        {
            case STORE_TYPE.GOOGLE_PLAY:
                // Each Google product is compared with every candidate entry by SKU, and all
                // matching entries get the store's formatted price string.
                foreach (GoogleProductTemplate p in
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products) // 구글의 상점 정보
                {
                    GameUtils.GameDebug.Log("Loaded product: " + p.title + ":" + p.price + "," + p.priceCurrencyCode + "," +
                                            p.SKU);
                    for (int i = 0; i < _list.Count; i++)
                    {
                        ShopInfoData item = _list[i];
                        GameUtils.GameDebug.Log("item.productID:" + item.productID);
                        if (item.productID == p.SKU)
                        {
                            GameUtils.GameDebug.Log("SetMoonStoneShopInfo:" + p.SKU + ":" + p.price + "," +
                                                    p.priceCurrencyCode);
                            item.price = p.price;
                        }
                    }
                }
                break;

            case STORE_TYPE.NAVER_NSTORE:
                // Reads the product details that OnRetrieveProductsFinisedByNaver stored. The sell
                // price is prefixed with the won sign, so 3300 becomes "￦3300".
                foreach (NIAPProductsInfo p in NIAPNativeExtension.productsInfoList)
                {
                    GameUtils.GameDebug.Log("p.productCode:" + p.productCode);
                    for (int i = 0; i < _list.Count; i++)
                    {
                        ShopInfoData item = _list[i];
                        GameUtils.GameDebug.Log("item.productID:" + item.productID);
                        if (item.productID == p.productCode)
                        {
                            GameUtils.GameDebug.Log("SetMoonStoneShopInfo:" + p.productCode + ":" + p.sellPrice);
                            item.price = "￦" + p.sellPrice;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// API
    /// </summary>
    public IEnumerator LoadItemAPI(WORLD_DEFINE.STORE_TYPE tapIdx)
    {
        GameUtils.GameDebug.Log("LoadItemAPI:" + tapIdx);

        // Remembered statically, so reopening the store and refreshing after a purchase both
        // return to this tab.
        tapType = tapIdx;

        // Tab highlighting and the slot list are rebuilt before the window is registered, so the
        // first frame shows the right content.
        SetSelectTabImage(tapIdx);
        SetShopList(tapIdx);

        // The battle coin count lives under the store root and is refreshed on every tab change.
        // BattleGacha updates the same label after spending coins.
        SHOP.transform.FindChild("BG_BattleCoin/battlecoin_value").GetComponent<UILabel>().text =
            string.Format("X {0}", Singleton<WorldData>.Instance.m_playerData.BattleCoin);

        // Registers the store window with its localized title, a background, and "Close" on this
        // object as the back action.
        m_uiinfo = setData(SHOP, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.170"),
            gameObject, "Close", true);
        BackgroundManager.SetdicBS(m_uiinfo, false, true);

        // Opening the diamond tab also shows the monthly event popup.
        if (tapIdx == WORLD_DEFINE.STORE_TYPE.DIAMOND)
        {
            m_BuyEventManager.Show(BuyEventManager.TYPE.MONTHLY);
        }

        SHOP.transform.FindChild("ShopList").GetComponent<UIScrollView>().ResetPosition();
        // The coroutine finishes without waiting. Callers that yield on it, such as the purchase
        // handlers, continue in the same frame.
        yield break;
    }

    private void Close()
    {
        SHOP.SetActive(false);

        // Undoes the registration made in LoadItemAPI. The catalog and the slots are kept for the
        // next opening.
        BackgroundManager.RemoveDicBS();
    }

    #endregion

    #region Handle Item

    /// <summary>
    /// Rebuilds the pooled slots "ShopItem_1", "ShopItem_2" and onward under the grid for one tab.
    /// Missing slots are created from the prefab, slots with data are filled, and the remaining
    /// slots are hidden.
    /// </summary>
    public void SetShopList(WORLD_DEFINE.STORE_TYPE tapIdx)
    {
        // Filters the static catalog by tab, keeping catalog order.
        List<ShopInfoData> tempList = new List<ShopInfoData>();

        foreach (ShopInfoData _shop in ShopDataList)
        {
            if (_shop.ShopGroup == (int)tapIdx)
            {
                tempList.Add(_shop);
            }
        }


        if (tempList == null)
        {
            Debug.Log(tapIdx + " is null?????");
            return;
        }

        // Number of slots that receive data. The loop after this one hides slots from this count
        // onward.
        int Amount = tempList.Count;

        for (int i = 0; i < Amount; i++)
        {
            //데이터
            ShopInfoData data = tempList[i];

            // Slot names start at 1, so list element 0 goes to "ShopItem_1".
            int slotIndex = i + 1;

            //생성
            if (SHOP.transform.FindChild("ShopList/UIGrid/ShopItem_" + slotIndex) == null)
            {
                // New slots are parented under the grid with zero position and unit scale.
                // Reposition then lays out the grid again after each addition.
                GameObject item = Instantiate(Prefab_ShopItem) as GameObject;
                item.name = "ShopItem_" + slotIndex;

                item.transform.parent = SHOP.transform.FindChild("ShopList/UIGrid").transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                SHOP.transform.FindChild("ShopList/UIGrid").GetComponent<UIGrid>().Reposition();
            }

            //데이터가 있는 슬롯
            Transform item_tr = SHOP.transform.FindChild("ShopList/UIGrid/ShopItem_" + slotIndex); // 아이템 슬롯의 trasnform

            // The slot's cash-item script decides how the slot is filled. Diamond and package tabs
            // rely on it, and all other tabs remove it.
            StoreCashItemSlot itemSlot = item_tr.GetComponent<StoreCashItemSlot>();

            //다이아를 구매 모드일때
            if (tapIdx.Equals(WORLD_DEFINE.STORE_TYPE.DIAMOND) || tapIdx.Equals(WORLD_DEFINE.STORE_TYPE.PACKAGE))
            {
                //스크립트가 없으면 추가
                if (null == itemSlot)
                {
                    // Slots created for another tab may lack the script, so it is added on demand
                    // before Init.
                    itemSlot = item_tr.gameObject.AddComponent<StoreCashItemSlot>();
                }

                // Cash items are drawn by StoreCashItemSlot itself and skip SetShopItem entirely.
                itemSlot.Init(data, tapIdx);
            }
            else
            {
                //스크립트가 있으면 제거
                if (null != itemSlot)
                {
                    // Removed so a slot reused from a cash tab does not keep drawing cash data
                    // over the regular layout.
                    Destroy(itemSlot);
                }

                SetShopItem(item_tr, data);
            }
        }

        //데이타가 없는 슬롯
        for (int i = Amount;
            i <= SHOP.transform.FindChild("ShopList/UIGrid").childCount;
            i++)
        {
            // Starts at the first slot past the data. For example, 3 entries and 5 grid children
            // hide "ShopItem_4" and "ShopItem_5"; the lookup for "ShopItem_6" finds nothing, and
            // SetShopItem returns on null.
            int slotIndex = i + 1;
            Transform item_tr = SHOP.transform.FindChild("ShopList/UIGrid/ShopItem_" + slotIndex);
            SetShopItem(item_tr);
        }
    }

    /// <summary>
    /// Fills or clears one regular slot. With data it shows the amount, name, icon, price and
    /// currency, wires the price button to ClickGacha, and shows the odds and free-claim widgets.
    /// Without data it blanks those fields, disables the price button, stores an empty entry on it,
    /// and deactivates the slot.
    /// </summary>
    private void SetShopItem(Transform t, ShopInfoData data = null)
    {
        // Lookups past the last existing slot return null; returning here makes that case
        // harmless.
        if (t == null)
        {
            return;
        }

        if (data != null)
        {
            t.gameObject.SetActive(true);

            // The amount shows only for bundles. An amount of 1 or 0 leaves the label empty, and 5
            // shows "X 5".
            if (data.amount > 1)
            {
                t.FindChild("Amount").GetComponent<UILabel>().text = "X " + data.amount;
            }
            else
            {
                t.FindChild("Amount").GetComponent<UILabel>().text = string.Empty;
            }

            t.FindChild("BG_Name/Label").GetComponent<UILabel>().text = data.labelName;
            t.FindChild("Icon").GetComponent<UISprite>().spriteName = data.icon;
            t.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
            // Scaled up after pixel-perfect sizing, so the multiplier applies to the icon's native
            // size.
            t.FindChild("Icon").transform.localScale *= 1.5f;

            t.FindChild("Price").GetComponent<UIButton>().isEnabled = true;
            t.FindChild("Price/Label").GetComponent<UILabel>().text = data.price;
            t.FindChild("Price/Kind").GetComponent<UISprite>().spriteName = data.buyTypeIconName;

            // The price button carries its entry, and ClickGacha reads it back from the clicked
            // object.
            t.FindChild("Price").GetComponent<ShopData>().data = data;

            // The NGUI button message calls ClickGacha on this object, passing the clicked button.
            t.FindChild("Price").GetComponent<UIButtonMessage>().target = this.gameObject;
            t.FindChild("Price").GetComponent<UIButtonMessage>().functionName = "ClickGacha";


            NGUITools.SetActive(t.FindChild("Dark").gameObject, false); // 판매 제한했을 때 어둡게하는 박스

            //버튼타입 결정
            if (data.b_gacha == true)
            {
                // Gacha entries show the odds button and hand it their category. Other entries get
                // category 0 and a hidden button.
                t.FindChild("Btn_GaCha").gameObject.SetActive(true);
                t.FindChild("Btn_GaCha").GetComponent<EventGachaPercentage>().GachaCategory = data.gachaCategory;
            }
            else
            {
                t.FindChild("Btn_GaCha").gameObject.SetActive(false);
                t.FindChild("Btn_GaCha").GetComponent<EventGachaPercentage>().GachaCategory = 0;
            }

            //무료 제공여부
            t.FindChild("Free").GetComponent<ShopSetTimer>().ItemIndex = data.ItemIndex;
            // The free widget gets the item index for its timer but stays hidden unless the entry
            // is one of the free-claim items below.
            t.FindChild("Free").gameObject.SetActive(false);

            // The same five indices whose next claim times are set in setShopInfo.
            if (data.ItemIndex == 6001 || // 경험치 물약
                data.ItemIndex == 6101 || // 골드 물약
                data.ItemIndex == 6201 || // 철갑 물약
                data.ItemIndex == 9000 ||
                data.ItemIndex == 9101
                )
            {
                t.FindChild("Free").gameObject.SetActive(true);
            }
        }
        else
        {
            // The cleared slot is deactivated and its labels are emptied. An empty entry replaces
            // the button's data, so a stale entry is not kept on a hidden slot.
            t.gameObject.SetActive(false); // 아예 슬롯을 꺼버림
            t.FindChild("Amount").GetComponent<UILabel>().text = string.Empty;
            t.FindChild("BG_Name/Label").GetComponent<UILabel>().text = string.Empty;
            t.FindChild("Icon").GetComponent<UISprite>().spriteName = string.Empty;
            t.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
            t.FindChild("Icon").transform.localScale *= 1.5f;

            t.FindChild("Price/Label").GetComponent<UILabel>().text = string.Empty;
            t.FindChild("Price/Kind").GetComponent<UISprite>().spriteName = string.Empty;
            t.FindChild("Price").GetComponent<UIButton>().isEnabled = false;

            t.FindChild("Price").GetComponent<ShopData>().data = new ShopInfoData();
            t.FindChild("Btn_GaCha").gameObject.SetActive(false);
            t.FindChild("Free").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Blocks input before the store dialog opens. OnProductPurchased lifts the block when the
    /// result comes back.
    /// </summary>
    public void purchase(string SKU)
    {
        BlockPannel.ShowBlock(true);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(SKU);
    }

    /// <summary>
    /// Consumes through the Google plugin. The result arrives in OnProductConsumed.
    /// </summary>
    public void consume(string SKU)
    {
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(SKU);
    }

    //구글 플레이 전용 콜백
    private void OnBillingConnected(BillingResult result)
    {
        // Unsubscribes first, so the handler runs once per setup. On success it subscribes to the
        // details callback and requests product details.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.isSuccess)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
        }

        GameUtils.GameDebug.Log("Connection Responce1: " + result.response + " " + result.message);
    }

    //구글 플레이 전용 콜백
    private void OnRetrieveProductsFinised(BillingResult result)
    {
        // Also runs once per subscription. Success refreshes the store data and marks billing as
        // ready; failure shows the plugin's response in a native dialog.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        //show result
        if (result.isSuccess)
        {
            UpdateStoreData();
            GameUtils.GameDebug.Log("OnRetrieveProductsFinised");

            isInited = true;
        }
        else
        {
            AndroidMessage.Create("Connection Responce2", result.response + " " + result.message);
        }
    }

    //구글 플레이 전용 콜백
    private void UpdateStoreData()
    {
        // Resends every purchase still held in the Google inventory to the server, first those
        // found through product titles and then the purchase list. Each resend goes through
        // SuccessPurchaseAPI, which consumes the purchase if the server accepts it. Prices are
        // updated last.
        foreach (var p in SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.products) // 구글의 상점 정보
        {
            GameUtils.GameDebug.Log("Loaded product: " + p.title);
            if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.IsProductPurchased(p.title))
            {
                GooglePurchaseTemplate pt = SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.GetPurchaseDetails(p.title);
                StartCoroutine(SuccessPurchaseAPI(pt));
            }
        }
        foreach (var p in SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.purchases)
        {
            GameUtils.GameDebug.Log("purchases product: " + p.SKU);
            StartCoroutine(SuccessPurchaseAPI(p));
        }
        // Product details are now available, so displayed prices can be replaced with store
        // prices.
        SetMoonStoneShopInfo();
    }

    private void OnProductPurchased(BillingResult result)
    {
        // Lifts the input block set by purchase or GetPayloadAPI, whatever the result.
        BlockPannel.ShowBlock(false);
        if (result.isSuccess)
        {
            GameUtils.GameDebug.Log("originalJson:" + result.purchase.originalJson);
            GameUtils.GameDebug.Log("result.purchase:" + result.purchase);
            // Runs on the shared coroutine host rather than on this component, so the server
            // confirmation is not tied to this store object staying active.
            CoroutineTarget.get().GetComponent<MonoBehaviour>()
                .StartCoroutine(SuccessPurchaseAPI(result.purchase));
        }
        else
        {
            BlockPannel.ShowBlock(false);
            string message = string.Empty;

            //사용자가 구매 취소, 구매 오류에 대해 에러코드로 지정된 문자열 출력
            switch (result.response)
            {
                // Result codes not listed below leave the message empty, so the box shows only the
                // code.
                case -1005:
                case 1: //구매 취소
                    message = LanguageManager.Instance.GetTextValue("code.473");
                    break;

                case 3://인앱 구매 지원이 되지 않는 결제 서비스 방식
                    message = LanguageManager.Instance.GetTextValue("code.474");
                    break;

                case 4: //구매할 수 없는 항목
                    message = LanguageManager.Instance.GetTextValue("code.475");
                    break;

                case 5: //올바르지 않은 인수가 전달되는 경우(SERVICE_ERROR)
                    message = LanguageManager.Instance.GetTextValue("code.475");
                    break;

                case 6: //결제서버에 응답을 받지 못한 경우
                    message = LanguageManager.Instance.GetTextValue("code.475");
                    break;

                case 7: //결제승인이 실패한 경우
                    message = LanguageManager.Instance.GetTextValue("code.475");
                    // For this code the purchase is still sent to the server for confirmation, and
                    // the error box is skipped by returning.
                    CoroutineTarget.get().GetComponent<MonoBehaviour>()
                        .StartCoroutine(SuccessPurchaseAPI(result.purchase));
                    return;

                case 8: //결제 실행시에 FATAL ERROR PG사 서버 장애.
                    message = LanguageManager.Instance.GetTextValue("code.475");
                    break;
            }

            GameUtils.GameDebug.Log(result.response + ":" + message + ":" + result.purchase);
            // Shows the numeric code in front of the localized text, for example "1:" followed by
            // the "code.473" string.
            MsgBox.show(result.response + ":" + message, "null");
        }
    }

    /// <summary>
    /// A successful consume credits the event manager for the SKU, drops it from the force-consumed
    /// list, and reports the purchase to Adbrix. A failure shows the plugin response in a native
    /// dialog.
    /// </summary>
    private void OnProductConsumed(BillingResult result)
    {
        GameUtils.GameDebug.Log("Cousume Responce: " + result.response + " " + result.message);

        BlockPannel.ShowBlock(false);
        if (result.isSuccess)
        {
            GameUtils.GameDebug.Log("originalJson:" + result.purchase.originalJson);
            m_BuyEventManager.Purchase(result.purchase.SKU);

            if (ForceConsumedSKU.Contains(result.purchase.SKU))
            {
                ForceConsumedSKU.Remove(result.purchase.SKU);
            }

            IgaworksUnityPluginAOS.Adbrix.buy(result.purchase.SKU);
        }
        else
        {
            AndroidMessage.Create("Product Cousume Failed", result.response + " " + result.message);
        }
    }

    /// <summary>
    /// Starts a real-money purchase. Google first checks the local inventory for an unconsumed
    /// purchase of the same SKU; if one exists, that purchase is sent to the server instead of
    /// buying again. Otherwise a payload is requested from the server and passed to the store
    /// purchase.
    /// </summary>
    public IEnumerator GetPayloadAPI(string sku)
    {
        GameUtils.GameDebug.Log("GetPayloadAPI : " + sku);
        // Closes the confirmation popup before the payload request.
        MsgBox.closePopup();

        if (BuildDefine.storeType == STORE_TYPE.GOOGLE_PLAY)
        {
            foreach (GooglePurchaseTemplate p in
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.purchases)
            {
                GameUtils.GameDebug.Log("purchases product: " + p.SKU);
                // Matching by SKU reuses the existing receipt, and yield break stops before any
                // new payload is requested.
                if (p.SKU == sku)
                {
                    StartCoroutine(SuccessPurchaseAPI(p));
                    yield break;
                }
            }
        }
        //API
        WWWForm form = new WWWForm();
        form.AddField("sku", sku);
        ResponseData response = new ResponseData();
        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_GETPAYLOAD,
                response, form));
        JSONNode node = response.node;
        int err = response.responseCode;
        //끝
        if (response.isOK)
        {
            if (err == 100)
            {
                // Blocks input until a store callback arrives. The Google path clears it in
                // OnProductPurchased, the Naver path in its cancel and failure handlers.
                BlockPannel.ShowBlock(true);

                switch (BuildDefine.storeType)
                {
                    case STORE_TYPE.GOOGLE_PLAY:
                        // The server payload rides along with the purchase, and the server later
                        // receives it back inside the original JSON.
                        SA_Singleton<AndroidInAppPurchaseManager>.Instance.purchase(sku, (string)node["payload"]);
                        break;

                    case STORE_TYPE.NAVER_NSTORE:
                        NIAPNativeExtension.Instance.requestPayment(sku, 100,
                                (string)node["payload"],
                                OnProductPurchasedByNaver,
                                OnProductPurchaseCanceledByNaver,
                                OnProductPurchaseFailureByNaver);
                        break;

                    default:
                        // Store types without a real-money flow show the localized text followed
                        // by the store type.
                        MsgBox.show(LanguageManager.Instance.GetTextValue("code.501") + BuildDefine.storeType, "null");
                        break;
                }
            }
            else if (err == 5003)
            {
                // For code 5003 the SKU is credited to the event manager without opening a store
                // purchase.
                MsgBox.show(LanguageManager.Instance.GetTextValue("code.502"), "null");
                m_BuyEventManager.Purchase(sku);
            }
            else
            {
                GameUtils.GameDebug.Log("처리 실패:" + response.responseCode);
                MsgBox.showBugMsg(response.url, response.responseCode);
            }
        }
    }

    /// <summary>
    /// Sends a Google receipt to the server and acts on the reply. Code 100 consumes the purchase,
    /// applies package effects, updates the entry's free time and reloads the package tab. Code
    /// 100003 force-consumes the purchase. Other codes show the bug message.
    /// </summary>
    private IEnumerator SuccessPurchaseAPI(GooglePurchaseTemplate purchase)
    {
        // Waits a tenth of a second before building the request.
        yield return new WaitForSeconds(0.1f);

        // A null purchase ends the call without a request.
        if (purchase == null)
        {
            Debug.Log("왜 널...;");
            yield break;
        }
        GameUtils.GameDebug.Log("call SuccessPurchaseAPI:" + purchase.originalJson);
        // Each field is added only when it has text. An empty token or order ID therefore reaches
        // the server as a missing field, not an empty one.
        WWWForm form = new WWWForm();

        //API용 데이터
        if (purchase.packageName == null || purchase.packageName == string.Empty)
        {
            Debug.Log("packageName is null");
        }
        else
        {
            form.AddField("package_name", purchase.packageName);
        }

        if (purchase.SKU == null || purchase.SKU == string.Empty)
        {
            Debug.Log("SKU is null");
        }
        else
        {
            form.AddField("product_name", purchase.SKU);
        }

        if (purchase.token == null || purchase.token == string.Empty)
        {
            Debug.Log("token is null");
        }
        else
        {
            form.AddField("purchase_token", purchase.token);
        }

        if (purchase.orderId == null || purchase.orderId == string.Empty)
        {
            Debug.Log("orderId is null");
        }
        else
        {
            form.AddField("order_Id", purchase.orderId);
        }

        // Always sent. A purchase time of 0 still goes out as the string "0".
        form.AddField("purchaseTime", purchase.time + "");

        if (purchase.originalJson == null || purchase.originalJson == string.Empty)
        {
            Debug.Log("originalJson is null");
        }
        else
        {
            form.AddField("original_json", purchase.originalJson);
        }

        //네트워크
        ResponseData response = new ResponseData();

        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_GETRTOCKEN,
                response, form));
        JSONNode node = response.node;
        int err = response.responseCode;
        if (response.isOK)
        {
            //처리 완료
            if (err == 100)
            {
                // Consumed only after the server confirms the grant. If the consume fails, the
                // purchase stays in the inventory and UpdateStoreData or GetPayloadAPI resends it
                // later.
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(purchase.SKU);
                // Flags the background UI to refresh the displayed currencies.
                BackgroundManager.CHANGE = true;

                // Three specific package SKUs set up the daily cash package with package index
                // 9041, 9042 or 9043.
                if (purchase.SKU == "com.synevan.pp.package0301")
                {
                    GameUtils.GameDebug.Log("com.synevan.pp.package0301 아이템을 구매.");
                    setWorldDataPackageInfo(9041);
                }
                else if (purchase.SKU == "com.synevan.pp.package0302")
                {
                    GameUtils.GameDebug.Log("com.synevan.pp.package0302 아이템을 구매.");
                    setWorldDataPackageInfo(9042);
                }
                else if (purchase.SKU == "com.synevan.pp.package0303")
                {
                    GameUtils.GameDebug.Log("com.synevan.pp.package0303 아이템을 구매.");
                    setWorldDataPackageInfo(9043);
                }

                // The success message comes before the list refresh so it appears as soon as the
                // server confirms.
                string text = LanguageManager.Instance.GetTextValue("code.424");
                MsgBox.show(text, "null");
                //구매 연출 출력
                GameUtils.GameDebug.Log("구매 성공.");
                // Only the first catalog entry with this product ID gets the server's free time.
                // The loop stops there.
                foreach (ShopInfoData data in ShopDataList)
                {
                    if (data.productID == purchase.SKU)
                    {
                        Debug.Log("data.productID == " + data.productID);
                        data.FreeTime = (string)node["freeTime"];
                        break;
                    }
                }
                //사고 난 이 후 상점 정보 재 정렬
                yield return StartCoroutine(LoadItemAPI(WORLD_DEFINE.STORE_TYPE.PACKAGE));
            }
            //소모형 문제 해결
            else if (err == 100003)
            {
                // Recorded before consuming, so OnProductConsumed can remove the SKU once the
                // consume succeeds.
                ForceConsumedSKU.Add(purchase.SKU);
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(purchase.SKU);
                GameUtils.GameDebug.Log("이미 지급됨");
            }
            else
            {
                // The block panel is lifted only on this failure path.
                BlockPannel.ShowBlock(false);
                GameUtils.GameDebug.Log("처리 실패:" + response.responseCode);
                MsgBox.showBugMsg(response.url, response.responseCode);
            }
        }

        // Hides the daily cash popup if it is open, whatever the server returned, including when
        // the request failed.
        if (DailyCashMsgBox != null && DailyCashMsgBox.activeSelf == true)
        {
            DailyCashMsgBox.SetActive(false);
        }
    }

    /// <summary>
    /// setWorldDataPackageInfo : 월드데이터 관련 값들을 패키지 구입완료 시간에 맞춰서
    ///                     현재 시간을 기준(Nextcheck...)으로 패키지 구매 완료시간 정보를 셋팅
    /// </summary>
    void setWorldDataPackageInfo(int PackageIndex)
    {
        // Sets the player's daily cash package to the bought index: not yet accepted, with fixed
        // starting values for the remaining count, the next open time and the removal days. The
        // main UI's daily cash box is then shown.
        Singleton<WorldData>.Instance.m_playerData.DailycashPackageIndex = PackageIndex;
        Singleton<WorldData>.Instance.m_playerData.DailycashPackageAccept = false;
        Singleton<WorldData>.Instance.m_playerData.DailycashRemainCount = 23;
        Singleton<WorldData>.Instance.m_playerData.NextDailycashOpenTime = -1;
        Singleton<WorldData>.Instance.m_playerData.RemoveDailycashPackageDays
            = 30;
        EventMainUI.em.m_dailyCashBox.gameObject.SetActive(true);
    }

    /// <summary>
    /// Naver messages are only logged, not shown to the player.
    /// </summary>
    private void showNaverMessage(string message)
    {
        GameUtils.GameDebug.Log(message);
    }

    /// <summary>
    /// OnRetrieveProductsFinisedByNaver : 상점 데이터를 불러들여 ShopInfoData의 구조체 변환
    /// </summary>
    private void OnRetrieveProductsFinisedByNaver(NIAPResult result)
    {
        // Adds every returned product to the shared Naver details list, refreshes prices from it,
        // then asks for purchases not yet consumed. Those are handled by
        // OnGetPurchasesSuccessByNaver.
        SimpleJSON.JSONNode node = SimpleJSON.JSONNode.Parse(result.getResult());

        for (int i = 0; i < node.Count; i++)
        {
            GameUtils.GameDebug.Log(node[i]);
            // Details are appended. A second details request adds more entries to the same list,
            // and SetMoonStoneShopInfo still matches them by product code.
            NIAPProductsInfo p = NIAPProductsInfo.Build(node[i]);
            NIAPNativeExtension.productsInfoList.Add(p);
        }
        SetMoonStoneShopInfo();
        NIAPNativeExtension.Instance.getPurchases(OnGetPurchasesSuccessByNaver, OnGetPurchasesFailureByNaver);
    }

    private void OnRetrieveProductsErrorByNaver(NIAPResultError error)
    {
        // A details failure lifts the block and logs the error code and message, with no
        // player-facing message.
        BlockPannel.ShowBlock(false);
        showNaverMessage("getProductDetails error code : " + error.getCode() + ", error message : " + error.getMessage());
    }

    private void OnProductPurchasedByNaver(NIAPPurchase result)
    {
        if (result != null)
        {
            GameUtils.GameDebug.Log("requestPayment requestConsume result : " + result);
            // The receipt goes to the server only when the purchase carries both its original JSON
            // and a signature. Otherwise the callback has no effect.
            if (result.getOriginalPurchaseAsJsonText() != null && result.getSignature() != null)
            {
                StartCoroutine(SuccessPurchaseByNaverAPI(result));
            }
        }
    }

    private void OnProductPurchaseCanceledByNaver(NIAPResult result)
    {
        // Cancelling lifts the input block and closes every event manager popup.
        BlockPannel.ShowBlock(false);
        showNaverMessage("requestPayment canceled");
        m_BuyEventManager.CloseAll();
    }

    private void OnProductPurchaseFailureByNaver(NIAPResultError error)
    {
        // A payment failure also closes the event manager popups, so no purchase window stays open
        // after an error.
        BlockPannel.ShowBlock(false);
        m_BuyEventManager.CloseAll();
        showNaverMessage("requestPayment error code : " + error.getCode() + ", error message : " + error.getMessage());
    }

    private void OnConsumeSuccessByNaver(NIAPResult niapResult)
    {
        showNaverMessage("requestConsume niapResult : " + niapResult);
        // Runs once the Naver consume succeeds. The event manager is credited with the most
        // recently sent product code, and analytics is told only when that code is not empty.
        m_BuyEventManager.Purchase(CurrentNaverProductID);
        GameUtils.GameDebug.Log("niapResult.getResult():" + niapResult.getResult());
        if (!string.IsNullOrEmpty(CurrentNaverProductID))
        {
            IgaworksUnityPluginAOS.Adbrix.buy(CurrentNaverProductID);
            // Cleared after reporting, so a later consume success does not report the same product
            // again.
            CurrentNaverProductID = string.Empty;
        }
    }

    private void OnConsumeFailureByNaver(NIAPResultError error)
    {
        // A consume failure lifts the block and closes the event popups. The purchase is not
        // resent here.
        BlockPannel.ShowBlock(false);
        m_BuyEventManager.CloseAll();
        showNaverMessage("requestConsume error code : " + error.getCode() + ", error message : " + error.getMessage());
    }

    /// <summary>
    /// OnGetPurchasesSuccessByNaver : 네이버 서버에 구매했지만 가져가지 않은 정보 확인
    /// </summary>
    private void OnGetPurchasesSuccessByNaver(NIAPResult result)
    {
        // Purchases still held by the Naver store are resent to the server through forceConsume.
        BlockPannel.ShowBlock(false);
        forceConsume(result);
    }

    private void OnGetPurchasesFailureByNaver(NIAPResultError error)
    {
        BlockPannel.ShowBlock(false);
        showNaverMessage("getPurchases error code : " + error.getCode() + ", error message : " + error.getMessage());
    }

    private void OnGetSinglePurchasesSuccessByNaver(NIAPResult result)
    {
        // Only lifts the input block.
        BlockPannel.ShowBlock(false);
    }

    private void OnGetSinglePurchasesFailureByNaver(NIAPResultError error)
    {
        BlockPannel.ShowBlock(false);
        showNaverMessage("getSinglePurchases error code : " + error.getCode() + ", error message : " + error.getMessage());
    }

    /// <summary>
    /// SuccessPurchaseByNaverAPI : 네이버 서버에 구매 하지 않은 아이템 재 송부
    /// </summary>
    private IEnumerator SuccessPurchaseByNaverAPI(NIAPPurchase result)
    {
        // Naver counterpart of SuccessPurchaseAPI. It posts the purchase fields and the original
        // JSON to the server. Code 100 consumes the purchase, shows success, stores the entry's
        // free time and reloads the package tab. Code 1121 consumes it and shows "code.480". Other
        // codes show the localized failure message with the response code.
        GameUtils.GameDebug.Log("call SuccessPurchaseByNaverAPI:" + result.getOriginalPurchaseAsJsonText());

        WWWForm form = new WWWForm();

        // Stored before the request, so OnConsumeSuccessByNaver knows which product to credit.
        // When several resends run at once, the field holds the code of the latest one.
        CurrentNaverProductID = result.getProductCode();
        //API용 데이터
        form.AddField("nonce", result.getNonce());
        // Every field is added without an empty check, unlike the Google form.
        form.AddField("paymentSeq", result.getPaymentSeq());
        form.AddField("productCode", result.getProductCode());
        form.AddField("purchaseType", result.getPurchaseType());
        form.AddField("developerPayload", result.getDeveloperPayload());
        form.AddField("paymentTime", result.getPaymentTime());
        form.AddField("purchaseToken", result.getPurchaseToken());
        form.AddField("signature", result.getSignature());
        form.AddField("paymentTime", result.getPaymentTime());
        form.AddField("original_json", result.getOriginalPurchaseAsJsonText());

        //네트워크
        ResponseData response = new ResponseData();

        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_GETNTOCKEN,
                response, form));

        JSONNode node = response.node;
        int err = response.responseCode;
        if (response.isOK)
        {
            //처리 완료
            if (err == 100)
            {
                // The consume uses the original JSON and signature from the store result, not data
                // from the server reply.
                string jsonData = result.getOriginalPurchaseAsJsonText();
                string signature = result.getSignature();
                NIAPNativeExtension.Instance.requestConsume(jsonData, signature, OnConsumeSuccessByNaver,
                    OnConsumeFailureByNaver);
                string text = LanguageManager.Instance.GetTextValue("code.424");
                MsgBox.show(text, "null");

                //구매 연출 출력
                GameUtils.GameDebug.Log("구매 성공.");
                // As on the Google path, only the first entry with a matching product code gets
                // the free time.
                foreach (ShopInfoData data in ShopDataList)
                {
                    if (data.productID == result.getProductCode())
                    {
                        Debug.Log("data.productID = " + data.productID);
                        data.FreeTime = (string)node["freeTime"];
                        break;
                    }
                }
                //사고 난 이 후 상점 정보 재 정렬
                yield return StartCoroutine(LoadItemAPI(WORLD_DEFINE.STORE_TYPE.PACKAGE));
            }
            //소모형 문제 해결
            else if (err == 1121)
            {
                // Code 1121 also consumes the purchase, so the store no longer reports it as
                // pending.
                string jsonData = result.getOriginalPurchaseAsJsonText();
                string signature = result.getSignature();
                NIAPNativeExtension.Instance.requestConsume(jsonData, signature, OnConsumeSuccessByNaver,
                    OnConsumeFailureByNaver);
                MsgBox.show(LanguageManager.Instance.GetTextValue("code.480"), "null");
            }
            else
            {
                GameUtils.GameDebug.Log("처리 실패:" + response.responseCode);
                MsgBox.show(LanguageManager.Instance.GetTextValue("code.472") + " : " + response.responseCode, "null");
            }
        }
    }

    private void forceConsume(NIAPResult result)
    {
        GameUtils.GameDebug.Log("call ForceConsume");
        // The result is a JSON array of purchases. Each one is rebuilt and sent to the server,
        // which decides whether it is granted and consumed.
        JSONNode node = JSON.Parse(result.getResult());

        for (int i = 0; i < node.Count; i++)
        {
            NIAPPurchase p = NIAPPurchase.Build(node[i]);
            // The unescaped JSON text built here is only written to the log. The server receives
            // the original text inside SuccessPurchaseByNaverAPI.
            string jsonData = p.getOriginalPurchaseAsJsonText().Replace("\\\"", "\"").Replace("\\\\", string.Empty).Replace("\\\\", string.Empty);
            GameUtils.GameDebug.Log(i + ":" + jsonData);
            // The resends start in parallel, one coroutine per purchase, and do not wait for each
            // other.
            StartCoroutine(SuccessPurchaseByNaverAPI(p));
        }
    }

    public void buyProductItem(int _purchaseIndex, string _productId)
    {
        MsgBox.closePopup();

        Debug.LogError("채워야함!");

        BlockPannel.ShowBlock(true);

        MsgBox.closePopup();
    }

    #endregion

    #region Navigation

    /// <summary>
    /// API
    /// </summary>
    private void SetSelectTabImage(WORLD_DEFINE.STORE_TYPE tapIdx)
    {
        // Highlights the tab button for the chosen store type and dims the other four. A value
        // outside these five cases leaves all tab colours as they were.
        switch (tapIdx)
        {
            case WORLD_DEFINE.STORE_TYPE.GACHA:
                UIManager.ChangeBtnColor(Tap_Gacha.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Gacha.transform.FindChild("Label").GetComponent<UILabel>(), true);
                UIManager.ChangeBtnColor(Tap_Buff.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Buff.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Charge.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Charge.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Diamond.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Diamond.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Package.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Package.transform.FindChild("Label").GetComponent<UILabel>(), false);
                break;

            case WORLD_DEFINE.STORE_TYPE.BUFFITEM:
                UIManager.ChangeBtnColor(Tap_Gacha.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Gacha.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Buff.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Buff.transform.FindChild("Label").GetComponent<UILabel>(), true);
                UIManager.ChangeBtnColor(Tap_Charge.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Charge.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Diamond.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Diamond.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Package.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Package.transform.FindChild("Label").GetComponent<UILabel>(), false);
                break;

            case WORLD_DEFINE.STORE_TYPE.ENERGY_GOLD:
                UIManager.ChangeBtnColor(Tap_Gacha.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Gacha.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Buff.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Buff.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Charge.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Charge.transform.FindChild("Label").GetComponent<UILabel>(), true);
                UIManager.ChangeBtnColor(Tap_Diamond.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Diamond.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Package.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Package.transform.FindChild("Label").GetComponent<UILabel>(), false);
                break;

            case WORLD_DEFINE.STORE_TYPE.DIAMOND:
                UIManager.ChangeBtnColor(Tap_Gacha.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Gacha.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Buff.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Buff.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Charge.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Charge.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Diamond.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Diamond.transform.FindChild("Label").GetComponent<UILabel>(), true);
                UIManager.ChangeBtnColor(Tap_Package.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Package.transform.FindChild("Label").GetComponent<UILabel>(), false);
                break;

            case WORLD_DEFINE.STORE_TYPE.PACKAGE:
                UIManager.ChangeBtnColor(Tap_Gacha.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Gacha.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Buff.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Buff.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Charge.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Charge.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Diamond.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Diamond.transform.FindChild("Label").GetComponent<UILabel>(), false);
                UIManager.ChangeBtnColor(Tap_Package.transform.FindChild("Sprite").GetComponent<UISprite>(),
                    Tap_Package.transform.FindChild("Label").GetComponent<UILabel>(), true);
                break;
        }
    }

    /// <summary>
    /// Shows the navigation marker on this object while the player has a free gacha or item claim
    /// available.
    /// </summary>
    public void SetNaviMotion()
    {
        if (Singleton<WorldData>.Instance.m_playerData.HaveFreeMerchant() == true)
        {
            this.transform.FindChild("IC_Navi").gameObject.SetActive(true);
        }
        else
        {
            this.transform.FindChild("IC_Navi").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// API
    /// </summary>
    public void OnStoreOpen()
    {
        //초기 진입 스테이지 제한
        if (Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex < LIMIT_STAGE)
        {
            // Refuses to open until the player has cleared the limit stage, naming that stage in
            // the message.
            string text = string.Format(LanguageManager.Instance.GetTextValue("code.291"),
                Singleton<XMLSingleton>.Instance.FindWorldMapData(LIMIT_STAGE).MLT_Name);
            MsgBox.show(text, "null");
            return;
        }

        // The odds table and the deck model are hidden so they don't cover the store.
        if (PercentageTable.activeSelf == true)
        {
            PercentageTable.SetActive(false);
        }

        Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);

        //무료 뽑기 항목있는지 확인
        if (Singleton<WorldData>.Instance.m_playerData.HaveFreeMerchant() == false &&
            NewTutorialManger.isShowingTutorial == true)
        {
            // The free gacha check runs only during the tutorial and only when no free claim is
            // currently available.
            StartCoroutine(EventMainUI.em.checkFreeGachaAble());
        }

        // Opens the tab remembered in tapType, so the package tab on first open and the last used
        // tab afterwards.
        StartCoroutine(LoadItemAPI(tapType));
    }
    #endregion

    #region NaviEvent

    /// <summary>
    /// Item Filter Menu Event
    /// </summary>
    private void OnClickStoreMenu(GameObject obj)
    {
        // The filter button's StoreFilterIndex value is cast straight to a store type. Its
        // numbering must therefore match WORLD_DEFINE.STORE_TYPE.
        StartCoroutine(LoadItemAPI((WORLD_DEFINE.STORE_TYPE)obj.GetComponent<StoreFilterIndex>()._FilterIndex));
    }

    #endregion
 
    #region NetWorking

    private void DiamondeCheat()
    {
        // Runs the diamond purchase request with item index 5 directly, without a store purchase.
        StartCoroutine(DiamondPurchase(5));
    }

    #endregion

    #region ClickEvent

    /// <summary>
    /// Takes the title from the slot's name label and the entry from the button's ShopData. It then
    /// shows a two-button confirmation whose confirm action calls OnPurchaseItem on this object.
    /// </summary>
    private void ClickGacha(GameObject obj)
    {
        string title = obj.transform.parent.FindChild("BG_Name/Label").GetComponent<UILabel>().text;
        currentShopStruct = obj.GetComponent<ShopData>().data;

        string discti = title + LanguageManager.Instance.GetTextValue("code.171");
        MsgBox.show(discti, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.172"),
            this.gameObject, "OnPurchaseItem", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
    }

    /// <summary>
    /// Skips the confirmation dialog and buys the given entry at once.
    /// </summary>
    public void PurchaseItem(ShopInfoData infoData)
    {
        currentShopStruct = infoData;
        OnPurchaseItem();
    }

    /// <summary>
    /// Sends the current entry to its purchase flow by item index. Pet gacha, item gacha, battle
    /// gacha, energy for hearts and the tutorial gachas each have fixed indices. Anything else is a
    /// real-money purchase on the diamond or package tab, or a regular item purchase on other tabs.
    /// </summary>
    private void OnPurchaseItem()
    {
        PlayerData _player = Singleton<WorldData>.Instance.m_playerData;

        // Read before any coroutine starts, because each purchase coroutine clears
        // currentShopStruct first.
        int _itemindex = currentShopStruct.ItemIndex;

        //펫가챠
        if (_itemindex == 9000 ||
            _itemindex == 9001 ||
            _itemindex == 9002 ||
            _itemindex == 9023 ||
            _itemindex == 9044
            )
        {
            // 9000, 9002 and 9044 are single pulls in petGacha; 9001 and 9023 take its ten-pull
            // branch.
            StartCoroutine(petGacha(_itemindex));

            // Checked after petGacha has started but before its server reply arrives. A free claim
            // is still flagged at this point, so the lobby navigation is refreshed.
            if (_player.GetFreeMerchant(9000) == true)
            {
                EventMainUI.em.OnMainRobbyNavimation();
            }
        }

        //아이템 가챠
        else if (_itemindex == 9100 ||
                 _itemindex == 9101 ||
                 _itemindex == 9102)
        {
            // 9102 takes getGacha's ten-item branch; 9100 and 9101 are single draws.
            StartCoroutine(getGacha(_itemindex));

            if (_player.GetFreeMerchant(9101) == true)
            {
                EventMainUI.em.OnMainRobbyNavimation();
            }
        }

        else if (_itemindex == 9106 ||
                 _itemindex == 9107)
        {
            // Battle coin gachas. The coin cost is subtracted locally after the server grants the
            // item.
            StartCoroutine(BattleGacha(_itemindex));
        }

        else if (_itemindex == 9029)
        {
            //에너지 수
            StartCoroutine(BuyEnergybyLoveAPI());
        }

        else if (_itemindex == 501)
        {
            // The tutorial gacha division is 0 for index 501 and 1 for index 502.
            StartCoroutine(tempGacha(0));
        }

        else if (_itemindex == 502)
        {
            StartCoroutine(tempGacha(1));
        }
        else
        {
            // Real-money items are recognized by the current tab rather than by item index.
            if (tapType.Equals(WORLD_DEFINE.STORE_TYPE.DIAMOND) || tapType.Equals(WORLD_DEFINE.STORE_TYPE.PACKAGE))
            {
                // Both supported stores go through the server payload flow with the entry's
                // product ID.
                switch (BuildDefine.storeType)
                {
                    case STORE_TYPE.GOOGLE_PLAY:
                    case STORE_TYPE.NAVER_NSTORE:
                        StartCoroutine(GetPayloadAPI(currentShopStruct.productID));
                        break;

                    default:
                        if (tapType.Equals(WORLD_DEFINE.STORE_TYPE.DIAMOND))
                        {
                            // Other store types buy diamonds directly, with the item index rebased
                            // so 9030 becomes 1. For example, item 9032 sends index 3.
                            StartCoroutine(DiamondPurchase(_itemindex - 9030 + 1));
                        }
                        break;
                }
            }
            else
            {
                // Non-cash tabs fall through to the regular server item purchase.
                StartCoroutine(ItemPurchase(_itemindex));
            }
        }
    }

    /// <summary>
    /// tempGacha : 튜토리얼 전용 10단 가챠
    /// </summary>
    private IEnumerator tempGacha(int itemindex)
    {
        //해외 폰에서 튜토리얼이 끝난 후 무언가 결제가 생겨서 시도시 오류가 발생함.
        MsgBox.closePopup();

        //초기 진입 스테이지 제한
        if (!Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_BUY_GACHA))
        {
            // Same level gate as the other gachas. On refusal nothing is sent and the store is not
            // opened.
            string msg = string.Format(LanguageManager.Instance.GetTextValue("code.292"), LIMIT_LEVEL_BUY_GACHA);
            MsgBox.show(msg, "null");
            yield break;
        }

        // The store is opened, which also loads the current tab, before the tutorial gacha request
        // is sent.
        OnStoreOpen();

        //네트워크
        WWWForm form = new WWWForm();

        // The division number chosen in OnPurchaseItem (0 or 1) is what the server uses to pick
        // the tutorial reward.
        form.AddField("division", itemindex);

        ResponseData response = new ResponseData();

        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.QUEST_GACHATUTORIAL,
                response, form));
        JSONNode node = response.node;
        int err = response.responseCode;

        //처리 완료
        if (response.isOK)
        {
            if (err == 100)
            {
                PlayerData player = Singleton<WorldData>.Instance.m_playerData;

                // Currencies are taken as absolute values from the server reply, not adjusted
                // locally.
                player.Diamond = node["Diamond"].AsInt;
                player.Gold = node["GarmunMoney"].AsInt;
                player.Heart = node["Love"].AsInt;

                BackgroundManager.CHANGE = true;

                // The reply's type picks the reward view: 2 plays the pet gacha view, 1 adds the
                // item to the inventory and shows the item view. Any other type shows nothing.
                int type = node["type"].AsInt;

                //펫획득
                if (type == 2)
                {
                    yield return
                        StartCoroutine(
                            UIManager.UI.UI_PetGachaInfoView.ShowPetGacha(node["index"].AsInt));
                }

                //아이템획득
                else if (type == 1)
                {
                    // Looks up the item for its display index, adds one unit under the server's
                    // data index, and opens the single-item view. Its close callback,
                    // ItemGachaItem, reloads the gacha tab.
                    ItemData itemdata = Singleton<XMLSingleton>.Instance.FindItemList(node["index"].AsInt);
                    Singleton<WorldData>.Instance.m_playerData.AddInvenItem(node["DataIndex"].AsInt,
                        node["index"].AsInt, 1);

                    UIManager.UI.UI_ItemGachaInfoView.ShowItemGacha(itemdata.index, 1,
                        ItemGachaItem);	//UI 보여주고

                    //구매 UI는 지우고
                    SHOP.SetActive(false);
                    // The store and the shared background are hidden while the gacha view is on
                    // screen.
                    BackgroundManager.instance.BackUI.SetActive(false);	//가챠 UI 실행시킬때 끔
                }
            }
            else
            {
                MsgBox.showBugMsg(response.url, response.responseCode);
            }
        }
    }

    /// <summary>
    /// petGacha : 캐릭터 가챠
    /// </summary>
    private IEnumerator petGacha(int itemindex)
    {
        // Runs a pet gacha on the server. Single pulls update currencies, free-claim state and
        // quests, add one pet and play the single reveal. Multi pulls fill the ten-card view, add
        // every pet, and wait for the opening animation before enabling the reveal button.
        currentShopStruct = new ShopInfoData();

        // Closes the confirmation popup before the level check.
        MsgBox.closePopup();

        //초기 진입 스테이지 제한
        if (!Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_BUY_GACHA))
        {
            string msg = string.Format(LanguageManager.Instance.GetTextValue("code.292"), LIMIT_LEVEL_BUY_GACHA);
            MsgBox.show(msg, "null");
            yield break;
        }

        //네트워크
        WWWForm form = new WWWForm();
        // The server decides single or multi from the item index. The client mirrors that choice
        // below with the same index list.
        form.AddField("ItemIndex", itemindex);

        ResponseData response = new ResponseData();
        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GACHA_PETGACHA, response, form));

        JSONNode node = response.node;
        int err = response.responseCode;

        //끝
        if (response.isOK)
        {
            if (err == 100)
            {
                PlayerData player = Singleton<WorldData>.Instance.m_playerData;

                //단일
                if (itemindex == 9000 ||
                    itemindex == 9002 ||
                    itemindex == 9044)
                {
                    // Single-pull replies carry currencies inside gacha_info. Multi-pull replies
                    // carry them inside extra_info.
                    player.Diamond = node["gacha_info"]["Diamond"].AsInt;
                    player.Gold = node["gacha_info"]["GarmunMoney"].AsInt;
                    player.Heart = node["gacha_info"]["Love"].AsInt;
                    EventQuest.b_nearQuest = true;
                    EventQuest.instance.RegisterCompleteQuest(node, true);

                    //무료이면
                    if (itemindex == 9000 && player.GetFreeMerchant(9000))
                    {
                        // Only index 9000 can be a free claim. It restarts the free timer from the
                        // server's freeTime, clears the free flag, and refreshes lobby navigation.
                        // Every other single pull is recorded as a heart purchase.
                        RetentionManager.retention(RetentionManager.MOONSTONE_GACHA_CREATURE, (string)node["gacha_info"]["Cre_Index"]);
                        player.NextCreatureCheckTime =
                            node["gacha_info"]["freeTime"].AsFloat + Time.realtimeSinceStartup;
                        player.SetFreeMerchant(9000, false);

                        EventMainUI.em.OnMainRobbyNavimation();
                    }
                    //무료가 아니면
                    else
                    {
                        RetentionManager.retention(RetentionManager.HEART_GACHA_CREATURE, (string)node["gacha_info"]["Cre_Index"]);
                    }

                    // Rebuilds the gacha tab so the free badge and timer match the cleared flag.
                    SetShopList(WORLD_DEFINE.STORE_TYPE.GACHA);

                    //DB
                    int dataIndex = node["gacha_info"]["DataIndex"].AsInt;
                    int xmlIndex = node["gacha_info"]["Cre_Index"].AsInt;
                    // The pet is added before the reveal coroutine, so the inventory is up to date
                    // even if the view is closed early.
                    player.m_petInvenData.AddNewPetItem(dataIndex, xmlIndex);

                    //UI
                    yield return StartCoroutine(UIManager.UI.UI_PetGachaInfoView.ShowPetGacha(xmlIndex));
                }
                //다중
                else
                {
                    // Ten-pull replies keep currencies in extra_info and the pulled pets as an
                    // array in gacha_info.
                    player.Diamond = node["extra_info"]["Diamond"].AsInt;
                    player.Gold = node["extra_info"]["GarmunMoney"].AsInt;
                    player.Heart = node["extra_info"]["Love"].AsInt;

                    // Card numbers start at 1 while the array starts at 0. Card "GetPet_3" shows
                    // gacha_info[2].
                    for (int i = 1;
                        i <= node["gacha_info"].Count;
                        i++)
                    {
                        //DB
                        int dataIndex = node["gacha_info"][i - 1]["DataIndex"].AsInt;
                        int xmlIndex = node["gacha_info"][i - 1]["Cre_Index"].AsInt;

                        // The pet table lookup uses the server's creature index narrowed to short.
                        PetData pet_data =
                            Singleton<XMLSingleton>.Instance.FindPetList((short)xmlIndex);

                        //UI
                        UI_TenCreatureView.transform
                            .FindChild("GetPet_" + i + "/Blind")
                            .gameObject.SetActive(true);

                        // A missing pet record shows the "Empty_Batch" icon.
                        UI_TenCreatureView.transform
                            .FindChild("GetPet_" + i + "/Icon")
                            .GetComponent<UISprite>().spriteName
                            = (pet_data == null ? "Empty_Batch" : pet_data.Cre_Icon);

                        UI_TenCreatureView.transform
                            .FindChild("GetPet_" + i + "/Rank")
                            .GetComponent<UISprite>().spriteName
                            = UIManager.CreatureRank(pet_data.Cre_Value);

                        UI_TenCreatureView.transform
                            .FindChild("GetPet_" + i + "/Rank")
                            .GetComponent<UISprite>().MakePixelPerfect();

                        UI_TenCreatureView.transform
                            .FindChild("GetPet_" + i + "/NameBox/Name")
                            .GetComponent<UILabel>().text = pet_data.Cre_Name;

                        // Each pet is added and reported to retention as it is placed on its card.
                        player.m_petInvenData.AddNewPetItem(dataIndex, xmlIndex);
                        RetentionManager.retention(RetentionManager.MOONSTONE_GACHA_CREATURE, xmlIndex.ToString());
                    }

                    // Registers the ten-card view with MultiOpen as its back action, so back
                    // reveals the cards instead of closing.
                    m_uiinfo = setData(UI_TenCreatureView, Define.Define.layer_WINDOW, string.Empty, gameObject,
                        "MultiOpen", false);
                    BackgroundManager.SetdicBS(m_uiinfo, false, true);

                    UI_TenCreatureView.GetComponent<Animation>().Play("PetTenGaCha");

                    Animation ani = UI_TenCreatureView.GetComponent<Animation>();
                    // Both buttons stay hidden for the length of the opening animation. Only the
                    // basic (reveal) button comes back afterwards.
                    Btn_Basic.SetActive(false);
                    Btn_RePurchase.SetActive(false);
                    yield return new WaitForSeconds(ani["PetTenGaCha"].length);
                    Btn_Basic.SetActive(true);

                    // Quest progress is reported only after the animation, passing false where
                    // single pulls pass true.
                    EventQuest.instance.RegisterCompleteQuest(node, false);
                }
                // The background refresh flag is set for both single and multi pulls.
                BackgroundManager.CHANGE = true;
            }
            else
            {
                MsgBox.showBugMsg(response.url, response.responseCode);
            }
        }
    }

    /// <summary>
    /// getGacha : 재료 가챠
    /// </summary>
    private IEnumerator getGacha(int itemindex)
    {
        // Runs an item gacha on the server. 9102 fills the ten-item list and plays its animation.
        // Other indices add one item, update the free-claim state for 9101, and open the
        // single-item view.
        currentShopStruct = new ShopInfoData();

        MsgBox.closePopup();

        //초기 진입 스테이지 제한
        if (!Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_BUY_GACHA))
        {
            string msg = string.Format(LanguageManager.Instance.GetTextValue("code.292"), LIMIT_LEVEL_BUY_GACHA);
            MsgBox.show(msg, "null");
            yield break;
        }

        //네트워크
        WWWForm form = new WWWForm();
        form.AddField("ItemIndex", itemindex);

        ResponseData response = new ResponseData();
        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GACHA_GETGACHA, response, form));

        JSONNode node = response.node;
        int err = response.responseCode;
        //끝
        if (response.isOK)
        {
            if (err == 100)
            {
                PlayerData player = Singleton<WorldData>.Instance.m_playerData;

                // Multi-draw replies keep currencies in extra_info, the same layout as the pet
                // ten-pull.
                if (itemindex == 9102)
                {
                    player.Diamond = node["extra_info"]["Diamond"].AsInt;
                    player.Gold = node["extra_info"]["GarmunMoney"].AsInt;
                    player.Heart = node["extra_info"]["Love"].AsInt;

                    for (int i = 0;
                        i < node["gacha_info"].Count;
                        i++)
                    {
                        // Array element i goes to view slot "Item_" i+1. Its blind is turned back
                        // on, so the item stays hidden until DelayItemOpen reveals it.
                        Transform tr = GachaList.transform.FindChild("View/Item_" + (i + 1));
                        tr.FindChild("Blind_Item").gameObject.SetActive(true);
                        ItemData itemdata =
                            Singleton<XMLSingleton>.Instance.FindItemList(node["gacha_info"][i]["ItemIndex"].AsInt);
                        // Each drawn item is added as one unit under the server's data index.
                        Singleton<WorldData>.Instance.m_playerData.AddInvenItem(node["gacha_info"][i]["DataIndex"].AsInt,
                            node["gacha_info"][i]["ItemIndex"].AsInt, 1);
                        tr.FindChild("ItemInfo/Slot").GetComponent<EventSlot>()
                            .setSlotData(itemdata, 1);
                        tr.FindChild("NameBox/Name").GetComponent<UILabel>().text = itemdata.name;
                        RetentionManager.retention(RetentionManager.MOONSTONE_GACHA_ITEM, (string)node["gacha_info"][i]["ItemIndex"]);
                    }

                    // The OK button's function name also records reveal progress. ItemMultiOpen
                    // reveals while it reads "ItemMultiOpen", and DelayItemOpen switches it to
                    // "GachaListExit" after the last item.
                    GachaList.transform.FindChild("Btn_Ok").GetComponent<UIButtonMessage>().functionName =
                        "ItemMultiOpen";

                    // The back action also reveals the items, through ItemMultiOpen.
                    m_uiinfo = setData(GachaList, Define.Define.layer_WINDOW, string.Empty, gameObject,
                        "ItemMultiOpen", false);
                    BackgroundManager.SetdicBS(m_uiinfo, false, true);

                    // Unlike the pet ten-pull, the buttons are not held back while this animation
                    // plays.
                    GachaList.GetComponent<Animation>().Play("ItemTenGaCha");

                    EventQuest.instance.RegisterCompleteQuest(node, false);
                }
                else
                {
                    //DB
                    player.Diamond = node["gacha_info"]["Diamond"].AsInt;
                    player.Gold = node["gacha_info"]["GarmunMoney"].AsInt;
                    player.Heart = node["gacha_info"]["Love"].AsInt;
                    EventQuest.b_nearQuest = true;
                    EventQuest.instance.RegisterCompleteQuest(node, true);

                    // 9100 is recorded as a gold draw. 9101 counts as a free claim only while the
                    // free flag is set; then its timer restarts from the server's freeTime and the
                    // flag is cleared.
                    if (itemindex == 9100)
                    {
                        RetentionManager.retention(RetentionManager.GOLD_GACHA_ITEM, (string)node["gacha_info"]["ItemIndex"]);
                    }
                    else if (itemindex == 9101)
                    {
                        if (player.GetFreeMerchant(9101))
                        {
                            RetentionManager.retention(RetentionManager.MOONSTONE_GACHA_ITEM, (string)node["gacha_info"]["ItemIndex"]);
                            // The new claim time is the server delay plus the current time since
                            // startup. For example, freeTime 600 at time 50 gives 650.
                            player.NextItemCheckTime =
                            node["gacha_info"]["freeTime"].AsFloat + Time.realtimeSinceStartup;
                            player.SetFreeMerchant(9101, false);

                            EventMainUI.em.OnMainRobbyNavimation();
                        }
                    }

                    // Rebuilds the gacha tab so the free badge reflects the new state.
                    SetShopList(WORLD_DEFINE.STORE_TYPE.GACHA);

                    //DB
                    int itemDataindex = node["gacha_info"]["DataIndex"].AsInt;
                    int itemXmlindex = node["gacha_info"]["ItemIndex"].AsInt;

                    Singleton<WorldData>.Instance.m_playerData.AddInvenItem(itemDataindex, itemXmlindex,
                        1);

                    //UI
                    UIManager.UI.UI_ItemGachaInfoView.ShowItemGacha(itemXmlindex, 1,
                        ItemGachaItem); //UI 보여주고

                    //구매 UI는 지우고
                    SHOP.SetActive(false);
                    // Store and background are hidden behind the item view. ItemGachaItem reloads
                    // the gacha tab when that view closes.
                    BackgroundManager.instance.BackUI.SetActive(false); //가챠 UI 실행시킬때 끔
                }
                BackgroundManager.CHANGE = true;
            }
            else
            {
                MsgBox.showBugMsg(response.url, response.responseCode);
            }
        }
    }

    private IEnumerator ItemPurchase(int itemindex)
    {
        // Buys a regular item on the server. Currencies, energy and the three potion counts are
        // copied from the reply, day-dungeon tickets are added, the matching message is shown,
        // free-claim timers are restarted, and the current tab is rebuilt.
        currentShopStruct = new ShopInfoData();

        //해외 폰에서 튜토리얼이 끝난 후 무언가 결제가 생겨서 시도시 오류가 발생함.
        MsgBox.closePopup();

        //초기 진입 스테이지 제한
        if (!Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_BUY_BUFF))
        {
            // The buff limit is used here, not the gacha limit.
            string msg = string.Format(LanguageManager.Instance.GetTextValue("code.292"), LIMIT_LEVEL_BUY_BUFF);
            MsgBox.show(msg, "null");
            yield break;
        }

        //네트워크
        WWWForm form = new WWWForm();

        // The item index is sent under "item_index"; the gacha calls use "ItemIndex" or
        // "division".
        form.AddField("item_index", itemindex);

        ResponseData response = new ResponseData();

        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_PURCHASEITEM,
                response, form));
        JSONNode node = response.node;
        int err = response.responseCode;
        //끝
        if (response.isOK)
        {
            if (err == 100)
            {
                PlayerData player = Singleton<WorldData>.Instance.m_playerData;
                //DB
                player.Diamond = node["purchase_info"]["Diamond"].AsInt;
                // Every listed counter is overwritten from the reply, so values missing from the
                // reply become 0 through AsInt.
                player.Gold = node["purchase_info"]["GarmunMoney"].AsInt;
                player.Heart = node["purchase_info"]["Love"].AsInt;
                player.Energy = node["purchase_info"]["Energy"].AsInt;
                player.ExpPotion = node["purchase_info"]["expPotionCnt"].AsInt;
                player.GoldPotion = node["purchase_info"]["goldPotionCnt"].AsInt;
                player.SpeedPotion = node["purchase_info"]["speedPotionCnt"].AsInt;

                // Flags for the background currency refresh and the main UI buff start.
                BackgroundManager.CHANGE = true;
                EventMainUI.BUFFSTART = true;
                EventQuest.b_nearQuest = true;
                EventQuest.instance.RegisterCompleteQuest(node, true);

                // Ticket count per purchase: the base ticket index grants 1, the next index grants
                // 10.
                int DayTicket = 0;
                if (itemindex == Define.Define.DayDungeonTicket)
                {
                    DayTicket = 1;
                }
                else if (itemindex == Define.Define.DayDungeonTicket + 1)
                {
                    DayTicket = 10;
                }

                if (itemindex == Define.Define.DayDungeonTicket ||
                    itemindex == Define.Define.DayDungeonTicket + 1)
                {
                    // Both ticket purchases are added under the base ticket index with the count
                    // chosen above. The day dungeon label then shows the total amount of that
                    // inventory entry, for example "X11" after buying 10 with 1 already held.
                    int DataIndex = node["purchase_info"]["DataIndex"].AsInt;
                    Singleton<WorldData>.Instance.m_playerData.AddInvenItem(
                        DataIndex, Define.Define.DayDungeonTicket, DayTicket);
                    int count = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(DataIndex).Amount;

                    Singleton<EventDayDungeonWindow>.Instance.panel.transform.FindChild("TicketAmount/Label")
                        .GetComponent<UILabel>().text =
                        "X" + count;
                }

                // The message depends on whether this was a free claim. While the free flag is
                // still set, potions 6001, 6101 and 6201 use "code.568"; every other purchase uses
                // "code.567".
                string showMsg = string.Empty;

                if (itemindex == 6001 &&
                    player.GetFreeMerchant(6001) == true)
                {
                    // JosaTranslator processes the formatted item name sentence before it is
                    // shown.
                    showMsg =JosaTranslator.Instance().Translate(string.Format(LanguageManager.Instance.GetTextValue("code.568"),
                        (Singleton<XMLSingleton>.Instance.FindItemList(itemindex).name)));
                }

                else if (itemindex == 6101 &&
                    player.GetFreeMerchant(6101) == true)
                {
                    showMsg = JosaTranslator.Instance().Translate(string.Format(LanguageManager.Instance.GetTextValue("code.568"),
                        (Singleton<XMLSingleton>.Instance.FindItemList(itemindex).name)));
                }

                else if (itemindex == 6201 &&
                    player.GetFreeMerchant(6201) == true)
                {
                    showMsg = JosaTranslator.Instance().Translate(string.Format(LanguageManager.Instance.GetTextValue("code.568"),
                        (Singleton<XMLSingleton>.Instance.FindItemList(itemindex).name)));
                }

                else
                {
                    showMsg = JosaTranslator.Instance().Translate(string.Format(LanguageManager.Instance.GetTextValue("code.567"),
                        (Singleton<XMLSingleton>.Instance.FindItemList(itemindex).name)));
                }

                MsgBox.show(showMsg, "null");

                //무료 지급 수령
                if (itemindex == 6001 && player.GetFreeMerchant(6001))
                {
                    // The free flags are cleared only after the message above has been chosen;
                    // clearing them earlier would select the paid-purchase text.
                    player.NextExpItemCheckTime = node["purchase_info"]["freeTime"].AsFloat +
                                                  Time.realtimeSinceStartup;
                    player.SetFreeMerchant(6001, false);
                    EventMainUI.em.OnMainRobbyNavimation();
                }
                else if (itemindex == 6101 && player.GetFreeMerchant(6101))
                {
                    player.NextGoldItemCheckTime = node["purchase_info"]["freeTime"].AsFloat +
                                                   Time.realtimeSinceStartup;
                    player.SetFreeMerchant(6101, false);
                    EventMainUI.em.OnMainRobbyNavimation();
                }
                else if (itemindex == 6201 && player.GetFreeMerchant(6201))
                {
                    player.NextSpeedItemCheckTime = node["purchase_info"]["freeTime"].AsFloat +
                                                    Time.realtimeSinceStartup;
                    player.SetFreeMerchant(6201, false);
                    EventMainUI.em.OnMainRobbyNavimation();
                }

                // Rebuilds the tab the purchase was made from, so a cleared free claim hides its
                // badge at once.
                SetShopList(tapType);
            }
            else
            {
                MsgBox.showBugMsg(response.url, response.responseCode);
            }
        }
    }

    /// <summary>
    /// Direct diamond purchase used on store types without a real-money flow, and by the cheat
    /// shortcut. The purchased amount from the reply is added to the local diamond count and shown
    /// in the "code.173" message.
    /// </summary>
    private IEnumerator DiamondPurchase(int itemindex)
    {
        currentShopStruct = new ShopInfoData();

        MsgBox.closePopup();
        //네트워크
        WWWForm form = new WWWForm();

        form.AddField("item_index", itemindex);

        ResponseData response = new ResponseData();

        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.ITEM_PURCHASE_DIAMOND,
                response, form));
        JSONNode node = response.node;
        int err = response.responseCode;
        //끝
        if (response.isOK)
        {
            if (err == 100)
            {
                // Added to the current balance rather than replacing it, unlike the gacha paths,
                // which copy absolute values.
                Singleton<WorldData>.Instance.m_playerData.Diamond += node["purchase_amount"].AsInt;
                BackgroundManager.CHANGE = true;
                MsgBox.show(string.Format(LanguageManager.Instance.GetTextValue("code.173"),
                    node["purchase_amount"].AsInt), "null");
            }
            else
            {
                MsgBox.showBugMsg(response.url, response.responseCode);
            }
        }
    }

    /// <summary>
    /// BuyEnergybyLoveAPI : 하트로 에너지 구매
    /// </summary>
    private IEnumerator BuyEnergybyLoveAPI()
    {
        //초기 진입 스테이지 제한
        if (!Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_BUY_BUFF))
        {
            // Energy bought with hearts uses the buff level limit.
            string msg = string.Format(LanguageManager.Instance.GetTextValue("code.292"), LIMIT_LEVEL_BUY_BUFF);
            MsgBox.show(msg, "null");
            yield break;
        }

        ResponseData response = new ResponseData();

        // Sent without a form. The server applies the fixed exchange, and the reply supplies the
        // new heart and energy totals.
        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GACHA_BUYENERGYBYLOVE,
                response, null));
        JSONNode node = response.node;
        int err = response.responseCode;

        if (response.isOK)
        {
            if (err == 100)
            {
                // Quests are registered before the new totals are applied.
                EventQuest.instance.RegisterCompleteQuest(node, true);

                // Hearts and energy are copied from gacha_info, then the confirmation popup is
                // closed.
                Singleton<WorldData>.Instance.m_playerData.Heart = node["gacha_info"]["Love"].AsInt;
                Singleton<WorldData>.Instance.m_playerData.Energy = node["gacha_info"]["Energy"].AsInt;
                BackgroundManager.CHANGE = true;

                MsgBox.closePopup();
            }
            else
            {
                MsgBox.showBugMsg(response.url, response.responseCode);
            }
        }
    }

    private IEnumerator BattleGacha(int GachaIndex)
    {
        // Runs a battle coin gacha on the server, adds the granted items, and opens the item view.
        currentShopStruct = new ShopInfoData();

        MsgBox.closePopup(); //구매창 지우고

        //네트워크
        WWWForm form = new WWWForm();

        // The gacha index is sent as the division.
        form.AddField("division", GachaIndex);

        ResponseData response = new ResponseData();
        yield return
            StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GACHA_BATTLEGACHA,
                response, form));

        JSONNode node = response.node;
        int err = response.responseCode;
        //끝
        if (response.isOK)
        {
            if (err == 100)
            {
                // The reply names the item and its count, and the whole count is added under one
                // data index.
                int ItemIdx = node["gacha_info"]["ItemIdx"].AsInt;
                int ItemCnt = node["gacha_info"]["Itemcount"].AsInt;

                ItemData itemdata =
                    Singleton<XMLSingleton>.Instance.FindItemList(ItemIdx);

                int Dataindex = node["gacha_info"]["DataIndex"].AsInt;
                Singleton<WorldData>.Instance.m_playerData.AddInvenItem(Dataindex, ItemIdx, ItemCnt);

                // The store and background are hidden before the view takes over; ItemGachaItem
                // reloads the gacha tab when the view closes.
                UIManager.UI.UI_ItemGachaInfoView.ShowItemGacha(ItemIdx, ItemCnt, ItemGachaItem);
                //UI 보여주고

                //구매 UI는 지우고
                SHOP.SetActive(false);
                BackgroundManager.instance.BackUI.SetActive(false); //가챠 UI 실행시킬때 끔

                // The coin cost is subtracted locally from the item table price, not read from the
                // reply. Both battle gacha indices use the same rule.
                if (GachaIndex == 9106)
                {
                    Singleton<WorldData>.Instance.m_playerData.BattleCoin -=
                        Singleton<XMLSingleton>.Instance.FindItemList(GachaIndex).buyBattleCoin;
                }

                if (GachaIndex == 9107)
                {
                    Singleton<WorldData>.Instance.m_playerData.BattleCoin -=
                        Singleton<XMLSingleton>.Instance.FindItemList(GachaIndex).buyBattleCoin;
                }

                // The coin label is refreshed here because no tab reload follows this purchase.
                SHOP.transform.FindChild("BG_BattleCoin/battlecoin_value").GetComponent<UILabel>().text =
                    string.Format("X {0}", Singleton<WorldData>.Instance.m_playerData.BattleCoin);
            }
            else
            {
                MsgBox.showBugMsg(response.url, response.responseCode);
            }
        }
    }

    #endregion     
    #region Handling

    //10장 뽑기 확인버튼
    public void TengachaOK()
    {
        // Ignored while the block panel is up. Closing restores the basic button, hides the
        // repurchase button, and resets the reveal counter for the next ten-pull.
        if (BlockPannel.instance.panel.gameObject.activeSelf == false)
        {
            UI_TenCreatureView.SetActive(false);
            BackgroundManager.RemoveDicBS();

            Btn_Basic.SetActive(true);
            Btn_RePurchase.SetActive(false);
            singleCount = 0;
        }
    }

    private void RePurchase()
    {
        // The counter is reset before a new ten-pull starts with index 9001.
        singleCount = 0;
        StartCoroutine(petGacha(9001));
    }

    private void Exit()
    {
        // Shows the store again after another view closes.
        SHOP.SetActive(true);
    }

    private void SingleOpen(GameObject obj)
    {
        // A card-open effect is spawned under the clicked card before its blind is removed.
        GameObject eff_open = Instantiate(EFF_CardOpen) as GameObject; // 10개 뽑을 때 팡팡 터지게 하는 이펙트
        eff_open.transform.parent = obj.transform;
        eff_open.transform.localPosition = Vector3.zero;
        eff_open.transform.localScale = Vector3.one;

        obj.transform.FindChild("Blind").gameObject.SetActive(false);
        // Counts one reveal per click. After the tenth, the reveal button is swapped for
        // repurchase.
        singleCount++;
        if (singleCount == 10)
        {
            Btn_Basic.SetActive(false);
            Btn_RePurchase.SetActive(true);
        }
    }

    private void SingleItemOpen(GameObject obj)
    {
        // Item cards use the "Blind_Item" child and keep no count of reveals.
        GameObject eff_open = Instantiate(EFF_CardOpen) as GameObject;
        eff_open.transform.parent = obj.transform;
        eff_open.transform.localPosition = Vector3.zero;
        eff_open.transform.localScale = Vector3.one;
        obj.transform.FindChild("Blind_Item").gameObject.SetActive(false); //펫 뽑기에서 카드를 코루틴으로 하나씩 까는 부분
    }

    public void MultiOpen()
    {
        // Ignored while the block panel is shown. If the view's "ReOpen" child is active, the view
        // is closed instead of revealed.
        if (BlockPannel.instance.panel.gameObject.activeSelf == false)
        {
            if (UI_TenCreatureView.transform.FindChild("ReOpen").gameObject.activeSelf == true)
            {
                TengachaOK();
                return;
            }

            // Starts the chained reveal at card 1; DelayOpen walks up to card 10.
            int i = 1;
            StartCoroutine(DelayOpen(i));

            EventQuest.b_nearQuest = true;
        }
    }

    private IEnumerator DelayOpen(int i)
    {
        // Reveals card i and then card i+1 by waiting on a recursive call, 0.05 seconds apart. All
        // ten take about half a second. After card 10, the basic button is swapped for repurchase.
        GameObject eff_open = Instantiate(EFF_CardOpen) as GameObject;
        eff_open.transform.parent = UI_TenCreatureView.transform.FindChild("GetPet_" + i).transform;
        eff_open.transform.localPosition = Vector3.zero;
        eff_open.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(0.05f);
        UI_TenCreatureView.transform.FindChild("GetPet_" + i + "/Blind").gameObject.SetActive(false);

        // Stops at 10 because the view has exactly ten "GetPet_" slots. A reply with fewer pets
        // still reveals all ten.
        if (i < 10)
        {
            i++;
            yield return StartCoroutine(DelayOpen(i));
        }
        else
        {
            Btn_Basic.SetActive(false);
            Btn_RePurchase.SetActive(true);
        }
    }

    public void ItemMultiOpen()
    {
        if (BlockPannel.instance.panel.gameObject.activeSelf == false)
        {
            // The OK button's function name holds the progress. "GachaListExit" means every item
            // has been revealed, so the view closes.
            if (GachaList.transform.FindChild("Btn_Ok").GetComponent<UIButtonMessage>().functionName == "GachaListExit")
            {
                GachaListExit();
                return;
            }

            // Starts the chained reveal at item 1.
            int i = 1;
            StartCoroutine(DelayItemOpen(i));
        }
    }

    private IEnumerator DelayItemOpen(int i)
    {
        // Item-view counterpart of DelayOpen: one item every 0.05 seconds, through "Item_10".
        GameObject eff_open = Instantiate(EFF_CardOpen) as GameObject;
        eff_open.transform.parent = GachaList.transform.FindChild("View/Item_" + i).transform;
        eff_open.transform.localPosition = Vector3.zero;
        eff_open.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(0.05f);
        GachaList.transform.FindChild("View/Item_" + i + "/Blind_Item").gameObject.SetActive(false);

        if (i < 10)
        {
            i++;
            yield return StartCoroutine(DelayItemOpen(i));
        }
        else
        {
            // Marks the list as fully revealed, so the next OK click or back action closes it.
            GachaList.transform.FindChild("Btn_Ok").GetComponent<UIButtonMessage>().functionName = "GachaListExit";
        }
    }

    public void GachaListExit()
    {
        // Closing is ignored while the block panel is shown. Otherwise the list is hidden and
        // removed from the background stack.
        if (BlockPannel.instance.panel.gameObject.activeSelf == false)
        {
            GachaList.SetActive(false);
            BackgroundManager.RemoveDicBS();

            EventQuest.b_nearQuest = true;
        }
    }

    public void ItemGachaItem()
    {
        // Close callback of the single-item view. It reloads the gacha tab and re-checks free
        // gacha only when the block panel is down and the store is active.
        if (BlockPannel.instance.panel.gameObject.activeSelf == false)
        {
            // Goes through the static instance, so the reload runs on the registered store even if
            // another instance handles this callback.
            if (_EventStore.SHOP.activeSelf == true)
            {
                StartCoroutine(_EventStore.LoadItemAPI(WORLD_DEFINE.STORE_TYPE.GACHA));
                StartCoroutine(EventMainUI.em.checkFreeGachaAble());
            }
        }
    }

    public void onClose()
    {
        // Hides the daily cash popup.
        DailyCashMsgBox.SetActive(false);
    }
    #endregion
}
