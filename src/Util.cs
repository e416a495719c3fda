/*
 * Static helpers for the game: comma joining and splitting of arrays, one-based bit flags,
 * encrypted PlayerPrefs storage and string encryption, animation and camera coroutines, UI and
 * color helpers, time and date formatting, experience-bar percentages and component copying. The
 * class keeps no fields; each method works on its arguments, PlayerPrefs, the level table or the
 * scene objects passed in. SetString/GetString and Encrypt/Decrypt round-trip only when given the
 * same key or secret. WaitForAnimation and aniCallBack must be started by the caller with
 * StartCoroutine, while camera_ZoomInOut starts its own coroutine on in_target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using System.Security.Cryptography;
using SimpleJSON;
using GameUtils;

public class Util {

    public static void JoinToString(List<uint> l, ref string refStr)
    {
        // Every value is followed by a comma, so [1,2] gives "1,2," and an empty list gives an
        // empty string.
        refStr = string.Empty;

        foreach (int i in l)
        {
            refStr += i + ",";
        }
    }

    public static string JoinToString(int[] l)
    {
        string s = string.Empty;

        foreach (int i in l)
        {
            s += i + ",";
        }

        return s;
    }

    public static void JoinToString(bool[] l, ref string refStr)
    {
        refStr = string.Empty;

        for (int i = 0; i < l.Length; i++)
        {
            // true is written as 1 and false as 0, so {true,false} gives "1,0,", the form
            // StringToArray reads back.
            refStr += ((l[i] == true) ? 1 : 0) + ",";
        }
    }

    public static string JoinToString(bool[] l)
    {
        string s = string.Empty;

        for (int i = 0; i < l.Length; i++)
        {
            s += ((l[i] == true) ? 1 : 0) + ",";
        }

        return s;
    }

    public static void StringToArray(string str, ref bool[] l, int length)
    {
        // The trailing comma leaves one extra empty entry, which is ignored when length equals the
        // element count. Only an exact "1" becomes true; l needs at least length slots and str at
        // least length entries, or indexing throws.
        string[] sArray = str.Split(',');

        for (int i = 0; i < length; i++)
        {
            l[i] = (sArray[i] == "1") ? true : false;
        }
    }

    static public void OnFlag(ref int value, int flag)
    {
        // Flags are one-based: flag 1 sets bit 0 (value 1) and flag 3 sets bit 2 (value 4); the
        // mask keeps the shift within 0..31, so flag 33 wraps to bit 0.
        value = value | (0x1 << ((flag - 1) & 0x0000001F));   // flag값 포함
    }

    static public void OffFlag(ref int value, int flag)
    {
        value = value & ~(0x1 << ((flag - 1) & 0x0000001F));  // flag값 포함
    }

    static public bool IsFlag(int value, int flag)
    {
        // C# masks an int shift count to its low five bits, so this tests the same bit that OnFlag
        // and OffFlag change.
        int tmpValue = 1 << (flag - 1);

        return ((value & tmpValue) == tmpValue);
    }

    static public string getIconName(int jobType)
    {
        // Job types missing from the switch fall back to the one-hand icon name.
        string iconName = "CHARJOB_01";

        switch (jobType)
        {
            case (int)EnumJobType.JOB_ONEHAND:
                iconName = "CHARJOB_01";
                break;
            case (int)EnumJobType.JOB_TWOHAND:
                iconName = "CHARJOB_02";
                break;
            case (int)EnumJobType.JOB_BOW:
                iconName = "CHARJOB_03";
                break;
            case (int)EnumJobType.JOB_STAFF:
                iconName = "CHARJOB_04";
                break;
            case (int)EnumJobType.JOB_ADV_STAFF:
                iconName = "CHARJOB_05";
                break;
            case (int)EnumJobType.JOB_ADV_SWORD:
                iconName = "CHARJOB_06";
                break;
        }

        return iconName;
    }

    static public bool Contains(int[] arr, int value)
    {
        int index = Array.IndexOf(arr, value);
        
        return (index > -1) ? true : false;
    }

    static public IEnumerator WaitForAnimation(Animation animation)
    {
        // The do-while always waits at least one frame, even when nothing is playing.
        do
        {
            yield return null;
        } while (animation.isPlaying);
    }

    static public string getPlayAniName(Animation in_ani)
    {
        if (in_ani == null)
            return string.Empty;

        // Returns the first playing state in enumeration order, or an empty string when none is
        // playing.
        foreach (AnimationState state in in_ani)
        {
            if (in_ani.IsPlaying(state.name))
            {
                return state.name;
            }
        }

        return string.Empty;
    }

    static public IEnumerator aniCallBack(DF_callback in_callbackFunc, Animation in_ani, string in_aniName)
    {
        if (in_ani == null || in_callbackFunc == null)
        {
            yield break;
        }

        // If the clip is not playing on entry, the callback runs on the first step without waiting
        // a frame; with a null Animation or callback it never runs.
        while (in_ani.isPlaying && in_ani.IsPlaying(in_aniName))
        {
            yield return null;
        }

        in_callbackFunc();
    }

    static public DateTime GetNextWeekday(DateTime start, DayOfWeek day)
    {
        // The result is strictly after start and keeps its time of day, so asking for Monday from
        // a Monday gives the following Monday.
        start = start.AddDays(1);

        while (start.DayOfWeek != day)
        {
            start = start.AddDays(1);
        }
        
        return start;
    }


    static public void SetString(string _key, string _value, byte[] _secret)
    {
        MD5 md5 = MD5.Create();
        // The PlayerPrefs key is the MD5 digest of _key decoded as UTF-8, so GetString must hash
        // the same key the same way to find the entry.
        byte[] hashKey = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(_key));
        string hashKey_toString = System.Text.Encoding.UTF8.GetString(hashKey);

        byte[] plainData = System.Text.Encoding.UTF8.GetBytes(_value);
        TripleDES tdes = new TripleDESCryptoServiceProvider();
        // The secret must have a length TripleDES accepts; the value is stored as the Base64 of
        // the ciphertext and decrypts only with the same secret.
        tdes.Key = _secret;
        tdes.Mode = CipherMode.ECB;
        ICryptoTransform crypt = tdes.CreateEncryptor();
        byte[] resArray = crypt.TransformFinalBlock(plainData, 0, plainData.Length);
        string EncryptedData = Convert.ToBase64String(resArray);

        PlayerPrefs.SetString(hashKey_toString, EncryptedData);

        GameDebug.Log("SetString hashKey: " + hashKey_toString + " Encrypted Data: " + EncryptedData);
    }

    static public string GetString(string _key, byte[] _secret)
    {
        MD5 md5 = MD5.Create();
        byte[] hashKey = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(_key));
        string hashKey_toString = System.Text.Encoding.UTF8.GetString(hashKey);

        string GetData = PlayerPrefs.GetString(hashKey_toString);

        byte[] plainData = Convert.FromBase64String(GetData);

        TripleDES tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = _secret;
        tdes.Mode = CipherMode.ECB;
        ICryptoTransform crypt = tdes.CreateDecryptor();
        byte[] resArray = crypt.TransformFinalBlock(plainData, 0, plainData.Length);
        string DecryptedData = Encoding.UTF8.GetString(resArray);

        GameDebug.Log("GetString hashKey: " + hashKey_toString + " GetData: " + GetData);

        return DecryptedData;
    }

    static public string Encrypt(string toEncrypt, string key)
    {
        // The key's UTF-8 bytes must come to 16, 24 or 32 bytes for Rijndael, and Decrypt needs
        // the same key string; the result is Base64.
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(key);
        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    static public string Decrypt(string toDecrypt, string key)
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(key);
        // Expects Base64 produced by Encrypt; TransformFinalBlock removes the PKCS7 padding.
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return System.Text.Encoding.UTF8.GetString(resultArray);
    }

    static public string UnencodeJSONUnicode(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return string.Empty;
        }

        return Regex.Replace(
            str,
            @"\\u(?<value>[0-9a-f]{4})",
            match => {
                var t = match.Groups["value"].Value;
                return ((char)int.Parse(t, System.Globalization.NumberStyles.HexNumber)).ToString();
            }
        );
    }

    static public void SetButtonEnable(GameObject _obj, UISprite _uisprite, bool flag)
    {
        // The object must have a collider; a null sprite means only the collider is toggled.
        _obj.collider.enabled = flag;

        if (_uisprite != null)
        {
            _uisprite.color = flag ? Color.white : Color.gray;
        }
    }

    static public void SetShader(GameObject obj)
    {
        // true includes inactive children; each shader is looked up again by name and set on the
        // shared material, which affects every renderer using it, and names Shader.Find cannot
        // resolve are left unchanged.
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);

        for (int i = 0; i < renderers.Length; i++)
        {
            Material material = renderers[i].sharedMaterial;
            
            if (material != null && material.shader != null)
            {
                string name = material.shader.name;
                Shader shader = Shader.Find(name);

                if (shader != null)
                {
                    renderers[i].sharedMaterial.shader = shader;
                }
            }
        }
    }


    static public Color SetColorRGB(float _r, float _g, float _b, float _a = 255)
    {
        // Maps 0-255 channels to Unity's 0-1 range: (255, 128, 0) gives about (1, 0.502, 0, 1),
        // and the default alpha gives full opacity.
        float r_color = _r / 255;
        float g_color = _g / 255;
        float b_color = _b / 255;
        float alpha = _a / 255;

        return new Color(r_color, g_color, b_color, alpha);
    }

    static public void camera_ZoomInOut(float in_Runtime, float in_start_Time, MonoBehaviour in_target, Camera in_cam, float in_addVal, float in_fov)
    {
        if (in_target == null || in_cam == null)
        {
            return;
        }

        float halfRuntime = in_Runtime * 0.5f;

        in_target.StartCoroutine(CameraVibration(in_Runtime, halfRuntime, in_start_Time, in_target, in_cam, in_addVal, in_fov));
    }

    static IEnumerator CameraVibration(float in_Runtime, float in_halfTime, float in_start_Time, MonoBehaviour in_target, Camera in_cam, float in_addVal, float in_fov)
    {
        float tempVal = in_addVal;

        // During the first half of in_Runtime, measured from in_start_Time, the field of view
        // narrows by in_addVal each step; after that it widens by the same amount.
        if (Time.time - in_start_Time < in_halfTime)
            in_cam.fieldOfView -= tempVal;
        else
            in_cam.fieldOfView += tempVal;
        

        yield return new WaitForSeconds(0.01f);

        // Each step starts a new coroutine instead of looping; the number of steps depends on
        // frame rate, so the final assignment of in_fov is what restores the camera.
        if (Time.time - in_start_Time < in_Runtime)
        {
            in_target.StartCoroutine(CameraVibration(in_Runtime, in_halfTime, in_start_Time, in_target, in_cam, in_addVal, in_fov));
        }
        else
        {
            in_cam.fieldOfView = in_fov;
        }
    }

    static public string IntToChar(int i)
    {
        // Adding 64 gives the ASCII capital letter, so 1 becomes "A" and 26 becomes "Z"; 0 gives
        // an empty string.
        return (i == 0) ? string.Empty : ((char)(i + 64)) + string.Empty;
    }

    static public void PrintValues(IEnumerable myArr)
    {
        string str_temp = string.Empty;

        foreach (object i in myArr)
        {
            str_temp += i.ToString() + ",";
        }

        GameDebug.Log(str_temp);
    }


    static public float ExpSliderValue(int Level, int CurExp)
    {
        float Value = 0f;
        float PrevExp = 0f;

        if ((Level - 1) == 0) // 1 레벨일 경우 0으로
        {
            PrevExp = 0f;
        }
        else
        {
            // Each level's NextExp is used as a cumulative total, so the previous level's value is
            // where this level's bar starts; level 1 starts at 0.
            PrevExp = Singleton<XMLSingleton>.Instance.FindExpList(Level - 1).NextExp;
        }

        // The percent is floor(100 - (NextExp - CurExp) / (NextExp - PrevExp) * 100); with PrevExp
        // 100, NextExp 200 and CurExp 150 that is 100 - 50 = 50.
        float NextExp = Singleton<XMLSingleton>.Instance.FindExpList(Level).NextExp;

        // 수치 공식 ((Math.Round(100 - ((baseExp - CurExp) / (baseExp)) * 100, 3))) 활용 버전
        Value = Mathf.Floor(100 - (((NextExp - CurExp) / (NextExp - PrevExp)) * 100));

        GameDebug.Log("반환되는 경험치는 " + Value + "%다");

        return Value;
    }

    static public bool GetRandomResult(float percent)
    {
        // Draws from [0, 100), so a percent of 30 succeeds about 30% of the time; a negative
        // percent always fails and 100 or more always succeeds.
        float ranResult = UnityEngine.Random.Range(0f, 100f);

        if (percent < 0) { return false; }
        if (percent >= 100.0f) { return true; }

        return (ranResult < percent);
    }

    static public string CombineString(string arg1, string arg2)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder();

        result.Append(arg1);
        result.Append(arg2);

        return result.ToString();
    }

    static public string CombineString(string arg1, string arg2, string arg3)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder();

        result.Append(arg1);
        result.Append(arg2);
        result.Append(arg3);

        return result.ToString();
    }

    static public string CombineString(string arg1, string arg2, string arg3, string arg4)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder();

        result.Append(arg1);
        result.Append(arg2);
        result.Append(arg3);
        result.Append(arg4);

        return result.ToString();
    }

    static public string CombineString(string[] args)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder();

        for (int i = 0; i < args.Length; i++)
        {
            result.Append(args[i]);
        }

        return result.ToString();
    }

    /// <summary>
    /// Each part is zero-padded to two digits and hours do not wrap at 24: 3725 gives 01:02:05 and
    /// 360000 gives 100:00:00.
    /// </summary>
    static public string GetTimeStringHHMMSS(int time)
    {
        // 시
        string strH = time / 3600 >= 10 ? (time / 3600).ToString() : CombineString("0", (time / 3600).ToString());

        time %= 3600;

        // 분
        string strM = time / 60 >= 10 ? (time / 60).ToString() : CombineString("0", (time / 60).ToString());

        // 초
        string strS = (time % 60) >= 10 ? (time % 60).ToString() : CombineString("0", (time % 60).ToString());

        System.Text.StringBuilder result = new System.Text.StringBuilder();

        result.Append(strH);
        result.Append(":");
        result.Append(strM);
        result.Append(":");
        result.Append(strS);

        return result.ToString();
    }

    /// <summary>
    /// Minutes are not carried into hours, so 3725 gives 62:05.
    /// </summary>
    static public string GetTimeStringMMSS(int time)
    {
        // 분
        string strM = time / 60 >= 10 ? (time / 60).ToString() : CombineString("0", (time / 60).ToString());

        // 초
        string strS = (time % 60) >= 10 ? (time % 60).ToString() : CombineString("0", (time % 60).ToString());

        System.Text.StringBuilder result = new System.Text.StringBuilder();

        result.Append(strM);
        result.Append(":");
        result.Append(strS);

        return result.ToString();
    }

    static public System.DateTime ParseDateTime(string t)
    {
        // Null or empty input and the all-zero date below both map to 1970-01-01.
        if (string.IsNullOrEmpty(t))
            return System.DateTime.Parse("1970-01-01 00:00:00");

        // Double quotes are stripped before the comparison; any other text goes to DateTime.Parse,
        // which throws on a format it cannot read.
        t = t.Replace("\"", string.Empty);

        if (t == "0000-00-00 00:00:00")
            return System.DateTime.Parse("1970-01-01 00:00:00");

        return System.DateTime.Parse(t);
    }


    static public T CopyComponent<T>(T originComponent, GameObject targetObject) where T : Component
    {
        System.Type type = originComponent.GetType();

        // Reuses a component of the same runtime type if the target already has one, and adds one
        // otherwise.
        T targetComponent = targetObject.GetComponent(type) as T;
        if (null == targetComponent)
            targetComponent = targetObject.AddComponent(type) as T;

        // Copies public instance fields first, then public properties that can be written.
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (var field in fields)
        {
            if (field.IsStatic)
                continue;

            field.SetValue(targetComponent, field.GetValue(originComponent));
        }

        System.Reflection.PropertyInfo[] properties = type.GetProperties();
        foreach (var informations in properties)
        {
            // name is skipped because setting a component's name renames its GameObject.
            if (informations.CanWrite == false || informations.CanWrite == false || informations.Name == "name")
                continue;


            informations.SetValue(targetComponent, informations.GetValue(originComponent, null), null);
        }

        return targetComponent;
    }

}
