/*
 * Shows the pet that belongs to one party slot (CheckNum): its icon, the spawned pet model and its
 * skill buttons. Start sets the fields, registers initData with D_GLOBAL's init callbacks, and
 * runs it once. Each run rebuilds Pets from DungeonGlobal. It then either hides this object or
 * spawns the pet at the player's pose, strips its monster and PVP components, adds a bottom
 * effect, and wires StateUI and up to two skill buttons to the PETCTR. Last, it registers the pet
 * with DungeonGlobal and shows the widget.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LoadDunPet : EffectMaker
{
    /// <summary>
    /// CheckNum indexes Pets, not BATTLE_POSITION. If the player's own position has no pet, that
    /// position adds nothing and later positions shift down by one. Example: the player is at
    /// SECOND and only FOURTH has a pet, so Pets is [null, null, item] and CheckNum 2 shows
    /// FOURTH's pet.
    /// </summary>
    public int CheckNum;
    bool CHECK;
    GameObject Main;
    List<PetItem> Pets;

    public void initData()
    {
        // initData runs again through addFuncInit. Clearing first stops entries from piling up
        // across runs, which would leave CheckNum pointing at stale slots.
        Pets.Clear();
        List<BATTLE_POSITION> posList = new List<BATTLE_POSITION>
        {
            BATTLE_POSITION.FIRST,
            BATTLE_POSITION.SECOND,
            BATTLE_POSITION.THIRD,
            BATTLE_POSITION.FOURTH
        };

        foreach (BATTLE_POSITION pos in posList)
        {
            PetItem temPetItem = DungeonGlobal.getPetItem(pos);
            if (temPetItem != null)
            {
                Pets.Add(temPetItem);
            }
            else if ((int)pos != DungeonInCharacter.Pos)
            {
                Pets.Add(null);
            }
        }

        // CHECK follows the current slot on every call, so an emptied slot hides the widget again.
        CHECK = Pets[CheckNum] != null;

        if (!CHECK)//데이터 없으면 출력안함
        {
            Main.SetActive(false);
        }
        else
        {
            int dbIndex = 1;
            PetData temPetData = new PetData();
            string iconSpriteName = string.Empty;

            temPetData = Singleton<XMLSingleton>.Instance.FindPetList(Pets[CheckNum].TableIndex);
            // A missing table row returns before the MAINUI and auto-button steps at the end, and
            // Main keeps whatever active state it already had.
            if (temPetData == null)
            {
                Debug.LogError(string.Format("FindPetList index:{0} is null", Pets[CheckNum].TableIndex));
                return;
            }
            iconSpriteName = temPetData.Cre_Icon;
            dbIndex = Pets[CheckNum].DBIndex;
            Main.transform.FindChild("BG_ICON/Icon").GetComponent<UISprite>().spriteName = iconSpriteName;            

            // pet 생성
            GameObject pet = null;
            if( DunCallSample._VerCDN )
            {
                // The player's pose is applied at creation and again afterwards. With no player,
                // the pet sits at the origin with no rotation.
                pet = CDNLoadManager.CreateModel( temPetData.Cre_Model, DungeonGlobal.Player != null ? DungeonGlobal.Player.transform.position : Vector3.zero
                                                                                , DungeonGlobal.Player != null ? DungeonGlobal.Player.transform.rotation : Quaternion.Euler(0, 0, 0) );
                if (DungeonGlobal.Player != null)
                {
                    pet.transform.localRotation = DungeonGlobal.Player.transform.rotation;
                    pet.transform.localPosition = DungeonGlobal.Player.transform.position;
                }
            }
            else
            {
                // Pet models are loaded from the Monster folder. The monster-only components are
                // removed below so the prefab acts as a pet.
                pet = (GameObject)Instantiate(Resources.Load("Monster/" + temPetData.Cre_Model), 
                                              DungeonGlobal.Player != null ? DungeonGlobal.Player.transform.position : Vector3.zero, 
                                              DungeonGlobal.Player != null ? DungeonGlobal.Player.transform.rotation : Quaternion.Euler(0, 0, 0));
            }

            // The agent is switched off, so the pet is not moved by the NavMesh agent while it is
            // being set up.
            pet.GetComponent<NavMeshAgent>().enabled = false;
            PETCTR ctr = pet.GetComponent<PETCTR>();

            Destroy(pet.GetComponent<PVPControl>());
            Destroy(pet.GetComponent<MonScript>());

            ctr.enabled = true;
            ctr.DINDEX = dbIndex;
            pet.name = temPetData.Cre_Model;
            pet.tag = "Pet";
            // A trigger collider no longer blocks other colliders physically, but it still reports
            // trigger events.
            pet.collider.isTrigger = true;

            GameObject lowEffect = null;
            // makeEffect fills lowEffect through ref and reports success. Parenting and sizing
            // happen only when it succeeded.
            if (makeEffect(ref lowEffect, DungeonGlobal.D_GLOBAL.EFF_MyCre, ctr.get_effPos(Define.EffPos.BOTTOM), pet.transform.rotation))
            {
                lowEffect.transform.parent = pet.transform;

                // 원래 UIPET에서 하드코딩된 부분
                Transform shadowTrans = pet.transform.FindChild("EFF_Shadow01");
                // Scales the particle size by the shadow's x scale plus 0.10. A shadow scale of
                // 1.0 gives ×1.10, and 0.5 gives ×0.60. This needs an EFF_Shadow01 child on the
                // pet.
                lowEffect.GetComponent<ParticleSystem>().startSize *= (shadowTrans.localScale.x + 0.10f);			//효과크기

                lowEffect.transform.localPosition = new Vector3(0, Define.Define.F_BOT_DISP_Y_VAL, 0);
            }

            // 스킬 버튼 출력
            StateUI state = gameObject.GetComponent<StateUI>();
            state.enabled = true;
            state.isPetUI = true;
            state.PET = ctr;
            ctr.PetStateUI = state;
            // Routes the pet's HP updates into this widget's setHP.
            ctr.funcSetHP = state.setHP;

            // Sets up one skill button, found by child name under this object. An id of 0 hides
            // the button. Otherwise it binds UIPetSkill and CoolTime to this pet, and sets the
            // icon on the button and on its "/Back" child when they exist.
            DF_SK_UI_Init f_sk_ui_init = ( in_SK_ID, in_objName ) =>
            {
                Transform loadTrans = transform.FindChild( in_objName );
                if( loadTrans == null )
                    return;

                if( in_SK_ID == 0 )
                {
                    loadTrans.gameObject.SetActive( false );
                    return;
                }

                // 스킬 쿨타임 전당
                UIPetSkill skUI = loadTrans.GetComponent<UIPetSkill>();
                if( skUI != null )
                    skUI.Pet = ctr;

                // 스킬 버튼 아이콘 및 데이터 전달
                SkillData skData = Singleton<XMLSingleton>.Instance.FindSkillList( in_SK_ID );
                if( skData != null )
                {
                    UISprite skIcon = loadTrans.GetComponent<UISprite>();
                    if( skIcon != null )
                        skIcon.spriteName = skData.icon;

                    // 스킬 파티클 아이콘이 있으면 해당 스프라이트에 아이콘을 넣어줌
                    StringBuilder sb = new StringBuilder( in_objName );
                    sb.Append( "/Back" );
                    Transform loadBackIconTrans = transform.FindChild( sb.ToString() );
                    if( loadBackIconTrans != null )
                    {
                        UISprite skBackIcon = loadBackIconTrans.GetComponent<UISprite>();
                        if( skBackIcon != null )
                        {
                            skBackIcon.spriteName = skData.icon;
                        }
                    }


                    skUI.SetSkillData( skData );
                    skUI.setSkillReserveObjSprite( skData.icon );
                }

                // 스킬 쿨타임 연결
                CoolTime st = loadTrans.GetComponent<CoolTime>();
                if( st != null )
                    st.PET = ctr;

                skData = null;
            };

            // Two buttons, fed from Cre_Skill and Cre_Skill2.
            f_sk_ui_init( temPetData.Cre_Skill, "SK1" );
            f_sk_ui_init( temPetData.Cre_Skill2, "SK2" );

            // 던전내 펫 전달
            DungeonGlobal.add_pet( ctr.gameObject );

            // 로드펫 Main.SetActive(true) 가 SKILL UI 가 생성 되기 전에 되어 버리기 때문에  
            // ctr.initData() 가 다른 곳에 호출 되고 있으므로 다른 곳에 것을 제거하고 
            // 여기서 Main.SetActive(true) 해준다.
            Main.SetActive(true);

            // 스킬 버튼 및, 스킬 데이터 셋팅이 끝나면 스킬 쿨타임 설정
            if( state != null )
                ctr.setSKEnroll( state );                
        }

        // Runs on every call that gets this far, whether or not a pet was shown.
        if (DungeonGlobal.MAINUI)
            DungeonGlobal.MAINUI.alpha = 0;


        // 오토 버튼사용중 일때
        if (DungeonGlobal.DUNGEONAUTO && DungeonGlobal.D_GLOBAL.AUTOBTN != null)
        {
            DungeonGlobal.D_GLOBAL.AUTOBTN.setEffActive(false);
        }
    }

	void Start()
	{
		// Main is this object itself, so hiding it also hides the SK1 and SK2 children that the
		// button setup looks up under this transform.
		Main = this.gameObject;
		Pets = new List<PetItem>();

        // Registered before the first call. initData then runs again each time D_GLOBAL fires its
        // init callbacks.
        DungeonGlobal.D_GLOBAL.addFuncInit(new DelegateFunc_no_arg(initData));
        initData();
	}

    private delegate void DF_SK_UI_Init( int in_SK_ID, string in_objName );
}
