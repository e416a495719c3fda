// The village's coupon window and attendance book, as the village scene file would hold them: the
// right-hand menu's coupon and book buttons, the coupon window with its code field, submit and close,
// and the book's month of days with each day's reward and check mark.
using UnityEngine;

public static partial class Scenes
{
    static void CouponAttendance(GameObject anchor)
    {
        GameObject main = anchor.transform.FindChild("MainIconUI").gameObject;
        GameObject right = main.transform.FindChild("RightButton").gameObject;
        EventMainUI ui = main.GetComponent<EventMainUI>();

        // the coupon window, which the main screen opens (ShowCoupon) and finds by its listener
        GameObject coupon = Child(anchor, "Coupon");
        CouponEventListener listener = Add<CouponEventListener>(coupon);
        listener.panel = Child(coupon, "Panel", false);
        listener.input = Field(listener.panel, "Input");
        Button(listener.panel, "Btn_Submit", coupon, "OnClickSubmitBtn");
        Button(listener.panel, "Btn_Close", coupon, "Close");
        Button(right, "Btn_Coupon", main, "ShowCoupon");

        // the attendance book from its button: the 28 days EventRollBook labels with their rewards
        Button(right, "Btn_RoolBook", right, "showRoolBook");
        EventRollBook book = Add<EventRollBook>(ui.RoolBook);
        book.RewardCount = Child(ui.RoolBook, "RewardCount");
        for (int day = 1; day <= 28; day++) Label(book.RewardCount, day.ToString());
    }
}
