/*
 * Two plain data holders for quest values, whose public fields default to zero and which have no
 * behavior.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class QuestInfoData
{
    public Int16 Q_Index = 0;       // 퀘스트 단위
    
    public int Q_Group = 0;
    public int Q_Kind = 0;          // 퀘스트 단위
    public int Q_Count = 0;
}

public class NearCompleteQuestData
{
    public Int16 NearQuestIndex = 0;
    
    public int IngQuestCount = 0;
    public int CompleteCount = 0;
}
