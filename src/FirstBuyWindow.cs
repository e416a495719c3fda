/*
 * First-purchase popup whose stored time acts as the next date it may show. "Not today" moves it
 * to tomorrow, and closing after a purchase moves it a year ahead.
 */
using UnityEngine;
using System;

public class FirstBuyWindow : BuyEventWindow {

    public void OnClickCloseNotToday()
    {
        base.CloseWindow();
        setDay(System.DateTime.Now.AddDays(1));
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if(isPurchased == true)
        {
            setDay(System.DateTime.Now.AddYears(1));
        }
    }

    public override bool CheckShowAble()
    {
        if (NewTutorialManger.isShowingTutorial == true)
        {
            return false;
        }

        long tempTick = PlayerPrefsX.GetLong(m_optionDefine.ToString());
        DateTime tempTime = new DateTime(tempTick);

        // Showing stores now, so this keeps returning true until a close path writes a future
        // date. A stored date one day ahead gives a positive difference, so it returns false until
        // that moment passes.
        if ((tempTime - System.DateTime.Now).TotalDays <= 0 || tempTick == 0)
        {
            setDay(DateTime.Now);
            return true;
        }
        else
        {
            return false;
        }
    }

}
