/*
 * Routes show, close, purchase and SKU requests to the two purchase-event windows. Init prepares
 * both windows and hides them. Show and Close pick a window by TYPE through GetWindow and do
 * nothing when it returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BuyEventManager : MonoBehaviour
{
	public BuyEventWindow m_FirstBuyWindow;
	public BuyEventWindow m_MonthlyBuyWindow;
	
	public enum TYPE
	{
		none,
		FIRST,
		MONTHLY,
	}
	
	public void Init()
	{
		// Each window's Init loads its banner texture, so this should run before the windows are
		// shown.
		m_MonthlyBuyWindow.Init();
		m_FirstBuyWindow.Init();
		
		m_MonthlyBuyWindow.gameObject.SetActive(false);
		m_FirstBuyWindow.gameObject.SetActive(false);
	}
	
	public void SetLabel()
	{
		m_MonthlyBuyWindow.setLabel();
		m_FirstBuyWindow.setLabel();
	}
	
	public void Show(TYPE type)
	{
		BuyEventWindow window = GetWindow(type);
		if(window != null)
		{
			window.OpenWindow();
		}
	}
	
	public void Close(TYPE type)
	{
		BuyEventWindow window = GetWindow(type);
		if(window != null)
		{
			window.CloseWindow();
		}
	}
	
	public void CloseAll()
	{
		m_MonthlyBuyWindow.CloseWindow();
		m_FirstBuyWindow.CloseWindow();
	}
	
	private BuyEventWindow GetWindow(TYPE type)
	{
		BuyEventWindow window = null;
		switch(type)
 		{
		case TYPE.FIRST:
			break;
		case TYPE.MONTHLY:
			window = m_MonthlyBuyWindow;
			break;
		default:
			Debug.Log("작업해야함:"+type);
			break;
		}
		return window;
	}
	
	/// <summary>
	/// Each window checks the SKU against its own entries and closes itself on a match, so a SKU
	/// listed in both windows closes both.
	/// </summary>
	public void Purchase(string sku)
	{
        m_MonthlyBuyWindow.CloseByEqualSKU(sku);
        m_FirstBuyWindow.CloseByEqualSKU(sku);
	}
	
	public List<string> GetSkuList()
	{
		List<string> all = new List<string>();
		// Monthly SKUs come first, then the first-buy ones, and duplicates are kept.
		all = m_MonthlyBuyWindow.GetSkuList()
            .Concat(m_FirstBuyWindow.GetSkuList())
            .ToList();
		return all;
	}
}
