using UnityEngine;
using GameUtils;

// 맵에디터에서 월드맵 리프/아이템에 적용하여 각각 4자리수로 번호지정하기 위한 용도의 클래스 
public class WorldMapIndexData : MonoBehaviour {

    //인덱스
    public int MapIndex;

    /// <summary>
    /// Property wrapper over the public MapIndex field; both read and write the same value.
    /// </summary>
    public int _MapIndex
    {
        get { return MapIndex; }
        set { MapIndex = value; }
    }
}
