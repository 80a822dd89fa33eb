// Stands in for CodeStage Anti-Cheat Toolkit's detectors (ObscuredCheatingDetector, SpeedHackDetector).
using System;

namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>
	/// A detector that never detects on its own: StartDetection remembers the callback; <see cref="Trigger"/>
	/// (a test/host hook) reports a detection: the callback runs once and detection stops, as the real
	/// detectors do after reporting. Each detector type keeps its own state (statics of the closed generic).
	/// </summary>
	public class Detector<T>
	{
		static Action onDetection;

		public static bool IsRunning { get; private set; }

		public static void StartDetection(Action callback)
		{
			onDetection = callback;
			IsRunning = true;
		}

		public static void StopDetection()
		{
			onDetection = null;
			IsRunning = false;
		}

		/// <summary>Test/host hook: simulates a detection. False (nothing called) when detection is not running.</summary>
		public static bool Trigger()
		{
			if (!IsRunning) return false;
			Action callback = onDetection;
			StopDetection();
			if (callback != null) callback();
			return true;
		}
	}

	/// <summary>Detects memory tampering with the Obscured types.</summary>
	public class ObscuredCheatingDetector : Detector<ObscuredCheatingDetector> { }

	/// <summary>Detects speed hacks.</summary>
	public class SpeedHackDetector : Detector<SpeedHackDetector> { }
}
