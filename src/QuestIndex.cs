/*
 * Holds a quest kind number on a GameObject through QuestKind.
 */
using UnityEngine;

public class QuestIndex : MonoBehaviour
{
    public int _QuestKind;		// 퀘스트 종류

	public int QuestKind { get { return _QuestKind; } set { _QuestKind = value;} }
}
