/// <summary>
/// What a bot throws when an answer is not the one it expects; it ends the bot's running coroutine.
/// </summary>
public class exc : System.Exception
{
	public exc(string message) : base(message) {}
}

// Two bots import this namespace; their types stand at the top level and in BotList.
namespace BasicBotList {}
