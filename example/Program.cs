// The start: a console host that does the engine's part for the game's scripts. It builds the scene
// in code, runs the engine's loop through the stand-in in stubs/UnityEngine, and takes the player's
// input and the physics' results as commands, one a line, from standard input (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static GameObject body, panel;
	public static CarController car;
	public static vites button;
	// The inspector's values, set on the car each time a level is built.
	public static List<string[]> settings = new List<string[]>();

	static void Main () {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			// As the engine's console shows an error that a script throws, and goes on.
			try {
				Run(words);
			}
			catch (Exception e) {
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	public static void Run (params string[] w) {
		switch (w[0]) {
		case "set":
			Set(new CarController(), w[1], w[2]);
			settings.Add(w);
			break;
		case "level":
			Build();
			Application.LoadLevel(w[1]);
			Time.timeSinceLevelLoad = 0f;
			body.SendMessage("Start");
			panel.SendMessage("Start");
			foreach (WheelCollider wc in Colliders())
				Console.WriteLine("wheel radius {0} suspension {1} spring {2} damper {3}", wc.radius, wc.suspensionDistance, wc.suspensionSpring.spring, wc.suspensionSpring.damper);
			break;
		case "input":
			Input.horizontal = float.Parse(w[1]);
			Input.vertical = float.Parse(w[2]);
			Input.jump = w.Length > 3 && w[3] == "1";
			break;
		case "rpm":
			foreach (WheelCollider wc in Colliders())
				wc.rpm = float.Parse(w[1]);
			break;
		case "move":
			body.transform.position = Vector(w);
			break;
		case "velocity":
			car.rigidbody.velocity = Vector(w);
			break;
		case "tap":
			GUI.tap = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f);
			break;
		case "hit":
			body.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject(w[1]) });
			break;
		case "shift":
			if (w[1] == "up")
				car.ShiftUp();
			else if (w[1] == "down")
				car.ShiftDown();
			else
				goto default;
			break;
		case "frames":
			for (int i = int.Parse(w[1]); i > 0; i--)
				Frame();
			Report();
			break;
		case "prefs":
			Console.WriteLine(PlayerPrefs.GetInt(w[1]));
			break;
		default:
			Console.WriteLine("unknown command: " + string.Join(" ", w));
			break;
		}
	}

	// The scene: the car with its scripts and four wheels, and the forward/reverse button.
	static void Build () {
		Screen.width = 960;
		Screen.height = 640;
		body = new GameObject("car");
		body.transform.position = new Vector3(0f, 0.5f, -1000f);
		body.AddComponent(typeof(Rigidbody));
		body.AddComponent(typeof(AudioSource));
		car = (CarController)body.AddComponent(typeof(CarController));
		body.AddComponent(typeof(finishScript));
		body.AddComponent(typeof(gameOver));
		car.wheelFR = Wheel(0.8f, 1.2f);
		car.wheelFL = Wheel(-0.8f, 1.2f);
		car.wheelBR = Wheel(0.8f, -1.2f);
		car.wheelBL = Wheel(-0.8f, -1.2f);
		panel = new GameObject("vites");
		button = (vites)panel.AddComponent(typeof(vites));
		button.car = car;
		// The art is missing: blank placeholders.
		button.ileri = new Texture2D();
		button.geri = new Texture2D();
		button.vitesstyle = new GUIStyle();
		foreach (string[] s in settings)
			Set(car, s[1], s[2]);
	}

	static Transform Wheel (float x, float z) {
		Transform wheel = new GameObject("wheel").transform;
		wheel.parent = body.transform;
		wheel.localPosition = new Vector3(x, -0.3f, z);
		return wheel;
	}

	// A number, true or false, an enum name, none for an empty slot; a GameObject field gets an
	// object that is active or not.
	static void Set (CarController target, string name, string value) {
		FieldInfo field = typeof(CarController).GetField(name);
		if (field == null)
			throw new ArgumentException("no field " + name);
		Type type = field.FieldType;
		field.SetValue(target, value == "none" ? null
			: type == typeof(GameObject) ? new GameObject(name) { active = bool.Parse(value) }
			: type.IsEnum ? Enum.Parse(type, value)
			: Convert.ChangeType(value, type));
	}

	static Vector3 Vector (string[] w) {
		return new Vector3(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
	}

	// The wheel colliders that CarController made, front right, front left, back right, back left.
	public static List<WheelCollider> Colliders () {
		List<WheelCollider> list = new List<WheelCollider>();
		for (int i = 0; i < body.transform.childCount; i++) {
			WheelCollider wc = (WheelCollider)body.transform.GetChild(i).GetComponent(typeof(WheelCollider));
			if (wc != null)
				list.Add(wc);
		}
		return list;
	}

	// One frame: FixedUpdate, Update and OnGUI on every script, then time goes on.
	static void Frame () {
		foreach (string message in new[] { "FixedUpdate", "Update", "OnGUI" }) {
			body.SendMessage(message);
			panel.SendMessage(message);
		}
		GUI.tap = null;
		Time.time += Time.fixedDeltaTime;
		Time.timeSinceLevelLoad += Time.fixedDeltaTime;
	}

	static void Report () {
		Console.WriteLine("gear {0} rpm {1:0} speed {2:0.0} km/h distance {3:0.00} m", car.CurrentGear, car.MotorRPM, car.CurrentSpeed, car.TotalDistance);
		Transform[] wheels = { car.wheelFR, car.wheelFL, car.wheelBR, car.wheelBL };
		List<WheelCollider> colliders = Colliders();
		for (int i = 0; i < colliders.Count; i++)
			Console.WriteLine("wheel {0}: motor {1:0.0} brake {2:0} steer {3:0.0} height {4:0.00}", i, colliders[i].motorTorque, colliders[i].brakeTorque, colliders[i].steerAngle, wheels[i].position.y);
		AudioSource sound = (AudioSource)body.GetComponent(typeof(AudioSource));
		Console.WriteLine("geri {0} button {1} pitch {2:0.00} playing {3} level {4} (load {5})", car.geri, button.vitesstyle.normal.background == button.geri ? "geri" : "ileri", sound.pitch, car.MotorRunning, Application.loadedLevelName, Application.loads);
	}
}
