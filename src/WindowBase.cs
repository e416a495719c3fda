using UnityEngine;

/// <summary>
/// 윈도우 생성시 공통으로 필요한 것들을 정의
/// </summary>
public class WindowBase : MonoBehaviour
{
    /// <summary>
    /// 윈도우 자기 자신에 대한 transform
    /// </summary>
    protected Transform m_transform;
    /// <summary>
    /// 윈도우 자기 자신에 대한 GameObject
    /// </summary>
    protected GameObject m_gameObject;
    /// <summary>
    /// 백그라운드 매니저에서 필요로 함
    /// </summary>
    protected UIInfo m_uiInfo;

    protected bool m_showModel;

    protected bool m_beforeUI;

    /// <summary>
    /// Stores common references and builds the UIInfo used when the window opens; call before
    /// OpenWindow.
    /// </summary>
    public virtual void Init(string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
    {
        m_transform = this.transform;
        m_gameObject = this.gameObject;
        // Registers "CloseWindow" as the close handler on this object, so subclasses should
        // override it rather than rename it.
        m_uiInfo = new UIInfo(m_gameObject, layerName, titleName, m_gameObject, "CloseWindow", showBackground);
        m_showModel = showModel;
        m_beforeUI = beforeUI;
    }

    /// <summary>
    /// 윈도우를 열때 호출
    /// </summary>
    public virtual void OpenWindow()
    {
        NGUITools.SetActive(m_gameObject, true);
        // Each open registers with BackgroundManager and each close removes one entry, so opens
        // and closes should stay paired.
        BackgroundManager.SetdicBS(m_uiInfo, m_showModel, m_beforeUI);
    }
    /// <summary>
    /// 윈도우를 닫을때 호출
    /// </summary>
    public virtual void CloseWindow()
    {
        NGUITools.SetActive(m_gameObject, false);
        BackgroundManager.RemoveDicBS();
    }
    /// <summary>
    /// 윈도우 생성 여부
    /// </summary>
    public bool IsActive()
    {
        return NGUITools.GetActive(m_gameObject);
    }
}
