using UnityEngine;
using Xunit;

// The game's own components driven through the engine host's frame loop: each test is one rule of
// the engine that the game's code relies on.
public class EngineTests
{
    public EngineTests() { Host.Reset(); }

    [Fact]
    public void ActiveObjectTurnsItsObjectOffOneAndAHalfSecondsAfterEachEnable()
    {
        var go = new GameObject("Notice");
        go.AddComponent<ActiveObject>();
        Host.Run(1.4f);
        Assert.True(go.activeSelf);
        Host.Run(0.2f);
        Assert.False(go.activeSelf);

        go.SetActive(true);
        Host.Run(1.0f);
        Assert.True(go.activeSelf);
        Host.Run(0.6f);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void DeactivatingStopsTheWaitSoTheNextEnableStartsAFreshDelay()
    {
        var go = new GameObject("Notice");
        go.AddComponent<ActiveObject>();
        Host.Run(1.0f);
        go.SetActive(false);
        go.SetActive(true);
        Host.Run(1.0f);
        Assert.True(go.activeSelf);
    }

    [Fact]
    public void WaitForSecondsRunsOnScaledTime()
    {
        Time.timeScale = 0.5f;
        var go = new GameObject("Notice");
        go.AddComponent<ActiveObject>();
        Host.Run(2.9f);
        Assert.True(go.activeSelf);
        Host.Run(0.2f);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void SingletonReusesTheOneInTheSceneElseMakesOneThatOutlivesALevelLoad()
    {
        var placed = new GameObject("Config").AddComponent<ConfigManager>();
        Assert.Same(placed, ConfigManager.Instance);

        Host.Reset();
        Host.RegisterScene("Next", () => new GameObject("NextRoot"));
        ConfigManager made = ConfigManager.Instance;
        Assert.NotSame(placed, made);
        Application.LoadLevelAsync("Next");
        Host.Frame();
        Assert.Equal("Next", Application.loadedLevelName);
        Assert.Same(made, ConfigManager.Instance);
        Assert.NotNull(GameObject.Find("NextRoot"));
    }

    [Fact]
    public void LoadLevelEndsTheSceneButKeepsDontDestroyOnLoadObjects()
    {
        Host.RegisterScene("Login", () => new GameObject("LoginRoot"));
        var keeper = new GameObject("CoroutineTarget");
        keeper.AddComponent<CoroutineTarget>();
        var plain = new GameObject("Logo");
        Host.Frame();

        AsyncOperation load = Application.LoadLevelAsync("Login");
        Assert.False(load.isDone);
        Host.Frame();
        Assert.True(load.isDone);
        Assert.True(plain == null);
        Assert.Same(keeper, CoroutineTarget.get());
        Assert.NotNull(GameObject.Find("LoginRoot"));
    }

    [Fact]
    public void InstantiateCopiesTheTreeAndFieldsAndNamesTheCopyClone()
    {
        var prefab = Resources.Load("Effects/Damage_M") as GameObject;
        prefab.AddComponent<DamageDiss>().rotationY = 100f;
        new GameObject("Shadow").transform.parent = prefab.transform;

        var copy = (GameObject)Object.Instantiate(prefab, new Vector3(5, 0, 0), Quaternion.identity);
        Assert.Equal("Damage_M(Clone)", copy.name);
        Assert.Equal(100f, copy.GetComponent<DamageDiss>().rotationY);
        Assert.NotSame(prefab.transform.GetChild(0), copy.transform.GetChild(0));
        Assert.Same(copy.transform, copy.transform.GetChild(0).parent);

        Host.Run(0.3f);
        Assert.True(copy.transform.localPosition.x > 5f, "a damage text drifts sideways");
        Assert.Equal(0f, prefab.transform.localPosition.x);
        Host.Run(0.3f);
        Assert.True(copy == null);
        Assert.False(prefab == null);

        var live = new GameObject("Assign").AddComponent<TestAssign>();
        TestAssign second = Object.Instantiate(live);
        Assert.Same(second, TestAssign.instance);
    }

    [Fact]
    public void DestroyTakesEffectAtTheEndOfTheFrameAndCallsOnDestroy()
    {
        var go = new GameObject("Assist");
        go.AddComponent<TestAssign>();
        go.AddComponent<DestroyAssistObj>().n_DestroyDelay = 2;
        Assert.NotNull(TestAssign.instance);
        Host.Run(1.9f);
        Assert.False(go == null);
        Host.Run(0.2f);
        Assert.True(go == null);
        Assert.True(TestAssign.instance == null);
    }

    [Fact]
    public void SendMessageReachesPrivateHandlersWithTheirValue()
    {
        var button = new GameObject("Model");
        var box = button.AddComponent<BoxCollider>();
        button.AddComponent<AniControl>();
        var model = new GameObject("SD");
        model.transform.parent = button.transform;
        var anim = model.AddComponent<Animation>();

        button.SendMessage("OnPress", true);
        button.SendMessage("OnClick");
        Assert.True(anim.IsPlaying("POSE"));
        Assert.False(box.enabled);
        Assert.True(Host.RunUntil(() => box.enabled, 5f));
        Assert.True(anim.IsPlaying("BA"));
    }
}
