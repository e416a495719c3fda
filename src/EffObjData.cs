/*
 * Serializable pairing of an effect object with its position, which defaults to BOTTOM.
 */
using UnityEngine;
using Define;
[System.Serializable]
public class EffObjData 
{
	public GameObject effObj;
	public EffPos effPos= EffPos.BOTTOM;

	public EffObjData()
	{
	}
}
