/// <summary>
/// Skill effect ids, as the skill table's ST_SkillEff*Type column gives them (SkillEffData.effType);
/// 0 is an empty effect slot. HALFTIME and ALLIMM are immunity codes of a creature's SkillImm
/// column, where 101 halves crowd-control time; any other nonzero code makes the creature immune
/// to the option of that id.
/// </summary>
public enum SKILL_OPTION
{
	HPDAMAGE = 1,       // HP 감소
	MPDAMAGE,           // MP 감소
	HPHEAL,             // HP 증가
	MPHEAL,             // MP 증가
	STATEHEAL,          // 상태이상 회복
	SUICIDE,            // 자폭
	CHARGE,             // 돌진
	PLUCK,              // 당기기
	SUMMON,             // 소환
	NANTA,              // 난타
	FATAL_INJURY,       // 치명상
	ATTUP,              // 공격력 증가
	DEFUP,              // 방어력 증가
	AGIUP,              // 순발력 증가
	ACCUP,              // 명중률 증가
	CRIUP,              // 치명타 증가
	MANA_ZERO,          // 마나 0
	NO_MORE_ENEMY,      // 무적
	DAMAGE_TO_HP,       // 지속 HP 데미지
	DAMAGE_TO_MP,       // 지속 MP 데미지
	HARM_REDUCTION,     // 데미지 경감
	ATTSPEED_UP,        // 공격속도 증가
	MOVESPEED_UP,       // 이동속도 증가
	HIDE,               // 숨기
	COUNTERATT,         // 카운터 공격
	POISON,             // 독
	BLEEDING,           // 출혈
	MPD_DAMAGE,         // 마나감소
	HPD_HEAL,           // 지속 HP 회복
	MPD_HEAL,           // 지속 MP 회복
	ELECTRIC_SHOCK,     // 감전
	STUN,               // 기절
	DONTMOVE,           // 이동제한
	SLEEP,              // 수면
	FREEZE,             // 빙결
	SLOWLY,             // 느리게
	BLIND,              // 장님
	HARDEN,             // 경화
	FEAR,               // 공포
	TEMPTATION,         // 유혹
	NONHPHEAL,          // 회복불가
	NONMPHEAL,          // 마나회복불가
	PROVOKE,            // 도발
	ATTDOWN,            // 공격력 감소
	SILENCE,            // 침묵
	INSTANT_DEATH,      // 즉사
	CRIDOWN,            // 치명타 감소
	DEFDOWN,            // 방어력 감소
	ATTSPEED_DOWN,      // 공격속도 감소
	BUFF_DEL,           // 버프 지우기
	KNOCK_DOWN,         // 눕히기
	HPUP,               // HP 증가
	MPUP,               // MP 증가
	KNOCKBACK,          // 넉백
	ANGRY_SKILL,        // 사나워지기
	WAIT,               // 대기

	HALFTIME = 101,		// 상태이상 시간 반감
	ALLIMM = 102,		// 모든 상태이상 면역
}
