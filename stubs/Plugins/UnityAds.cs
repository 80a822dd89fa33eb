// Stands in for Unity Ads (UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		/// <summary>Called with the result when the ad closes.</summary>
		public Action<ShowResult> resultCallback { get; set; }
		public string gamerSid { get; set; }
	}

	/// <summary>
	/// The platform is supported; Initialize marks it initialised; an ad is always ready (<see cref="adReady"/>,
	/// which does not wait for Initialize, so a scene reached without the menu's UnityAdsManager still offers
	/// ads), and showing one "plays" it at once and reports <see cref="nextResult"/> (Finished) to the options'
	/// resultCallback. Nothing is drawn.
	/// </summary>
	public static class Advertisement
	{
		/// <summary>Host/test knob: whether an ad is ready (default true).</summary>
		public static bool adReady = true;
		/// <summary>Host/test knob: the result reported by Show (default Finished).</summary>
		public static ShowResult nextResult = ShowResult.Finished;

		// What the stand-in was given (read by the host and tests).
		public static string gameId;
		public static bool testMode;
		public static string lastZoneId;
		public static int showCount;

		public static bool isSupported { get { return true; } }

		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId)
		{
			Initialize(appId, false);
		}

		public static void Initialize(string appId, bool testMode)
		{
			gameId = appId;
			Advertisement.testMode = testMode;
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return IsReady(null);
		}

		public static bool IsReady(string zoneId)
		{
			return adReady;
		}

		public static void Show()
		{
			Show(null, null);
		}

		public static void Show(string zoneId)
		{
			Show(zoneId, null);
		}

		/// <summary>Shows an ad when one is ready (else reports Failed) and reports the result.</summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			lastZoneId = zoneId;
			ShowResult result;
			if (IsReady(zoneId))
			{
				showCount++;
				result = nextResult;
			}
			else
			{
				Debug.LogWarning("Advertisement.Show: no ad is ready");
				result = ShowResult.Failed;
			}

			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}

		/// <summary>Test hook: back to the state before Initialize, with the default knobs.</summary>
		public static void testReset()
		{
			adReady = true;
			nextResult = ShowResult.Finished;
			gameId = null;
			testMode = false;
			lastZoneId = null;
			showCount = 0;
			isInitialized = false;
		}
	}
}
