using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Callback types shared by the battle, dungeon and PVP scripts.
/// </summary>
public delegate void DF_callback();
/// <summary>
/// Same signature as DF_callback, but a separate delegate type, so a value of one can't be assigned
/// to the other.
/// </summary>
public delegate void DF_callBack();
public delegate void DF_crtDo(CreatureBase in_crt);
public delegate void DF_skillRoutine(SkillRoutine in_skillR);
public delegate bool DF_isStartCoolTime();
public delegate void DF_MON_DIE_proc();
public delegate void DF_socialDmg();
/// <summary> Runs a function on every monster of the caller's group. </summary>
public delegate void DF_GM_ForEach(DF_crtDo in_func);
public delegate void DF_Add_PVP_Info(PVP_InfoData in_data);
public delegate void DF_ChangeVisi(GameObject in_obj);
public delegate bool DF_reVBool();
public delegate void DF_str(string in_aniName);

public delegate void DelegateFunc_no_arg();
public delegate void DelegateFunc_obj(GameObject in_obj);
public delegate void DelegateFunc_list_Obj(List<GameObject> in_list);
public delegate void DelegateFunc_JSONNode(JSONNode in_node);
public delegate void DelegateFunc_creSet(string in_path, string in_userName, int in_level, int in_nowExp, int in_maxExp, int in_index);
public delegate void DelegateFunc_DunOut(DelegateFunc_JSONNode in_setFunc, DelegateFunc_no_arg in_notClearFunc, JSONNode in_node, string in_dataType);
/// <summary>
/// Callers must set every ref argument before the call, as C# requires for ref.
/// </summary>
public delegate bool DelegateFunc_get_nowData(int in_val, string in_userName, int in_LV, ref string out_name, ref bool out_is_LV_UP, ref string out_strIcon, ref int out_rank, ref bool out_isPlayer, ref int out_capa);
public delegate int DelegateFunc_strParseInt(string in_str);
