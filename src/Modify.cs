/*
 * Lets the player browse and buy body parts for the car shown in the garage, moving the camera to
 * a viewpoint for each part type. Buttons call WhatIsChange to pick a part mode, then Ileri and
 * Geri to step that part's index on the ModifyScript car. Every frame, Update wraps those indices
 * into range, redraws the car, moves the camera, and calls Check to show the price or save the
 * choice. The lock flags girilsinmi and girilsinmi2 on SelectCar are shared with the car picker,
 * whose PlayGame needs both to be true.
 */
using UnityEngine;
using UnityEngine.UI;

public class Modify : MonoBehaviour {
	public Camera cam;
	public ModifyScript car;
	public SelectCar selectCar;
	public GameObject MenuPanel;
	public GameObject ModifyPanel;
	public Image Garage;
	public Sprite garageTexture;
	public Sprite exitTexture;
	public Text lockText;
	public GameObject lockTexture;
	public GameObject buy;
	
	[Header ("Points")]
	public Transform spoilerPoint;
	public Transform frontPoint;
	public Transform carPoint;
	public Transform colorPoint;
	public Transform hoodPoint;
	public Transform rearPoint;
	public Transform wheelPoint;
	public Transform decalPoint;
	public Transform sidePoint;
	public Transform exhaustPoint;
	public Transform currentPoint;

	
	
	/// <summary>
	/// Part-mode flags. WhatIsChange and SwitchPanel leave at most one of them set; when
	/// isCarChange is set, Update shows the menu panel instead of the modify panel.
	/// </summary>
	private bool isCarChange;

	private bool isHoodChange;

	private bool isSpoilerChange;

	private bool isRearChange;

	private bool isFrontChange;

	private bool isWheelChange;

	private bool isSideChange;

	private bool isDecalChange;

	private bool isColorChange;

	private bool isExhaustChange;
	
	/// <summary>
	/// Camera target. Update copies it into currentPoint each frame, so assigning val is what
	/// actually moves the camera.
	/// </summary>
	public Transform val;
	
	private string currentPartName;
	
	/// <summary>
	/// Index of the selected part in the active mode, read back from the car each frame. Check uses
	/// it for the price and for the unlock key.
	/// </summary>
	private int currentPart;

	private float currentPartF;
	
	private string prefString;
	
	private int spoiler;

	private int hood;
	
	private int front;

	private int rear;

	private int side;

	private int wheel;

	private int decal;

	private int exhaust;

	/// <summary>
	/// Price step per part index: part n costs n × artisMik, so part 0 is always free.
	/// </summary>
	public float artisMik = 500;
	
	private float maxScore;

	void Start()
	{
		isCarChange = true;
		// Clear reads selectCar.girilsinmi2 and the part flags. At this point all the part flags
		// are still false, so it changes nothing on the car.
		Clear();

	}

	void Update()
	{

		currentPoint = val;
		// The car is found lazily because it is created at runtime by the car picker rather than
		// assigned in the scene.
		if (!car) 
		{
			car = FindObjectOfType<ModifyScript>();
		}
		if (car) 
		{
			spoiler = car.spoiler;
			hood = car.hood;
			front = car.front;
			rear = car.rear;
			side = car.side;
			decal = car.decal;
			wheel = car.wheel;
			exhaust = car.exhaust;
		}

		// Indices wrap around. With 3 spoilers, an index of 3 (stepped past the end) becomes 0.
		// The checks use the values copied this frame, and the corrected value is written to the
		// car.
		if (spoiler >= car.spoilers.Length) {
			car.spoiler = 0;
		}
		if (hood >= car.hoods.Length) {
			car.hood = 0;
		}
		if (front >= car.fronts.Length) {
			car.front = 0;
		}
		if (rear >= car.rears.Length) {
			car.rear = 0;
		}
		if (side >= car.sides.Length) {
			car.side = 0;
		}
		// Wheels are stored as sets of four objects, so 12 wheel objects give 3 choices, indices 0
		// to 2.
		if (wheel >= (car._wheels.Length / 4)) {
			car.wheel = 0;
		}
		if (decal >= car.decals.Length) {
			car.decal = 0;
		}
		if (exhaust >= car.exhausts.Length) {
			car.exhaust = 0;
		}



		// Stepping below zero wraps to the last part. With 3 spoilers, -1 becomes 2.
		if (spoiler < 0) {
			car.spoiler = car.spoilers.Length-1;
		}
		if (hood < 0) {
			car.hood = car.hoods.Length-1;
		}
		if (front < 0) {
			car.front = car.fronts.Length-1;
		}
		if (rear < 0) {
			car.rear = car.rears.Length-1;
		}
		if (side < 0) {
			car.side = car.sides.Length-1;
		}
		if (wheel < 0) {
			car.wheel = (car._wheels.Length/4)-1;
		}
		if (decal < 0) {
			car.decal = car.decals.Length-1;
		}
		if (exhaust < 0) {
			car.exhaust = car.exhausts.Length-1;
		}
		
		if (isCarChange)
		{
			ModifyPanel.SetActive(false);
			MenuPanel.SetActive(true);
			Garage.sprite = garageTexture;
		}
		else
		{
			ModifyPanel.SetActive(true);
			MenuPanel.SetActive(false);
			Garage.sprite = exitTexture;
		}






		// Order matters here. Reset redraws the wrapped indices, CurrentPartVal must set
		// currentPart before Check prices it, and GoCam follows the latest val.
		car.Reset();

		GoCam();

		CurrentPartVal();

		Check();

	}

	/// <summary>
	/// The last matching flag wins. In car and color modes, currentPart keeps its previous value.
	/// </summary>
	public void CurrentPartVal()
	{
		if (isSpoilerChange)
		{
			currentPart = spoiler;
		}
		if (isExhaustChange)
		{
			currentPart = exhaust;
		}
		
		
		if (isHoodChange)
		{
			currentPart = hood;

		}
		
		
		if (isFrontChange)
		{
			currentPart = front;

		}
		
		
		if (isRearChange)
		{
			currentPart = rear;

		}
		
		
		if (isSideChange)
		{
			currentPart = side;
		}
		
		
		if (isWheelChange)
		{
			currentPart = wheel;

		}
		
		
		
		if (isDecalChange)
		{
			currentPart = decal;
		}
	}

	
	/// <summary>
	/// Reset runs before the index changes, so the new part first appears when the next Update
	/// calls Reset, after it has been wrapped into range.
	/// </summary>
	public void Geri()
	{
		car.Reset();
		if (isCarChange)
		{
		}
		if (isSpoilerChange)
		{
			car.spoiler--;
		}
		if (isExhaustChange)
		{
			car.exhaust--;
		}
		if (isHoodChange)
		{
			car.hood--;
		}
		if (isFrontChange)
		{
			car.front--;
		}
		if (isRearChange)
		{
			car.rear--;
		}
		if (isSideChange)
		{
			car.side--;
		}
		if (isDecalChange)
		{
			car.decal--;
		}
		if (isWheelChange)
		{
			car.wheel--;
		}
	}
	/// <summary>
	/// Steps the active part forward. The next Update wraps it and draws it, as in Geri.
	/// </summary>
	public void Ileri()
	{
		car.Reset();
		if (isCarChange)
		{
		}
		if (isSpoilerChange)
		{
			car.spoiler++;
		}
		if (isHoodChange)
		{
			car.hood++;
		}
		if (isFrontChange)
		{
			car.front++;
		}
		if (isRearChange)
		{
			car.rear++;
		}
		if (isSideChange)
		{
			car.side++;
		}
		if (isDecalChange)
		{
			car.decal++;
		}
		if (isWheelChange)
		{
			car.wheel++;
		}
		if (isExhaustChange)
		{
			car.exhaust++;
		}
	}
	
	/// <summary>
	/// Snaps the camera straight to the point, with no blending.
	/// </summary>
	void GoCam()
	{
		cam.transform.position = currentPoint.position;
		cam.transform.rotation = currentPoint.rotation;
	}
	/// <summary>
	/// The button's GameObject name selects the mode. An unknown name changes only currentPartName
	/// and leaves the flags as they were, apart from the lock rule at the end.
	/// </summary>
	public void WhatIsChange(GameObject button)
	{
		// Clear runs while the previous mode's flags are still set, so a locked part the player
		// was previewing is reset to 0 before the mode changes.
		Clear();
		
		// The lowercased name ("spoiler", "hood", …) matches the key suffixes ModifyScript uses,
		// which is why the button names must match them.
		currentPartName = button.name.ToLower();
		
		switch (button.name)
		{
		case "CAR":
			isCarChange = true;
			isHoodChange = false;
			isSpoilerChange = false;
			isRearChange = false;
			isFrontChange = false;
			isWheelChange = false;
			isSideChange = false;
			isColorChange = false;
			isDecalChange = false;
			isExhaustChange = false;
			
			// The camera moves only when the current car is unlocked. Otherwise it stays at its
			// last point.
			if (selectCar.girilsinmi)
			{
				val = carPoint;
			}
			break;
		case "EXHAUST":
			isCarChange = false;
			isHoodChange = false;
			isSpoilerChange = false;
			isRearChange = false;
			isFrontChange = false;
			isWheelChange = false;
			isSideChange = false;
			isColorChange = false;
			isDecalChange = false;
			isExhaustChange = true;
			
			if (selectCar.girilsinmi)
			{
				val = exhaustPoint;
			}
			break;
		case "HOOD":
			isHoodChange = true;
			isSpoilerChange = false;
			isRearChange = false;
			isFrontChange = false;
			isWheelChange = false;
			isCarChange = false;
			isSideChange = false;
			isColorChange = false;
			isDecalChange = false;
			isExhaustChange = false;
			
			if (selectCar.girilsinmi)
			{
				val = hoodPoint;
			}
			break;
		case "SPOILER":
			isHoodChange = false;
			isSpoilerChange = true;
			isRearChange = false;
			isFrontChange = false;
			isWheelChange = false;
			isSideChange = false;
			isDecalChange = false;
			isColorChange = false;
			isCarChange = false;
			isExhaustChange = false;
			
			if (selectCar.girilsinmi)
			{
				val = spoilerPoint;
			}
			break;
		case "WHEEL":
			isHoodChange = false;
			isSpoilerChange = false;
			isRearChange = false;
			isFrontChange = false;
			isCarChange = false;
			isWheelChange = true;
			isSideChange = false;
			isDecalChange = false;
			isColorChange = false;
			isExhaustChange = false;
			
			if (selectCar.girilsinmi)
			{
				val = wheelPoint;
			}
			break;
		case "FRONT":
			isHoodChange = false;
			isSpoilerChange = false;
			isRearChange = false;
			isCarChange = false;
			isFrontChange = true;
			isWheelChange = false;
			isSideChange = false;
			isColorChange = false;
			isDecalChange = false;
			isExhaustChange = false;
			
			if (selectCar.girilsinmi)
			{
				val = frontPoint;
			}
			break;
		case "SIDE":
			isHoodChange = false;
			isSpoilerChange = false;
			isRearChange = false;
			isCarChange = false;
			isFrontChange = false;
			isWheelChange = false;
			isSideChange = true;
			isDecalChange = false;
			isColorChange = false;
			isExhaustChange = false;
			
			if (selectCar.girilsinmi)
			{
				val = sidePoint;
			}
			break;	
		case "COLOR":
			isHoodChange = false;
			isSpoilerChange = false;
			isCarChange = false;
			isRearChange = false;
			isFrontChange = false;
			isWheelChange = false;
			isSideChange = false;
			isColorChange = true;
			isDecalChange = false;
			isExhaustChange = false;
			
			if (selectCar.girilsinmi)
			{
				val = colorPoint;
			}
			break;	
		case "REAR":
			isCarChange = false;
			isHoodChange = false;
			isSpoilerChange = false;
			isRearChange = true;
			isFrontChange = false;
			isWheelChange = false;
			isSideChange = false;
			isColorChange = false;
			isDecalChange = false;
			isExhaustChange = false;
			
			if (selectCar.girilsinmi)
			{
				val = rearPoint;
			}
			break;	
		case "DECAL":
			isHoodChange = false;
			isSpoilerChange = false;
			isCarChange = false;
			isRearChange = false;
			isFrontChange = false;
			isWheelChange = false;
			isSideChange = false;
			isColorChange = false;
			isDecalChange = true;
			isExhaustChange = false;
			
			if (selectCar.girilsinmi)
			{
				val = decalPoint;
			}
			break;
		}
		// A locked car (girilsinmi false) forces car mode and clears every part mode, so parts of
		// an unbought car can't be browsed.
		isCarChange = isCarChange == true || selectCar.girilsinmi == false;

		isHoodChange = isHoodChange && selectCar.girilsinmi;
		isSpoilerChange = isSpoilerChange && selectCar.girilsinmi;
		isRearChange = isRearChange && selectCar.girilsinmi;
		isFrontChange = isFrontChange && selectCar.girilsinmi;
		isWheelChange = isWheelChange && selectCar.girilsinmi;
		isSideChange = isSideChange && selectCar.girilsinmi;
		isColorChange = isColorChange && selectCar.girilsinmi;
		isDecalChange = isDecalChange && selectCar.girilsinmi;
		isExhaustChange = isExhaustChange && selectCar.girilsinmi;
	}
	/// <summary>
	/// Sets girilsinmi2: false while a locked part is on display, which blocks SelectCar.PlayGame.
	/// </summary>
	void Check()
	{
		if(isCarChange || isColorChange)
		{
			buy.SetActive(false);
			lockTexture.SetActive(false);
			lockText.text = string.Empty;
			selectCar.girilsinmi2 = true;
		}
		else
		{
			maxScore = PlayerPrefs.GetFloat("MaxScore1");
			



			// For example, hood index 3 gives "hood3". The car prefixes this with its own name to
			// form the unlock key.
			prefString = currentPartName + currentPart.ToString();
			
			
			currentPartF = car.GetPref(prefString);
			
			
			// A part is locked when its unlock key reads 0 and its index is above 0. With artisMik
			// 500, hood 3 shows "Cash: 1,500".
			if (currentPartF == 0 && currentPart > 0) {
				lockTexture.SetActive(true);
				lockText.text = ("Cash: " + (currentPart*artisMik).ToString("n0"));
				buy.SetActive(true);
				selectCar.girilsinmi2 = false;
			} else {
				buy.SetActive(false);
				lockTexture.SetActive(false);
				lockText.text = string.Empty;
				selectCar.girilsinmi2 = true;
				// Stores the chosen index under the car name plus the part name. This is the same
				// key UpdatePref reads at start-up.
				car.Save2Pref(currentPartName,currentPart);
			}
		}
	}
	/// <summary>
	/// Buys the current part when the saved balance "MaxScore1" covers the price, and does nothing
	/// otherwise.
	/// </summary>
	public void UnLockCar()
	{
		maxScore = PlayerPrefs.GetFloat("MaxScore1");

		float price = currentPart * artisMik;
		
		if (price <= maxScore)
		{
			PlayerPrefs.SetFloat("MaxScore1",maxScore - price);
			// -1 is nonzero, so from now on Check treats this part as bought.
			car.SetPref(prefString, -1);
			// SavePrefs writes the current indices first, so UpdatePref reloads those same values
			// rather than older ones.
			car.SavePrefs();
			car.UpdatePref();
			car.Reset();
		}
	}
	/// <summary>
	/// Toggles between the menu and the modify panel, and sends the camera back to the car view.
	/// </summary>
	public void SwitchPanel()
	{
		currentPoint = carPoint;
		val = carPoint;
		isCarChange = !isCarChange;
		// Leaving while a locked part is on display puts that part back to index 0, so it is not
		// kept unpaid.
		if (!selectCar.girilsinmi2)
		{
			if (isSpoilerChange)
			{
				car.spoiler = 0;
			}
			if (isHoodChange)
			{
				car.hood = 0;
			}
			if (isFrontChange)
			{
				car.front = 0;
			}
			if (isRearChange)
			{
				car.rear = 0;
			}
			if (isSideChange)
			{
				car.side = 0;
			}
			if (isWheelChange)
			{
				car.wheel = 0;
			}
			if (isDecalChange)
			{
				car.decal = 0;
			}
			if (isExhaustChange)
			{
				car.exhaust = 0;
			}
			currentPart = 0;
		}
		isHoodChange = false;
		isSpoilerChange = false;
		isRearChange = false;
		isFrontChange = false;
		isWheelChange = false;
		isSideChange = false;
		isColorChange = false;
		isDecalChange = false;
		isExhaustChange = false;
	}
	

	
	/// <summary>
	/// Each of these color switches only retargets the camera. Update then moves it there.
	/// </summary>
	public void SpoilerColorSwitch()
	{
		if (val != spoilerPoint)
		{
			val = spoilerPoint;
		}
	}
	public void RimColorSwitch()
	{
		if (val != wheelPoint)
		{
			val = wheelPoint;
		}
	}
	public void CarColorSwitch()
	{
		if (val != carPoint)
		{
			val = carPoint;
		}
	}
	public void DecalColorSwitch()
	{
		if (val != decalPoint)
		{
			val = decalPoint;
		}
	}
	
	

	
	/// <summary>
	/// Resets the previewed part to 0 when it is locked. It is called before the mode flags change,
	/// so it acts on the mode being left.
	/// </summary>
	public void Clear()
	{
		if (!selectCar.girilsinmi2) 
		{
			if (isSpoilerChange)
			{
				car.spoiler = 0;
			}
			if (isHoodChange)
			{
				car.hood = 0;
			}
			if (isFrontChange)
			{
				car.front = 0;
			}
			if (isRearChange)
			{
				car.rear = 0;
			}
			if (isSideChange)
			{
				car.side = 0;
			}
			if (isDecalChange)
			{
				car.decal = 0;
			}
			if (isExhaustChange)
			{
				car.exhaust = 0;
			}
			if (isWheelChange)
			{
				car.wheel = 0;
			}
			currentPart = 0;
		}

	}
}
