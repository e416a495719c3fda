/*
 * Shows the result of a match. setData fills the score labels, stores the new total as the
 * player's BattlePoint, submits it to the PVP leaderboard and reveals the win or lose graphic;
 * friendsetData shows the separate friend-match result. The restart and exit handlers forward to
 * the object assigned through the write-only manager property.
 */
using UnityEngine;

public class PVPResultPanel : MonoBehaviour
{
    public enum BATTLE_TYPE
    {
        PVP4BY4,
        PVP1BY1
    }

    /// <summary>
    /// An NGUI color tag placed before the bonus so it renders in that color.
    /// </summary>
    const string strColorCode = "[1DDB16]";    

	public UILabel lbBeforeScore;
	public UILabel lbGetScore;
	public UILabel lbTotalScore;
	public UILabel lbAgainWin;
	
	public UIButtonMessage btnExit;
	public UIButtonMessage btnRestart;
	
	public GameObject spWin;
	public GameObject spLose;

	public GameObject manager
	{
		set
		{
			_manager = value;
		}
	}
	private GameObject _manager = null;
	private bool isWin;

	// 매칭전 승패기록 입력
	public void setData(
        int PVPType = 0, 
        bool isWin = false,
		int beforeScore = 0, 
        int getScore = 1, 
        int againWin = 0, 
        int in_victoryPt = 0)
    {
		GameObject obj = spWin;
		
		if(!isWin)
			obj = spLose;

        // Example: getScore 10 and in_victoryPt 5 give "10[1DDB16](+5)", and with beforeScore 100
        // the total is 115; with no bonus only "10" is shown.
        string st_getScore = in_victoryPt == 0 ? getScore.ToString() : getScore.ToString() + strColorCode + "(+" + in_victoryPt.ToString()+")";
		
		lbBeforeScore.text = beforeScore.ToString();
        lbGetScore.text = st_getScore.ToString();
        lbTotalScore.text = (beforeScore + getScore + in_victoryPt).ToString();
        Singleton<WorldData>.Instance.m_playerData.BattlePoint = beforeScore + getScore + in_victoryPt;
		lbAgainWin.text = againWin.ToString();

        Singleton<GooglePlayServiceManager>.Instance.SubmitScore(GooglePlayServiceManager.LeaderBoardType.PVP, beforeScore + getScore + in_victoryPt);

		this.gameObject.SetActive(true);		
		obj.SetActive(true);
	}

    #region PvP 승패 결과창 출력창 분리
    // 친구대전을 위한 승패 기록 입력
	public void friendsetData(
        int PVPType = 0, 
        bool isWin = false)
	{
        GameObject obj = ColGlobal.Col_Global.FriendResult.transform.FindChild("Result_Victory").gameObject;
		
		if(!isWin)
			obj = spLose;

		ColGlobal.Col_Global.FriendResult.SetActive(true);
		obj.SetActive(true);
	}
    #endregion

	public void onResart()
	{
		// SendMessage uses Unity's default options here, which log an error if the manager has no
		// matching method.
		if(_manager != null)
			_manager.SendMessage("onRestart");
	}
	
	public void onExit()
	{
		if(_manager != null)
			_manager.SendMessage("onExit");
	}
}
