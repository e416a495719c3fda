// Stand-in for the Android Native plug-in's Google+ account API: with nobody signed in there is no default account to clear.

namespace SA.Android.GMS.Plus
{
	public class GooglePlusAPI : SA_Singleton<GooglePlusAPI>
	{
		public void ClearDefaultAccount()
		{
		}
	}
}
