using System;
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
		JSONNode all = JSONNode.Parse(JSONNode.Parse(answer)["response_message"].ToString());
		return JSONNode.Parse(all["quest_clear"].ToString());
	}

	[Fact]
	public void ServerAnswerFillsQuestClearInfo()
	{
		JSONNode quest = QuestClear(DungeonOutAnswer);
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
		cam.minX = -10; cam.maxX = 10; cam.minZ = -10; cam.maxZ = 10;
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(50, 3, 5);

		cam.StartCoroutine(cam.smoothTransition(target));
		Host.Run(0.2f);
		Assert.InRange(cam.transform.position.x, 0.01f, 9.99f);

		Host.Run(0.5f);
		Assert.Equal(new Vector3(10, 0, 5), cam.transform.position);
		Assert.Same(target, cam.Target);

		// Another glide asked for while the look-at time runs is dropped.
		GameObject other = new GameObject("Other");
		other.transform.position = new Vector3(-5, 0, -5);
		cam.StartCoroutine(cam.smoothTransition(other));
		Host.Run(0.5f);
		Assert.Equal(new Vector3(10, 0, 5), cam.transform.position);
	}
}
