/*
 * Unity test harness that builds bots, starts them and keeps them running. OnGUI draws the
 * controls and, on each call, runs loop, which swaps any bot whose isFinish is set for a fresh
 * Dungeon_Type_1_Bot and calls it. A started pool therefore stays at the same size.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BotTester : Singleton<BotTester>
{
	string MAX_BOT = "1";
	List<BaseBot> botList = new List<BaseBot>();
	void Start()
	{
		Debug.Log(Guid.NewGuid().ToString().Split('-')[4]);
	}

	void OnGUI()
	{
		int TabCount = 0;
		int x = 50;

		// TabCount += 1 stacks the controls 50 pixels apart: the label at y 50, the field at 100,
		// and the buttons from 150.
		GUI.Label(new Rect(x, (TabCount += 1) * 50, 200, 100), "BotCount");
		MAX_BOT = GUI.TextField(new Rect(x, (TabCount += 1) * 50, 200, 20), MAX_BOT);
		if (GUI.Button(new Rect(x, (TabCount += 1) * 50, 200, 50), "OneShot"))
		{
			Create();
			Call();
		}

		if (GUI.Button(new Rect(x, (TabCount += 1) * 50, 200, 50), "Create Bots"))
		{
			Create();
		}

		if (GUI.Button(new Rect(x, (TabCount += 1) * 50, 200, 50), "Call Bots"))
		{
			Call();
		}

		if (GUI.Button(new Rect(x, (TabCount += 1) * 50, 200, 50), "System.GC.Collect"))
		{
			botList.Clear();
			Debug.Log("System.GC.CollectionCount:" + System.GC.CollectionCount(0));
			System.GC.Collect(0);
		}

		if (Singleton<XMLSingleton>.Instance.dic_ItemData.Count == 0)
		{
			if (GUI.Button(new Rect(x, (TabCount += 1) * 50, 200, 50), "Load ItemXML"))
			{
				StartCoroutine(Singleton<XMLSingleton>.Instance.LoadItemData());
				StartCoroutine(Singleton<XMLSingleton>.Instance.LoadPetData());
			}
		}
		loop();
	}
	void Create()
	{
		// int.Parse throws on an empty or non-numeric field; "3" clears the list and adds three
		// new bots.
		int boost = int.Parse(MAX_BOT);
		botList.Clear();
		for (int i = 0; i < boost; i++)
		{
			botList.Add(new Dungeon_Type_1_Bot());
		}
	}
	void Call()
	{
		StartCoroutine(coCall());
	}
	IEnumerator coCall()
	{
		// Writes the real list count back to the field, so Call without Create uses whatever list
		// exists.
		MAX_BOT = botList.Count + string.Empty;
		int boost = int.Parse(MAX_BOT);
		for (int i = 0; i < boost; i++)
		{
			botList[i].Call();
		}
		yield break;
	}

	void loop()
	{
		for (int i = 0; i < botList.Count; i++)
		{
			if (botList[i] != null)
			{
				if (botList[i].isFinish)
				{
					botList[i] = new Dungeon_Type_1_Bot();
					botList[i].Call();
				}
			}
		}
	}
}
