// Stand-in for the IGAWorks Android plug-in (Adbrix analytics, LiveOps push and popups, coupons): calls are recorded and do nothing else; the coupon service knows no coupon.
using System.Collections.Generic;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public delegate void onReceiveRegistrationId(string regId);
		public delegate void onReceiveDeeplinkData(string deeplink);
		public delegate void onSendCouponSucceed(string msg, int itemKey, string itemName, long quantity);
		public delegate void onSendCouponFailed(string msg);

		public static onReceiveRegistrationId OnReceiveRegistrationId;
		public static onReceiveDeeplinkData OnReceiveDeeplinkData;
		public static onSendCouponSucceed OnSendCouponSucceed;
		public static onSendCouponFailed OnSendCouponFailed;

		/// <summary>Each call, as "Group.method(arguments)", in order.</summary>
		public static readonly List<string> recorded = new List<string>();

		static void Record(string call, params object[] args)
		{
			recorded.Add(call + "(" + string.Join(", ", args) + ")");
		}

		public static void InitPlugin() { Record("InitPlugin"); }

		public enum CohortVariable
		{
			COHORT_1,
			COHORT_2,
		}

		public static class Common
		{
			public static void startApplication() { Record("Common.startApplication"); }
			public static void startApplication(string userId) { Record("Common.startApplication", userId); }
			public static void startSession() { Record("Common.startSession"); }
			public static void endSession() { Record("Common.endSession"); }
			public static void setUserId(string userId) { Record("Common.setUserId", userId); }
		}

		public static class Adbrix
		{
			public static void buy(string productKey) { Record("Adbrix.buy", productKey); }
			public static void retention(string key) { Record("Adbrix.retention", key); }
			public static void retention(string key, string subKey) { Record("Adbrix.retention", key, subKey); }
			public static void firstTimeExperience(string key) { Record("Adbrix.firstTimeExperience", key); }
			public static void firstTimeExperience(string key, string subKey) { Record("Adbrix.firstTimeExperience", key, subKey); }
			public static void setCustomCohort(CohortVariable cohortVariable, string cohort) { Record("Adbrix.setCustomCohort", cohortVariable, cohort); }
		}

		public static class LiveOps
		{
			public static void initialize(string senderId) { Record("LiveOps.initialize", senderId); }
			public static void resume() { Record("LiveOps.resume"); }
			public static void enableService(bool enable) { Record("LiveOps.enableService", enable); }
			public static void setRegistrationIdEventListener() { Record("LiveOps.setRegistrationIdEventListener"); }
			public static void setNotificationIconStyle(string smallIcon, string largeIcon, string color) { Record("LiveOps.setNotificationIconStyle", smallIcon, largeIcon, color); }
			public static void requestPopupResource() { Record("LiveOps.requestPopupResource"); }
			public static void showPopUp(string spaceKey) { Record("LiveOps.showPopUp", spaceKey); }
			public static void setTargetingData(string key, string value) { Record("LiveOps.setTargetingData", key, value); }
			public static void setTargetingData(string key, int value) { Record("LiveOps.setTargetingData", key, value); }
			public static void flushTargetingData() { Record("LiveOps.flushTargetingData"); }
		}

		public static class Coupon
		{
			public static void showCouponDialog(bool useDefaultResultDialog) { Record("Coupon.showCouponDialog", useDefaultResultDialog); }

			public static void checkCoupon(string coupon)
			{
				Record("Coupon.checkCoupon", coupon);
				// Every coupon fails here, and only when OnSendCouponFailed is set. The IGAWorks
				// service checks each coupon with its server and can answer success.
				if (OnSendCouponFailed != null) OnSendCouponFailed("Unknown coupon");
			}
		}
	}
}
