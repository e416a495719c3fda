/*
 * Decides whether a proposed name is allowed by searching it for any entry of a fixed blocklist of
 * Korean and Latin strings. validate builds the list on first use through createList, then treats
 * every entry as a regular expression and tests it with Regex.IsMatch, rejecting on the first hit.
 * The patterns are unanchored, so an entry blocks any name that merely contains it anywhere. The
 * set lives in an instance field, so each CharNameFilter builds its own copy the first time it
 * validates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class CharNameFilter {
	/// <summary>
	/// Blocklist patterns: null until the first validate call, then filled by createList and never
	/// cleared.
	/// </summary>
	private HashSet<string> filterHash;

	/// <summary>
	/// Does no work, because validate builds the list lazily; constructing a filter costs nothing
	/// until a name is checked.
	/// </summary>
	public CharNameFilter () {

	}

	/// <summary>
	/// Returns true when no pattern matches anywhere in str, otherwise false. For example,
	/// "myadmin" fails on the "admin" entry, while "xAdminx" passes because matching is
	/// case-sensitive. An empty string passes, since every entry needs at least one character to
	/// match. A null str is not guarded and reaches Regex.IsMatch, which throws
	/// ArgumentNullException.
	/// </summary>
	public bool validate (string str) {
		// Builds when the set is missing or empty; after createList runs the set has entries, so
		// this happens once per instance.
		if (filterHash == null || filterHash.Count == 0) {
			createList();
		}
		// HashSet order is unspecified, but the outcome does not depend on it because any single
		// match decides the result; a name that passes has been tested against every entry.
		foreach (string s in filterHash) {
			// Entries are regex patterns rather than literals, so a new entry containing
			// characters such as . ( ) + or * takes their regex meaning instead of matching them
			// as text.
			if (Regex.IsMatch(str, s) == true) {
				return false;
			}
		}
		// Reached only when no entry matched.
		return true;
	}

	/// <summary>
	/// Matching is case-sensitive, so each casing to block needs its own entry, as with "synevan"
	/// and "SYNEVAN". "CM", "GM", "GN" and "GW" block only the upper-case pair, although
	/// lower-case "gm" is still caught inside longer entries such as "gmaster".
	/// </summary>
	private void createList () {
		// A fresh set per build; Add ignores a repeated entry, so listing the same string twice
		// has no effect.
		filterHash = new HashSet<string>();
		filterHash.Add("콜오브던전");
		filterHash.Add("던전이부른다");
		filterHash.Add("개발자");
		filterHash.Add("블루해머");
		filterHash.Add("synevan");
		filterHash.Add("SYNEVAN");
		filterHash.Add("fenvirio");
		// Because matching finds substrings, a short entry covers longer names too: "admin"
		// rejects "superadmin" and anything containing "administrator", so removing a short entry
		// can allow many names at once.
		filterHash.Add("admin");
		filterHash.Add("administrator");
		filterHash.Add("Agahsura");
		filterHash.Add("bitch");
		// Spaces are matched literally, so this entry only catches the words separated by single
		// spaces as written.
		filterHash.Add("Black Moon Castle");
		filterHash.Add("BlackMoonPrincess");
		filterHash.Add("cashcenter");
		filterHash.Add("cashgm");
		filterHash.Add("ChoenPam");
		filterHash.Add("christ");
		filterHash.Add("CM");
		// The dot is a regex wildcard, so this entry rejects "DeXR" and "De-R" as well as "De.R".
		filterHash.Add("De.R");
		filterHash.Add("doumi");
		filterHash.Add("fuck");
		filterHash.Add("gamedoumi");
		filterHash.Add("gamegm");
		filterHash.Add("gamemaster");
		filterHash.Add("gameservice");
		filterHash.Add("game담당");
		filterHash.Add("game담당자");
		filterHash.Add("Game마스타");
		filterHash.Add("Game마스터");
		filterHash.Add("game부담당");
		filterHash.Add("game부담당자");
		filterHash.Add("game부운영");
		filterHash.Add("game부운영진");
		filterHash.Add("game서비스");
		filterHash.Add("game운영");
		filterHash.Add("game운영진");
		filterHash.Add("game운영팀");
		filterHash.Add("GM");
		filterHash.Add("gmaster");
		filterHash.Add("gmcash");
		filterHash.Add("gmevent");
		filterHash.Add("gmservice");
		filterHash.Add("gm케릭터");
		filterHash.Add("GN");
		filterHash.Add("GW");
		filterHash.Add("G엠");
		filterHash.Add("hacker");
		filterHash.Add("hacking");
		// Being case-sensitive, this rejects "Helper" and "HelpDesk" but lets "help" through.
		filterHash.Add("Help");
		filterHash.Add("Helper");
		filterHash.Add("jesus");
		filterHash.Add("jiendia");
		filterHash.Add("Kazno");
		filterHash.Add("manager");
		filterHash.Add("monitoring");
		filterHash.Add("개발");
		filterHash.Add("개인상점대리인");
		filterHash.Add("개정");
		filterHash.Add("걔발");
		filterHash.Add("게네페");
		filterHash.Add("게임master");
		filterHash.Add("게임담당");
		filterHash.Add("게임담당자");
		filterHash.Add("게임마스타");
		filterHash.Add("게임마스터");
		filterHash.Add("게임부운영");
		filterHash.Add("게임부운영진");
		filterHash.Add("게임상담센터");
		filterHash.Add("게임서비스");
		filterHash.Add("게임영자");
		filterHash.Add("게임운영");
		filterHash.Add("게임운영진");
		filterHash.Add("게임운영팀");
		filterHash.Add("게임이밴트");
		filterHash.Add("게임이벤트");
		filterHash.Add("게임회사");
		filterHash.Add("게임회사직원");
		filterHash.Add("결재");
		filterHash.Add("결제");
		filterHash.Add("경매장관리인");
		filterHash.Add("계정");
		filterHash.Add("고객service");
		filterHash.Add("고객도우미");
		filterHash.Add("고객만족");
		filterHash.Add("고객만족센타");
		filterHash.Add("고객만족센터");
		filterHash.Add("고객상담");
		filterHash.Add("고객상담센타");
		filterHash.Add("고객상담센터");
		filterHash.Add("고객상담알바");
		filterHash.Add("고객서비스");
		filterHash.Add("고객센떠");
		// Spellings that mix Latin letters or standalone Hangul letters into a word are caught
		// only as listed; the filter does no normalization, so each variant needs its own entry.
		filterHash.Add("고객센ㅌr");
		filterHash.Add("고객센ㅌㅓ");
		filterHash.Add("고객센타");
		filterHash.Add("고객센터");
		filterHash.Add("고객센터알바");
		filterHash.Add("고객지원");
		filterHash.Add("고객지원센타");
		filterHash.Add("고객지원센터");
		filterHash.Add("공지");
		filterHash.Add("관개자");
		filterHash.Add("관걔자");
		filterHash.Add("관게자");
		filterHash.Add("관겨I자");
		filterHash.Add("관겨l자");
		filterHash.Add("관계자");
		filterHash.Add("관리");
		filterHash.Add("관리자");
		filterHash.Add("관리자캐릭터");
		filterHash.Add("기획");
		filterHash.Add("기획자");
		filterHash.Add("기휙");
		filterHash.Add("기흭");
		filterHash.Add("나무웬");
		filterHash.Add("나이젠");
		filterHash.Add("담당");
		filterHash.Add("담당gm");
		filterHash.Add("담당운영");
		filterHash.Add("담당자");
		filterHash.Add("대리인");
		filterHash.Add("데르");
		filterHash.Add("도우미");
		filterHash.Add("도우미800");
		filterHash.Add("도우미구함");
		filterHash.Add("도우미급구");
		filterHash.Add("도움이");
		filterHash.Add("돈복사");
		filterHash.Add("마스터");
		filterHash.Add("모니터링");
		filterHash.Add("모니터링센타");
		filterHash.Add("모니터링센터");
		filterHash.Add("모니터링요원");
		filterHash.Add("모니터요원");
		filterHash.Add("모바일담당");
		filterHash.Add("무료cash");
		filterHash.Add("무료버디캐쉬");
		filterHash.Add("무료버디캐시");
		filterHash.Add("무료서비스");
		filterHash.Add("무료캐쉬");
		filterHash.Add("무료캐쉬이밴");
		filterHash.Add("무료캐쉬이벤");
		filterHash.Add("무료캐쉬지급");
		filterHash.Add("무료캐쉬지원");
		filterHash.Add("무료캐시");
		filterHash.Add("무료캐시이밴");
		filterHash.Add("무료캐시이벤");
		filterHash.Add("무료캐시지급");
		filterHash.Add("무료캐시지원");
		filterHash.Add("무료캐시충전");
		filterHash.Add("무료케쉬");
		filterHash.Add("무료케시");
		filterHash.Add("미드가르드");
		filterHash.Add("민증위조");
		filterHash.Add("베스");
		filterHash.Add("벨로스");
		filterHash.Add("복구");
		filterHash.Add("복사아이템");
		filterHash.Add("부gm");
		filterHash.Add("부관리자");
		filterHash.Add("부운영");
		filterHash.Add("부운영진");
		filterHash.Add("부처");
		filterHash.Add("부쳐");
		filterHash.Add("비프로스트");
		filterHash.Add("사이버수사대");
		filterHash.Add("사이암베스푸치");
		filterHash.Add("상점대리인");
		filterHash.Add("서버관리자");
		filterHash.Add("서비스cash");
		filterHash.Add("서비스담당");
		filterHash.Add("서비스담당자");
		filterHash.Add("서비스도우미");
		filterHash.Add("서비스센타");
		filterHash.Add("서비스센터");
		filterHash.Add("서비스운영");
		filterHash.Add("서비스지원");
		filterHash.Add("석가모니");
		filterHash.Add("아이템복사");
		filterHash.Add("액토즈");
		filterHash.Add("액토즈관리원");
		filterHash.Add("액토즈운영자");
		filterHash.Add("액토즈직원");
		filterHash.Add("엑토즈");
		filterHash.Add("영자캐릭터");
		filterHash.Add("영자케릭터");
		filterHash.Add("예수");
		filterHash.Add("용경");
		filterHash.Add("우녕자");
		filterHash.Add("운명자");
		filterHash.Add("운영");
		filterHash.Add("운영도우미");
		filterHash.Add("운영마스터");
		filterHash.Add("운영서비스");
		filterHash.Add("운영센타");
		filterHash.Add("운영센터");
		filterHash.Add("운영위원");
		filterHash.Add("운영위원회");
		filterHash.Add("운영자");
		filterHash.Add("운영지원");
		filterHash.Add("운영진");
		filterHash.Add("운영팀");
		filterHash.Add("웹마스터");
		filterHash.Add("유저도우미");
		filterHash.Add("이뤼스");
		filterHash.Add("이밴트기획");
		filterHash.Add("이벤트");
		filterHash.Add("이벤트gm");
		filterHash.Add("이벤트공지");
		filterHash.Add("이벤트기획");
		filterHash.Add("이벤트담당");
		filterHash.Add("이벤트담당자");
		filterHash.Add("이벤트마스타");
		filterHash.Add("이벤트마스터");
		filterHash.Add("이벤트서비스");
		filterHash.Add("이벤트영자");
		filterHash.Add("족바리");
		filterHash.Add("쥐M");
		filterHash.Add("쥐앰");
		filterHash.Add("쥐엠");
		filterHash.Add("지M");
		filterHash.Add("지앰");
		filterHash.Add("지앰캐릭터");
		filterHash.Add("지엠");
		filterHash.Add("지엠캐릭터");
		filterHash.Add("지엠케릭터");
		filterHash.Add("지원센타");
		filterHash.Add("지원센터");
		filterHash.Add("직원");
		filterHash.Add("짱개");
		filterHash.Add("짱걔");
		filterHash.Add("짱깨");
		filterHash.Add("짱꺠");
		filterHash.Add("쪽바리");
		filterHash.Add("캐릭터");
		filterHash.Add("캐쉬gm");
		filterHash.Add("캐쉬담당자");
		filterHash.Add("캐쉬도우미");
		filterHash.Add("캐쉬지원");
		filterHash.Add("캐시담당자");
		filterHash.Add("캐시도우미");
		filterHash.Add("캐시운영");
		filterHash.Add("테이지스");
		filterHash.Add("포르노");
		filterHash.Add("플루톤");
		filterHash.Add("하나뉨");
		filterHash.Add("하나님");
		filterHash.Add("하느뉨");
		filterHash.Add("하느님");
		filterHash.Add("하늘뉨");
		filterHash.Add("하늘님");
		filterHash.Add("해커");
		filterHash.Add("해킹");
		filterHash.Add("핼퍼");
		filterHash.Add("핼프");
		filterHash.Add("햬킹");
		filterHash.Add("헤킹");
		filterHash.Add("헬퍼");
		filterHash.Add("헬프");
		filterHash.Add("혜킹");
		filterHash.Add("회원service");
		filterHash.Add("회원도우미");
		filterHash.Add("회원서비스");
		// After this last Add the set is complete; validate only reads it.
		filterHash.Add("회원지원");
	}
}
