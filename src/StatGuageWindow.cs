/*
 * A window that shows one gauge per stat type and lets the player spend scroll items to raise a
 * chosen gauge. Init binds each STAT_TYPE to a StatGuageItem and its label by child name, and it
 * must run before OpenWindow. OpenWindow refreshes every gauge from player data and reads the
 * scroll count. ShowPopup opens the popup only while scrolls remain. UseScroll removes scrolls,
 * increases the gauge, redraws that item and plays a 2.5-second result effect.
 */
using UnityEngine;
using SmartLocalization;
using System;
using System.Collections;
using System.Collections.Generic;

public class StatGuageWindow : WindowBase
{
    /// <summary>
    /// Inventory XML index of the scroll item; InitUI and UseScroll look the count up with it.
    /// </summary>
    private const int SCROLL_IDX = 7100;

    public StatGuagePopup Popup;

    /// <summary>
    /// Only stat types that have both an item and a label child get an entry, so lookups can miss.
    /// </summary>
    private Dictionary<STAT_TYPE, StatGuageItem> itemDic;
    private UILabel lbScrollCount;
    private bool m_isShowWIndow;

    /// <summary>
    /// Cached scroll count, refreshed on open and after each UseScroll; ShowPopup checks it.
    /// </summary>
    private int _scrollCnt;


    public StatGuageWindow()
    {

    }

    public int ScrollCnt
    {
        get { return _scrollCnt;}
    }

    public override void Init(string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
    {
        base.Init(layerName, titleName, showBackground, showModel, beforeUI);

        Popup = m_transform.FindChild("Panel(StatGuagePopup)").GetComponent<StatGuagePopup>();
        Popup.Init();

        lbScrollCount = m_transform.FindChild("Scroll_Count/BG_Count/Label_Count").GetComponent<UILabel>();

        var groupItem = m_transform.FindChild("GroupItem");
        var groupLabel = m_transform.FindChild("GroupLabel");
        itemDic = new Dictionary<STAT_TYPE, StatGuageItem>();
        foreach (STAT_TYPE val in Enum.GetValues(typeof(STAT_TYPE))) {
            // For a value named X, this looks for GroupItem/X and GroupLabel/X/Label; a type
            // missing either one is skipped.
            var itemTransform = groupItem.FindChild(val.ToString());
            var labelTransform = groupLabel.FindChild(val.ToString()+"/Label");
            if(itemTransform && labelTransform){
                var item = itemTransform.GetComponent<StatGuageItem>();
                var label = labelTransform.GetComponent<UILabel>();

                item.SetRefLabel(label);
                itemDic.Add(val, item);
            }
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        m_isShowWIndow = true;
        InitUI();

        // The popup is hidden on every open, so the window always starts with it closed.
        Popup.gameObject.SetActive(false);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        m_isShowWIndow = false;
        Popup.gameObject.SetActive(false);
    }

    private void InitUI()
    {
        var gauges = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData.GetGuageList();
        foreach (KeyValuePair<STAT_TYPE, GuageData> entry in gauges){
            // Each gauge count is written back through SetData, which also redraws the matching
            // item.
            SetData(entry.Key, entry.Value.GetCnt());
        }

        //스크롤 갯수
        InvenData invenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(SCROLL_IDX);
        // A scroll item missing from the inventory counts as zero.
        if (invenData != null){
            _scrollCnt = invenData.Amount;    
        }
        else{
            _scrollCnt = 0;
        }
        lbScrollCount.text = _scrollCnt + string.Empty;
    }

    public void SetData(STAT_TYPE type, int totalCount){
        Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData.SetData(type, totalCount);
        invalidateItem(type);
    }
    

    public void invalidateItem(STAT_TYPE type){
        StatGuageItem item;
        itemDic.TryGetValue(type, out item);
        if (item != null) {
            item.invalidateNow();    
        }
    }

    public void UseScroll(STAT_TYPE type, int amount)
    {           
        //소모
        InvenData invenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(SCROLL_IDX);
        if (invenData != null){
            // The value returned by SetRemoveItem becomes the count shown on the label.
            _scrollCnt = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SetRemoveItem(invenData.DataIndex, amount);
        }
        else{
            _scrollCnt = 0;
        }
        lbScrollCount.text = _scrollCnt + string.Empty;
        
        //데이터 증가
        var preLv = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData.GetData(type).data.level;
        Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData.IncreaseData(type, amount);
        var afterLv = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData.GetData(type).data.level;
        
        invalidateItem(type);
        StartCoroutine(ShowEffect(preLv < afterLv));
    }

    //결과연출
    IEnumerator ShowEffect(bool IsLevelup)
    {
        UIManager.UI.ItemEvolutionDirct.SetActive(true);

        // Plain success text; it is replaced by the level-up text code.597 when the level rose.
        string successLocalID = "code.25";//진화 성공 

        //해당 이펙트
        if (IsLevelup)
        {
            GameObject suc = Instantiate(FunctionInventory._FunctionInventory.Effect_Suc) as GameObject;
            suc.transform.parent = UIManager.UI.Effect_Position.transform;
            suc.transform.localPosition = Vector3.zero;
            suc.transform.localScale = Vector3.one;

            successLocalID = "code.597";//레벨 상승
        }

        //텍스쳐
        GameObject text_suc = Instantiate(FunctionInventory._FunctionInventory.Effect_SucText) as GameObject;
        string LocalizationMsg = LanguageManager.Instance.GetTextValue(successLocalID);
        text_suc.transform.FindChild("Text_Success").GetComponent<UILabel>().text = LocalizationMsg;
        text_suc.transform.parent = UIManager.UI.ItemEvolutionDirct.transform;
        text_suc.transform.localPosition = Vector3.zero;
        text_suc.transform.localScale = Vector3.one;

        // The text and the overlay stay up for 2.5 seconds, then the text is destroyed and the
        // overlay hidden.
        yield return new WaitForSeconds(2.5f);
        Destroy(text_suc);
        UIManager.UI.ItemEvolutionDirct.SetActive(false);
    }

    public void ShowPopup(STAT_TYPE type)
    {
        // Only a count of exactly zero blocks the popup; in that case message code.578 is shown
        // instead.
        if(_scrollCnt == 0){
            //스크를 보유수가 0
            MsgBox.show(LanguageManager.Instance.GetTextValue("code.578"), "null");
        }else{
            Popup.Show(type);
        }
    }

    public void ClosePopup()
    {
        Popup.Close();
    }

    public void OnClickStatguageGuide()
    {
        UIManager.UI.UI_GameGuide.showWindow();
        //탭이용. 라인변경.
        GameObject GuideBtn = UIManager.UI.UI_GameGuide.ui_Guide.transform.FindChild("list_panel/Grid/Btn_02").gameObject;
        UIManager.UI.UI_GameGuide.ActionBtn(GuideBtn);
    }
}
