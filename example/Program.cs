// The start: does Unity's part for the garage scripts in src/. Game builds the garage scene as a
// Unity scene would hold it, takes button presses and prints the screen; Main runs the frames.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using net.krej.FPSCounter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
	static readonly List<GameObject> scene = new List<GameObject>();
	/// <summary>The part category buttons, each named as Modify.WhatIsChange expects.</summary>
	public static readonly string[] Buttons = { "CAR", "HOOD", "SPOILER", "WHEEL", "FRONT", "SIDE", "COLOR", "REAR", "DECAL", "EXHAUST" };

	static Game()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		SceneManager.sceneLoaded += (loaded, mode) =>
		{
			if (loaded.name == "Garage")
			{
				Build();
			}
		};
	}

	/// <summary>Loads "Garage" as the first scene and runs its first two frames (the scripts' Start, then the car's).</summary>
	public static void Start()
	{
		SceneManager.LoadScene("Garage");
		Engine.Frame();
		Engine.Frame();
	}

	static GameObject Make(string name, GameObject parent = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		scene.Add(g);
		return g;
	}

	static void Build()
	{
		scene.Clear();
		var menu = Make("MenuPanel");
		var modifyPanel = Make("ModifyPanel");
		var loading = Make("LoadingPanel");

		var select = Make("SelectCar").AddComponent<SelectCar>();
		select.transform.position = new Vector3(0, 0, 5);
		select.MenuPanel = menu;
		select.LoadingPanel = loading;
		select.lockTexture = Make("CarLock", menu);
		select.lockText = Make("CarLockText", menu).AddComponent<Text>();
		select.buy = Make("CarBuy", menu);
		select.cashLabel = Make("CashLabel", menu).AddComponent<Text>();
		var prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		select.carList = Enumerable.Range(0, 3).Select(i => Car("Car" + i, prefabs)).ToArray();
		select.scoreList = new float[] { 0, 500, 1000 };

		var modify = Make("Modify").AddComponent<Modify>();
		modify.selectCar = select;
		modify.cam = Make("Camera").AddComponent<Camera>();
		modify.MenuPanel = menu;
		modify.ModifyPanel = modifyPanel;
		modify.Garage = Make("Garage").AddComponent<Image>();
		modify.garageTexture = new Sprite { name = "garage" };
		modify.exitTexture = new Sprite { name = "exit" };
		modify.lockTexture = Make("PartLock", modifyPanel);
		modify.lockText = Make("PartLockText", modifyPanel).AddComponent<Text>();
		modify.buy = Make("PartBuy", modifyPanel);
		var points = new[] { "car", "color", "spoiler", "front", "hood", "rear", "wheel", "decal", "side", "exhaust" };
		for (int i = 0; i < points.Length; i++)
		{
			var point = Make(points[i] + "Point").transform;
			point.position = new Vector3(i, 1, -3);
			typeof(Modify).GetField(points[i] + "Point").SetValue(modify, point);
		}
		modify.val = modify.carPoint;
		foreach (var button in Buttons)
		{
			Make(button, modifyPanel);
		}

		var open = Make("OpenLevel").AddComponent<OpenLevel>();
		open.panel = menu;
		open.loadingPanel = loading;

		var fps = Make("FpsText");
		var show = fps.AddComponent<ShowFPS>();
		show.fpsText = fps.AddComponent<Text>();
		show.fpsCounter = fps.AddComponent<FramerateCounter>();

		if (!Object.FindObjectOfType<AdManager>())
		{
			var ads = new GameObject("AdManager").AddComponent<AdManager>();
			ads.loadAdmob = ads.loadAdmobVideo = ads.loadStartApp = ads.loadStartAppVideo = ads.loadUnityAds = ads.circle = true;
		}
	}

	/// <summary>A car prefab: two of every part kind, two wheel styles of four, two decals, a projector and four wheel colliders.</summary>
	static GameObject Car(string name, GameObject prefabs)
	{
		var car = Make(name, prefabs);
		var parts = car.AddComponent<ModifyScript>();
		GameObject[] Two(string kind) => new[] { Make(kind + 0, car), Make(kind + 1, car) };
		parts.spoilers = Two("Spoiler");
		parts.hoods = Two("Hood");
		parts.fronts = Two("Front");
		parts.rears = Two("Rear");
		parts.sides = Two("Side");
		parts.exhausts = Two("Exhaust");
		var corners = new[] { "FL", "FR", "RL", "RR" };
		parts._wheels = new[] { "00", "01" }.SelectMany(style => corners.Select(c => Make("Wheel" + c + style, car))).ToArray();
		foreach (var wheel in parts._wheels.Skip(4))
		{
			wheel.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		}
		parts.decals = new[] { new Material { name = "Decal0" }, new Material { name = "Decal1" } };
		var projector = Make("Projector", car);
		projector.AddComponent<Projector>();
		parts.rightProjector = projector.transform;
		foreach (var c in corners)
		{
			Make("Collider" + c, car).AddComponent<WheelCollider>();
		}
		return car;
	}

	/// <summary>
	/// A button press: "Component Method [argument]" calls that public method on the scene's
	/// component of that type, a GameObject parameter getting the scene object of that name and a
	/// string parameter the argument; "key Escape" releases that key for one frame.
	/// </summary>
	public static void Press(string line)
	{
		var words = line.Split(' ', 3);
		if (words[0] == "key")
		{
			Engine.ReleaseKey(Enum.Parse<KeyCode>(words[1]));
			return;
		}
		var type = typeof(SelectCar).Assembly.GetType(words[0]);
		var target = typeof(Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
		var method = type.GetMethod(words[1]);
		method.Invoke(target, method.GetParameters().Select(p => p.ParameterType == typeof(GameObject)
			? scene.First(g => g && g.name == words[2]) : words.Length > 2 ? words[2] : p.DefaultValue).ToArray());
	}

	/// <summary>The screen in a few lines.</summary>
	public static string Screen()
	{
		var text = "scene " + SceneManager.GetActiveScene().name;
		var modify = Object.FindObjectOfType<Modify>();
		if (!modify)
		{
			return text;
		}
		var shown = scene.Where(g => g && g.activeInHierarchy).ToList();
		text += " | shown: " + string.Join(" ", shown.Where(g => g.name.EndsWith("Panel") || g.name.EndsWith("Lock") || g.name.EndsWith("Buy")).Select(g => g.name))
			+ " | garage sprite: " + modify.Garage.sprite?.name
			+ " | camera at " + shown.FirstOrDefault(g => g.name.EndsWith("Point") && g.transform.position == modify.cam.transform.position)?.name
			+ "\ntexts: " + string.Join(", ", scene.Select(g => g.GetComponent<Text>()).Where(t => t).Select(t => t.gameObject.name + " \"" + t.text + "\""
				+ (t.color == Color.red ? " red" : t.color == Color.yellow ? " yellow" : t.color == Color.green ? " green" : "")
				+ (t.gameObject.activeInHierarchy ? "" : " (hidden)")));
		var car = Object.FindObjectOfType<ModifyScript>();
		var col = car.cols[0];
		return text + "\ncar " + car.gameObject.name + ": " + string.Join(" ", car.gameObject.GetComponentsInChildren<Transform>().Skip(1)
				.Where(t => !t.GetComponent<WheelCollider>() && !t.GetComponent<Projector>()).Select(t => t.gameObject.name))
			+ " | decal " + car.rightProjector.GetComponent<Projector>().material?.name
			+ " | wheel colliders: scale " + col.transform.localScale.y + ", suspension " + col.suspensionDistance + ", centre " + col.center.y;
	}
}

public static class Program
{
	/// <summary>Runs frames about 60 a second, taking at most one line of input a frame, until the input ends or the game quits.</summary>
	public static void Main()
	{
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			for (string line; (line = Console.ReadLine()) != null;)
			{
				lines.Add(line);
			}
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		var quit = false;
		Application.quitting += () => quit = true;
		Game.Start();
		Console.WriteLine(Game.Screen());
		while (!quit && !lines.IsCompleted)
		{
			Thread.Sleep(16);
			var pressed = lines.TryTake(out var line);
			if (pressed)
			{
				Console.WriteLine("> " + line);
				try
				{
					Game.Press(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("cannot press: " + (e.InnerException ?? e).Message);
				}
			}
			Engine.Frame();
			if (pressed)
			{
				Console.WriteLine(Game.Screen());
			}
		}
		Console.WriteLine(quit ? "the game quit" : "end of input");
	}
}
