// Replacement for the FPS counter asset's FramerateCounter: counts frames against real (unscaled)
// time and works out the frame rate every half second.
using UnityEngine;

namespace net.krej.FPSCounter
{
	public class FramerateCounter : MonoBehaviour
	{
		int frames;
		float elapsed;
		float frameRate;

		void Update()
		{
			frames++;
			elapsed += Time.unscaledDeltaTime;
			if (elapsed >= 0.5f)
			{
				frameRate = frames / elapsed;
				frames = 0;
				elapsed = 0;
			}
		}

		public float GetCurrentFrameRate() => frameRate;
		public string GetFrameRate() => Mathf.RoundToInt(frameRate) + " FPS";
	}
}
