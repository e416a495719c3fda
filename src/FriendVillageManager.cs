/*
 * Shows a friend's village: setData fills the profile labels, builds one model per slot under
 * Temp_obj with its name box, then swaps the active root from MyVillageRoot to FriendVillageRoot.
 * GoMyVillage undoes this by destroying the built models and swapping the roots back. Models come
 * from CDN bundles when DunCallSample._VerCDN is set, otherwise from Resources.
 */
using System;
using UnityEngine;

public class FriendVillageManager : MonoBehaviour
{
	public static FriendVillageManager Instance;

	public UILabel FriendName;

	public UISprite FriendImage;

	public UILabel FriendLevel;

	public UILabel FriendRank;

	public GameObject Temp_obj;

	public GameObject[] NameBox = new GameObject[4];

	public FriendVillageManager()
	{
	}

	public void GoMyVillage()
	{
		// Indexing up to childCount while destroying works because Object.Destroy is deferred to
		// the end of the frame, so no child leaves during the loop.
		for (int i = 0; i < this.Temp_obj.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.Temp_obj.transform.GetChild(i).gameObject);
		}
		Global.MAIN.FriendVillageRoot.SetActive(false);
		Global.MAIN.MyVillageRoot.SetActive(true);
	}

	public void setData(FriendVillageData d)
	{
		this.FriendName.text = d.FriendName;
		this.FriendImage.spriteName = UIManager.OnSettingProfileImage(d.FriendVillage_Character_Voc);
		this.FriendLevel.text = d.FriendVillage_Level.ToString();
		// Rank 0 stands for no colosseum rank and shows a dash; any other number gets a suffix.
		if (d.FriendVillage_Colosseum_Rank != 0)
		{
			this.FriendRank.text = string.Format("{0}위", d.FriendVillage_Colosseum_Rank);
		}
		else
		{
			this.FriendRank.text = "-";
		}
		JobData jobDatum = null;
		PetData petDatum = null;
		GameObject gameObject = null;
		// Builds the friend's own character for slot Pos from the job table, scaled by
		// LOBBY_CHARACTER_SIZE. It shares the captured gameObject and jobDatum with the pet
		// builder, and every character slot shows the same job because the lookup uses only d's
		// character fields.
		FriendVillageManager.Delegate_func_char delegateFuncChar = (int Pos) => {
			jobDatum = Singleton<XMLSingleton>.Instance.FindJobData(d.FriendVillage_Character_Voc, d.FriendVillage_Character_Value);
			if (DunCallSample._VerCDN)
			{
				gameObject = CDNLoadManager.CreateModel(jobDatum.Model, Vector3.zero, Quaternion.Euler(Vector3.zero));
			}
			else
			{
				gameObject = UnityEngine.Object.Instantiate(Resources.Load(string.Concat("Character/", jobDatum.Model))) as GameObject;
			}
			ModelGroup.RemoveComponent(gameObject, true);
			gameObject.AddComponent<FriendAniPlay>();
			if (gameObject.GetComponent<WeaponEffManager>() != null)
			{
				gameObject.GetComponent<WeaponEffManager>().VillageEffSize();
			}
			gameObject.transform.parent = this.Temp_obj.transform;
			gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
			gameObject.transform.localScale = Vector3.one * Define.Define.LOBBY_CHARACTER_SIZE;
			// Slots run right to left 30 units apart: 1 is 44, 2 is 14, 3 is -16, 4 is -46; any
			// other Pos keeps the local position the model had after parenting.
			switch (Pos)
			{
				case 1:
				{
					gameObject.transform.localPosition = new Vector3(44f, 0f, 0f);
					break;
				}
				case 2:
				{
					gameObject.transform.localPosition = new Vector3(14f, 0f, 0f);
					break;
				}
				case 3:
				{
					gameObject.transform.localPosition = new Vector3(-16f, 0f, 0f);
					break;
				}
				case 4:
				{
					gameObject.transform.localPosition = new Vector3(-46f, 0f, 0f);
					break;
				}
			}
			this.NameBox[Pos - 1].GetComponent<UISprite>().spriteName = UIManager.CreatureRank(d.FriendVillage_Character_Value);
			this.NameBox[Pos - 1].GetComponent<UISprite>().MakePixelPerfect();
			this.NameBox[Pos - 1].transform.FindChild("nameValue").GetComponent<UILabel>().text = jobDatum.name;
			this.NameBox[Pos - 1].SetActive(true);
		};
		// Index 0 marks an empty slot: its name box is hidden and no model is made. Otherwise the
		// pet row supplies model, scale, rank sprite and name.
		FriendVillageManager.Delegate_func_cre delegateFuncCre = (short Index, int Pos) => {
			if (Index == 0)
			{
				this.NameBox[Pos - 1].SetActive(false);
				return;
			}
			petDatum = Singleton<XMLSingleton>.Instance.FindPetList(Index);
			if (DunCallSample._VerCDN)
			{
				gameObject = CDNLoadManager.CreateModel(petDatum.Cre_Model, Vector3.zero, Quaternion.Euler(Vector3.zero));
			}
			else
			{
				gameObject = UnityEngine.Object.Instantiate(Resources.Load(string.Concat("Monster/", petDatum.Cre_Model))) as GameObject;
			}
			ModelGroup.RemoveComponent(gameObject, false);
			gameObject.AddComponent<FriendAniPlay>();
			if (gameObject.GetComponent<WeaponEffManager>() != null)
			{
				gameObject.GetComponent<WeaponEffManager>().VillageEffSize();
			}
			gameObject.transform.parent = this.Temp_obj.transform;
			gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
			gameObject.transform.localScale = Vector3.one * petDatum.Cre_ResultSize;
			switch (Pos)
			{
				case 1:
				{
					gameObject.transform.localPosition = new Vector3(44f, 0f, 0f);
					break;
				}
				case 2:
				{
					gameObject.transform.localPosition = new Vector3(14f, 0f, 0f);
					break;
				}
				case 3:
				{
					gameObject.transform.localPosition = new Vector3(-16f, 0f, 0f);
					break;
				}
				case 4:
				{
					gameObject.transform.localPosition = new Vector3(-46f, 0f, 0f);
					break;
				}
			}
			this.NameBox[Pos - 1].GetComponent<UISprite>().spriteName = UIManager.CreatureRank(petDatum.Cre_Value);
			this.NameBox[Pos - 1].GetComponent<UISprite>().MakePixelPerfect();
			this.NameBox[Pos - 1].transform.FindChild("nameValue").GetComponent<UILabel>().text = petDatum.Cre_Name;
			this.NameBox[Pos - 1].SetActive(true);
		};
		// Exactly four slots are walked, so CreatureList needs at least four entries; a true type
		// picks the character builder, false the pet builder.
		for (int i = 0; i < 4; i++)
		{
			if (!d.CreatureList[i].type)
			{
				delegateFuncCre(d.CreatureList[i].idx, i + 1);
			}
			else
			{
				delegateFuncChar(i + 1);
			}
		}
		// Roots switch only after every slot is built.
		Global.MAIN.MyVillageRoot.SetActive(false);
		Global.MAIN.FriendVillageRoot.SetActive(true);
	}

	private void Start()
	{
		FriendVillageManager.Instance = this;
	}

	private delegate void Delegate_func_char(int n);

	private delegate void Delegate_func_cre(short index, int n);
}
