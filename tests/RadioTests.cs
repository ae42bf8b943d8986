using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] //The engine stand-in is static

/// <summary>
/// Each test loads the radio's scene anew and runs it frame by frame on lines of mouse input, as
/// the example does. Knobs lie at start on Volume (300, 225), band (400, 225), Frequency (500, 225)
/// and Antenna (525, 400); a pixel dragged left or down raises a rotary knob's Value by 0.1 of its
/// -15..15.
/// </summary>
public class RadioTests
{
	private readonly Manager _manager;

	public RadioTests()
	{
		// Locked is static and Build leaves it alone, so each test clears it to start with no knob
		// holding the drag.
		Manager.Locked = string.Empty;
		RadioScene.Build();
		_manager = RadioScene.Manager;
	}

	private static void Run(params string[] lines)
	{
		foreach (var line in lines)
		{
			Assert.True(RadioScene.Frame(line));
		}
	}

	private static void RunStill(string line, int frames)
	{
		for (var i = 0; i < frames; i++)
		{
			Run(line);
		}
	}

	private static T Script<T>(string name) where T: Component => GameObject.Find(name).GetComponent<T>();

	[Fact]
	public void RadioTurnsAndShiftsAfterTheMouseWhileNoButtonIsHeld()
	{
		var radio = _manager.transform;
		var camera = Camera.main.transform;
		RunStill("500 300", 80); //100 px right: 20 degrees about Y, one unit left
		Assert.Equal(20, radio.rotation.eulerAngles.y, 0.1);
		Assert.Equal(-1, radio.position.x, 0.01);

		RunStill("500 0", 80); //300 px down would tilt 60 degrees, but the tilt stops at 30
		Assert.Equal(30, radio.rotation.eulerAngles.x, 0.1);
		Assert.Equal(-3, radio.position.y, 0.01);
		// A dot of 1 between unit vectors means the camera's +Z points straight at the radio after
		// it moved.
		var toRadio = System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(radio.position.x - camera.position.x, radio.position.y - camera.position.y, radio.position.z - camera.position.z));
		var forward = camera.rotation * new Vector3(0, 0, 1);
		Assert.Equal(1, System.Numerics.Vector3.Dot(toRadio, new System.Numerics.Vector3(forward.x, forward.y, forward.z)), 0.0001);

		RunStill("800 600 down", 5); //Held: the radio stays, and on release it doesn't swing
		RunStill("800 600", 5);
		Assert.Equal(-1, radio.position.x, 0.01);
		Assert.Equal(-3, radio.position.y, 0.01);
	}

	[Fact]
	public void DraggingARotaryKnobTurnsItWithinItsRangeAndOwnsTheDrag()
	{
		var frequency = Script<RotateKnob>("FrequencyKnob");
		var antenna = Script<RotateKnob>("Antenna");
		// 20 px left raise Value by 2, turning the knob to 160 + 2 × 10 = 180 degrees.
		Run("500 225 down", "480 225 down");
		Assert.Equal(2, frequency.Value, 0.001);
		Assert.Equal(180, frequency.transform.localRotation.eulerAngles.z, 0.01);
		Assert.Equal("FrequencyKnob", Manager.Locked);
		Assert.False(Cursor.visible);

		Run("525 400 down"); //Over the antenna, which doesn't take the drag; 220 px more turns past the lowest
		// 45 px right and 175 up would bring Value to -20, so it stops at -15 and the turn stops
		// at 10.
		Assert.Equal(frequency.ValueMin, frequency.Value);
		Assert.Equal(10, frequency.transform.localRotation.eulerAngles.z, 0.01);
		Assert.Equal(0, antenna.Value);
		Assert.Equal("FrequencyKnob", Manager.Locked);

		Run("525 400");
		Assert.Equal(string.Empty, Manager.Locked);
		Assert.True(Cursor.visible);
		Run("700 100 down", "600 50 down", "600 50"); //A drag off every knob turns none
		Assert.Equal(frequency.ValueMin, frequency.Value);
		Assert.Equal(0, antenna.Value);
		Assert.Equal(-15, Script<RotateKnob>("VolumeKnob").Value);

		frequency.RotationLimits = new Vector2(-150, 150); //Limits around zero: turning just below zero stays there
		frequency.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		frequency.Value = 0;
		// 4 px right lower Value by 0.4, a turn of 4 degrees below zero that eulerAngles reads as
		// 356.
		Run("500 225 down", "502 225 down", "504 225 down");
		Assert.Equal(-0.4, frequency.Value, 0.001);
		Assert.Equal(356, frequency.transform.localRotation.eulerAngles.z, 0.01);
	}

	[Fact]
	public void DraggingTheBandKnobMovesOneStepPast35PixelsAndStopsAtItsEnds()
	{
		var band = Script<StepKnob>("FMAMKnob");
		// 35 px left is not yet a step, and the 36th pixel is.
		Run("400 225 down", "365 225 down");
		Assert.Equal(0, band.Value);
		Run("364 225 down");
		Assert.Equal(1, band.Value);
		Assert.Equal(45, band.transform.localRotation.eulerAngles.y, 0.01);
		// Far past the second step, the knob stays on 2, its top end.
		Run("300 225 down", "200 225 down");
		Assert.Equal(2, band.Value);
		Assert.Equal(90, band.transform.localRotation.eulerAngles.y, 0.01);
		Run("300 225 down", "400 225 down", "500 225 down");
		Assert.Equal(0, band.Value);
		Assert.Equal(0, _manager.AMFMValue);
	}

	[Fact]
	public void TheVolumeKnobSwitchesTheRadioOnAbove5AndOffBelow4Point9()
	{
		var output = new StringWriter();
		var standardOutput = Console.Out;
		Console.SetOut(output);
		try
		{
			Run("300 225 down");
			Assert.Equal(-80, RadioScene.Level("Volume"));
			Run("284 225 down"); //Volume 5.33
			// 16 px left give Value -13.4, which is 1.6 of the knob's 30-wide range, the 5.33 in
			// 100.
			Assert.Equal("LightOn", Script<MeshRenderer>("Lamp").material.name);
			Assert.Equal("FreqMarkOn", Script<MeshRenderer>("FrequencyMarker").material.name);
			Assert.Equal("PanelOn", Script<MeshRenderer>("DisplayPanel").material.name);
			Assert.Equal(-50 + 5.333f * 55 / 80, RadioScene.Level("Volume"), 0.01);
			// Switching on plays the lamp's click once, on the Radio object.
			Assert.Equal("Radio: sound played" + Environment.NewLine, output.ToString());

			Run("285 225 down"); //Volume 5: still on
			Assert.Equal("LightOn", Script<MeshRenderer>("Lamp").material.name);
			Run("286 225 down"); //Volume 4.67: off
			Assert.Equal("LightOff", Script<MeshRenderer>("Lamp").material.name);
			Assert.Equal("FreqMarkOff", Script<MeshRenderer>("FrequencyMarker").material.name);
			Assert.Equal("PanelOff", Script<MeshRenderer>("DisplayPanel").material.name);
			Assert.Equal(-80, RadioScene.Level("Volume"));
			// Two clicks: one on, one off.
			Assert.Equal(2, output.ToString().Split("sound played").Length - 1);
		}
		finally
		{
			Console.SetOut(standardOutput);
		}
	}

	[Fact]
	public void TheFrequencyMarkerFollowsTheFrequencyKnob()
	{
		Run("500 225 down", "470 225 down"); //Frequency 60
		// 30 px left give Value 3, and (3 + 15) / 30 of 100 is 60.
		Assert.Equal(60, _manager.FrequencyValue, 0.01);
		Assert.Equal(-1.2 + 0.6 * 3.45, _manager.FrequencyMarker.position.x, 0.001);
	}

	[Fact]
	public void TheStationPlaysOnceFrequencyAntennaAndBandAreRight()
	{
		_manager.CorrectFrequency = 60;
		_manager.CorrecAntenna = 50;
		_manager.CorrectAMFM = 2;
		Run("400 225 down", "364 225 down"); //Band 1, one step below the right one
		Assert.Equal(0, RadioScene.Level("Noise3"));
		Run("300 225 down", "300 225"); //Band 2 while the frequency is off: its noise goes
		Assert.Equal(-80, RadioScene.Level("Noise3"));
		Assert.Equal(-80, RadioScene.Level("Meri"));

		Run("500 225 down", "470 225 down"); //Frequency 60
		Assert.Equal(5, RadioScene.Level("Meri"));
		foreach (var noise in new[] { "Noise1", "Noise2", "Noise3", "Sine", "Hitler" })
		{
			Assert.Equal(-80, RadioScene.Level(noise));
		}

		Run("470 225", "400 225 down", "500 225 down"); //Band 1: the other station, lower
		Assert.Equal(-5, RadioScene.Level("Hitler"));
		Assert.Equal(-80, RadioScene.Level("Meri"));
		Run("600 225 down"); //Band 0, two steps off: both are muted
		Assert.Equal(-80, RadioScene.Level("Hitler"));
		Assert.Equal(-80, RadioScene.Level("Meri"));
		Assert.Equal(10, RadioScene.Level("Noise3"));
		Assert.Equal(-20, RadioScene.Level("Sine"));
		Run("600 225");
		Assert.Equal(-35, RadioScene.Level("Sine"));

		Run("500 225 down", "600 225 down", "600 225", "525 400 down", "625 400 down"); //Frequency and antenna far off
		Assert.Equal(-7, RadioScene.Level("Noise1"));
		Assert.Equal(-5, RadioScene.Level("Noise2"));
	}

	[Fact]
	public void NoiseFallsStepByStepAsAKnobNearsTheStationAndRisesOnlyWhenFarOff()
	{
		_manager.CorrectFrequency = 60;
		_manager.CorrecAntenna = 40;
		Run("500 225 down", "480 225 down"); //3.33 off
		Assert.Equal(-17, RadioScene.Level("Noise1"));
		Run("474 225 down"); //1.33 off
		Assert.Equal(-25, RadioScene.Level("Noise1"));
		Run("488 225 down"); //6 off: the level is kept
		Assert.Equal(-25, RadioScene.Level("Noise1"));
		Run("500 225 down"); //10 off
		Assert.Equal(-7, RadioScene.Level("Noise1"));

		Run("500 225", "525 400 down", "540 400 down"); //Antenna 5 off
		Assert.Equal(-8, RadioScene.Level("Noise2"));
		Run("550 400 down"); //1.67 off
		Assert.Equal(-26, RadioScene.Level("Noise2"));
		Run("570 400 down"); //5 off again: -8 is set once more
		Assert.Equal(-8, RadioScene.Level("Noise2"));
	}

	[Fact]
	public void TheSineGenLevelMovesAsItsSineSays()
	{
		// Five frames of 0.1 s make 0.5 s, where sin(π × 0.5) = 1, so the expected level is 0.1.
		RunStill("400 300", 5);
		Assert.Equal(0.1 * Math.Sin(Math.PI * 5 * RadioScene.FrameTime), RadioScene.Level("Voice"), 0.0001); //Amplitude 1 with Period 2 around the level 0
	}

	[Fact]
	public void EscapeQuitsAndAnUnreadableLineIsSkipped()
	{
		var output = new StringWriter();
		var errors = new StringWriter();
		var standardOutput = Console.Out;
		var standardError = Console.Error;
		// Four lines: one run, one skipped for its unknown word, one with Escape, after which the
		// run ends, and one never read.
		Console.SetIn(new StringReader("400 300\n400 300 dwon\n400 300 esc\n400 300\n"));
		Console.SetOut(output);
		Console.SetError(errors);
		try
		{
			// Runs the example's top-level statements as the program would.
			typeof(RadioScene).Assembly.EntryPoint.Invoke(null, new object[] { Array.Empty<string>() });
		}
		finally
		{
			Console.SetOut(standardOutput);
			Console.SetError(standardError);
		}
		var lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		// The header and frames 1 and 2, since the skipped line does not count as a frame.
		Assert.Equal(3, lines.Length);
		Assert.StartsWith("CorrectFrequency=", lines[0]);
		Assert.StartsWith("frame=2 ", lines[2]);
		Assert.Contains("400 300 dwon", errors.ToString());
	}
}
