using System.Collections;

/// <summary>
/// A server test bot: Init fills its units' forms, Call starts its run on the BotTester.
/// </summary>
public interface IBot
{
	void Init();
	void Call();
	IEnumerator coCall();
}
