using UnityEngine;

namespace GameUtils
{
	/// <summary>
	/// The game's own log: every message goes to the engine's log.
	/// </summary>
	public static class GameDebug
	{
		public static void Log(object message)
		{
			Debug.Log(message);
		}

		public static void LogError(object message)
		{
			Debug.LogError(message);
		}
	}
}
