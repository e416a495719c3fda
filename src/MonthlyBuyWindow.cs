/*
 * Monthly purchase popup. After a purchase, closing stores the last day of the current month as
 * the next allowed date, and CheckShowAble opens it only once that date is reached.
 */
using UnityEngine;
using SmartLocalization;
using System;

public class MonthlyBuyWindow : BuyEventWindow {

    public override void CloseWindow()
    {
        Close();
    }

    void ShowCloseMessage()
    {
        // The confirmation box is skipped while the block panel is active. It calls Close on this
        // object through its callback name.
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            MsgBox.show(LanguageManager.Instance.GetTextValue("code.420"), BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.63"), this.gameObject, "Close", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
        }
    }

    void Close()
    {
        base.CloseWindow();
        // Closes any message box as well, so a confirmation left open does not outlive the window.
        MsgBox.closePopup();

        if (isPurchased == true)
        {
            DateTime now = DateTime.Now;
            // The stored time is midnight at the start of the month's last day: a purchase on 10
            // March stores 31 March 00:00, so it can show again from 31 March.
            setDay(new System.DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month)));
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

        // Showing stores now, so the popup may reopen until a purchase pushes the date to month
        // end.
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
