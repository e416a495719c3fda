/*
 * Keeps a fixed set of string settings in memory and mirrors them to PlayerPrefs, keyed by enum
 * member name. loadConfigFile fills the cache, writeConfigFile updates cache and storage, and the
 * getters read only the cache.
 */
using UnityEngine;
using System;

public class ConfigManager : Singleton<ConfigManager> {
    public enum CONFIG_LINE_DEFINE
    {
        OPTION = 0,
        ANGRY_POINT,
        DailyCheck,
        acID,
        acPASS,
        EMPTY,
        allowPush,
        Locale,
        DEBUGMODE,
        
        COMBOSKILL,
		AssetBundleVersion,
		ServerIndex,
        MAX_LENGTH,
    }

    /// <summary>
    /// Indexed by enum value and sized by MAX_LENGTH; slots are null until loaded or written.
    /// </summary>
    public string[] configData = new string[(int)CONFIG_LINE_DEFINE.MAX_LENGTH];

    public static void init()
    {
        loadConfigFile();
    }

    public static void writeConfigFile(string str, CONFIG_LINE_DEFINE DataType)
    {
        ConfigManager.Instance.configData[(int)DataType] = str;        
        // The key is the member's name, e.g. "Locale", so renaming a member orphans its stored
        // value.
        PlayerPrefs.SetString(DataType + String.Empty, str);
    }

    public static void loadConfigFile()
    {
        Debug.Log("loadConfigFile");
        foreach (CONFIG_LINE_DEFINE i in Enum.GetValues(typeof(CONFIG_LINE_DEFINE)))
        {
            if(i != CONFIG_LINE_DEFINE.MAX_LENGTH)
            {
                ConfigManager.Instance.configData[(int)i] = PlayerPrefs.GetString(i + String.Empty, String.Empty);
                // Masks the password in the log only; the cache holds the real value.
                string shown = (i == CONFIG_LINE_DEFINE.acPASS) ? "****" : ConfigManager.Instance.configData[(int)i];
                Debug.Log(i + ":" + shown);
            }
        }
    }

    public static string[] get_ConfigFile() { return ConfigManager.Instance.configData; }
    public static string get_ConfigFile(CONFIG_LINE_DEFINE line) {return ConfigManager.Instance.configData[(int)line]; }
}
