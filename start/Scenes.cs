// The scenes the game loads, as the engine's scene files would hold them: each builder creates the
// scene's root objects with the game's own components on them and fills their fields.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Logo", Logo);
        RegisterBattles();
    }

    // a component added to an object that is still off, so Awake sees its fields filled
    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static void Logo()
    {
        GameObject root = Root("Logo");
        LogoManager logo = Add<LogoManager>(root);
        logo.m_logoTexture1 = Child(root, "Logo1").AddComponent<UITexture>();
        logo.m_logoTexture2 = Child(root, "Logo2", false).AddComponent<UITexture>();
        logo.NetworkBox = Child(root, "NetworkBox", false);
        root.SetActive(true);
    }
}
