/*
 * Reads the counter's frame rate on each physics step, then each frame colours the text red below
 * 20, yellow below 30 and green otherwise.
 */
using UnityEngine;
using net.krej.FPSCounter;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour {

	public float fps;
	public Text fpsText;
	public FramerateCounter fpsCounter;
	
	void Start () {
	
	}
	void FixedUpdate () {
		fps = fpsCounter.GetCurrentFrameRate();
	}

	void Update()
	{

		if(fps < 20)
		{
			fpsText.color = Color.red;
		}
		else if(fps >= 20 && fps < 30)
		{
			fpsText.color= Color.yellow;
		}
		else if(fps >= 30)
		{
			fpsText.color= Color.green;
		}
		fpsText.text = fpsCounter.GetFrameRate();
		
	}

}
