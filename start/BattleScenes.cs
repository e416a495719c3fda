// The battle scenes the game loads, Dungeon and Colosseum, as their scene files would hold them,
// and the prefabs their code loads by path (map, character, monsters): the game's own components
// on plain objects, their fields filled; the art is blank.
using UnityEngine;

public static partial class Scenes
{
    static void RegisterBattles()
    {
        Host.RegisterScene("Dungeon", DungeonScene);
        Host.RegisterScene("Colosseum", ColosseumScene);
        Resources.RegisterPrefab(Define.PATH.MAP_DATA + "Dungeon", DungeonMap);
        // the boss dungeon's map and the camera work of its boss (the boss table's prefab)
        Resources.RegisterPrefab(Define.PATH.MAP_DATA + "BossDungeon", BossDungeonMap);
        Resources.RegisterPrefab("BossCam/BossCam10001", BossCamera);
        // the reward card that the dungeon scene refers to, a prefab too
        Resources.RegisterPrefab("UI/RewardItem", RewardItem);
        foreach (string job in new[] { "Warrior", "Hunter", "Wizard" })
            Resources.RegisterPrefab("Character/" + job, () => Creature(job, "Player", true));
        foreach (string model in new[] { "Slime", "SlimeKing", "Puppy" })
            Resources.RegisterPrefab("Monster/" + model, () => Creature(model, "Monster", false));
        // the ring under each of the hero's pets
        Resources.RegisterPrefab("Effects/EFF_MyCre", () =>
        {
            GameObject ring = Root("EFF_MyCre");
            ring.AddComponent<ParticleSystem>();
            return ring;
        });
    }

    // a fighter as its model's prefab holds it: agent, body collider, the Range trigger that finds
    // targets, the bar over its head and the effect points; the hero's components (and the face the
    // character screens change) or a monster's
    static GameObject Creature(string name, string tag, bool hero)
    {
        GameObject root = Root(name);
        root.tag = tag;
        root.AddComponent<NavMeshAgent>();
        root.AddComponent<CapsuleCollider>();
        Animation clips = root.AddComponent<Animation>();
        // the swings and skills land halfway through their clips
        foreach (string swing in hero ? new[] { "AK1", "AK2", "SK1", "SK2", "SK_COMBO" } : new[] { "03", "04", "05", "06", "07" })
        {
            AnimationClip clip = new AnimationClip();
            clip.AddEvent(new UnityEngine.AnimationEvent { functionName = hero ? "SendDamage" : "SendPlayer", time = 0.5f });
            // the hero's skills tell it that they are cast, which counts them in the combo bar
            if (hero && swing.StartsWith("SK")) clip.AddEvent(new UnityEngine.AnimationEvent { functionName = "SK_EFF_ACTIVE", time = 0.1f });
            clips.AddClip(clip, swing);
        }
        // the target finder's sphere, which a touch's ray passes through
        GameObject range = Child(root, Define.Define.str_Range);
        range.layer = LayerMask.NameToLayer("Ignore Raycast");
        SphereCollider sphere = range.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        range.AddComponent<CheckMon>().SearchOBJ = root;
        GameObject bar = Child(root, Define.Define.str_BAR);
        foreach (string gauge in new[] { "HPBAR", "MPBAR" })
        {
            GameObject slider = Child(bar, gauge);
            slider.AddComponent<UISlider>();
            Child(slider, "Foreground").AddComponent<UISprite>();
        }
        Child(root, "EFF_Shadow01");
        SkinnedMeshRenderer body = Child(root, "Body").AddComponent<SkinnedMeshRenderer>();
        root.AddComponent<Skill>();
        // one model serves in the dungeon and in the arena, a monster's also as a pet; each use
        // enables its controller and drops the others
        if (hero)
        {
            Player player = Add<Player>(root);
            player.RunEFF = Child(root, "RunEFF");
            player.RING = Child(root, "RING");
            Child(root, "Face").AddComponent<SkinnedMeshRenderer>();
            Add<PVPPlayer>(root);
        }
        else
        {
            Child(root, Define.PATH.MONSTER_TARGET_RING).AddComponent<ParticleSystem>();
            // a boss's opening clip, which a boss dungeon plays
            Add<MonScript>(root).arrBossStartAni = new[] { "13" };
            Add<PETCTR>(root);
            Add<PVPControl>(root);
        }
        foreach (CreatureBase controller in root.GetComponents<CreatureBase>())
        {
            controller.SkinnedMesh = new[] { body };
            controller.MeshRen = new MeshRenderer[0];
            controller.enabled = false;
        }
        return root;
    }

    // the dungeon map: its ground, the way points each battle position walks to, the hero's load
    // point and one monster zone with four spawn points and the boss's place
    static GameObject DungeonMap()
    {
        GameObject map = MapGround("Dungeon");

        GameObject zone = Child(map, "Zone1", false);
        zone.transform.localPosition = new Vector3(0, 0, 600);
        // the zone's trigger, which a touch's ray passes through
        zone.layer = LayerMask.NameToLayer("Ignore Raycast");
        BoxCollider area = zone.AddComponent<BoxCollider>();
        area.size = new Vector3(600, 100, 600);
        area.isTrigger = true;
        ReswanMonster spawn = Add<ReswanMonster>(zone);
        spawn.Point = new GameObject[Define.Define.StageGroup_MonCount];
        for (int i = 0; i < spawn.Point.Length; i++)
        {
            spawn.Point[i] = Child(zone, "Point" + (i + 1));
            spawn.Point[i].transform.localPosition = new Vector3(i * 40 - 60, 0, 80);
        }
        spawn.BossPosition = Child(zone, "BossPosition");
        spawn.BossPosition.transform.localPosition = new Vector3(0, 0, 140);
        zone.SetActive(true);
        return map;
    }

    // a map's ground, the way points each battle position walks to and the hero's load point
    static GameObject MapGround(string name)
    {
        GameObject map = Root(name);
        map.AddComponent<BoxCollider>().size = new Vector3(2000, 1, 2000);
        GameObject way = Child(map, "WayPoint");
        GameObject group = Child(way, "WayPoint_Group1");
        for (int i = 1; i <= 4; i++) Child(group, i.ToString()).transform.localPosition = new Vector3(0, 0, 600);

        GameObject load = Child(map, "LoadPlayer", false);
        for (int i = 1; i <= 4; i++) Child(load, "LoadPlayer_" + i).transform.localPosition = new Vector3(i * 30 - 75, 0, 0);
        Add<LoadCharacter>(load);
        load.SetActive(true);
        return map;
    }

    // the boss dungeon's map: no monster zone, the boss's place, where BossDungeon brings the boss
    // of the boss table
    static GameObject BossDungeonMap()
    {
        GameObject map = MapGround("BossDungeon");
        Add<BossDungeon>(Child(map, "Boss")).transform.localPosition = new Vector3(0, 0, 700);
        return map;
    }

    // a boss's camera work: the opening with its camera, whose clip's event BossDirct turns into a
    // zoom and a shake of the dungeon's camera, and the closing
    static GameObject BossCamera()
    {
        GameObject root = Root("BossCam10001");
        GameObject start = Child(root, "StartAni");
        Clip(start, 2f, "ZoomInShake", 0.5f);
        Child(start, "Camera").AddComponent<Camera>();
        Add<BossDirct>(start);
        Clip(Child(root, "EndAni"), 1f);
        return root;
    }

    // an object's animation with one clip of that length, and its event at a time into it
    static void Clip(GameObject go, float length, string function = null, float time = 0f)
    {
        AnimationClip clip = new AnimationClip { length = length };
        if (function != null) clip.AddEvent(new UnityEngine.AnimationEvent { functionName = function, time = time });
        Animation animation = go.AddComponent<Animation>();
        animation.AddClip(clip, go.name);
        animation.clip = clip;
    }

    // a reward card of the dungeon's end: a pet's icon and rank or an item's slot, and the name
    static GameObject RewardItem()
    {
        GameObject card = Root("RewardItem");
        Sprites(card, "CreatureReward/Icon", "CreatureReward/Icon/Rank");
        Slot(card, "ItemReward/Slot");
        Labels(card, "NameBox/value");
        return card;
    }

    static void DungeonScene()
    {
        // the scene's baked lightmap slots, which the map's lightmaps fill
        LightmapSettings.lightmaps = new LightmapData[Define.Define.i_LightMapTextureCnt];
        Popups();
        GameObject root = Root("DungeonGlobal");
        DungeonGlobal dungeon = Add<DungeonGlobal>(root);

        GameObject focus = Root("FocusCamera");
        Add<FocusCamera>(focus);
        GameObject camera = Child(focus, "DungeonCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Add<CameraShake>(camera);
        Add<SmoothLookAt>(camera).enabled = false;
        focus.SetActive(true);

        Manager<AllianceWar>("AllianceWarCtrl");
        Manager<BossRoom>("BossRoomCtrl");
        Manager<CoolTimeManager>("CoolTimeManager");
        ConcentratedFireManager fire = Manager<ConcentratedFireManager>("ConcentratedFireManger");
        Manager<SkillRoutineManager>("SkillRoutineManager");
        Manager<SkillReservationManager>("SkillReservationManager");

        GameObject position = Child(root, "POSITION");
        for (int i = 1; i <= 4; i++) Child(position, i.ToString()).transform.localPosition = new Vector3(0, 0, (i - 1) * 30);
        Child(position.transform.FindChild("1").gameObject, "CameraPos").transform.localPosition = new Vector3(-300, 200, 0);
        dungeon.POSITION = position;
        dungeon.OutLineMaterial = new Material(Shader.Find("Outlined/Silhouetted Diffuse"));
        dungeon.OutLineOverlayMaterial = new Material(Shader.Find("Outlined/Silhouette Only"));
        dungeon.FadeShader = Shader.Find("Transparent/Diffuse");
        dungeon.DIR_SIGNAL = Child(root, "DIR_SIGNAL", false);
        dungeon.Targeting_EFF = Child(root, "Targeting_EFF", false);
        foreach (string effect in new[] { "EFF_MyCre", "Miss", "Critical", "Default_Hit_EFF", "LVUP_EFF", "CREATE_EFF", "BOSS_REGEN", "EFF_AngryAura" })
        {
            GameObject go = Resources.Load("Effects/" + effect) as GameObject;
            typeof(DungeonGlobal).GetField(effect).SetValue(dungeon, go);
        }

        // the interface: a 2D root whose camera holds the dungeon's HUD and its end display
        GameObject ui = Root("UI Root (2D)");
        GameObject uiCamera = Child(ui, "Camera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        GameObject anchor = Child(uiCamera, "Anchor");
        GameObject hud = Child(anchor, "DungeonUI");
        dungeon.LV_POS = hud;
        GameObject main = Child(hud, "MainUI");
        main.AddComponent<UIPanel>();
        dungeon.Blind = Child(hud, "Blind", false);
        dungeon.BOSS_EXIT_POPUP = Child(hud, "BossExitPopup");
        dungeon.BossAppar = Child(hud, "BossAppar", false);
        dungeon.TouchPopup = Button(hud, "TouchPopup", root, "RewardDelay", false);
        dungeon.IC_BUFF_EXP = Child(hud, "IC_BUFF_EXP");
        dungeon.IC_BUFF_EXP.AddComponent<UISprite>();
        dungeon.IC_BUFF_GOLD = Child(hud, "IC_BUFF_GOLD");
        dungeon.IC_BUFF_GOLD.AddComponent<UISprite>();
        dungeon.IC_BUFF_SPEED = Child(hud, "IC_BUFF_SPEED");
        dungeon.IC_BUFF_SPEED.AddComponent<UISprite>();
        dungeon.test_dunStartBtn = Child(hud, "TestStart", false);
        dungeon.tuto_Btn_Auto = Button(main, "Auto", root, "DungeonAutoOnOff");
        dungeon.tuto_Btn_Auto.AddComponent<UISprite>();
        // the auto button's glow, on while the team plays by itself
        Child(dungeon.tuto_Btn_Auto, "AUTO", false);
        dungeon.AUTOBTN = Add<EffectToggleBtn>(dungeon.tuto_Btn_Auto);
        dungeon.tuto_Btn_GameSpeed = Button(main, "Speed", root, "DungeonSpeed");
        dungeon.DungeonSpeedBTN = dungeon.tuto_Btn_GameSpeed.AddComponent<UISprite>();
        dungeon.label_mapName = Label(hud, "MapName");
        dungeon.label_RemainTime = Label(hud, "RemainTime");
        // the pause button and its popup: stay, or leave the run for the village
        GameObject exit = Child(ui, "DUN_UI", false);
        DUN_EXIT pause = Add<DUN_EXIT>(exit);
        dungeon.Pause_Btn = Button(main, "Pause", exit, "POPUPVIEW");
        pause.PausePopup = Child(exit, "PausePopup", false);
        Button(pause.PausePopup, "Btn_Continue", exit, "POPUPHIDE");
        Button(pause.PausePopup, "Btn_Exit", root, "GoVillage");
        exit.SetActive(true);
        dungeon.Btn_HalfMode = Button(main, "HalfMode", root, "DungeonHalfOnOff");
        dungeon.Btn_HalfMode.AddComponent<UISprite>();
        dungeon.Conti_mode_exit_Btn = Child(main, "ContiExit", false);
        dungeon.Conti_remainText = Child(main, "ContiRemain", false);
        Label(dungeon.Conti_remainText, "Name");
        dungeon.UI_Bar_ORG = Child(hud, "Bar", false);
        Hero(main);
        Combo(hud);
        Rage(main, hud);
        // the buttons the first tutorial dungeon turns off and back on
        dungeon.tuto_Btn_Skill1 = main.transform.FindChild("User/SK1").GetComponent<UIButtonMessage>();
        dungeon.tuto_Btn_Skill2 = main.transform.FindChild("User/SK2").GetComponent<UIButtonMessage>();
        dungeon.tuto_Btn_Angry = main.transform.FindChild("Angry/Point/Back").GetComponent<UIButtonMessage>();
        dungeon.tuto_Btn_Skill = new UIButtonMessage[0];
        // the friend helper's button, which calls the friend chosen before the dungeon
        dungeon.tuto_Btn_SocialSkill = Button(main, "Social", null, "OnClickSocialSkill");
        dungeon.tuto_Btn_SocialSkill.AddComponent<UISprite>();
        dungeon.SocialSkill = Add<SocialSkill>(dungeon.tuto_Btn_SocialSkill);
        dungeon.tuto_Btn_Menu_exit = Child(main, "MenuExit");
        // the concentrated fire: a tap opens a short slowed window in which a tapped monster
        // becomes the team's target
        GameObject toggle = Button(main, "FireToggle", fire.gameObject, "delay_Time_CF");
        toggle.AddComponent<UISprite>();
        Child(toggle, "AUTO", false);
        fire.effToggleBtn = Add<EffectToggleBtn>(toggle);
        Label(Child(fire.effToggleBtn.gameObject, "ReserveImage"), "lbReserveCount");

        GameObject boss = Child(hud, "BossUIHP");
        boss.AddComponent<UIPanel>();
        Label(boss, "Name");
        Child(boss, Define.Define.str_BOSS_UI_HP_BAR).AddComponent<UISlider>();
        EndDisplay(hud, root);
        dungeon.prefab_RewadITEM = Resources.Load("UI/RewardItem") as GameObject;
        GameObject tutorial = Child(ui, "Tutorial", false);
        NewTutorialManger guide = Add<NewTutorialManger>(tutorial);
        guide.spChar0 = Child(tutorial, "Char0").AddComponent<UISprite>();
        guide.spChar1 = Child(tutorial, "Char1").AddComponent<UISprite>();
        guide.MainUICamera = uiCamera.GetComponent<Camera>();
        // the first tutorial dungeon's steps: a talk tapped on, an arrow on a button, and the skip
        guide.Window = Child(tutorial, "Window", false);
        guide.TalkPopup = Button(guide.Window, "Talk", tutorial, "skipText", false);
        guide.talkLabel = Label(guide.TalkPopup, "Text");
        guide.btnArrow = Button(guide.Window, "Arrow", tutorial, "onClickArrow", false);
        Child(guide.btnArrow, "wrap_circle");
        guide.excuteButtonList = new[] { null, dungeon.tuto_Btn_Auto.GetComponent<UIButtonMessage>() };
        guide.startButtonList = new UIButtonMessage[0];
        guide.btnSkip = Child(tutorial, "Btn_Skip", false);
        guide.btnSkipEffect = Child(guide.btnSkip, "Effect", false);
        tutorial.SetActive(true);
        // the alliance war's parts (start/Alliance.cs)
        AllianceWarScene();
        ui.SetActive(true);
        root.SetActive(true);
    }

    // a manager the scene holds on its own root object
    static T Manager<T>(string name) where T : Component
    {
        GameObject go = Root(name);
        T manager = Add<T>(go);
        go.SetActive(true);
        return manager;
    }

    // the end of a dungeon: the result with each fighter's experience bar, the reward and the way out
    static void EndDisplay(GameObject hud, GameObject dungeon)
    {
        GameObject end = Child(hud, "EndDisplay");
        foreach (string name in new[] { "ResultUI_Eff", "LoseUI" })
            Child(end, name);
        // a defeat's ways to the windows that strengthen the team, its equipment and its skills
        GameObject loose = Child(end, DungeonGlobal.STR_LOOSE_MOV_BTN);
        foreach (string button in new[] { "TeamSTR", "EquipSTR", "SkillSTR" })
            Button(loose, button, dungeon, button);
        GameObject move = Child(end, "MoveBtn");
        foreach (string[] button in new[] { new[] { "Restart", "Restart" }, new[] { "GoVillage", "GoVillage" }, new[] { "NextDungeon", "SelectDungeon" },
            new[] { "GoVillageCenter", "GoVillage" }, new[] { "GoVillageLeft", "GoVillage" }, new[] { "RestartRight", "Restart" } })
            Button(move, button[0], dungeon, button[1], !button[0].EndsWith("Center") && !button[0].EndsWith("Left") && !button[0].EndsWith("Right"));
        Label(move.transform.FindChild("NextDungeon").gameObject, "Child");
        GameObject result = Child(end, "ResultUI");
        Label(Child(result, "Exp"), "ExpValue");
        Label(Child(result, "Gold"), "GoldValue");
        for (int i = 1; i <= 4; i++)
        {
            GameObject bar = Child(result, "ExpBar" + i);
            bar.AddComponent<UISlider>();
            Label(bar, "Lv");
            Label(bar, "ExpValue");
            Child(bar, "Icon").AddComponent<UISprite>();
            Child(bar, "Rank").AddComponent<UISprite>();
            Child(Child(bar, "LevelUPShow"), "test_LevelUP");
        }
        GameObject aw = Child(end, "ResultUI_AW");
        Label(Child(aw, "Gold"), "GoldValue");
        Label(Child(aw, "Score"), "ScoreValue");
        Child(Child(end, "Reward"), "reward");
    }

    // the combo bar: the skills tapped in a row and the time left to go on
    static void Combo(GameObject hud)
    {
        GameObject go = Child(hud, "ComboSkill", false);
        ComboSkillManager combo = Add<ComboSkillManager>(go);
        combo.panel = Child(go, "Panel");
        // the three skills of a combo, one slot each
        combo.spSlot = new UISprite[3];
        for (int i = 0; i < combo.spSlot.Length; i++) combo.spSlot[i] = Child(combo.panel, "Slot" + (i + 1)).AddComponent<UISprite>();
        combo.block = Child(go, "Block");
        combo.btn = Child(go, "Btn").AddComponent<UISprite>();
        combo.sliderGroup = Child(go, "Slider");
        combo.sliderBarTween = Child(combo.sliderGroup, "Bar").AddComponent<TweenWidth>();
        combo.FindEffGroup = Child(go, "FindEff");
        // the effect of a combo found, which hides itself at its clip's end
        Clip(combo.FindEffGroup, 1f, "OnFinishShowFindSkill", 1f);
        Add<FindComboSkillEffHandler>(combo.FindEffGroup);
        // named as the hero's combo clip, which the hero plays by the tapped button's name
        GameObject slot = Child(go, "SK_COMBO", false);
        slot.AddComponent<UISprite>();
        Child(slot, "Back").AddComponent<UISprite>();
        Label(Child(slot, "ReserveImage"), "lbReserveCount");
        slot.AddComponent<CoolTime>();
        Add<ComboSkillSlot>(slot);
        // the button a completed combo shows fires it, as the hero's skill buttons do theirs
        Message(combo.btn.gameObject, slot, "SkillUse");
        slot.SetActive(true);
        go.SetActive(true);
    }

    // the rage gauge, whose icon takes a tap once the gauge is full, and the place its cutscene plays
    static void Rage(GameObject main, GameObject hud)
    {
        GameObject go = Child(main, "Angry", false);
        AngrySkill rage = Add<AngrySkill>(go);
        GameObject point = Child(go, "Point");
        point.AddComponent<UISlider>();
        Button(point, "Back", go, "AngrySkillActive").AddComponent<UISprite>();
        Child(go, "Full", false);
        Child(go, "Nomal");
        rage.AngryUI = Child(hud, "AngryUI", false);
        rage.AngPlay = Child(go, "AngPlay", false);
        go.SetActive(true);
    }

    // the hero's portrait: its skill buttons, each with its cooldown and the skill it links
    static void Hero(GameObject main)
    {
        StateUI hero = Portrait(main, "User", false);
        var pets = new System.Collections.Generic.List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            StateUI pet = Portrait(main, "Pet" + (i + 1), true);
            pet.enabled = false;
            Add<LoadDunPet>(pet.gameObject).CheckNum = i;
            pets.Add(pet.transform);
        }
        hero.Pet = pets.ToArray();
        foreach (Transform t in pets) t.gameObject.SetActive(true);
        hero.gameObject.SetActive(true);
    }

    // a fighter's portrait: icon and health, and its two skill buttons, each with its cooldown and
    // the skill it links (the hero's) or plays (a pet's)
    static StateUI Portrait(GameObject main, string name, bool pet)
    {
        GameObject user = Child(main, name, false);
        GameObject icon = Child(user, "BG_ICON");
        icon.AddComponent<UISprite>();
        Child(icon, "Icon").AddComponent<UISprite>();
        Child(icon, "HP_bar").AddComponent<UISlider>();
        Child(user, "DarkTent");
        foreach (string skill in new[] { "SK1", "SK2" })
        {
            GameObject button = Child(user, skill, false);
            button.AddComponent<UISprite>();
            Child(button, "Back").AddComponent<UISprite>();
            Label(button, "lbSkillComboP");
            Label(Child(button, "ReserveImage"), "lbReserveCount");
            Child(button, "comboskillAble");
            Child(button, "ManaShortTxt");
            Add<CoolTime>(button);
            Message(button, button, "SkillUse");
            if (pet) Add<UIPetSkill>(button); else Add<LinkSkill>(button);
            button.SetActive(true);
        }
        StateUI state = Add<StateUI>(user);
        state.isPetUI = pet;
        state.Pet = new Transform[0];
        return state;
    }

    // the arena: its camera rig and door, the two sides' places, the HUD of each fighter, the timer
    // and the result panel
    static void ColosseumScene()
    {
        Popups();
        GameObject root = Root("ColGlobal");
        ColGlobal arena = Add<ColGlobal>(root);
        GameObject rig = Root("BZ_CA01");
        rig.AddComponent<Animation>();
        arena.MainCamera = Child(Child(rig, "Camera_MV"), "Main Camera").AddComponent<Camera>();
        rig.SetActive(true);
        arena.Door = Child(root, "Door");
        arena.Door.AddComponent<Animation>();
        Manager<CoolTimeManager>("CoolTimeManager");

        arena.My_Position = Places(root, "My_Position", -300);
        arena.Em_Position = Places(root, "Em_Position", 300);
        arena.Ending_Position = Places(root, "Ending_Position", 0);
        arena.My_StayPoint = Places(root, "My_StayPoint", -60);
        arena.Em_StayPoint = Places(root, "Em_StayPoint", 60);
        arena.unvisibleGameObject = new System.Collections.Generic.List<GameObject>();
        arena.list_outOfCam_HideGameObject = new System.Collections.Generic.List<GameObject>();
        arena.wallMaterial = new Material(Shader.Find("Transparent/Diffuse"));
        foreach (string effect in new[] { "EFF_AngryAura_red", "EFF_AngryAura_blue", "AGIUP", "HEAL", "STUN", "DONTMOVE", "FREEZE", "SLEEP", "EFF_MyCre", "Critical", "Temp", "Fear", "Default_Hit_EFF", "Miss" })
            typeof(ColGlobal).GetField(effect).SetValue(arena, Resources.Load("Effects/" + effect) as GameObject);

        GameObject ui = Root("UI Root (2D)");
        GameObject uiCamera = Child(ui, "UICamera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        GameObject pvp = Child(uiCamera, "PVPUI");
        GameObject huds = Child(pvp, "HUDList");
        for (int i = 0; i < 8; i++)
        {
            PVPHUD hud = Hud(huds, (i < 4 ? "My" : "Em") + (i % 4 + 1));
            (i < 4 ? arena.HUD_My : arena.HUD_Enemy).Add(hud);
        }
        arena.lbMyName = Label(pvp, "MyName");
        arena.lbEnemyName = Label(pvp, "EnemyName");
        arena.PSImage = Child(pvp, "PSImage", false);
        arena.CountSprite = Child(pvp, "Count").AddComponent<UISprite>();
        arena.lbTimer = Label(pvp, "Timer");
        arena.lbTimer.gameObject.SetActive(false);
        arena.testBtn = Child(pvp, "TestStart").AddComponent<ColTest>();
        arena.testAutoBtn = Child(pvp, "TestAuto");
        arena.FriendResult = Child(pvp, "FriendResult", false);
        Child(arena.FriendResult, "Result_Victory", false);
        Button(arena.FriendResult, "Btn_Exit", root, "onExit");
        Button(arena.FriendResult, "Btn_Restart", root, "onFriendBattleRestart");

        GameObject result = Child(pvp, "ResultPanel", false);
        PVPResultPanel panel = Add<PVPResultPanel>(result);
        panel.lbBeforeScore = Label(result, "BeforeScore");
        panel.lbGetScore = Label(result, "GetScore");
        panel.lbTotalScore = Label(result, "TotalScore");
        panel.lbAgainWin = Label(result, "AgainWin");
        panel.btnExit = Button(result, "Btn_Exit", root, "onExit").GetComponent<UIButtonMessage>();
        panel.btnRestart = Button(result, "Btn_Restart", root, "onRestart").GetComponent<UIButtonMessage>();
        panel.spWin = Child(result, "Win", false);
        panel.spLose = Child(result, "Lose", false);
        arena.ResultPanel = panel;

        GameObject exit = Child(ui, "DUN_UI", false);
        Add<DUN_EXIT>(exit);
        PVPExitWindow window = Add<PVPExitWindow>(exit);
        window.PausePopup = Child(exit, "PausePopup", false);
        window.PauseBtn = Child(exit, "PauseBtn");
        PauseWindow(window, uiCamera);
        exit.SetActive(true);
        ui.SetActive(true);
        root.SetActive(true);
    }

    // four numbered places, one per battle position, in a row across the arena
    static GameObject Places(GameObject root, string name, float z)
    {
        GameObject places = Child(root, name);
        places.transform.localPosition = new Vector3(0, 0, z);
        for (int i = 1; i <= 4; i++) Child(places, i.ToString()).transform.localPosition = new Vector3(i * 40 - 100, 0, 0);
        return places;
    }

    // one fighter's HUD: icon with level and rank, its two skills, its health and its dead mark
    static PVPHUD Hud(GameObject list, string name)
    {
        GameObject hud = Child(list, name, false);
        GameObject icon = Child(hud, "Icon");
        icon.AddComponent<UISprite>();
        Label(icon, "Label");
        Child(Child(icon, "RankObj"), "Rank").AddComponent<UISprite>();
        Child(hud, "Dead").AddComponent<UISprite>();
        foreach (string[] skill in new[] { new[] { "Skill", "SK1" }, new[] { "Skill2", "SK2" } })
        {
            GameObject button = Child(hud, skill[0]);
            button.AddComponent<BoxCollider>();
            GameObject sprite = Child(button, skill[1]);
            sprite.AddComponent<UISprite>();
            Child(sprite, "BackGround").AddComponent<UISprite>();
            Label(sprite, "lbSkillP");
            Label(sprite, "CoolTimeText");
        }
        Child(hud, "HPBAR").AddComponent<UISlider>();
        PVPHUD component = Add<PVPHUD>(hud);
        hud.SetActive(true);
        return component;
    }
}
