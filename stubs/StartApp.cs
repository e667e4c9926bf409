// Stand-in for the StartApp SDK's Unity wrapper: no network. Every load succeeds at once, a shown ad
// prints a line and is hidden again, and the back key never brings an exit ad.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public enum AdMode { AUTOMATIC, REWARDED_VIDEO }

		public interface AdEventListener
		{
			void onReceiveAd();
			void onFailedToReceiveAd();
		}

		public interface AdDisplayListener
		{
			void adHidden();
			void adDisplayed();
			void adClicked();
		}

		public interface VideoListener
		{
			void onVideoCompleted();
		}

		static VideoListener videoListener;
		static AdMode loaded;

		public static void setVideoListener(VideoListener listener) => videoListener = listener;
		public static void loadAd(AdEventListener listener) => loadAd(AdMode.AUTOMATIC, listener);

		public static void loadAd(AdMode mode, AdEventListener listener)
		{
			loaded = mode;
			listener.onReceiveAd();
		}

		/// <summary>A rewarded video, when that was the last ad loaded, completes before it hides.</summary>
		public static void showAd(AdDisplayListener listener)
		{
			var video = loaded == AdMode.REWARDED_VIDEO;
			Debug.Log(video ? "[StartApp] rewarded video shown" : "[StartApp] ad shown");
			listener.adDisplayed();
			if (video)
			{
				videoListener?.onVideoCompleted();
			}
			listener.adHidden();
		}

		public static bool onBackPressed(string gameObjectName) => false;
	}
}
