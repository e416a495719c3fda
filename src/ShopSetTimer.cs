/*
 * Drives a shop slot's countdown label each frame. ItemIndex chooses which PlayerData deadline to
 * read; five values are handled and any other value shows nothing. A negative deadline means the
 * slot is free now. Otherwise the deadline is compared with Time.realtimeSinceStartup and split
 * into days, hours, minutes and seconds for a localized format. When the countdown reaches zero,
 * or is already negative on enable, the navigation icon is shown and PlayerData.SetFreeMerchant
 * marks the slot free.
 */
using UnityEngine;
using SmartLocalization;

public class ShopSetTimer : MonoBehaviour
{
	public int ItemIndex;
	public UILabel lb_time;
	public UILabel lb_free;
	public GameObject ic_navi;

	/// <summary>
	/// Recomputes every frame, so the label follows the clock without any coroutine.
	/// </summary>
	private void Update()
	{
		UpdateTime ();
	}

	private void UpdateTime()
	{
		PlayerData m_pData = Singleton<WorldData>.Instance.m_playerData;
		if(ItemIndex == 9000)
		{
			countdownShop(m_pData.NextCreatureCheckTime);
		}
		if(ItemIndex == 9101)
		{
			countdownShop(m_pData.NextItemCheckTime);
		}
		if(ItemIndex == 6101)
		{
			countdownShop(m_pData.NextGoldItemCheckTime);
		}
		if(ItemIndex == 6001)
		{
			countdownShop(m_pData.NextExpItemCheckTime);
		}
		if(ItemIndex == 6201)
		{
			countdownShop(m_pData.NextSpeedItemCheckTime);
		}
	}

	/// <summary>
	/// Hides the navigation icon first, then shows it again only if the matching deadline is
	/// already negative.
	/// </summary>
	private void OnEnable()
	{
		if(ic_navi != null)
		{
			ic_navi.SetActive(false);
		}
		PlayerData m_pData = Singleton<WorldData>.Instance.m_playerData;
		if(ItemIndex == 9000 && m_pData.NextCreatureCheckTime < 0)
		{
			if(ic_navi != null) ic_navi.SetActive(true);
			m_pData.SetFreeMerchant(ItemIndex, true);
		}
		if(ItemIndex == 9101 && m_pData.NextItemCheckTime < 0)
		{
			if(ic_navi != null) ic_navi.SetActive(true);
			m_pData.SetFreeMerchant(ItemIndex, true);
		}
		if(ItemIndex == 6101 && m_pData.NextGoldItemCheckTime < 0)
		{
			if(ic_navi != null) ic_navi.SetActive(true);
			m_pData.SetFreeMerchant(ItemIndex, true);
		}
		if(ItemIndex == 6001 && m_pData.NextExpItemCheckTime < 0)
		{
			if(ic_navi != null) ic_navi.SetActive(true);
			m_pData.SetFreeMerchant(ItemIndex, true);
		}
		if(ItemIndex == 6201 && m_pData.NextSpeedItemCheckTime < 0)
		{
			if(ic_navi != null) ic_navi.SetActive(true);
			m_pData.SetFreeMerchant(ItemIndex, true);
		}
	}

	/// <summary>
	/// remaintTime is an absolute deadline on the realtimeSinceStartup clock, not a duration;
	/// negative values mean already free.
	/// </summary>
	public void countdownShop(float remaintTime)
	{
		if(remaintTime < 0)
		{
			lb_time.text = string.Empty; 
			lb_free.text = LanguageManager.Instance.GetTextValue("code.507");
		}
		else
		{
				// Rounds up so a fraction of a second still shows as 1 second rather than 0.
				int RemaintTime = Mathf.CeilToInt(remaintTime-Time.realtimeSinceStartup);
			int n_Day = RemaintTime / 86400;
			int n_Hour = 0;
			int n_Min = 0;
			int n_Sec = 0;
			
			if(n_Day==0)
			{
				n_Hour = RemaintTime / 3600;
				if(n_Hour==0)
				{
					n_Min = RemaintTime / 60;
					n_Sec = RemaintTime % 60;
				}
				else
				{
					int n_Temp = RemaintTime % 3600;
					n_Min = n_Temp / 60;
					n_Sec = n_Temp % 60;
				}
			}
			else
			{
				// Worked case: 90061 seconds gives 1 day, a remainder of 3661, then 1 hour, 1
				// minute and 1 second, which uses format code.503.
				int n_Temp = RemaintTime % 86400;
				n_Hour = n_Temp / 3600;
				if(n_Hour==0)
				{
					n_Min = n_Temp / 60;
					n_Sec = n_Temp % 60;
				}
				else
				{
					int n_Temp2 = n_Temp % 3600;
					n_Min = n_Temp2 / 60;
					n_Sec = n_Temp2 % 60;
				}
			}
			
			// Only the largest non-zero unit picks the format, so 0 days and 5 minutes uses
			// code.505 with minutes and seconds.
			if(n_Day>0)
			{
				lb_time.text = string.Format(LanguageManager.Instance.GetTextValue("code.503"), n_Day, n_Hour, n_Min, n_Sec);
			}
			else if(n_Hour>0)
			{
				lb_time.text = string.Format(LanguageManager.Instance.GetTextValue("code.504"), n_Hour, n_Min, n_Sec);
			}
			else if(n_Min>0)
			{
				lb_time.text = string.Format(LanguageManager.Instance.GetTextValue("code.505"), n_Min, n_Sec);
			}
			else if(n_Sec>0)
			{
				lb_time.text = string.Format(LanguageManager.Instance.GetTextValue("code.506"), n_Sec);
			}
			else
			{
				// Reached when the remaining time rounds to 0 or below. Because Update calls this
				// every frame, SetFreeMerchant is called again on each frame until the deadline
				// changes.
				if(ic_navi != null) ic_navi.SetActive(true);
				lb_time.text = string.Empty;
				lb_free.text = LanguageManager.Instance.GetTextValue("code.507");
				PlayerData m_pData = Singleton<WorldData>.Instance.m_playerData;
				m_pData.SetFreeMerchant(ItemIndex, true);
			}
		}
	}

}
