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
	}

	/// <summary>
	/// The platform is supported; Initialize marks it initialised; an ad is always ready (<see cref="adReady"/>,
	/// which does not wait for Initialize, so a scene reached without the menu's UnityAdsManager still offers
	/// ads), and showing one "plays" it at once and reports Finished to the options' resultCallback. Nothing
	/// is drawn.
	/// </summary>
	public static class Advertisement
	{
		/// <summary>Host/test knob: whether an ad is ready (default true).</summary>
		public static bool adReady = true;

		public static bool isSupported { get { return true; } }

		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return adReady;
		}

		/// <summary>Shows an ad when one is ready (else reports Failed) and reports the result.</summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = ShowResult.Finished;
			if (!IsReady())
			{
				Debug.LogWarning("Advertisement.Show: no ad is ready");
				result = ShowResult.Failed;
			}

			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}
	}
}
