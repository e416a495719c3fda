/*
 * Holds version and connection values as seven read-write properties over private fields, with no
 * checks or conversions. Init is empty, so every value keeps its default, 0 or null, until set.
 */
using SimpleJSON;

public class VersionData
{
    private int m_code;
    private int m_verScene;
    private int m_connect;
    private string m_msg;
    private string m_bundle;
    private int m_enterCode;
    private string m_loginTime;

    public int CODE
    {
        get { return this.m_code; }
        set { this.m_code = value; }
    }

    public int VERSCENE
    {
        get { return this.m_verScene; }
        set { this.m_verScene = value; }
    }

    public int CONNECT
    {
        get { return this.m_connect; }
        set { this.m_connect = value; }
    }

    public string MSG
    {
        get { return this.m_msg; }
        set { this.m_msg = value; }
    }

    public string BUNDLE
    {
        get { return this.m_bundle; }
        set { this.m_bundle = value; }
    }

    public int ENTERCODE
    {
        get { return this.m_enterCode; }
        set { this.m_enterCode = value; }
    }

    public string LOGINTIME
    {
        get { return this.m_loginTime; }
        set { this.m_loginTime = value; }
    }

    /// <summary>
    /// Does nothing; calling it leaves all fields as they were.
    /// </summary>
    public void Init()
    {
    }
}
