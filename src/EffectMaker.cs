/*
 * Spawns effect prefabs: makeEffect clones in_orgObj at a given pose, applies Util.SetShader, and
 * reports success by its return value and out_obj.
 */
using UnityEngine;

public class EffectMaker : MonoBehaviour {


	protected delegate void DelegateFunc_uint(uint in_time);

	protected delegate void DelegateMakeEffect();

	protected delegate void DelegateMakeEffect_obj(GameObject in_obj);

	protected delegate void DelegateMakeEffect_pos(Vector3 in_pos);

	public bool makeEffect(ref GameObject out_obj, 
							GameObject in_orgObj, 
							Vector3 in_pos,
							Quaternion in_rot)
	{
		// When effects are off or no prefab is given, out_obj is left as the caller passed it.
		if (Global.IS_EFFECT_ON == false)
		{
			return false;
		}

		if (in_orgObj == null)
		{
			return false;
		}

		out_obj = (GameObject)Instantiate(in_orgObj, in_pos, in_rot);
		Util.SetShader(out_obj);
		if (out_obj == null)
		{
			return false;
		}
		return true;
	}
}
