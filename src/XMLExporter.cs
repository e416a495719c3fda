/*
 * Writes the game's loaded data tables to MessagePack binary files under the project's
 * Resources/XMLExport folder. Execute sets the output folder and starts a coroutine that waits for
 * XMLSingleton to load its tables in editor read mode. It then writes one file per table through
 * the Export overload that matches the collection type, and finally destroys the loader and this
 * exporter. Every Export call builds its file name from the static output path, so Execute must
 * run first. A failed write also tears both objects down before the exception is rethrown.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using MsgPack;
using UnityEngine;
using System.Linq;

public class XMLExporter : Singleton<XMLExporter>
{
    /// <summary>
    /// Empty until Execute sets it, so an Export called before Execute gets a relative path, which
    /// StreamWriter resolves against the process working directory.
    /// </summary>
    public static string EXPORT_PATH = string.Empty;
    public static string EXPORT_EXTENSION = ".bytes";

    public void Execute()
    {
        // Example: with a data path of /Game/Assets, a table named X is written to
        // /Game/Assets/Resources/XMLExport/X.bytes. The folder is not created here, so
        // StreamWriter throws if it is missing.
        EXPORT_PATH = Application.dataPath + "/Resources/XMLExport/";
        StartCoroutine(co_Execute());
    }
    IEnumerator co_Execute()
    {
        log("XML EXPORT START");
        // Create reads the collections that Load fills, so each step is awaited before the next
        // one starts.
        yield return StartCoroutine(Load());
        yield return StartCoroutine(Create());
        log("XML EXPORT FINISH");
        // Cleanup here runs only after every table is written; a failed write calls Suicide from
        // inside Export instead.
        Suicide();
        yield break;
    }

    IEnumerator Load()
    {
        // The read type is set before the download starts so the loader uses its editor mode.
        XMLSingleton.readType = TABLE_READ_TYPE.EDITOR;
        yield return StartCoroutine(XMLSingleton.Instance.DownloadXML(null));
    }

    IEnumerator Create()
    {
        // Create has no yield before its end, so every table is written in one frame. The compiler
        // picks each overload from the collection's declared type: a List, or a Dictionary keyed
        // by int, uint or ulong.
        Export(XMLSingleton.DATA_NAME_ACHIEVEQUEST  , XMLSingleton.Instance.AchieveList);
        Export(XMLSingleton.DATA_NAME_ALMAPGENE     , XMLSingleton.Instance.dic_AllianceMap);
        Export(XMLSingleton.DATA_NAME_BOSSREGEN     , XMLSingleton.Instance.BRT_List);
        Export(XMLSingleton.DATA_NAME_DUNGEONTRAP   , XMLSingleton.Instance.DTT_List);
        Export(XMLSingleton.DATA_NAME_ITEM          , XMLSingleton.Instance.dic_ItemData);       
        Export(XMLSingleton.DATA_NAME_JOB           , XMLSingleton.Instance.JobList);
        Export(XMLSingleton.DATA_NAME_LOADINGTIP    , XMLSingleton.Instance.LoadingTip_List);
        Export(XMLSingleton.DATA_NAME_WORLDMAP      , XMLSingleton.Instance.WorldMap_List); 
        Export(XMLSingleton.DATA_NAME_MONREGEN      , XMLSingleton.Instance.MRT_List);
        Export(XMLSingleton.DATA_NAME_MONSTER       , XMLSingleton.Instance.MT_List); 
        Export(XMLSingleton.DATA_NAME_PET           , XMLSingleton.Instance.PetList);        
        Export(XMLSingleton.DATA_NAME_ROAMING       , XMLSingleton.Instance.Roaming_List);      
        Export(XMLSingleton.DATA_NAME_SKILL         , XMLSingleton.Instance.SkillList);       
        Export(XMLSingleton.DATA_NAME_TUTORIAL      , XMLSingleton.Instance.dic_NewTutorial);       
        Export(XMLSingleton.DATA_NAME_TUTORIAL_REW  , XMLSingleton.Instance.dic_NewTutorialRew);       
        Export(XMLSingleton.DATA_NAME_DAYDUNGEON    , XMLSingleton.Instance.DayDungeonList);       
        Export(XMLSingleton.DATA_NAME_DAYDUNGEONINFO, XMLSingleton.Instance.DayDungeonInfoList);       
        Export(XMLSingleton.DATA_NAME_PRODUCTION    , XMLSingleton.Instance.ProductionList);       
        Export(XMLSingleton.DATA_NAME_GACHA         , XMLSingleton.Instance.GaChaDataList);       
        Export(XMLSingleton.DATA_NAME_SKILLCOMBO    , XMLSingleton.Instance.SkillComboDataList);       
        Export(XMLSingleton.DATA_NAME_EXP           , XMLSingleton.Instance.ExpDataList);       
        Export(XMLSingleton.DATA_NAME_ATTEN         , XMLSingleton.Instance.AttenList);       
        Export(XMLSingleton.DATA_NAME_STATGUAGE     , XMLSingleton.Instance.StatGuageDataList);       
        Export(XMLSingleton.DATA_NAME_FEATHERSHOP   , XMLSingleton.Instance.FeatherShopItemList);       
        yield break;
    }

    public void Export<T>(string path, List<T> data)
    {
        Debug.Log("into Export List<T> : " + path);
        // An empty table is only logged, and the file is still written with an empty packed list.
        if (data.Count == 0)
        {
            Debug.LogError("error : data.Count is 0"); 
        }

        try
        {
            Debug.Log(EXPORT_PATH + path + EXPORT_EXTENSION);
            // The StreamWriter only opens or truncates the file. The bytes go through a
            // BinaryWriter on its base stream, so no text encoding is applied.
            using(StreamWriter sw = new StreamWriter(EXPORT_PATH + path + EXPORT_EXTENSION))
            {                
                MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
                byte[] m_Data = packer.Pack(data);
                // Unpacks the fresh bytes to check that they read back as List<T>. Only the count
                // is logged, and the result is then discarded.
                List<T> u_Data = packer.Unpack<List<T>>(m_Data);
                Debug.Log(path + ":" + u_Data.Count);
                BinaryWriter bw = new BinaryWriter(sw.BaseStream);
                bw.Write(m_Data);
                // Flush pushes the buffered bytes to the stream before Close disposes it.
                bw.Flush();
                sw.Close();
                log("create success List<T>: " + path + ", org count : " + data.Count);
            }
        }
        catch (Exception e)
        {
            // Tears down the loader and this exporter so a failed export leaves none of them
            // behind, then passes the error to the caller.
            Suicide();
            throw e;
        }      
    }

    /// <summary>
    /// Same steps as the list overload, but without the read-back check.
    /// </summary>
    public void Export<T>(string path, Dictionary<int, T> data)
    {
        Debug.Log("into Export Dictionary<int, T> : " + path);
        if (data.Count == 0)
        {
           Debug.LogError("error : data.Count is 0"); 
        }

        try
        {
            using (StreamWriter sw = new StreamWriter(EXPORT_PATH + path + EXPORT_EXTENSION))
            {
                MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
                byte[] m_Data = packer.Pack(data);
                BinaryWriter bw = new BinaryWriter(sw.BaseStream);
                bw.Write(m_Data);
                bw.Flush();
                sw.Close();
                log("create success Dictionary<int, T>: " + path + ", org count : " + data.Count);
            }
        }
        catch (Exception e)
        {
            Suicide();
            throw e;
        }        
    }

    public void Export<T>(string path, Dictionary<uint, T> data)
    {
        Debug.Log("into Export Dictionary<uint, T> : " + path);
        if (data.Count == 0)
        {
           Debug.LogError("error : data.Count is 0"); 
        }

        try
        {
            using (StreamWriter sw = new StreamWriter(EXPORT_PATH + path + EXPORT_EXTENSION))
            {
                MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
                byte[] m_Data = packer.Pack(data);
                BinaryWriter bw = new BinaryWriter(sw.BaseStream);
                bw.Write(m_Data);
                bw.Flush();
                sw.Close();
                log("create success Dictionary<uint, T>: " + path + ", org count : " + data.Count);
            }
        }
        catch (Exception e)
        {
            Suicide();
            throw e;
        }        
    }

    public void Export<T>(string path, Dictionary<ulong, T> data)
    {
        Debug.Log("into Export Dictionary<uint, T> : " + path);
        if (data.Count == 0)
        {
           Debug.LogError("error : data.Count is 0"); 
        }

        try
        {
            using (StreamWriter sw = new StreamWriter(EXPORT_PATH + path + EXPORT_EXTENSION))
            {
                MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
                byte[] m_Data = packer.Pack(data);
                BinaryWriter bw = new BinaryWriter(sw.BaseStream);
                bw.Write(m_Data);
                bw.Flush();
                sw.Close();
                log("create success Dictionary<uint, T>: " + path + ", org count : " + data.Count);
            }
        }
        catch (Exception e)
        {
            Suicide();
            throw e;
        }        
    }

    /// <summary>
    /// DestroyImmediate removes the objects at once rather than at the end of the frame. Order:
    /// XMLSingleton's GameObject and component, any object named "XMLSingleton", then this
    /// exporter's GameObject and component.
    /// </summary>
    void Suicide()
    {
        DestroyImmediate(XMLSingleton.Instance.gameObject);
        DestroyImmediate(XMLSingleton.Instance);
        DestroyImmediate(GameObject.Find("XMLSingleton"));
        DestroyImmediate(gameObject);
        DestroyImmediate(this);
    }

    public void log(string s)
    {
        // Adds the local time to each message, so the gap between START and FINISH shows how long
        // the export took.
        Debug.Log(DateTime.Now + ":" + s);
    }
}
