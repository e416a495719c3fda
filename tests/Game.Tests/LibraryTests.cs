using System;
using SimpleJSON;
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
}
