using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Clas that holds the manager responsible for holding control of radio
/// buttons, audio and Frequency.
/// </summary>
public class Manager: MonoBehaviour
{
	/// <summary>
	/// Empty means no knob is being dragged. Otherwise it holds the name of the knob that owns the
	/// current drag, set and cleared by RotateKnob and StepKnob.
	/// </summary>
	public static string Locked = string.Empty; //A string that holds locked value to verify if knob values are locked
	
	/*Materials are used to show the switch on/switch off state of the radio.
	 * MeshRenderer requires material as an input mainly
	 *  "On" Materials refer to the lighted bulb, display and pointer being animated 
	 */
	public Material LightOn; //Holds light on material
	public Material LightOff; //Holds light off material
	public Material FreqMarkOn; //Holds pointer on material
	public Material FreqMarkOff; //Holds pointer off material
	public Material PanelOn; //Holds display board on material (it is completely white, pointer is red)
	public Material PanelOff; //Holds display board off material
	
	public Transform FrequencyMarker; //Transform for our pointer on top (Combineobj1 in blender file)
	
	//Radio buttons initialized as-our classes
	public RotateKnob Frequency;
	public RotateKnob Antenna;
	public StepKnob AMFM;
	public RotateKnob Volume;
	public float FrequencyValue; //Holds frequency value
	public float AntennaValue; //Holds antenna value
	public float VolumeValue; //Holds volume value
	public float AMFMValue; //Holds AMFM value
	
	/*Each value holds their respective correction value. 
	*/
	public float CorrectFrequency;
	public int CorrectAMFM;
	public float CorrecAntenna;

	private bool _radioOn; //Lamp toggle
	private AudioSource _lampAudio; //Lamp audio source for click sound effect
	private AudioMixer _mixer; //Audio mixer used to mix and control different audio sources

	/// <summary>
	/// Called on the first frame the script is loaded
	/// </summary>
	private void Start()
	{
		//Find all the radio knobs in the scene
		Frequency = GameObject.Find("FrequencyKnob").GetComponent<RotateKnob>();
		Antenna = GameObject.Find("Antenna").GetComponent<RotateKnob>();
		Volume = GameObject.Find("VolumeKnob").GetComponent<RotateKnob>();
		AMFM = GameObject.Find("FMAMKnob").GetComponent<StepKnob>();

		//Initiate mixer reference
		_mixer = Resources.Load("Mixer") as AudioMixer;
		// Targets are picked once per load and stay fixed for the session.
		SetCorrectValues();
		//Set the lamp audio source
		_lampAudio = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// Get the values from the instantiated and store it to local variables
	/// </summary>
	private void GetValues()
	{
		//Use Map funtion to get 0-100 value instead of -100 to 100 from knob instances
		FrequencyValue = Map(Frequency.Value, Frequency.ValueMin, Frequency.ValueMax, 0, 100);
		// This assumes ValueMax differs from ValueMin. For example, a knob Value of 0 on -100..100
		// maps to 50.
		AntennaValue = Map(Antenna.Value, Antenna.ValueMin, Antenna.ValueMax, 0, 100);
		VolumeValue = Map(Volume.Value, Volume.ValueMin, Volume.ValueMax, 0, 100);
		AMFMValue = AMFM.Value;
	}
	
	/// <summary>
	/// Set correct interference values using Random class as it helps us generate 
	/// a new yet a random value of interference everytime the program is loaded.
	/// </summary>
	private void SetCorrectValues()
	{
		// The 1 to 99 range keeps the target inside the 0 to 100 scale, so it can be reached from
		// either side.
		CorrectFrequency = Random.Range(1f, 99f);
		CorrecAntenna = Random.Range(1f, 99f);
		// The integer overload excludes the maximum, so the band is 0, 1 or 2.
		CorrectAMFM = Random.Range(0, 3);
	}
	
	/// <summary>
	/// Function holds the logic of setting the sounds band according to different combinations
	/// of frequency,antenna and volume
	/// </summary>
	private void SetNoises()
	{
		var frequencyValue = Mathf.Abs(FrequencyValue - CorrectFrequency); //Get current frequency value
		var antennaValue = Mathf.Abs(AntennaValue - CorrecAntenna); //Get Antenna value
		// AMFMValue is a float holding an integer knob step, so exact equality holds.
		var amValue = CorrectAMFM == AMFMValue; //Checks whether AMFM is on the correct band

		_mixer.GetFloat("Noise1", out float Noise1); //Get the value of Noise1 (frequency interference)
		_mixer.GetFloat("Noise2", out float Noise2); //Get the value of Noise2 (antenna interference)
		_mixer.GetFloat("Noise3", out float Noise3); //Get the value of Noise3 (AMFM interference)
		_mixer.GetFloat("Sine", out float Sine); //Get the value of Sine interference

		//Get the frequency dB value and check it according to the conditions and set the values accordingly
		if (frequencyValue > 7 && Noise1 < -9)
		{
			// Noise is only raised when it is quieter than -9 dB. Between 3.5 and 7 the level
			// keeps whatever was set before, which gives hysteresis.
			_mixer.SetFloat("Noise1", -7);
		}
		if (frequencyValue < 3.5)
		{
			_mixer.SetFloat("Noise1", -17);
		}

		// Later checks overwrite earlier ones, so the tightest matching range wins. For example, a
		// distance of 1 ends at -25 dB.
		if (frequencyValue < 1.5f)
		{
			_mixer.SetFloat("Noise1", -25);
		}

		
		//Get the antenna dB value and check it according to the conditions and set the values accordingly
		if (antennaValue > 10 && Noise2 < -8)
		{
			_mixer.SetFloat("Noise2", -5);
		}
		// Between 7 and 10 nothing is set here, so the previous Noise2 level carries over.
		if (antennaValue < 7)
		{
			_mixer.SetFloat("Noise2", -8);
		}
		if (antennaValue < 4)
		{
			_mixer.SetFloat("Noise2", -16);
		}

		if (antennaValue < 2.5)
		{
			_mixer.SetFloat("Noise2", -26);
		}


		//Check conditions for various combinations of AMFM blue knob to handle values for Noise3
		if (amValue) //If AM-Am radio is working fine no noise should arise
		{
			_mixer.SetFloat("Noise3", -80f);
		}
		else if ((AMFMValue == 0.0f && CorrectAMFM == 1) ||
		         (AMFMValue == 1.0f && CorrectAMFM == 2) ||
		         (AMFMValue == 2.0f && CorrectAMFM == 0)) //If AM-FM or FM-UK or UK-AM, keep on lower side
		{
			// The selected band sits one step below the correct one, wrapping from 2 to 0. This is
			// the quieter neighbour case.
			_mixer.SetFloat("Noise3", 0f);
		}
		else
		{
			_mixer.SetFloat("Noise3", 10f);
		}
		
		//Gives a louder sine tone while the button is held down and then falls back to lower dB
		if (Input.GetMouseButton(0))
		{
			_mixer.SetFloat("Sine", -20f);
		}else if (!Input.GetMouseButton(0) && Sine > -27)
		{
			// This only drops when the level is above -27, so lower levels set elsewhere are not
			// pulled back up to -35.
			_mixer.SetFloat("Sine", -35f);
		}
	}
	
	/// <summary>
	/// Returns the result if the knob is correctly pointed in accordance to the frequency using Mathf Abs function
	/// </summary>
	/// <returns></returns>
	private bool CheckFrequency()
	{
		var frequencyValue = Mathf.Abs(FrequencyValue - CorrectFrequency);
		return frequencyValue < 0.5f;
	}
	
	/// <summary>
	/// Returns the result if the knob is correctly pointed in accordance to the antenna using Mathf Abs function
	/// </summary>
	/// <returns></returns>
	private bool CheckAntenna()
	{
		var antennaValue = Mathf.Abs(AntennaValue - CorrecAntenna);
		return antennaValue < 1.5f;
	}
	
	/// <summary>
	/// Returns the result if the knob is correctly in accordance to AMFM
	/// </summary>
	/// <returns></returns>
	private bool CheckAMFM()
	{
		return AMFMValue == CorrectAMFM;
	}

	/// <summary>
	/// Called once per frame
	/// </summary>
	private void Update()
	{
		// Check if the back Android button is pressed
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit(); //Quit the application
		}
		
		// Knob values must be refreshed before the marker, volume and noise logic below read them.
		GetValues(); //Get the knob values


		/* Sets the marker to move on the antenna according to the frequency
		* 1. Copy the position of the marker (pointer)
		 * 2. Map the values between -1.2 to 2.25 which is the range of our pointer
		 * 3. Move the pointer by setting its position
		 * 4. Clamp the audio volume according to the volume knob and clamp it between -60 to 5 dB to control power Amplifier
		 */
		//Move the blue drag to the correct position depending on the value of the frequency knob
		var freqMarkerPosition = FrequencyMarker.position; //Copy the position to move the marker 
		// For example, a frequency of 50 puts the marker at x = 0.525.
		freqMarkerPosition.x = Map(FrequencyValue, 0, 100, -1.2f, 2.25f); //Map -1.2 - 2.25 which is the range of our pointer with our 0-100% scale
		FrequencyMarker.position = freqMarkerPosition; //Move the pointer
		
		//Clamp the audio volume according to the volume knob and clamp it between -60 to 5 dB to control power Amplifier
		_mixer.SetFloat("Volume", Mathf.Clamp(Map(VolumeValue, 0, 80, -50, 5), -60, 5));

		// Switching on above 5 and off below 4.9 leaves a small gap, so the lamp does not flicker
		// around the boundary.
		if (!_radioOn && VolumeValue > 5) //Switch toggle on and change the material and set radio on bool
		{
			GameObject.Find("Lamp").GetComponent<MeshRenderer>().material = LightOn;
			GameObject.Find("FrequencyMarker").GetComponent<MeshRenderer>().material = FreqMarkOn;
			GameObject.Find("DisplayPanel").GetComponent<MeshRenderer>().material = PanelOn;
			_radioOn = true; //Radio is toggled
			_lampAudio.Play(); //Play audio toggle sign
		}
		else if (_radioOn && VolumeValue < 4.9) //Switch toggle off and change material and set radio off bool 
		{
			GameObject.Find("Lamp").GetComponent<MeshRenderer>().material = LightOff;
			GameObject.Find("FrequencyMarker").GetComponent<MeshRenderer>().material = FreqMarkOff;
			GameObject.Find("DisplayPanel").GetComponent<MeshRenderer>().material = PanelOff;
			_radioOn = false; //Radio is off
			_lampAudio.Play(); //Play audio toggle sound
		}

		if (!_radioOn) //If radio is set off
		{
			// This comes after the volume set above, so it overrides it while the radio is off.
			_mixer.SetFloat("Volume", -80); //Set the mixer's volume to zero
		}

		// SetNoises runs before the checks below, so a correct knob's -80 overrides whatever level
		// SetNoises chose this frame.
		SetNoises(); //Function to set the audio band according to knob values

		/* Check conditions for the correct frequency channel
		 * 1. Check if the required frequency button is correct = True
		 * 2. If frequency is correct then mute the frequency noise
		 * 3. If the required antenna knob is correct = True
		 * 4. If antenna is correct then mute the antenna noise
		 * 5. If the required AMFM radio is correctly = True
		 * 6. Do nothing if AMFM is correct
		*/

		bool frequencyKnob = CheckFrequency();
		bool antennaKnob = CheckAntenna();
		bool amBlueKnob = CheckAMFM();

		if (frequencyKnob)
		{
			_mixer.SetFloat("Noise1", -80); //if freq is toggled then set noise to -80
		}
		
		if (antennaKnob)
		{
			_mixer.SetFloat("Noise2", -80); //if antenna noise is true then set noise to -80
		}
		
		if (amBlueKnob)
		{
			
		}

		/* Check conditions for all the important buttons in the radio system and correct the volume accordingly by muting the noise
		 * If antenna knob, frequency band and AMFM are all correct, play the "Meri" channel loud and mute the sine, noise and "Hitler" channels
		 * If antenna knob and frequency band are correct and AMFM is on the neighbouring band, play the "Hitler" channel on a lower level
		 * Otherwise mute both channels
		 */
		if (antennaKnob && frequencyKnob && amBlueKnob)
		{
			_mixer.SetFloat("Meri", 5f);
			_mixer.SetFloat("Sine", -80);
			_mixer.SetFloat("Noise3", -80);
			_mixer.SetFloat("Hitler", -80);
		}
		else if (antennaKnob && frequencyKnob)
		{
			// This uses the same neighbouring-band rule as SetNoises.
			if ((AMFMValue == 0.0f && CorrectAMFM == 1) ||
			    (AMFMValue == 1.0f && CorrectAMFM == 2) ||
			    (AMFMValue == 2.0f && CorrectAMFM == 0)) //If AM-FM or FM-UK or UK-AM, keep on lower side
			{
				_mixer.SetFloat("Hitler", -5);
			}
			else
			{
				_mixer.SetFloat("Hitler", -80);
			}
			_mixer.SetFloat("Meri", -80);
		}
		else
		{
			_mixer.SetFloat("Hitler", -80);
			_mixer.SetFloat("Meri", -80);
		}

		// The cursor is hidden for the whole time any knob is being dragged.
		Cursor.visible = Locked == string.Empty; //Visibility of cursor is set only when it isn't lockerd
	}
	
	/// <summary>
	/// Function used to map any variable to another range of values instead of unknown values.
	/// </summary>
	/// <param name="s"></param> Current value
	/// <param name="a1"></param> Lower value
	/// <param name="a2"></param> Higher value
	/// <param name="b1"></param> New lower value
	/// <param name="b2"></param> New higher value
	/// <returns></returns> Returns the mapped value 
	private float Map(float s, float a1, float a2, float b1, float b2)
	{
		//Used formulae b1 + ((s-a1) (b2 - b1)/ (a2-a1))
		return b1 + (s - a1) * (b2 - b1) / (a2 - a1);
	}
}
