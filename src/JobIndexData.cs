/*
 * Holds a job index and grade on a GameObject, exposed through pass-through properties.
 */
using UnityEngine;

public class JobIndexData : MonoBehaviour
{
    public int _JobIndex = 0;       // 직업 여부.
    public int _JobGrade;           // 직업 등급.

    public int JobIndex
    {
        get { return _JobIndex; }
        set { _JobIndex = value; }
    }

    public int JobGrade
    {
        get { return _JobGrade; }
        set { _JobGrade = value; }
    }
}
