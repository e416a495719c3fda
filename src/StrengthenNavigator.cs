/*
 * Performs a one-shot redirect after returning from a dungeon or an upgrade. Once the static
 * b_navigator is raised, the next LateUpdate clears it and branches on DungeonGlobal.gLastStart.
 * Restart, next or previous starts branch again on the dungeon type: select or north-land popups,
 * secret, alliance, daily windows, or nothing for PvP. Upgrade starts open the creature or item
 * inventory, and a PvP start reopens pet battle. Several branches reset gLastStart to NONE, and
 * some also set the dungeon type back to NORMAL, so the same redirect is not repeated.
 */
using UnityEngine;

public class StrengthenNavigator : MonoBehaviour {

    /// <summary>
    /// Raised elsewhere as a request; LateUpdate consumes it.
    /// </summary>
    public static bool b_navigator = false;    

    // Use this for initialization
    void Start () {

        
    }
    /// <summary>
    /// The SECRET branch below uses EventSecret._EventSecret; that static reference is set to null
    /// when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        EventSecret._EventSecret = null;
    }

    void LateUpdate() {
        
        if (!b_navigator)
        {
            return;
        }
        // Cleared before dispatching, so the redirect happens once per request even though
        // LateUpdate runs every frame.
        b_navigator = false;

        DUNGEON_START_MODE_CHECK(DungeonGlobal.gLastStart);
    }

    private void DUNGEON_START_MODE_CHECK(Define.DUNGEON_START Mode)
    {
        switch (Mode)
        {
            case Define.DUNGEON_START.NONE:
                break;

            case Define.DUNGEON_START.RESTART:
            case Define.DUNGEON_START.NEXT:
            case Define.DUNGEON_START.BEFORE:
                // The three restart-style starts share one handling, chosen by the type of the
                // last dungeon.
                switch (DungeonGlobal.m_gDunType)
                {
                    case Define.DungeonType.NORMAL:
                        
                        // 던전 다시 하기시 북부대륙은 맵화면으로 보내준다.
                        WorldMapData worldMapData = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
                        // Worlds whose MLT_Kind is 3 open NorthLandSelectPopupOpen; all others
                        // open the dungeon select popup. This branch leaves gLastStart and the
                        // dungeon type unchanged.
                        if (worldMapData.MLT_Kind == 3)
                        {
                            EventDungeon._EventDungeon.NorthLandSelectPopupOpen();
                        }
                        else
                        {
                            StartCoroutine(EventDungeon._EventDungeon.DungeonSelectPopupOpen());
                        }
                        break;

                    case Define.DungeonType.SECRET:
                        // Reset before the coroutine starts, so a later request does not route
                        // back here.
                        DungeonGlobal.gLastStart = Define.DUNGEON_START.NONE;
                        DungeonGlobal.m_gDunType = Define.DungeonType.NORMAL;  //다시 기존 던전 타입으로 리셋
                        StartCoroutine(EventSecret._EventSecret.checkShowSecretDungeon());
                        break;
                    case Define.DungeonType.ALLIANCE_WAR:
                        DungeonGlobal.gLastStart = Define.DUNGEON_START.NONE;
                        DungeonGlobal.m_gDunType = Define.DungeonType.NORMAL;

                        StartCoroutine(Singleton<EventAssociation>.Instance.OnAssociationOpen());
                        break;
                    case Define.DungeonType.DAILY:
                        DungeonGlobal.gLastStart = Define.DUNGEON_START.NONE;
                        DungeonGlobal.m_gDunType = Define.DungeonType.NORMAL;
                        Singleton<EventDayDungeonWindow>.Instance.onShow();
                        break;
                    // Nothing is opened and gLastStart is left as it is.
                    case Define.DungeonType.PVP:
                        // 강화후 PVP 종료시 알림팝업 제거
                        break;
                    default:
                        break;
                }
                break;
            // TEAM_STR and SKILL_STR both lead to the creature inventory.
            case Define.DUNGEON_START.TEAM_STR:
                NavigatorCreatureInven();
                break;
            // 숨겨진던전 강화
            case Define.DUNGEON_START.SKILL_STR:
                NavigatorCreatureInven();
                break;
            case Define.DUNGEON_START.EQUIP_STR:
                NavigatorItemInven();
                break;
            case Define.DUNGEON_START.PVP:
                // Reset before the pet battle coroutine is started.
                DungeonGlobal.gLastStart = Define.DUNGEON_START.NONE;
                DungeonGlobal.m_gDunType = Define.DungeonType.NORMAL;
                StartCoroutine(EventPetBattle.instance.OnClickPetBattle());
                break;
            default:
                break;
        }
    }
    private void NavigatorCreatureInven()
    {
        // Both deck flags are cleared before the inventory opens.
        UpdateDeckModel.DeckAble = false;
        UpdateDeckModel.DeckSwitch = false;

        EventPetInven.ep.OnPetInvenOpen();
        EventPetInven.ep.Menu_Alaways.SetActive(true);
        EventPetInven.ep.Menu_CreInven.SetActive(true);
        EventPetInven.ep.Menu_TeamManager.SetActive(true);
        EventPetInven.ep.BasicUI.SetActive(true);
        // Colliders on these three buttons are turned back on so they respond to clicks again.
        EventPetInven.ep.BasicUI.transform.FindChild("Btn_CleanDeck").collider.enabled = true;
        EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info").collider.enabled = true;
        EventPetInven.ep.BasicUI.transform.FindChild("Btn_MoveDeck").collider.enabled = true;
        EventPetInven.ep.DetailUI.SetActive(false);
        if (EventPetInven.ep.DunArrow.activeInHierarchy)
            EventPetInven.ep.DunArrow.SetActive(false);

        // 강화한 결과가 적용되었으므로 재시작 정보를 NONE 으로 바꾸어 주는 것이 여기서는 맞다고 생각한다. 
        if (DungeonGlobal.gLastStart != Define.DUNGEON_START.NONE)
        {
            DungeonGlobal.gLastStart = Define.DUNGEON_START.NONE;
        }

        // Runs after gLastStart has been reset.
        EventMainUI.em.DrawCharacterDeath(true);
    }

    // 숨겨진던전 강화추가
    private void NavigatorItemInven()
    {
        // Opens the item inventory; afterwards this follows the same reset and redraw steps as
        // NavigatorCreatureInven.
        FunctionInventory._FunctionInventory.OnInventory();

        // 강화한 결과가 적용되었으므로 재시작 정보를 NONE 으로 바꾸어 주는 것이 여기서는 맞다고 생각한다. 
        if (DungeonGlobal.gLastStart != Define.DUNGEON_START.NONE)
        {
            DungeonGlobal.gLastStart = Define.DUNGEON_START.NONE;
        }

        EventMainUI.em.DrawCharacterDeath(true);
    }
}
