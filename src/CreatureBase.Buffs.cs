/*
 * Runs a creature's timed battle buffs and states, along with helpers for range targeting,
 * shaders, renderers, effect anchor points, animation and debuff cures. Most timed effects share
 * one pattern. A Start method calls add_Buff, starts the tick coroutine only while the effect's
 * timer field is zero, then writes the duration into that field, so a recast refreshes the timer
 * instead of running a second coroutine. Each tick decrements the field, waits waitBuffTime(0),
 * and restarts itself while the field stays positive; at zero it undoes the effect and removes the
 * buff. The speed, shader and targeting helpers read the shared flags bIs_Hide and bIs_Provoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public partial class CreatureBase : EffectMaker
{
	public void AttSpeedUpStart(float f_value, float un_delay, SkillData skilldata = null, GameObject in_eff = null)
	{
		add_Buff(SKILL_OPTION.ATTSPEED_UP, in_eff);

		if (AttSpeedUpTime == 0)
		{
			StartCoroutine(AttSpeedUP(f_value));
		}
		// StartCoroutine runs the coroutine up to its first yield at once, so the coroutine's
		// first decrement takes the timer from 0 to -1 and this line then overwrites it. Traced
		// for un_delay 3, the field reads 3, 2, 1 and 0 at the checks after four waits, and
		// cleanup runs at 0.
		AttSpeedUpTime = un_delay;
		BattleMessageMake(skilldata);
	}
	protected IEnumerator AttSpeedUP(float f_value)
	{
    	// Shared cleanup for expiry and death: it clears the timer and the buff and sets the
    	// attack clips back to speed 1. The second attack clip is touched only if the creature has
    	// it.
    	DelegateFunc_none d_func = () =>
		{
			AttSpeedUpTime = 0;
			del_Buff(SKILL_OPTION.ATTSPEED_UP);
			agent.animation[str_AK1_ANI].speed = 1;
			if (agent.animation.GetClip(str_AK2_ANI) != null)
			{
				agent.animation[str_AK2_ANI].speed = 1;
			}
		};
		// A dead creature skips the boost and cleans up at once. The clip speed is written again
		// on every tick, not only on the first.
		if (DEAD == false)
		{
			AttSpeedUpTime--;
			agent.animation[str_AK1_ANI].speed = f_value;
			if (agent.animation.GetClip(str_AK2_ANI) != null)
			{
				agent.animation[str_AK2_ANI].speed = f_value;
			}
			yield return new WaitForSeconds(waitBuffTime(0));

			if (AttSpeedUpTime > 0)
			{
				StartCoroutine(AttSpeedUP(f_value));
			}
			else
			{
				d_func();
			}
		}
		else
		{
			d_func();
		}
	}

	public void Harm_ReductionStart(float f_value, float un_delay, SkillData skilldata = null, GameObject in_eff = null)
	{
		add_Buff(SKILL_OPTION.HARM_REDUCTION, in_eff);

		if (harmReductionTime == 0)
		{
			StartCoroutine(Harm_Reduction());
		}
		harmReductionTime = un_delay;
		bIs_HarmReduction = true;
		BattleMessageMake(skilldata);
		harmReductionVal = f_value;
	}
	private IEnumerator Harm_Reduction()
	{
		if (DEAD == false)
		{
			harmReductionTime--;
			yield return new WaitForSeconds(waitBuffTime(0));

			if (harmReductionTime > 0)
			{
				StartCoroutine(Harm_Reduction());
			}
			else
			{
				del_Buff(SKILL_OPTION.HARM_REDUCTION);
				harmReductionTime = 0;
			}
		}
		else
		{
			del_Buff(SKILL_OPTION.HARM_REDUCTION);
			harmReductionTime = 0;
		}
	}
	protected int checkHarmReduction(int in_val)
	{
		int out_ret = in_val;
		if (bIs_HarmReduction == false)
		{
			return out_ret;
		}

		// For example, in_val 100 with harmReductionVal 0.3 gives 100 - 30 = 70. The removed part
		// is truncated, so 15 with 0.3 removes 4 and leaves 11.
		out_ret -= (int)((float)in_val * harmReductionVal);

		// 한번받으면 끝
		bIs_HarmReduction = false;
		return out_ret;
	}

	// 스피드 버프
	public void MoveSpeedUpStart(float f_value, float un_delay, SkillData skilldata = null, GameObject in_eff = null)
	{
		add_Buff(SKILL_OPTION.MOVESPEED_UP, in_eff);

		if (MoveSpeedUpTime == 0)
		{
			StartCoroutine(MoveSpeedUp(f_value));
		}
		MoveSpeedUpTime = un_delay;
		BattleMessageMake(skilldata);
	}
	/// <summary>
	/// ADDMoveSpeed holds f_value while the buff is active and goes back to 1 at expiry or on
	/// death.
	/// </summary>
	private IEnumerator MoveSpeedUp(float f_value)
	{
		if (DEAD == false)
		{
			MoveSpeedUpTime--;
			ADDMoveSpeed = f_value;
			yield return new WaitForSeconds(waitBuffTime(0));

			if (MoveSpeedUpTime > 0)
			{
				StartCoroutine(MoveSpeedUp(f_value));
			}
			else
			{
				del_Buff(SKILL_OPTION.MOVESPEED_UP);
				MoveSpeedUpTime = 0;
				ADDMoveSpeed = 1;
			}
		}
		else
		{
			del_Buff(SKILL_OPTION.MOVESPEED_UP);
			MoveSpeedUpTime = 0;
			ADDMoveSpeed = 1;
		}
	}

	public void CountAttStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
	{
		add_Buff(SKILL_OPTION.COUNTERATT, in_eff);

		if (CountAttTime == 0)
		{
			StartCoroutine(CountAtt());
		}
		CountAttTime = (int)Delay;
		CountAttValue = value;
		bIs_CounterAtt = true;
		BattleMessageMake(skilldata);
	}
	/// <summary>
	/// Unlike the speed and harm timers, this coroutine has no DEAD check, so its count runs down
	/// the same way after death.
	/// </summary>
	private IEnumerator CountAtt()
	{
		CountAttTime--;
		yield return new WaitForSeconds(waitBuffTime(0));

		if (CountAttTime > 0)
		{
			StartCoroutine(CountAtt());
		}
		else
		{
			CountAttTime = 0;
			del_Buff(SKILL_OPTION.COUNTERATT);
			bIs_CounterAtt = false;
		}
	}

	/// <summary>
	/// While the counter flag is set, part of the hit goes back to the attacker. For example,
	/// in_damage 200 with CountAttValue 0.5 sends 100 through in_attacker.SetATT_DAMAGE, naming
	/// this creature as the source.
	/// </summary>
	public virtual void CountAttProc(int in_damage, CreatureBase in_attacker)
	{
		// 반격상태가 아님
		if (bIs_CounterAtt == false)
		{
			return;
		}

		int damage = (int)((float)in_damage * CountAttValue);
		in_attacker.SetATT_DAMAGE(damage, this, true);
	}

	public virtual void KnockDownStart(float delay, SkillData skilldata, GameObject in_eff = null)
	{
		add_Buff(SKILL_OPTION.KNOCK_DOWN, in_eff);

		if (KnockDownTime == 0)
		{
			StartCoroutine(KnockDown());
		}
		KnockDownTime = (int)delay;
		bIs_KnockDown = true;
		BattleMessageMake(skilldata);
		if (str_ST_ANI != string.Empty)
		{
			agent.animation.Play(str_ST_ANI);
		}

		// Attack and movement are blocked under the KNOCK_DOWN key. KnockDown releases the same
		// key at expiry and then runs StatChange and updateStateErrorProc again, in the same order
		// as here.
		setDontAtt(SKILL_OPTION.KNOCK_DOWN, true);
		setDontMove(SKILL_OPTION.KNOCK_DOWN, true);
		StatChange();

		updateStateErrorProc();
	}
	private IEnumerator KnockDown()
	{
		KnockDownTime--;
		yield return new WaitForSeconds(waitBuffTime(0));

		if (KnockDownTime > 0)
		{
			StartCoroutine(KnockDown());
		}
		else
		{
			KnockDownTime = 0;
			bIs_KnockDown = false;

			setDontAtt(SKILL_OPTION.KNOCK_DOWN, false);
			setDontMove(SKILL_OPTION.KNOCK_DOWN, false);
			StatChange();

			del_Buff(SKILL_OPTION.KNOCK_DOWN);

			updateStateErrorProc();
		}
	}

	/// <summary>
	/// Calls in_func with the skill number and each candidate's collider GameObject. Targeting 3
	/// walks the party range list, 5 walks the enemy range list, whose entries are keyed by a
	/// float, and any other value calls nothing. Null and inactive creatures are skipped.
	/// </summary>
	public void rangeSkillUse(int skNum, DelegateFunc_range_SK_Sel in_func, int targeting)
	{
		switch (targeting)
		{
			case 3:
				foreach (CreatureBase creature in m_listInRangeParty)
				{
					if (creature == null)
					{
						continue;
					}

					// 비활성화중이면 무시
					if (creature.gameObject.activeInHierarchy == false)
					{
						continue;
					}

					in_func(skNum, creature.collider.gameObject);
				}
				break;

			case 5:
				foreach (KeyValuePair<float, CreatureBase> creature in m_listInRangeEnemy)
				{
					if (creature.Value == null)
					{
						continue;
					}

					// 비활성화중이면 무시
					if (creature.Value.gameObject.activeInHierarchy == false)
					{
						continue;
					}

					in_func(skNum, creature.Value.collider.gameObject);
				}
				break;
		}
	}
	/// <summary>
	/// Returns on a null list. A null in_func skips every entry instead of throwing.
	/// </summary>
	public void RangePartyForEach(DF_crtDo in_func)
	{
		if (m_listInRangeParty == null)
			return;

		foreach (CreatureBase creature in m_listInRangeParty)
		{
			if (creature == null || in_func == null)
			{
				continue;
			}
			in_func(creature);
		}
	}

	/// <summary>
	/// Null and dead entries are dropped, and null is returned when none remain. For example,
	/// living members with HP 50, 20 and 80 sort to 20, 50, 80, so the one at 20 is returned. Ties
	/// may come back in either order, because List.Sort is not stable.
	/// </summary>
	public CreatureBase FindHP_Lowest()
	{
		List<CreatureBase> sortedList = new List<CreatureBase>();

		foreach (CreatureBase creature in m_listInRangeParty)
		{
			if (creature == null)
			{
				continue;
			}
			if (creature.DEAD)
			{
				continue;
			}
			sortedList.Add(creature);
		}

		// 찾을 수 없음
		if (sortedList.Count == 0)
		{
			return null;
		}

		sortedList.Sort((CreatureBase c1, CreatureBase c2) =>
		{
			return c1.HP.value.CompareTo(c2.HP.value);
		});

		return sortedList[0];
	}

	public virtual void HideStart(float delay, SkillData skilldata, GameObject in_eff = null)
	{
		add_Buff(SKILL_OPTION.HIDE, in_eff);

		// Records whether a Hide timer was already counting before this call.
		bool timerRunning = HideTime != 0;
		if (HideTime == 0)
		{
			StartCoroutine(Hide());
		}
		HideTime = delay;
		bIs_Hide = true;
		BattleMessageMake(skilldata);

		// bIs_Hide is already true, so this halves the current speed. For example, 4 becomes 2.
		// Each Hide timer halves the speed once and doubles it once at its end, so a recast that
		// starts no timer keeps the halved speed.
		if (timerRunning == false)
		{
			set_agentSpeed(agent.speed);
		}
		changeShader();

		// 도발 상태면 타겟 변경 없음
		if (bIs_Provoke)
		{

		}
		// 도발 상태 아님
		else
		{
			// Outside provoke, the target is picked again with findTarget(FIND_TYPE.DEF_PASS) once
			// hiding is on.
			setTARGET(findTarget(FIND_TYPE.DEF_PASS));
		}
	}
	private IEnumerator Hide()
	{
		HideTime--;
		yield return new WaitForSeconds(waitBuffTime(0));

		if (HideTime > 0)
		{
			StartCoroutine(Hide());
		}
		else
		{
			// bIs_Hide is cleared first, so get_agentOrgSpeed returns agent.speed unchanged and
			// set_agentSpeed applies multiplier 1. The doubling then undoes the halving from
			// HideStart; for example, 2 becomes 4.
			HideTime = 0;
			bIs_Hide = false;
			float nowSpeed = get_agentOrgSpeed();
			set_agentSpeed(nowSpeed * 2f);
			changeShader();
			del_Buff(SKILL_OPTION.HIDE);
		}
	}
	/// <summary>
	/// set_agentSpeed and get_agentOrgSpeed convert between the unhidden speed and the agent's real
	/// speed. While hidden, setting 6 gives agent.speed 3, and reading it back gives 6.
	/// </summary>
	public void set_agentSpeed(float in_val)
	{
		float multi = bIs_Hide ? 0.5f : 1f;
		float val = in_val * multi;
		agent.speed = val;
	}
	public float get_agentOrgSpeed()
	{
		float multi = bIs_Hide ? 2f : 1f;
		float val = agent.speed * multi;
		return val;
	}

	/// <summary>
	/// Unlike the buff Start methods, this registers no buff. It records the summoner and sets a
	/// lifetime, after which Summon sets NOW_HP to 0 and clears the summoner link.
	/// </summary>
	public virtual void SummonStart(float delay, SkillData skilldata, CreatureBase summonerCtr)
	{
		Summoner = summonerCtr;

		if (SummonTime == 0)
		{
			StartCoroutine(Summon());
		}
		SummonTime = (int)delay;
		bIs_Summoned = true;
		BattleMessageMake(skilldata);
	}
	private IEnumerator Summon()
	{
		SummonTime--;
		yield return new WaitForSeconds(waitBuffTime(0));

		if (SummonTime > 0)
		{
			StartCoroutine(Summon());
		}
		else
		{
			SummonTime = 0;
			NOW_HP = 0;
			Summoner = null;
		}
	}

	public virtual void ProvokeStart(float delay, SkillData skillData, GameObject target, GameObject in_eff = null)
	{
		// The creature is registered as provoked on at most one target at a time, because the old
		// target's record is removed before the new one is added.
		if (m_provokeTarget != null)
		{
			m_provokeTarget.del_provokedTarget(this);
		}

		if (target != null)
		{
			m_provokeTarget = target.GetComponent<CreatureBase>();
			if (m_provokeTarget != null)
			{
				m_provokeTarget.add_provokedTarget(this);
			}
		}
		
		add_Buff(SKILL_OPTION.PROVOKE, in_eff);

		m_bIsProvoke = false;
		insertTarget(target);
		bIs_Provoke = true;
		BattleMessageMake(skillData);

		// provokeTime counts whole seconds, because the coroutine waits a fixed 1 second before
		// each decrement instead of waitBuffTime(0). For example, delay 3 gives four one-second
		// waits before ProvokeEnd.
		if (provokeTime == 0)
		{
			StartCoroutine(Provoke());
		}
		provokeTime = delay;
	}
	/// <summary>
	/// The bIs_Provoke guard makes every call after the first do nothing, so expiry and death can
	/// both reach this method.
	/// </summary>
	public virtual void ProvokeEnd()
	{
		if (bIs_Provoke == false)
		{
			return;
		}

		bIs_Provoke = false;
		del_Buff(SKILL_OPTION.PROVOKE);
    
		provokeTime = 0;
    

		if (m_provokeTarget != null)
		{
			m_provokeTarget.del_provokedTarget(this);
			m_provokeTarget = null;
		}
	}
	private IEnumerator Provoke()
	{
		if (DEAD == false)
		{
			yield return new WaitForSeconds(1f);

			if (provokeTime > 0)
			{
				provokeTime-= 1;
				StartCoroutine(Provoke());
			}
			else
			{
				ProvokeEnd();
			}
		}
		else
		{
			ProvokeEnd();
		}
	}

	/// <summary>
	/// Picks one shader by priority: angry first, then hide, then the low-quality diffuse shader,
	/// and otherwise the original. If the chosen shader is null, the current shaders stay as they
	/// are.
	/// </summary>
	public void changeShader()
	{
		if (bIs_Angry)
		{
			Shader0 = AngShader;
		}
		else if(bIs_Hide)
		{
			Shader0 = HideShader;
		}
		else if (Global.IS_QUALITY_LOW)
		{
			Shader0 = DiffuseShader;
		}
		else
		{
			Shader0 = OrgShader;
		}

		if (Shader0 == null)
		{
			return;
		}
		
		setShader(Shader0);
	}
	public void setShader(Shader in_shader)
	{
		if (in_shader == null)
		{
			return;
		}
		MeshRenderer[] mesh_renderer = get_MeshRen();
		if (mesh_renderer != null)
		{
			foreach (MeshRenderer renderer in mesh_renderer)
			{
				if (renderer)
				{
					renderer.material.shader = in_shader;
				}
			}
		}
		SkinnedMeshRenderer[] skinMesh_renderer = get_skinMeshRen();
		if (skinMesh_renderer != null)
		{
			foreach (SkinnedMeshRenderer renderer in skinMesh_renderer)
			{
				if (renderer)
				{
					renderer.material.shader = in_shader;
				}
			}
		}

	}
	/// <summary>
	/// Enables every renderer, then sets its _TintColor alpha to 0. The renderers are switched on
	/// but drawn transparent by any shader that reads that property.
	/// </summary>
	public void startTransparentZero()
	{
		set_rendererVisi(true);

		set_fadeRender(0);
	}
	/// <summary>
	/// Applies a white tint with the given alpha to both mesh and skinned mesh renderers, skipping
	/// null arrays and destroyed renderers.
	/// </summary>
	public virtual void set_fadeRender(float in_alphaVal)
	{
		MeshRenderer[] mesh_renderer = get_MeshRen();
		if (mesh_renderer != null)
		{
			foreach (MeshRenderer renderer in mesh_renderer)
			{
				if (renderer)
				{
					renderer.material.SetColor("_TintColor", new Color(1f, 1f, 1f, in_alphaVal));
				}
			}
		}
		SkinnedMeshRenderer[] skinMesh_renderer = get_skinMeshRen();
		if (skinMesh_renderer != null)
		{
			foreach (SkinnedMeshRenderer renderer in skinMesh_renderer)
			{
				if (renderer)
				{
					renderer.material.SetColor("_TintColor", new Color(1f, 1f, 1f, in_alphaVal));
				}
			}
		}
	}
	/// <summary>
	/// Writes enabled only on renderers whose state differs from in_visi.
	/// </summary>
	public void set_rendererVisi(bool in_visi)
	{
		MeshRenderer[] mesh_renderer = get_MeshRen();
		if (mesh_renderer != null)
		{
			foreach (MeshRenderer renderer in mesh_renderer)
			{
				if (renderer != null && renderer.enabled != in_visi)
				{
					renderer.enabled = in_visi;
				}
			}
		}
		SkinnedMeshRenderer[] skinMesh_renderer = get_skinMeshRen();
		if (skinMesh_renderer != null)
		{
			foreach (SkinnedMeshRenderer renderer in skinMesh_renderer)
			{
				if (renderer != null && renderer.enabled != in_visi)
				{
					renderer.enabled = in_visi;
				}
			}
		}

	}

	public bool is_playSkillAni()
	{
		if(agent.animation.IsPlaying(str_SK1_ANI)
			|| agent.animation.IsPlaying(str_SK2_ANI)
			|| agent.animation.IsPlaying(str_SKCOMBO_ANI))
		{
			return true;
		}
		return false;
	}
	public virtual int get_SK_Stren(Define.SKILL_TYPE in_type)
	{
		return 0;
	}
	/// <summary>
	/// Rewrites skData's effect values for the level from get_SK_Stren, which is 0 in the base
	/// class. Slots are read in SK_EFF_NUM order, and the loop stops at the first null slot or slot
	/// with effType 0, so any later slots keep their old values. A null skData or index 0 returns
	/// without changes. Area and Prob are truncated to int.
	/// </summary>
	public void updateSkill_LV(ref SkillData skData, Define.SKILL_TYPE in_type)
	{
		if (skData == null || object.Equals(skData.index, 0))
			return;

		int sk_level = get_SK_Stren(in_type);

		int max = skData.SkillEffDic.Count;
		for (int i = 0; i < max; i++)
		{
			SkillData.SK_EFF_NUM num = (SkillData.SK_EFF_NUM)i;

			SkillEffData sk_effData = skData.SkillEffDic[num];
			if (sk_effData == null || sk_effData.effType == 0)
				break;

			sk_effData.Val = skData.getSK_Eff_val(sk_level, num, SkillData.SK_TYPE.EFF_VAL);
			sk_effData.Area = (int)skData.getSK_Eff_val(sk_level, num, SkillData.SK_TYPE.AREA);
			sk_effData.Time = skData.getSK_Eff_val(sk_level, num, SkillData.SK_TYPE.TIME);
			sk_effData.Prob = (int)skData.getSK_Eff_val(sk_level, num, SkillData.SK_TYPE.PASPROB);
		}
	}
	/// <summary>
	/// NONE and unknown types return Vector3.zero, the world origin. get_effTransform instead falls
	/// back to the agent's transform for these types.
	/// </summary>
	public Vector3 get_effPos(Define.EffPos in_posType)
	{
		Vector3 value = Vector3.zero;

		switch (in_posType)
		{
			case Define.EffPos.UI_BAR:
				value = get_effPos_UIBar();
				break;

			case Define.EffPos.HIT_DUMMY:
				value = getHitPos();
				break;

			case Define.EffPos.BOTTOM:
				value = agent.transform.position;
				break;

			case Define.EffPos.FIRE_POS:
				value = getFirePos();
				break;
		}

		return value;
	}
	public Transform get_effTransform(Define.EffPos in_posType)
	{
		Transform value;

		switch (in_posType)
		{
			case Define.EffPos.UI_BAR:
				value = UI_BAR.transform;
				break;

			case Define.EffPos.HIT_DUMMY:
				if (Eff_Dummy == null)
				{
					value = agent.transform;
				}
				else
				{
					value = Eff_Dummy.transform;
				}
				break;

			case Define.EffPos.BOTTOM:
				value = agent.transform;
				break;

			// Falls back from the fire-position dummy to the hit dummy, then to the agent.
			case Define.EffPos.FIRE_POS:
				if (Eff_FirePos == null)
				{
					if (Eff_Dummy == null)
					{
						value = agent.transform;
					}
					else
					{
						value = Eff_Dummy.transform;
					}
				}
				else
				{
					value = Eff_FirePos.transform;
				}
				break;

			case Define.EffPos.NONE:
			default:
				value = agent.transform;
				break;
		}


		return value;
	}
	/// <summary>
	/// Rotates the local offset pos_UI_BAR by the object's rotation, adds the object's position,
	/// then raises the result by add_UI_pos_calced. For example, offset (0, 2, 0), no rotation,
	/// position (5, 0, 5) and a raise of 0.5 give (5, 2.5, 5).
	/// </summary>
	public Vector3 get_effPos_UIBar()
	{
		Vector3 ret_pos;
		Vector3 result_pos = Quaternion.Euler(
				this.transform.eulerAngles.x,
				this.transform.eulerAngles.y,
				this.transform.eulerAngles.z) * pos_UI_BAR;

		ret_pos = result_pos + this.transform.position + new Vector3(0, add_UI_pos_calced);


		return ret_pos;
	}
	/// <summary>
	/// Toggles only the HP and MP objects and leaves UI_BAR itself as it is. Without UI_BAR nothing
	/// happens.
	/// </summary>
	public virtual void set_UI_BAR_active(bool in_active)
	{
		if (UI_BAR)
		{
			HP.gameObject.SetActive(in_active);
			MP.gameObject.SetActive(in_active);
		}
	}

	public bool isSkillAni(string in_aniName)
	{
		if (in_aniName == str_SK1_ANI
			|| in_aniName == str_SK2_ANI
			|| in_aniName == str_SKCOMBO_ANI)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// If an attack animation is running, its cast effect is removed first. A missing clip is
	/// skipped, but the sound for that animation name is still looked up and played.
	/// </summary>
	public virtual void playAni(string in_aniName, bool in_isCross = true)
	{
		if (isAttackAniPlay())
		{
			delCastEffect();
		}

		if (agent.animation.GetClip(in_aniName) != null)
		{
			if (in_isCross)
			{
				agent.animation.CrossFade(in_aniName);
			}
			else
			{
				agent.animation.Play(in_aniName);
			}
		}

		playSound_byAni(in_aniName);
	}
	protected void playSound_byAni(string in_aniName)
	{
		int sound = getSoundID(in_aniName);

		if (sound != Define.SOUND.ID_NONE)
		{
			SoundMaker(sound);
		}
	}

	/// <summary>
	/// Aims from the fire position at the target's hit dummy. If the target has no CreatureBase, it
	/// aims at the target object's position instead. With no target, the current rotation is kept.
	/// </summary>
	public Quaternion getThrowRot()
	{
		// 타겟이 없으면
		if (isTARGET_null())
		{
			return agent.transform.rotation;
		}

		GameObject targetObj = getTARGET();
		CreatureBase targetCr = getTARGET_CRT();

		// 타겟 위치 잡기
		Vector3 targetPos = targetObj.gameObject.transform.position;
		if (targetCr != null)
		{
			targetPos = targetCr.get_effPos(Define.EffPos.HIT_DUMMY);
		}

		// 향할 방향 찾기
		Vector3 newDir = targetPos - getFirePos();


		// 돌아갈 방향 잡기
		Quaternion newrot = Quaternion.LookRotation(newDir);


		return newrot;
	}

	public void HPD_HealStart(int damage, float time, SkillData skilldata)
	{
		if (HPD_HealTime == 0)
		{
			StartCoroutine(HPD_Heal(damage));
		}
		HPD_HealTime = time;
		BattleMessageMake(skilldata);
	}
	/// <summary>
	/// The base version yields once and does nothing. HPD_HealStart only manages the timer around
	/// it.
	/// </summary>
	public virtual IEnumerator HPD_Heal(int damage)
	{
		yield return null;
	}

	public virtual void setSTATE(int in_state)
	{
	}

	public virtual void setSTATE_IDLE()
	{
	}

	public virtual void setSTATE_ATTACK()
	{
	}

	public virtual void setSTATE_RUN()
	{
	}

	public virtual void setSTATE_DEAD()
	{
	}

	//DeBuff
	public void ADDDeBuff(DEBUFF in_buff)
	{

		// Adds each debuff at most once, so the list holds no duplicates.
		bool ret = m_listDebuff.Exists(x => x == in_buff);

		if (ret == false)
		{
			m_listDebuff.Add(in_buff);
		}

	}

	/// <summary>
	/// Removes only the matching entry and does nothing if it is absent.
	/// </summary>
	public void REMOVEDeBuff(DEBUFF in_buff)
	{
		bool ret = m_listDebuff.Exists(x => x == in_buff);

		if (ret == true)
		{
			DEBUFF del_debuff = m_listDebuff.Find(x => x == in_buff);
			m_listDebuff.Remove(del_debuff);
		}


	}

	public bool CHECKDeBuff()
	{
		if (m_listDebuff.Count != 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The value, truncated to int, is the number of debuffs cured, taken newest first by walking
	/// the list in reverse. For example, 2.7 with [Poison, Stun, Bleed] cures Bleed and then Stun.
	/// Nothing runs for values below 1 or when DEBUFF_STATE is false.
	/// </summary>
	public void STATEHeal(float value, SkillData skilldata)
	{
		int healValue = (int)value;

		if (healValue <= 0)
			return;

		BattleMessageMake(skilldata);
		if (DEBUFF_STATE)
		{
			foreach (DEBUFF buff in m_listDebuff.Reverse<DEBUFF>())
			{
				DeBuffCure(buff);

				--healValue;

				if (healValue == 0)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Cures a debuff by zeroing its timer; the list entry is not removed here. Instant_Dead also
	/// sets INSTANT_DEAD_CURE, and debuff kinds without a case do nothing.
	/// </summary>
	public void DeBuffCure(DEBUFF in_debuff)
	{

		switch (in_debuff)
		{
			case DEBUFF.Bleed:
				BleedingTime = 0;
				break;

			case DEBUFF.DontMove:
				DontMoveTime = 0;
				break;

			case DEBUFF.Stun:
				FaintTime = 0;
				break;

			case DEBUFF.Fear:
				FearTime = 0;
				break;

			case DEBUFF.Freeze:
				FreezeTime = 0;
				break;

			case DEBUFF.MPD_Damage:
				MPD_DamageTime = 0;
				break;

			case DEBUFF.Poison:
				PoisonTime = 0;
				break;

			case DEBUFF.Sleep:
				SleepTime = 0;
				break;

			case DEBUFF.Slowly:
				SlowlyTime = 0;
				break;

			case DEBUFF.AttSpeedDown:
				AttSpeedDownTime = 0;
				break;

			case DEBUFF.Temp:
				TemptationTime = 0;
				break;

			case DEBUFF.AttDown:
				ATTDownTime = 0;
				break;

			case DEBUFF.CriDown:
				CriDownTime = 0;
				break;

			case DEBUFF.DefDown:
				DefDownTime = 0;
				break;

			case DEBUFF.Silence:
				SilenceTime = 0;
				break;

			case DEBUFF.Instant_Dead:
				Instant_DeadTime = 0;
				INSTANT_DEAD_CURE = true;
				break;

			case DEBUFF.NonHPHeal:
				NonHPHealTime = 0;
				break;

			case DEBUFF.NonMPHeal:
				NonMPHealTime = 0;
				break;

			case DEBUFF.ElectricShock:
				Electric_ShockTime = 0;
				break;
		}

	}

	//버프
	public virtual void HPUpStart(float value, float Delay, SkillData skilldata)
	{
		// ADDHP is truncated to int and applied through StatChange at once. A recast replaces
		// ADDHP rather than adding to it. At expiry, ADDHP returns to 0 and StatChange runs again,
		// but only while agent is set.
		if (HPTime == 0)
		{
			StartCoroutine(HPUp());
		}
		HPTime = (int)Delay;
		ADDHP = (int)value;
		StatChange();

		BattleMessageMake(skilldata);

	}
	public IEnumerator HPUp()
	{

		HPTime--;

		yield return new WaitForSeconds(waitBuffTime(0));

		if (HPTime > 0)
		{
			StartCoroutine(HPUp());
		}
		else
		{
			if (agent != null)
			{
				HPTime = 0;
				ADDHP = 0;
				StatChange();

			}
		}
	}

	/// <summary>
	/// Works like HPUpStart, using ADDMP and the MP timer.
	/// </summary>
	public virtual void MPUpStart(float value, float Delay, SkillData skilldata)
	{
		if (MPTime == 0)
		{
			StartCoroutine(MPUp());
		}
		MPTime = (int)Delay;
		ADDMP = (int)value;
		StatChange();
		BattleMessageMake(skilldata);
	}

	private IEnumerator MPUp()
	{

		MPTime--;

		yield return new WaitForSeconds(waitBuffTime(0));

		if (MPTime > 0)
		{
			StartCoroutine(MPUp());
		}
		else
		{
			if (agent != null)
			{
				MPTime = 0;
				ADDMP = 0;
				StatChange();
			}
		}
	}

}
