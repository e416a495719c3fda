using System;
using System.Collections.Generic;
using SmartLocalization;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class LibraryTests
{
	// The dungeon-out answer is read as DungeonGlobal.set_dunOutData reads it: each part is
	// written back to text and parsed again before QuestClearInfo takes the quest part.
	const string DungeonOutAnswer = "{\"response_message\":{\"quest_clear\":{\"isClear\":\"1\",\"QM_Index\":301,"
		+ "\"QM_Kind\":\"2\",\"QM_RewardKind\":\"5\",\"QM_RewardCount\":1500,\"QM_Count\":\"10\",\"MY_Count\":\"10\"}}}";

	static JSONNode QuestClear(string answer)
	{
		// Each part goes through text and back as the game reads it, so quoted numbers stay
		// strings.
		JSONNode all = JSONNode.Parse(JSONNode.Parse(answer)["response_message"].ToString());
		return JSONNode.Parse(all["quest_clear"].ToString());
	}

	[Fact]
	public void ServerAnswerFillsQuestClearInfo()
	{
		JSONNode quest = QuestClear(DungeonOutAnswer);
		// isClear comes as the string "1" and is read as a number.
		Assert.Equal(1, int.Parse(quest["isClear"]));

		QuestClearInfo.setData(quest);

		Assert.True(QuestClearInfo.isClear);
		Assert.Equal(301, QuestClearInfo.QM_Index);
		Assert.Equal(5, QuestClearInfo.QM_RewardKind);
		Assert.Equal(1500, QuestClearInfo.QM_RewardCount);
		Assert.Equal(10, QuestClearInfo.MY_Count);
	}

	[Fact]
	public void MissingPartsReadAsNull()
	{
		JSONNode answer = JSONNode.Parse("{\"response_message\":{}}");

		// A missing key gives a node equal to null, whose text parses back to null.
		Assert.True(answer["response_message"]["quest_clear"] == null);
		Assert.Null(JSONNode.Parse(answer["response_message"]["quest_clear"].ToString()));

		// A quest part without MY_Count stops setData after the fields before it are set.
		QuestClearInfo.notClear();
		JSONNode partial = QuestClear(DungeonOutAnswer.Replace(",\"MY_Count\":\"10\"", ""));
		Assert.ThrowsAny<ArgumentException>(() => QuestClearInfo.setData(partial));
		Assert.True(QuestClearInfo.isClear);
		Assert.Equal(10, QuestClearInfo.QM_Count);
	}

	[Fact]
	public void FlyingCamGlidesWithinBoundsAndTakesTheTarget()
	{
		Host.Reset();
		FlyingCam cam = new GameObject("FlyingCam").AddComponent<FlyingCam>();
		// Bounds of ±10 clamp the target at (50, 3, 5) to (10, 0, 5).
		cam.minX = -10; cam.maxX = 10; cam.minZ = -10; cam.maxZ = 10;
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(50, 3, 5);

		cam.StartCoroutine(cam.smoothTransition(target));
		Host.Run(0.2f);
		// After 0.2 seconds the camera is on its way, strictly inside the bounds.
		Assert.InRange(cam.transform.position.x, 0.01f, 9.99f);

		Host.Run(0.5f);
		Assert.Equal(new Vector3(10, 0, 5), cam.transform.position);
		// The glide ends on the target, which becomes the camera's Target.
		Assert.Same(target, cam.Target);

		// Another glide asked for while the look-at time runs is dropped.
		GameObject other = new GameObject("Other");
		other.transform.position = new Vector3(-5, 0, -5);
		cam.StartCoroutine(cam.smoothTransition(other));
		Host.Run(0.5f);
		Assert.Equal(new Vector3(10, 0, 5), cam.transform.position);
	}

	[Fact]
	public void ItemTableRoundTripsThroughTheBinaryForm()
	{
		Host.Reset();
		Dictionary<int, ItemData> items = new Dictionary<int, ItemData>();
		items[7] = new ItemData { index = 7, name = "Item_Name.6300", kind = 3, buyDiamond = 12, option1 = 2,
			option1Value = 1.5f, b_isMakeItem = true, listNavi = new List<int> { 4, 9 } };

		// Packed as XMLExporter.Export packs a table, read back as XMLSingleton.LoadItemData reads it.
		byte[] bytes = new MsgPack.ObjectPacker().Pack(items);
		XMLSingleton.Instance.dic_ItemData = new MsgPack.ObjectPacker().Unpack<Dictionary<int, ItemData>>(bytes);

		ItemData item = XMLSingleton.Instance.FindItemList(7);
		Assert.Equal("Item_Name.6300", item.name);
		Assert.Equal(3, item.kind);
		// buyDiamond is a short, so the expected value is cast to match.
		Assert.Equal((short)12, item.buyDiamond);
		Assert.Equal(1.5f, item.option1Value);
		Assert.True(item.b_isMakeItem);
		Assert.Equal(new List<int> { 4, 9 }, item.listNavi);
		// A missing index gives null rather than throwing.
		Assert.Null(XMLSingleton.Instance.FindItemList(8));
	}

	/// <summary>
	/// Builds only the parts MsgBox writes to, with no scene.
	/// </summary>
	static MsgBox MessageBoxScreen()
	{
		MsgBox box = new GameObject("MsgBox").AddComponent<MsgBox>();
		box.box = new GameObject("Box");
		box.lbTitle = new GameObject("Title").AddComponent<UILabel>();
		box.lbMsg = new GameObject("Msg").AddComponent<UILabel>();
		box.btnConfirm = Button("Confirm");
		box.btnYES = Button("Yes");
		box.btnNO = Button("No");
		return box;
	}

	static MsgBoxBtn Button(string name)
	{
		MsgBoxBtn button = new GameObject(name).AddComponent<MsgBoxBtn>();
		button.btn = button.gameObject.AddComponent<UIButtonMessage>();
		button.btnLabel = button.gameObject.AddComponent<UILabel>();
		return button;
	}

	[Fact]
	public void MessageBoxShowsTheLoadedLanguagesTexts()
	{
		Host.Reset();
		MsgBox box = MessageBoxScreen();

		LanguageManager.Instance.ChangeLanguage("en");
		// LABEL takes its text from the language just loaded.
		Assert.Equal("No", MsgBox.LABEL);

		MsgBox.show("Saved");
		Assert.Equal("Notice", box.lbTitle.text);
		// The confirm button of a plain message reads Yes.
		Assert.Equal("Yes", box.btnConfirm.btnLabel.text);
		Assert.Equal("Saved", box.lbMsg.text);

		// A language with no file leaves the loaded one in place.
		LanguageManager.Instance.ChangeLanguage("xx");
		Assert.Equal("en", LanguageManager.Instance.LoadedLanguage);
		Assert.Equal("Notice", LanguageManager.Instance.GetTextValue("code.84"));
	}
}
