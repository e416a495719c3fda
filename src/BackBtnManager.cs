using UnityEngine;
using SmartLocalization;

/// <summary>
/// Holds the popups that the back button can close, each set in the inspector.
/// </summary>
public class BackBtnManager : MonoBehaviour
{
    /// <summary>
    /// 게임 종료
    /// </summary>
    public GameObject obj_appQuit;
    /// <summary>
    /// 사망 보상
    /// </summary>
    public GameObject obj_deathReward;
    /// <summary>
    /// 도감
    /// </summary>
    public GameObject obj_rollBook;
    /// <summary>
    /// 아이템 뽑기
    /// </summary>
    public GameObject obj_itemGacha;
    /// <summary>
    /// 펫 뽑기
    /// </summary>
    public GameObject obj_petGacha;
    /// <summary>
    /// 메시지 박스
    /// </summary>
    public GameObject obj_msgbox;
    /// <summary>
    /// 강화 창
    /// </summary>
    public GameObject obj_ItemStr;
    /// <summary>
    /// 상세정보
    /// </summary>
    public GameObject obj_Percentage;
    /// <summary>
    /// 확률ui
    /// </summary>
    public GameObject obj_GachaList;
    /// <summary>
    /// 펫10회 뽑기결과 ui
    /// </summary>
    public GameObject obj_PetTenGacha;
    /// <summary>
    /// 리퀘스트 ui
    /// </summary>
    public GameObject obj_ExtendPop;
    /// <summary>
    /// 신청 ui
    /// </summary>
    public GameObject obj_DrawnearQuest;
    /// <summary>
    /// 던전 정보창
    /// </summary>
    public GameObject obj_DungeonInfoWindow;
    /// <summary>
    /// item 펫 change창
    /// </summary>
    public GameObject obj_NaviListWindow;
    /// <summary>
    /// 아이템획득창
    /// </summary>
    public GameObject obj_TakeItemPop;
    /// <summary>
    /// 연승 보상창
    /// </summary>
    public GameObject obj_RewardCombo;
    /// <summary>
    /// 분해 보상 창
    /// </summary>
    public GameObject obj_DividResult;
    /// <summary>
    /// 분기 전투 선택 창
    /// </summary>
    public GameObject obj_AttachAssociation;
    /// <summary>
    /// 가치 비교창
    /// </summary>
    public GameObject obj_ItemValueCheck;
    /// <summary>
    /// 일괄판매
    /// </summary>
    public GameObject obj_BatchSell;
    /// <summary>
    /// 펫 판매
    /// </summary>
    public GameObject obj_CreSell;
    /// <summary>
    /// 친구창
    /// </summary>
    public GameObject obj_FriendWindow;
    /// <summary>
    /// 아이템 판매
    /// </summary>
    public GameObject obj_ItemSell;
    /// <summary>
    /// 구매 창
    /// </summary>
    public GameObject obj_Present;
    /// <summary>
    /// 분기 던전 보상
    /// </summary>
    public GameObject obj_RewardAssociation;
    /// <summary>
    /// 휴식 모드
    /// </summary>
    public GameObject obj_RelaxModeUI;
    /// <summary>
    /// 설정창
    /// </summary>
    public GameObject obj_Setting;
    /// <summary>
    /// 일일 미션
    /// </summary>
    public GameObject obj_Mission;
    /// <summary>
    /// 조언
    /// </summary>
    public GameObject obj_Advice;
    /// <summary>
    /// 뒤에 나오는 UI 비활성화를위한 backPannel
    /// </summary>
    public GameObject obj_BackPanel;
    /// <summary>
    /// UI를 위 또는 아래로 밀어내기위한 UIDirect
    /// </summary>
    public GameObject obj_UIDirct;
    /// <summary>
    /// 튜토리얼 휴식
    /// </summary>
    public GameObject obj_RelaxMode;
    /// <summary>
    /// 가이드
    /// </summary>
    public GameObject obj_Guide;
    public GameObject obj_Chat;
    // 스크립트에서 호출하는 백 버튼
    public static bool b_backBtn = true;

    void Update()
    {
        if (Input.GetKey(KeyCode.Home))
        {
        }
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKey(KeyCode.Menu))
        {
        }
    }

    void OnAppQuit()
    {
        // The quit popup is added to the UIInfo tracking at the system layer before it is shown.
        UIInfo info = new UIInfo(obj_appQuit, Define.Define.layer_SYSTEM, string.Empty, null, string.Empty, true);
        // Dictionary.Add throws if the same info object is already there; a new UIInfo is created
        // on every call.
        BackgroundManager.dicBS.Add(info, false);
        obj_appQuit.SetActive(true);
    }
}
