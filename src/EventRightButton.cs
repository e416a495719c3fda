/*
 * Handles lobby side-button actions: toggling a tween, opening and closing the RoolBook and
 * hot-time panels through the background stack, and opening a notice page chosen by loaded
 * language. Each open call fills the shared UIInfo with a close handler name that matches its
 * close method.
 */
using UnityEngine;

public class EventRightButton : MonoBehaviour {
    public UITweener tweener;

    public static EventRightButton instance;
    UIInfo m_uiinfo = new UIInfo();

    public GameObject obj_HotTime;


    /// <summary>
    /// Fills the shared m_uiinfo and returns that same instance, so each call overwrites what the
    /// previous caller received.
    /// </summary>
    public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType)
    {
        m_uiinfo.m_UIObject = go;
        m_uiinfo.m_UILayername = layer;
        m_uiinfo.m_UITitle = title;
        m_uiinfo.m_Target = target;
        m_uiinfo.m_functionName = functionName;
        m_uiinfo.b_showBackground = showType;

        return m_uiinfo;
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Plays forward and retargets the button's message to ReverseTween, so the next click plays
    /// backward. ReverseTween switches it back, making one button alternate between the two.
    /// </summary>
    void PlayTween()
    {
        // Rewinding first makes every forward play start from the beginning.
        tweener.ResetToBeginning();
        transform.GetComponent<UIButtonMessage>().functionName = "ReverseTween";
        tweener.PlayForward();
    }
    public void ReverseTween()
    {
        transform.GetComponent<UIButtonMessage>().functionName = "PlayTween";
        tweener.PlayReverse();
    }

    public void showRoolBook()
    {
        // The stored handler name closeRoolBook matches the close method below.
        m_uiinfo = setData(EventMainUI.em.RoolBook, Define.Define.layer_SYSTEM, string.Empty, this.gameObject, "closeRoolBook", false);
        BackgroundManager.SetdicBS(m_uiinfo, false, true);
    }
    public void closeRoolBook()
    {
        EventMainUI.em.RoolBook.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

    void showNoticeurl()
    {
        // Korean clients open one notice page; every other loaded language opens the other.
        if (SmartLocalization.LanguageManager.Instance.LoadedLanguage == Define.Define.LANG_KO)
            Application.OpenURL("http://community.example/notice?board=ko");
        else
            Application.OpenURL("https://notice.example/game/notice");
    }

    public void showHotTime()
    {
        // Adds the handler only if it is not already there, so repeated opens keep a single
        // closeHotTime call on the Dark button.
        EventDelegate.Add(obj_HotTime.transform.FindChild("Dark").GetComponent<UIButton>().onClick, new EventDelegate(this, "closeHotTime"));
        m_uiinfo = setData(obj_HotTime, Define.Define.layer_SYSTEM, string.Empty, this.gameObject, "closeHotTime", false);
        BackgroundManager.SetdicBS(m_uiinfo, false, true);
    }
    public void closeHotTime()
    {
        obj_HotTime.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }
}
