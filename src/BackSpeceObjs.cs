using UnityEngine;

public class BackSpeceObjs : MonoBehaviour {

	public BackSpeceObjs()
	{
	}
	//삭제할 애들 카운트
	public uint	Count;
	//삭제할 애들 리스트
	public GameObject[] List;


	/// <summary>
	/// Allocates List from Count, so set Count first. Any entries already in List are discarded.
	/// </summary>
	public void  ListSetting()
	{
		List = new GameObject[Count];
	}
}
