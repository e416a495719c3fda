using UnityEngine;

/// <summary>
/// A shop slot of the diamond and package tabs, bought with real money: shows the entry and hands
/// a click on its price button to the store's purchase flow.
/// </summary>
public class StoreCashItemSlot : MonoBehaviour
{
	private ShopInfoData m_data;

	public void Init(ShopInfoData data, WORLD_DEFINE.STORE_TYPE tapType)
	{
		m_data = data;
		gameObject.SetActive(true);

		transform.FindChild("Amount").GetComponent<UILabel>().text = data.amount > 1 ? "X " + data.amount : string.Empty;
		transform.FindChild("BG_Name/Label").GetComponent<UILabel>().text = data.labelName;
		transform.FindChild("Icon").GetComponent<UISprite>().spriteName = data.icon;
		transform.FindChild("Price/Label").GetComponent<UILabel>().text = data.price;
		transform.FindChild("Price/Kind").GetComponent<UISprite>().spriteName = data.buyTypeIconName;
		transform.FindChild("Price").GetComponent<UIButton>().isEnabled = true;

		UIButtonMessage message = transform.FindChild("Price").GetComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "OnClickBuy";

		transform.FindChild("Btn_GaCha").gameObject.SetActive(false);
		transform.FindChild("Free").gameObject.SetActive(false);
	}

	private void OnClickBuy()
	{
		EventStore._EventStore.PurchaseItem(m_data);
	}
}
