using UnityEngine;
using UnityEngine.Audio;

public class SineGen: MonoBehaviour
{
	public float Multiplier = 0.1f; //Create multiplier to set the amplitude of the sine wave created to be able to generate waves with lesser or higher peak
	public float Period; //Get the time for one cycle to repeat, seconds
	public float Frequency; //Frequency is the reciprocal of period i.e 1/Period
	public float AngularFrequency; //Angular frequency w is the product of angular per hertz. i.e 2*pi*frequency
	public float Phase; //Gives the stage between cycles in radians
	public float Amplitude; //Displacement of a wave from its equillibrium position
	
	private float _elapsedTime; //Holds the variable for gametime, as we want our wave to be a function of time
	private float _lastAmp; //Displacement added to the mixer value on the last frame
	public string AudioParamName; //Holds the name of the exposed mixer parameter to modulate
	private AudioSource _audioSource; //Audio source attached to the radio speaker
	private AudioMixer _mixer; //A audio mixer to control the high power amplifier AKA the Radio
	
	/// <summary>
	/// Called on the first frame of the script is loaded
	/// </summary>
	private void Start()
	{
		_audioSource = GetComponent<AudioSource>(); //Set the audio source
		_mixer = _audioSource.outputAudioMixerGroup.audioMixer;
	}
	
	/// <summary>
	/// Called once per frame
	/// </summary>
	void Update()
	{
		SmoothSineWave(); //Generate a nice sine wave
	}
	
	/// <summary>
	/// Function generates the base of the Equation of Displacement of the wave
	/// Derived from y(t) = Asin(wt+phase)
	/// </summary>
	private void SmoothSineWave()
	{
		//Recalculate the frequency when the period has changed
		if (1f / Period != Frequency)
		{
			// This is only recomputed when Period changes. For example, a Period of 2 gives
			// Frequency 0.5 and AngularFrequency of about 3.14.
			Frequency = 1.0f / Period; //Frequency is inverseOf time (1/T)
			AngularFrequency = 2.0f * Mathf.PI * Frequency; //Angular frequency is 2pif
		}

		// Time accumulates from Start, so the phase continues smoothly across frames.
		_elapsedTime += Time.deltaTime; //Gives the gametime continously to create a dependency of time rather than value
		var omegat = AngularFrequency * _elapsedTime; //Gets the final value of angular frequency x time aka wt
		var amp = Amplitude * Mathf.Sin(omegat + Phase) * Multiplier; //Our y(t) = Asin(wt+phase), displacement of a sine wave!

		_mixer.GetFloat(AudioParamName, out var voiceVol); //Get the current parameter value from the mixer
		voiceVol += amp - _lastAmp; //Swap last frame's displacement for this one's, so the value swings around its base
		_lastAmp = amp;
		_mixer.SetFloat(AudioParamName, voiceVol); //Write the modulated value back to the mixer
	}
}
