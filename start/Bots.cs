// The start's bot command: puts the BotTester in place, as the game's test scene holds it, and
// runs one of the game's server test bots against the server to its end.
using System;
using System.Collections;
using UnityEngine;

public static class Bots
{
	/// <summary>Runs the bot class NAME; true when it reached its end, false when one of its steps threw.</summary>
	public static bool Run(string name, float maxSeconds = 300f)
	{
		Type type = typeof(BaseBot).Assembly.GetType(name);
		if (type == null || !typeof(BaseBot).IsAssignableFrom(type))
		{
			Console.WriteLine("no bot " + name);
			return false;
		}
		BotTester tester = Singleton<BotTester>.Instance;
		BaseBot bot = (BaseBot)Activator.CreateInstance(type);
		bool finished = false;
		tester.StartCoroutine(RunToEnd(tester, bot, () => finished = true));
		Host.RunUntil(() => finished, maxSeconds);
		Console.WriteLine(name + (finished ? " finished" : " stopped: a step's answer was not the expected one (see the log above)"));
		return finished;
	}

	static IEnumerator RunToEnd(MonoBehaviour tester, BaseBot bot, Action done)
	{
		yield return tester.StartCoroutine(bot.coCall());
		done();
	}
}
