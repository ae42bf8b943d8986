// Does Unity's part for the radio: builds its scene in code and runs one frame for each line of
// typed mouse input, printing what the frame left.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

RadioScene.Build();
var manager = RadioScene.Manager;
Console.WriteLine($"CorrectFrequency={RadioScene.Format(manager.CorrectFrequency)} CorrecAntenna={RadioScene.Format(manager.CorrecAntenna)} CorrectAMFM={manager.CorrectAMFM}");
string line;
while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
{
	if (RadioScene.Frame(line))
	{
		Console.WriteLine(RadioScene.Describe());
	}
	else
	{
		Console.Error.WriteLine($"skipped, not `X Y [down] [esc]`: {line}");
	}
}

/// <summary>
/// The radio's scene with the inspector values that Unity's editor would hold, and the frames that
/// Unity would run on it. The screen is 800 x 600 pixels and one unit on the knobs' plane is 50 of them.
/// </summary>
public static class RadioScene
{
	public const float FrameTime = 0.1f; //Seconds that each frame lasts

	public static Manager Manager { get; private set; }
	public static SineGen SineGen { get; private set; }
	public static int FrameCount { get; private set; }
	public static AudioMixer Mixer => Resources.Load("Mixer") as AudioMixer;

	public static float Level(string name)
	{
		Mixer.GetFloat(name, out var level);
		return level;
	}

	/// <summary>
	/// Loads the scene anew and runs each script's Start, with the mouse at the middle of the screen.
	/// </summary>
	public static void Build()
	{
		PlayerLoop.NewScene();
		FrameCount = 0;
		Input.mousePosition = new Vector3(400, 300, 0);
		var radio = new GameObject("Radio");

		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 0, -11.3923f); //The knobs' plane z = -1 lies 6 / tan(30) in front of it
		camera.AddComponent<Camera>();
		var cameraHandler = camera.AddComponent<CameraHandler>();
		cameraHandler.Target = radio.transform;
		cameraHandler.Sensitivity = 0.2f;

		RotaryKnob("VolumeKnob", -2, -1.5f, -15); //Lowest, so the radio starts switched off
		Knob("FMAMKnob", 0, -1.5f).AddComponent<StepKnob>().StepPositions = new System.Collections.Generic.List<float> { 0, 45, 90 }; //AM, FM, UK
		RotaryKnob("FrequencyKnob", 2, -1.5f, 0);
		RotaryKnob("Antenna", 2.5f, 2, 0);

		Manager = radio.AddComponent<Manager>();
		Manager.LightOn = new Material("LightOn");
		Manager.LightOff = new Material("LightOff");
		Manager.FreqMarkOn = new Material("FreqMarkOn");
		Manager.FreqMarkOff = new Material("FreqMarkOff");
		Manager.PanelOn = new Material("PanelOn");
		Manager.PanelOff = new Material("PanelOff");
		radio.AddComponent<AudioSource>(); //The lamp's click
		Part("Lamp", -2.5f, 1, Manager.LightOff);
		Manager.FrequencyMarker = Part("FrequencyMarker", 0.525f, 1.5f, Manager.FreqMarkOff);
		Part("DisplayPanel", 0.5f, 1.5f, Manager.PanelOff);

		var speaker = new GameObject("Speaker");
		speaker.AddComponent<AudioSource>().outputAudioMixerGroup = new AudioMixerGroup(Mixer);
		SineGen = speaker.AddComponent<SineGen>();
		SineGen.AudioParamName = "Voice";
		SineGen.Period = 2;
		SineGen.Amplitude = 1;

		PlayerLoop.StartScripts();
	}

	private static GameObject Knob(string name, float x, float y)
	{
		var knob = new GameObject(name);
		knob.transform.position = new Vector3(x, y, -1);
		knob.AddComponent<SphereCollider>().radius = 0.4f;
		return knob;
	}

	/// <summary>
	/// A knob turning about Z by ten degrees for each step of Value, so that Value reaches -15 and
	/// 15 together with the turn's limits 10 and 310.
	/// </summary>
	private static void RotaryKnob(string name, float x, float y, float value)
	{
		var knob = Knob(name, x, y);
		var rotateKnob = knob.AddComponent<RotateKnob>();
		rotateKnob.useRotationLimit = true;
		rotateKnob.RotationLimits = new Vector2(10, 310);
		rotateKnob.RotationAxis = new Vector3(0, 0, 1);
		rotateKnob.ValueMin = -15;
		rotateKnob.ValueMax = 15;
		rotateKnob.Value = value;
		knob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 160 + value * 10));
	}

	private static Transform Part(string name, float x, float y, Material material)
	{
		var part = new GameObject(name);
		part.transform.position = new Vector3(x, y, -0.5f);
		part.AddComponent<MeshRenderer>().material = material;
		return part.transform;
	}

	/// <summary>
	/// Runs one frame on a line `X Y [down] [esc]`: the mouse in pixels, the left button held, Escape
	/// pressed. Returns false, running nothing, for a line it can't read.
	/// </summary>
	public static bool Frame(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length < 2 || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
		    || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y)
		    || words.Skip(2).Any(w => w != "down" && w != "esc"))
		{
			return false;
		}
		Input.mousePosition = new Vector3(x, y, 0);
		Input.leftButtonHeld = words.Contains("down");
		Input.keysDown.Clear();
		if (words.Contains("esc"))
		{
			Input.keysDown.Add(KeyCode.Escape);
		}
		PlayerLoop.RunFrame(FrameTime);
		FrameCount++;
		return true;
	}

	/// <summary>
	/// One line of `Name=value` pairs: what the last frame left.
	/// </summary>
	public static string Describe()
	{
		var levels = new[] { "Volume", "Noise1", "Noise2", "Noise3", "Sine", "Meri", "Hitler", SineGen.AudioParamName }
			.Select(name => $"{name}={Format(Level(name))}");
		var radio = Manager.transform;
		return $"frame={FrameCount} FrequencyValue={Format(Manager.FrequencyValue)} AntennaValue={Format(Manager.AntennaValue)}"
		       + $" VolumeValue={Format(Manager.VolumeValue)} AMFMValue={Format(Manager.AMFMValue)} marker={Format(Manager.FrequencyMarker.position.x)}"
		       + $" Lamp={GameObject.Find("Lamp").GetComponent<MeshRenderer>().material.name} cursor={Cursor.visible} {string.Join(" ", levels)}"
		       + $" rotation={Format(radio.rotation.eulerAngles)} position={Format(radio.position)}";
	}

	public static string Format(float value) => value.ToString("0.###", CultureInfo.InvariantCulture);
	private static string Format(Vector3 v) => $"({Format(v.x)},{Format(v.y)},{Format(v.z)})";
}
