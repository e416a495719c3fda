using UnityEngine;

/// <summary>
/// Shows the UILabel's text a few letters at a time on real time, so a stopped game still types.
/// Turning it off shows the whole text at once; either way it removes itself when done.
/// </summary>
public class TypewriterEffect_EXT : MonoBehaviour
{
	public static TypewriterEffect_EXT instance;
	public static bool isShow = false;

	public float charsPerSecond = 20.0f;

	private UILabel m_label;
	private string m_fullText;
	private float m_shown;
	private bool m_done;

	void OnEnable()
	{
		if (m_done)
			return;
		instance = this;
		isShow = true;
		m_label = GetComponent<UILabel>();
		m_fullText = m_label.text ?? string.Empty;
		m_shown = 0.0f;
		m_label.text = string.Empty;
	}

	void Update()
	{
		m_shown += charsPerSecond * Time.unscaledDeltaTime;
		if (m_shown >= m_fullText.Length)
		{
			enabled = false;
			return;
		}
		m_label.text = m_fullText.Substring(0, (int)m_shown);
	}

	void OnDisable()
	{
		if (m_done)
			return;
		m_done = true;
		m_label.text = m_fullText;
		if (instance == this)
		{
			isShow = false;
			instance = null;
		}
		Destroy(this);
	}
}
