/*
 * Holds five integers describing a character and exposes them through a MonoBehaviour.
 */
using UnityEngine;

public struct Info_Character{
	public int _type;
	public int _jobclass;
	public int _jobvalue;
	public int _jobstr;
	public int _joblevel;

	public Info_Character(int a, int b, int c, int d, int e)
	{
		_type = a;
		_jobclass = b;
		_jobvalue = c;
		_jobstr = d;
		_joblevel = e;
	}
}

public class CharacterInfoData : MonoBehaviour {

	public Info_Character _Info = new Info_Character();

	/// <summary>
	/// Info_Character is a struct, so the getter returns a copy; change values by assigning a whole
	/// Info_Character.
	/// </summary>
	public Info_Character Info
	{
		set
		{
			_Info = value;
		}
		get
		{
			return _Info;
		}
	}
}
