using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Toggles the menu panel and the loading panel.
/// </summary>
public class OpenLevel : MonoBehaviour {

    public GameObject panel;
    public GameObject loadingPanel;
	
	// Use this for initialization
	void Start () {

        panel.SetActive(true);
        loadingPanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Open_Level()
    {
        // Shows the loading panel while the level opens.
        panel.SetActive(false);
        loadingPanel.SetActive(true);
    }
}
