// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no network. It is ready once
// initialised, and a shown video plays for one frame, then always finishes.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static bool isShowing { get; private set; }

		public static void Initialize(string gameId, bool testMode) => initialized = true;
		public static bool IsReady(string placementId = null) => initialized;
		public static void Show(string placementId, ShowOptions options) => Engine.Run(null, Play(options));

		static IEnumerator Play(ShowOptions options)
		{
			isShowing = true;
			Debug.Log("[Unity Ads] video ad shown");
			yield return null;
			isShowing = false;
			options.resultCallback(ShowResult.Finished);
		}
	}
}
