using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Car selection: cycles the car prefabs, shows each car's unlock price, and lets play start only
/// when both the car and the selected part are unlocked.
/// </summary>
public class SelectCar : MonoBehaviour
{
	public GameObject MenuPanel;
	public GameObject LoadingPanel;
	public GameObject[] carList = new GameObject[4];//Secilebilir Araçlar
	public float[] scoreList = new float[0];//Araçlara Gereken Sey Listesi
	


	public GameObject activeCar;
	public GameObject lockTexture;
	public Text lockText;
	public GameObject buy;
	public Text cashLabel;

	
	private bool resetScoreList = false;
	public int counter;
	
	public float artisMik = 500;
	private float maxScore;
	private float oldMaxScore;

	public bool girilsinmi = true;
	public bool girilsinmi2 = true;
	
	public bool artir = true;
	
	public void ExitGame()
	{
		Application.Quit();
	}
	
	public void PlayGame()
	{
		if (girilsinmi && girilsinmi2) {
			SwitchPanel ();
			Application.LoadLevel ("TheCity");
		}
	}
	
	public void SwitchPanel()
	{
		MenuPanel.SetActive (false);
		LoadingPanel.SetActive (true);
	}
	
	/// <summary>
	/// Ileri runs before Load, so its Check reads the scoreList values from the Inspector, not the
	/// saved prices.
	/// </summary>
	void Start()
	{
		counter = PlayerPrefs.GetInt("ChoseCarInt") - 1;
		Ileri();
		
		
		Load();
		Control();//İlk değerlerin girilmesi için.
		CheckScoreList();
	}
	//CheckScoreList--BURASI ÖNEMLİ-- Bu methodun yapmaz ise pref boş atıyor.
	void Update()
	{
		Check();

	}
	void Check()
	{
		maxScore = PlayerPrefs.GetFloat("MaxScore1");
		cashLabel.text = Mathf.CeilToInt(maxScore).ToString("n0") + " $";
		// A price of 0 means the car is owned. Any other value locks it and blocks PlayGame.
		if (scoreList[counter] != 0)
		{
			lockTexture.SetActive(true);
			lockText.text = (scoreList[counter].ToString("n0") + " $");
			girilsinmi = false;
			buy.SetActive(true);
		}
		else
		{
			buy.SetActive(false);
			lockTexture.SetActive(false);
			lockText.text = string.Empty;
			girilsinmi = true;
		}
	}
	/// <summary>
	/// Forces each nonzero price to i * artisMik, or to at most artisMik when artir is false. Index
	/// 0 is never touched, and zeros stay zero so bought cars remain bought.
	/// </summary>
	public void CheckScoreList()
	{
		for (int i = 1; i < scoreList.Length; i++)
		{
			if (artir) {
				resetScoreList = (scoreList [i] < artisMik * i ||
				                  scoreList [i] > artisMik * i) && scoreList [i] != 0;
				if (resetScoreList) {
					scoreList [i] = artisMik * i;
				}
			} else {
				resetScoreList = (scoreList [i] > artisMik) && scoreList [i] != 0;
				if (resetScoreList) {
					scoreList [i] = artisMik;
				}
			}

		}

		Control();//Hepsi sifir ise(yani diziye hic sey girilmemisse) artisMik e gore tek tek degerleri gir.

		Save();//Artık buraya girmiş olsa kesin girilen değerler doğru demektir.
		Load();//o yüzden burada değerleri diziye aktarabilirim.


	}

	public void Save()
	{
		
		// Prices are stored under each car's object name, so carList needs at least as many
		// entries as scoreList.
		for (int i = 0; i < scoreList.Length; i++)
		{
			PlayerPrefs.SetFloat(carList[i].name, scoreList[i]);
			PlayerPrefs.Save();
		}
	}
	
	public void Load()
	{
		for (int i = 0; i < scoreList.Length; i++)
		{
			scoreList[i] = PlayerPrefs.GetFloat(carList[i].name);
		}
	}
	
	/// <summary>
	/// Only when no price from index 1 up is saved yet (all read 0) is the default table filled in;
	/// saved zeros are bought cars. Finding any saved or nonzero entry ends the loop early.
	/// </summary>
	public void Control()
	{
		for (int i = 1; i < scoreList.Length; i++)
		{
			noPriceSaved = scoreList[i] == 0 && !PlayerPrefs.HasKey(carList[i].name);
			if(!noPriceSaved)
			{
				i = scoreList.Length;//Eğer bir tanesi 0 dan farklı şu anda değiştiriliyor olabilir diye ihtimali ortadan kaldırıyor.
			}
		}
		if (noPriceSaved)
		{
			for ( int i = 1; i < scoreList.Length; i++)
			{
				if (artir) {
					scoreList [i] = i * artisMik;
				} else {
					scoreList[i] = artisMik;
				}
			}
			
		}
	}
	private bool noPriceSaved;


	public void UnLockCar()
	{
		maxScore = PlayerPrefs.GetFloat("MaxScore1");
		
		if(scoreList[counter] <= maxScore)
		{
			PlayerPrefs.SetFloat("MaxScore1",maxScore - scoreList[counter]);
			scoreList[counter] = 0;
			Save();
		}
	}

	/// <summary>
	/// counter wraps from 0 to the last car. The previous instance is destroyed before the new
	/// prefab is spawned.
	/// </summary>
	public void Geri()
	{
		if(counter <= 0)
		{
			counter = carList.Length;
		}
		counter--;
		Check();
		Destroy(activeCar);
		activeCar = carList[counter];
		activeCar = (GameObject)Instantiate(activeCar, transform.position, Quaternion.identity);
		PlayerPrefs.SetInt("ChoseCarInt", counter);
		PlayerPrefs.Save();
	}
	
	public void Ileri()
	{
		if(counter >= carList.Length - 1)
		{
			counter = -1;
		}
		counter++;
		Check();
		Destroy(activeCar);
		activeCar = carList[counter];
		activeCar = (GameObject)Instantiate(activeCar, transform.position, Quaternion.identity);
		PlayerPrefs.SetInt("ChoseCarInt", counter);
		PlayerPrefs.Save();
		
	}




}
