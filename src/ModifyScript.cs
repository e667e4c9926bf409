/*
 * Holds one car's chosen index for each part type and displays it by activating one GameObject per
 * type, or by setting a projector material for decals. Indices are saved and loaded in PlayerPrefs
 * under keys made from the car's GameObject name plus the part name. Every frame, suspension and
 * wheel size are pushed to the car's WheelColliders, but only when they have changed.
 */
using UnityEngine;

public class ModifyScript : MonoBehaviour {

	[Header ("Decal System")]
	public Transform rightProjector;
	public int decalTextLine;
	private float oldSuspensionDistance;
	
	[Header ("Points")]
	public int decal;
	public int spoiler;
	public int hood;
	public int front;
	public int rear;
	public int side;
	public int wheel;
	public int exhaust;
	
	[Header ("Wheel Colliders")]
	public WheelCollider[] cols;
	private float oldWheelSize;
	
	[Header ("Parts")]
	public GameObject[] _wheels = new GameObject[0];
	public GameObject[] spoilers = new GameObject[0];
	public Material[] decals = new Material[0];
	public GameObject[] hoods = new GameObject[0];
	public GameObject[] fronts = new GameObject[0];
	public GameObject[] rears = new GameObject[0];
	public GameObject[] sides = new GameObject[0];
	public GameObject[] exhausts = new GameObject[0];

	[Header ("Packs")]
	[Range (0.1f, 0.5f)] public float suspensionDistance = 0.1f;
	public float activeWheelSize = 1f;


	/// <summary>
	/// FindWheelColliders must run before setWheelSize, which loops over cols.
	/// </summary>
	void Start () {
		UpdatePref();
		Reset();
		FindWheelColliders();
		setWheelSize();
	}
	
	// Update is called once per frame
	void Update () {

		setSuspension(suspensionDistance);
		setWheelSize();
	}

	/// <summary>
	/// A missing key reads as 0, so a car with nothing saved starts on part 0 of every type.
	/// </summary>
	public void UpdatePref()
	{

		spoiler = PlayerPrefs.GetInt(gameObject.name + "spoiler");
		decal = PlayerPrefs.GetInt(gameObject.name + "decal");
		hood = PlayerPrefs.GetInt(gameObject.name + "hood");
		front = PlayerPrefs.GetInt(gameObject.name + "front");
		rear = PlayerPrefs.GetInt(gameObject.name + "rear");
		side = PlayerPrefs.GetInt(gameObject.name + "side");
		wheel = PlayerPrefs.GetInt(gameObject.name + "wheel");
		exhaust = PlayerPrefs.GetInt(gameObject.name + "exhaust");
	}
	
	/// <summary>
	/// Applies all eight indices to the car. An out-of-range index falls back to part 0 where the
	/// part type has one.
	/// </summary>
	public void Reset()
	{
		SpoilerUpdate(spoiler);
		DecalUpdate(decal);
		HoodUpdate(hood);
		FrontUpdate(front);
		RearUpdate(rear);
		SideUpdate(side);
		WheelUpdate(wheel);
		ExhaustUpdate(exhaust);	
	}
	public void SavePrefs()
	{
		PlayerPrefs.SetInt(gameObject.name + "spoiler", spoiler);
		PlayerPrefs.SetInt(gameObject.name + "decal", decal);
		PlayerPrefs.SetInt(gameObject.name + "hood", hood);
		PlayerPrefs.SetInt(gameObject.name + "front", front);
		PlayerPrefs.SetInt(gameObject.name + "rear", rear);
		PlayerPrefs.SetInt(gameObject.name + "side", side);
		PlayerPrefs.SetInt(gameObject.name + "wheel", wheel);
		PlayerPrefs.SetInt(gameObject.name + "exhaust", exhaust);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Writes an int, while GetPref and SetPref use float keys. Unlock flags and chosen indices are
	/// therefore stored as separate values.
	/// </summary>
	public void Save2Pref(string prefsString,int val)
	{
		PlayerPrefs.SetInt(gameObject.name + prefsString, val);
		PlayerPrefs.Save();
	}
	public float GetPref(string prefsString)
	{
		return PlayerPrefs.GetFloat(gameObject.name + prefsString);
	}
	public void SetPref(string prefsString,float val)
	{
		PlayerPrefs.SetFloat(gameObject.name + prefsString, val);
		PlayerPrefs.Save();
	}

	void SpoilerUpdate(int s)
	{
		foreach (var obj in spoilers) {
			obj.SetActive(false);
		}
		// An out-of-range index is caught and part 0 is shown instead, if the car has any.
		try{
			spoilers[s].SetActive(true);	
		}catch{
			if(spoilers.Length > 0){ spoilers[0].SetActive(true); }
		}

		
	}
	
	void DecalUpdate(int d)
	{
		try{
			rightProjector.GetComponent<Projector>().material = decals[d];
		}catch{
			if(decals.Length > 0){ rightProjector.GetComponent<Projector>().material = decals[0]; }
		}
	}
	void HoodUpdate(int h)
	{
		foreach (var obj in hoods) {
			obj.SetActive(false);
		}
		try{
			hoods[h].SetActive(true);	
		}catch{
			if(hoods.Length > 0){ hoods[0].SetActive(true); }
		}
	}
	void FrontUpdate(int f)
	{
		foreach (var obj in fronts) {
			obj.SetActive(false);
		}
		try{
			fronts[f].SetActive(true);	
		}catch{
			if(fronts.Length > 0){ fronts[0].SetActive(true); }
		}

	}
	void RearUpdate(int r)
	{
		foreach (var obj in rears) {
			obj.SetActive(false);
		}
		try{
			rears[r].SetActive(true);
		}catch{
			if(rears.Length > 0){ rears[0].SetActive(true); }
		}


	}
	void ExhaustUpdate(int e)
	{
		foreach (var obj in exhausts) {
			obj.SetActive(false);
		}
		try{
			exhausts[e].SetActive(true);	
		}catch{
			if(exhausts.Length > 0){ exhausts[0].SetActive(true); }
		}

		
	}
	void SideUpdate(int s)
	{
		foreach (var obj in sides) {
			obj.SetActive(false);
		}
		try{
			sides[s].SetActive(true);
		}catch{
			if(sides.Length > 0){ sides[0].SetActive(true); }
		}

		
	}
	
	/// <summary>
	/// Shows every object whose name ends in the index formatted as two digits, so index 1 shows
	/// all the objects ending in "01". The size is taken from the last match.
	/// </summary>
	void WheelUpdate(int w)
	{
		foreach (var obj in _wheels) {
			obj.SetActive(false);
			if(obj.name.Substring(obj.name.Length - 2 ,2) == w.ToString("00")){
				obj.SetActive(true);
				activeWheelSize = obj.transform.localScale.y;
			}
		}
	}
	
	void FindWheelColliders()
	{
		cols = gameObject.GetComponentsInChildren<WheelCollider>();
	}
	
	/// <summary>
	/// Only runs when the value has changed. For example, 0.1 sets the collider centre y to -0.06.
	/// The stored value starts at 0, below the allowed range, so the first call always applies.
	/// </summary>
	public void setSuspension(float val) {
		if (val != oldSuspensionDistance) {
			foreach(WheelCollider w in cols) {
				w.suspensionDistance = val;
				w.center = new Vector3(w.center.x, -(val * 0.6f),w.center.z);
			}
			oldSuspensionDistance = val;
		}
	}
	
	/// <summary>
	/// Scales each collider transform uniformly and re-applies the suspension offset. oldWheelSize
	/// starts at 0, so the first call always runs.
	/// </summary>
	public void setWheelSize() {
		if (oldWheelSize != activeWheelSize) {
			foreach(WheelCollider w in cols) {
				w.transform.localScale = new Vector3(activeWheelSize,activeWheelSize,activeWheelSize);
				w.center = new Vector3(w.center.x, -(suspensionDistance * 0.6f),w.center.z);
			}
			oldWheelSize = activeWheelSize;
		}
	}
}
