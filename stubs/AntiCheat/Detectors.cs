// Stands in for CodeStage AntiCheat's detectors: each starts and keeps its callback, and, as on a device where nobody cheats, never calls it.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public abstract class CheatDetector<T> where T : CheatDetector<T>, new()
	{
		public static readonly T Instance = new T();

		public bool autoDispose;
		public bool keepAlive;
		public bool IsRunning { get; private set; }
		protected Action detectionAction;

		public static void StartDetection(Action callback)
		{
			Instance.detectionAction = callback;
			Instance.IsRunning = true;
		}
	}

	public class ObscuredCheatingDetector : CheatDetector<ObscuredCheatingDetector> { }

	public class SpeedHackDetector : CheatDetector<SpeedHackDetector> { }

	public class WallHackDetector : CheatDetector<WallHackDetector> { }

	public class InjectionDetector : CheatDetector<InjectionDetector> { }
}
