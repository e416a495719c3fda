// The scenes the game loads, as the engine's scene files would hold them: each builder creates the
// scene's root objects with the game's own components on them and fills their fields.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        // These names must match the ones passed to Application.LoadLevel. "Logo" is the default
        // that Program loads.
        Host.RegisterScene("Logo", Logo);
        RegisterBattles();
        RegisterDevTools();
        Host.RegisterScene("Login", LoginScene);
        Host.RegisterScene("Loading", LoadingScene);
        Host.RegisterScene("NewCreateCharacter", NewCreateCharacterScene);
        Host.RegisterScene("POPOVillage", VillageScene);
    }

    // a component added to an object that is still off, so Awake sees its fields filled
    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        // A child set active still stays hidden, and its components unwoken, while its root is
        // off.
        go.SetActive(active);
        return go;
    }

    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        // Roots start off. Each builder fills the fields and turns the root on last, and that is
        // when Awake runs.
        go.SetActive(false);
        return go;
    }

    static GameObject Button(GameObject parent, string name, GameObject target, string function, bool active = true)
    {
        GameObject go = Child(parent, name, active);
        // Message is what puts the UIButtonMessage on the object, which MsgButton reads back with
        // GetComponent. Target and function may be null, to be set later.
        Message(go, target, function);
        return go;
    }

    static UILabel Label(GameObject parent, string name, string text = "")
    {
        UILabel label = Child(parent, name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static UIInput Field(GameObject parent, string name) { return Child(parent, name).AddComponent<UIInput>(); }

    // the message box and the network block panel that each scene holds
    static void Popups()
    {
        GameObject root = Root("Popup");
        MsgBox msgBox = Add<MsgBox>(Child(root, "MsgBox"));
        // The box starts off; the three buttons and labels inside it show only when the box is
        // shown.
        msgBox.box = Child(msgBox.gameObject, "Box", false);
        msgBox.lbTitle = Label(msgBox.box, "Title");
        msgBox.lbMsg = Label(msgBox.box, "Message");
        msgBox.btnConfirm = MsgButton(msgBox.box, "BtnConfirm");
        msgBox.btnYES = MsgButton(msgBox.box, "BtnYes");
        msgBox.btnNO = MsgButton(msgBox.box, "BtnNo");

        BlockPannel block = Add<BlockPannel>(Child(root, "Block"));
        // The panel starts off, so the block and indicator, though made active, are hidden until
        // the panel turns on.
        GameObject panel = Child(block.gameObject, "Panel", false);
        block.panel = panel.AddComponent<UIPanel>();
        panel.AddComponent<Animation>();
        block.block = Child(panel, "Block");
        block.indicator = Child(panel, "Indicator");
        block.ErrBox = Child(panel, "ErrBox", false);
        block.msg = Label(block.ErrBox, "Message");
        // Retry and quit both send to the block panel's own object.
        block.btnOK = Button(block.ErrBox, "BtnRetry", block.gameObject, "onRetry");
        block.btnCritical = Button(block.ErrBox, "BtnQuit", block.gameObject, "onCrash");
        root.SetActive(true);
    }

    static MsgBoxBtn MsgButton(GameObject parent, string name)
    {
        GameObject go = Button(parent, name, null, null);
        MsgBoxBtn button = go.AddComponent<MsgBoxBtn>();
        button.btn = go.GetComponent<UIButtonMessage>();
        button.btnLabel = Label(go, "Label");
        return button;
    }

    static void Logo()
    {
        GameObject root = Root("Logo");
        LogoManager logo = Add<LogoManager>(root);
        logo.m_logoTexture1 = Child(root, "Logo1").AddComponent<UITexture>();
        // Only the first logo starts shown. The second and the network box start off.
        logo.m_logoTexture2 = Child(root, "Logo2", false).AddComponent<UITexture>();
        logo.NetworkBox = Child(root, "NetworkBox", false);
        root.SetActive(true);
    }

    static void LoginScene()
    {
        Popups();
        GameObject root = Root("Login");
        Login login = Add<Login>(root);
        login.PanelLogin = Child(root, "PanelLogin");
        login.In_LoginID = Field(login.PanelLogin, "InputID");
        login.In_LoginPwd = Field(login.PanelLogin, "InputPassword");
        login.btnLogin = Button(login.PanelLogin, "BtnLogin", root, "StartLogin");
        Button(login.PanelLogin, "BtnCreateAccount", root, "ShowCreatePanel");

        login.CreatePanel = Child(root, "CreatePanel", false);
        login.In_CreateID = Field(login.CreatePanel, "InputID");
        login.In_CreatePwd1 = Field(login.CreatePanel, "InputPassword");
        login.In_CreatePwd2 = Field(login.CreatePanel, "InputPasswordAgain");
        login.btnJoin = Button(login.CreatePanel, "BtnJoin", root, "checkCreateInfo");
        // The join button also carries a UISprite, which the other buttons here lack.
        login.btnJoin.AddComponent<UISprite>();
        Button(login.CreatePanel, "BtnClose", root, "closeCreatePanel");

        login.PanelPublish = Child(root, "PanelPublish");
        Child(login.PanelPublish, "TouchBox").AddComponent<BoxCollider>();
        login.lbVersion = Label(root, "Version");
        login.LoginTexture = Child(root, "Background").AddComponent<UITexture>();
        login.AgeIcon = Child(root, "AgeIcon", false);
        login.Exit = Child(root, "Exit", false);
        Button(login.Exit, "BtnQuit", root, "OnClickQuit");
        Button(login.Exit, "BtnCancel", root, "OnClickCancel");

        // the publisher logo's clip starts the patcher; the patcher then shows the BI clip, whose end
        // brings up the server and language choice or the login panel
        GameObject logo = Child(root, "PublisherLogo");
        Add<PublisherLogoHandler>(logo);
        // The clip's start and end events call these named functions on the logo object, which
        // carries PublisherLogoHandler.
        ClipEvents logoClip = Add<ClipEvents>(logo);
        logoClip.onStart = "onAniStart";
        logoClip.onEnd = "onAniEnd";
        login.o_Patcher = Child(root, "Patcher");
        Add<DunCallSample>(login.o_Patcher).NetworkBox = Child(login.o_Patcher, "NetworkBox", false);
        login.goBI = Child(root, "BI", false);
        Add<BIAnimationEventHandler>(login.goBI);
        Add<ClipEvents>(login.goBI).onEnd = "OnFinishBIAnimation";

        GameObject go = Child(root, "Option");
        OptionSelectHandler option = Add<OptionSelectHandler>(go);
        option.panel = Child(go, "Panel", false);
        option.selectPopup = Child(option.panel, "Select");
        // in the order OptionSelectHandler lists them: Master, Challenger; English, Korean
        option.btnServer = new[] { Choice(option.selectPopup, "BtnServer1", go, "OnTriggerShotServer", "1"), Choice(option.selectPopup, "BtnServer2", go, "OnTriggerShotServer", "2") };
        option.btnLanguage = new[] { Choice(option.selectPopup, "BtnEnglish", go, "OnTriggerShotLocale", "en"), Choice(option.selectPopup, "BtnKorean", go, "OnTriggerShotLocale", "ko") };
        Button(option.selectPopup, "BtnOk", go, "OnClickSelectOk");
        option.confirmPopup = Child(option.panel, "Confirm", false);
        option.lbLocale = Label(option.confirmPopup, "Language");
        option.lbServer = Label(option.confirmPopup, "Server");
        Button(option.confirmPopup, "BtnConfirm", go, "OnClickConfirm");
        option.btnClose = Button(option.panel, "BtnClose", go, "Close");
        option.btnOpen = Button(go, "BtnOpen", go, "ShowWithCloseBtn");
        root.SetActive(true);
    }

    // a choice button with its "dark" overlay, shown while it is not the chosen one
    static ButtonTrigger Choice(GameObject parent, string name, GameObject target, string function, string param)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<BoxCollider>();
        ButtonTrigger trigger = go.AddComponent<ButtonTrigger>();
        trigger.target = target;
        trigger.functionName = function;
        trigger.param = param;
        // The trigger gets its target, function and param, with infinityTrigger set to true.
        trigger.infinityTrigger = true;
        Child(go, "dark");
        return trigger;
    }

    static void LoadingScene()
    {
        GameObject root = Root("Loading");
        EnterLoadPage page = Add<EnterLoadPage>(root);
        page.Image = Child(root, "Image").AddComponent<UITexture>();
        page.Image_Tip = Label(root, "Tip");
        page.Scene_Bar = Child(root, "Bar").AddComponent<UISlider>();
        root.SetActive(true);
    }

    static void NewCreateCharacterScene()
    {
        Popups();
        GameObject camera = Root("Main Camera");
        camera.AddComponent<Camera>();
        GameObject models = Child(camera, "Model_Parent");
        for (int i = 1; i <= 3; i++) Child(models, "Char" + i);
        // The camera and its three model places, Char1 to Char3, are turned on before the
        // CreateCharacter root. They are already active when NewCharacterCreate wakes.
        camera.SetActive(true);

        GameObject root = Root("CreateCharacter");
        NewCharacterCreate create = Add<NewCharacterCreate>(root);
        create.ModelParent = models;
        GameObject statue = Child(root, "UI_Statue");
        Child(statue, "sp_capa").AddComponent<UISprite>();
        foreach (string name in new[] { "lb_level", "lb_min_attack", "lb_max_attack", "lb_vital", "lb_mana", "lb_defense", "lb_acc", "lb_agi", "lb_cri" })
            Label(statue, name);
        Field(root, "UI_Inputfield");
        Button(root, "UI_JOB1", root, "OnClickWarr");
        Button(root, "UI_JOB2", root, "OnClickHunt");
        Button(root, "UI_JOB3", root, "OnClickMage");
        create.go_click = Child(root, "Chosen", false);
        Button(root, "BtnCreate", root, "SendToServerNewCharacterInfo");
        create.ErrBox = Child(root, "ErrBox", false);
        Label(create.ErrBox, "label");
        Button(create.ErrBox, "BtnOk", root, "ErrPopExit");
        root.SetActive(true);
    }

    static GameObject Camera(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Camera>();
        return go;
    }
}
