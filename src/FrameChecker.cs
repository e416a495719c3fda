/*
 * Shows a frames-per-second label in debug builds only. Update counts frames, a coroutine that
 * restarts itself copies the count into m_fps about once a second and resets it, and OnGUI draws
 * the text. The object survives scene loads, and in other builds it destroys itself.
 */
using UnityEngine;
using System.Collections;

public class FrameChecker : MonoBehaviour
{
    private int m_nowFrame;

    private GUIStyle m_style;
    private Rect m_rc;

    private string m_fps = string.Empty;

    private void Awake()
    {
        if (Debug.isDebugBuild)
        {
            DontDestroyOnLoad(gameObject);

            this.m_style = new GUIStyle();
            this.m_style.fontSize = 30;
            this.m_rc = new Rect(40, 20, 100, 100);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        StartCoroutine(UpdateFrame());
    }

    private IEnumerator UpdateFrame()
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0.5 the count covers two real
        // seconds and the shown value doubles.
        yield return new WaitForSeconds(1.0f);

        this.m_fps = "FPS : " + this.m_nowFrame.ToString();
        
        this.m_nowFrame = 0;

        StartCoroutine(UpdateFrame());
    }

    private void Update()
    {
        ++this.m_nowFrame;
    }

    private void OnGUI()
    {
        GUI.Label(this.m_rc, this.m_fps, this.m_style);
    }
}
