/*
 * Static helpers for gameplay. They cover miss rolls, creature distances and approach points, and
 * navmesh reachability. They also load prefabs, log stopwatch timings, set render queues, read
 * NGUI sprites, and build PetItem records from scaled stats or raw table values. Helpers that take
 * creatures, an agent, a transform or a GameObject return a neutral value on null input: false,
 * zero, null, empty or the origin.
 */
using GameUtils;
using System;
using System.Diagnostics;
using UnityEngine;

public class InGameFunc
{
    public InGameFunc()
    {
    }

    /// <summary>
    /// Miss roll. The roll is 0–100 inclusive, since Random.Range with int arguments excludes the
    /// maximum. With diff = (int)(ACC − AGI), the attack misses when diff ≤ 0 or diff &lt; roll.
    /// ACC 80 and AGI 30 give diff 50, which misses on rolls 51–100, about half the time; a diff of
    /// 100 or more never misses. A null attacker or target counts as a hit.
    /// </summary>
    public static bool isMiss(CreatureBase in_attacker, CreatureBase in_target)
    {
        bool flag = false;
        if (in_attacker == null || in_target == null)
        {
            return flag;
        }
        float aCC = in_attacker.get_ACC();
        float aGI = in_target.get_AGI();
        int num = UnityEngine.Random.Range(0, 101);
        int num1 = (int)(aCC - aGI);
        flag = (num1 < num ? true : num1 <= 0);
        return flag;
    }

    /// <summary>
    /// Logs the elapsed milliseconds under in_name, then resets and restarts the stopwatch so the
    /// next call measures only the following stretch.
    /// </summary>
    public static void diffTime(Stopwatch in_sw, string in_name)
    {
        in_sw.Stop();
        GameDebug.Log(string.Concat(in_name, ", ", in_sw.ElapsedMilliseconds.ToString(), "ms"));
        in_sw.Reset();
        in_sw.Start();
    }

    /// <summary>
    /// Builds a PetItem with level- and strengthen-scaled totals through the legacy
    /// SetAbilitySetting overload. No PetItem is passed in, so the equipment indices are 0. Returns
    /// null when the pet row is missing. Strengthen feeds only the stat calculation and is not
    /// stored on the item.
    /// </summary>
    public static PetItem makePetItem_abillity(short in_tblID, int in_deckPos, short in_lv, short in_str)
    {
        PetData petData = Singleton<XMLSingleton>.Instance.FindPetList(in_tblID);
        if (petData == null)
        {
            return null;
        }
        GameAbility gameAbility = Formula.SetAbilitySetting(TargetType.CreatureType, (int)in_lv, (int)in_tblID, in_str, null);
        PetItem petItem = new PetItem()
        {
            TableIndex = in_tblID,
            DBIndex = in_deckPos,
            Level = in_lv,
            minATK = gameAbility.Total_minAtk,
            maxATK = gameAbility.Total_maxAtk,
            CRI = gameAbility.Total_Cri,
            DEF = gameAbility.Total_Def,
            AGI = gameAbility.Total_Agi,
            ACC = gameAbility.Total_Acc,
            HP = gameAbility.Total_HP,
            MP = gameAbility.Total_MP
        };
        return petItem;
    }

    /// <summary>
    /// Builds the same record from raw table stats. in_lv is stored but applied to no stat, and
    /// neither strengthen nor equipment is taken into account.
    /// </summary>
    public static PetItem makePetItem_tbl(short in_tblID, int in_deckPos, short in_lv)
    {
        PetData petData = Singleton<XMLSingleton>.Instance.FindPetList(in_tblID);
        if (petData == null)
        {
            return null;
        }
        PetItem petItem = new PetItem()
        {
            TableIndex = in_tblID,
            DBIndex = in_deckPos,
            Level = in_lv,
            minATK = petData.Cre_Attack,
            maxATK = petData.Cre_MAttack,
            CRI = petData.Cre_Critical,
            DEF = petData.Cre_Deffence,
            AGI = petData.Cre_Dod,
            ACC = petData.Cre_Hit,
            HP = petData.Cre_Hp,
            MP = petData.Cre_Mp
        };
        return petItem;
    }

    /// <summary>
    /// Loads a prefab; an empty path or "0" means there is none. In CDN mode only the text after
    /// the last '/' is used as the name; otherwise the full path goes to Resources.Load. A failed
    /// load is logged and returns null.
    /// </summary>
    public static GameObject loadData(string in_path)
    {
        if (in_path == string.Empty || in_path == "0")
        {
            return null;
        }
        string[] strArrays = in_path.Split(new char[] { '/' });
        GameObject gameObject = null;
        if (!DunCallSample._VerCDN)
        {
            gameObject = Resources.Load<GameObject>(in_path);
        }
        else
        {
            gameObject = CDNLoadManager.CreateEffect(strArrays[strArrays.Length - 1]);
        }
        if (gameObject == null)
        {
            GameDebug.Log(string.Concat("load failed ", in_path));
            return null;
        }
        return gameObject;
    }

    /// <summary>
    /// Gap between the creatures' edges: the center distance minus both agent radii, floored at 0
    /// when they overlap. Centers 5 apart with radii 1 and 1.5 give 2.5. Also returns 0 when either
    /// creature is null.
    /// </summary>
    public static float get_crtDist(CreatureBase in_crt1, CreatureBase in_crt2)
    {
        float single = 0f;
        if (in_crt1 == null || in_crt2 == null)
        {
            return single;
        }
        float tblagentR = (float)in_crt1.Tbl_agentR;
        float single1 = (float)in_crt2.Tbl_agentR;
        float single2 = Vector3.Distance(in_crt1.transform.position, in_crt2.transform.position);
        float single3 = single2 - (tblagentR + single1);
        single = Mathf.Max(single3, 0f);
        return single;
    }

    /// <summary>
    /// Plain center-to-center distance that ignores the agent radii.
    /// </summary>
    public static float get_crtCenDist(CreatureBase in_crt1, CreatureBase in_crt2)
    {
        float single = 0f;
        if (in_crt1 == null || in_crt2 == null)
        {
            return single;
        }
        single = Vector3.Distance(in_crt1.transform.position, in_crt2.transform.position);
        return single;
    }

    /// <summary>
    /// Point from which the mover can attack. It lies on the line from the target toward the mover,
    /// at both radii plus the attack range from the target's center. Target at the origin, mover at
    /// (10,0,0), radii 1 and 1, and range 3 give (5,0,0). If the two positions coincide, normalized
    /// yields a zero vector and the target's own position is returned.
    /// </summary>
    public static Vector3 getTargetNearPos(CreatureBase in_moveCRT, CreatureBase in_targetCRT)
    {
        Vector3 vector3 = Vector3.zero;
        if (in_moveCRT == null && in_targetCRT == null)
        {
            return vector3;
        }
        // With one creature null, the other's position is returned; with both null, the result is
        // the origin set above.
        if (in_moveCRT == null || in_targetCRT == null)
        {
            vector3 = (in_moveCRT != null ? in_moveCRT.transform.position : in_targetCRT.transform.position);
            return vector3;
        }
        float tblagentR = (float)in_moveCRT.Tbl_agentR;
        float single = (float)in_targetCRT.Tbl_agentR;
        float num = in_moveCRT.get_attRan();
        float single1 = (tblagentR + single) + num;
        Vector3 vector31 = in_targetCRT.transform.position;
        Vector3 vector32 = in_moveCRT.transform.position;
        Vector3 vector33 = in_targetCRT.transform.position;
        vector3 = vector31 + ((vector32 - vector33).normalized * single1);
        return vector3;
    }

    /// <summary>
    /// A target counts as reachable only when an enabled agent finds a complete path; partial or
    /// invalid paths count as unreachable.
    /// </summary>
    public static bool isMovePossible(Vector3 in_targetPos, NavMeshAgent in_agent)
    {
        if (in_agent == null)
        {
            return false;
        }
        if (!in_agent.enabled)
        {
            return false;
        }
        NavMeshPath navMeshPath = new NavMeshPath();
        in_agent.CalculatePath(in_targetPos, navMeshPath);
        NavMeshPathStatus status = navMeshPath.status;
        if (status != NavMeshPathStatus.PathComplete)
        {
            return false;
        }
        return true;
    }

    public static void drawPosRay(Vector3 in_startPos, Vector3 in_endPos)
    {
        // Raised 5 units so the line shows above the ground, drawn in white for 3 seconds, and
        // visible only where debug lines are drawn, such as the Scene view.
        UnityEngine.Debug.DrawLine(in_startPos + new Vector3(0f, 5f, 0f), in_endPos + new Vector3(0f, 5f, 0f), Color.white, 3f);
    }

    /// <summary>
    /// Sets the render queue on each direct child's renderer only; the root and deeper descendants
    /// are left unchanged. Reading renderer.material gives that renderer its own material instance,
    /// so shared materials are not modified.
    /// </summary>
    public static void setRenderQueue(Transform in_trans, int in_val)
    {
        if (in_trans == null)
        {
            return;
        }
        foreach (Transform in_trans0 in in_trans)
        {
            if (null != in_trans0.renderer)
            {
                in_trans0.renderer.material.renderQueue = in_val;
            }
        }
    }

    /// <summary>
    /// Returns the NGUI sprite name, or an empty string when there is no object or it has no
    /// UISprite.
    /// </summary>
    public static string getObjSpriteName(GameObject in_obj)
    {
        string spriteName = string.Empty;
        if (in_obj != null)
        {
            UISprite component = in_obj.GetComponent<UISprite>();
            if (component != null)
            {
                spriteName = component.spriteName;
            }
        }
        return spriteName;
    }

    /// <summary>
    /// Same lookup for the sprite's atlas, which returns null when there is no object or no
    /// UISprite.
    /// </summary>
    public static UIAtlas getObjSpriteAtlas(GameObject in_obj)
    {
        UIAtlas uIAtlas = null;
        if (in_obj != null)
        {
            UISprite component = in_obj.GetComponent<UISprite>();
            if (component != null)
            {
                uIAtlas = component.atlas;
            }
        }
        return uIAtlas;
    }
}
