using UnityEngine;

/// <summary>
/// Drag-rotated knob that keeps Value in ValueMin..ValueMax, hitting the ends together with the
/// rotation limits.
/// </summary>
public class RotateKnob: MonoBehaviour
{
	public bool useRotationLimit; //Toggle boolean if we have rotational limits
	public Vector2 RotationLimits; //Vector2 that holds our minimum and maximum rotational limits
	public Vector3 RotationAxis; //Holds the Vector3 axis we want to rotate (Z-axis turn in most radio buttons)
	
	private Vector2 _lastMousePos; //Getic latest input for mouse
	private bool _locked; //Rotational locks (mouse substitute)
	
	
	public float Inverter = 1.0f; //Inverts the mouse y-axis
	public float Sensitivity = 1.0f;
	public float Value; //Holds float value of the radio
	public float ValueMin = -100; //Holds minimal float value the radio
	public float ValueMax = 100; //Holds maxial float value of radio
	[SerializeField] private Vector3 _localRotation; //Holds local rotaiton values
	
	/// <summary>
	/// Called on the first frame the script is loaded
	/// </summary>
	private void Start()
	{
		
	}

	/// <summary>
	/// Called once per frame
	/// </summary>
	private void Update()
	{
		// If mouse button is held down on the radio, then this will work
		if (Input.GetMouseButton(0))
		{ 
			var mousePos = (Vector2)Input.mousePosition; //Gets the mouse position
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition); //Ray from the camera through the mouse position
			var isHit = Physics.Raycast(ray, out RaycastHit hit, 100f); //Gets the object transform and position of the mouse
			
			//If mouse hits the object and our radio isnt locked, assign a temporary variable till 
			if (isHit && !_locked)
			{
				//If our radio object is not locked, return false else check if the object is equal to current object
				//If locked do not return and return correct objects
				if (name != hit.transform.name)
				{
					_locked = false;
					return; //Ignore if not correct transform, if wrong ignore
				}

				// Only one knob may own a drag. Another knob that already claimed Manager.Locked
				// wins until release.
				if (Manager.Locked != string.Empty && Manager.Locked != name)
				{
					_locked = false;
					return; //Ignore if manager value != lock value
				}

				_locked = true; //if correct, lock the transform of the radio
				// Once locked, the raycast is skipped on later frames, so the drag continues even
				// when the mouse leaves the knob.
				Manager.Locked = name; //Set the name of the transform on the manager too
				
			}//if nothing hit and not locked, ignore and dont do anything
			else if (!_locked)
			{
				return;
			}
			
			//Check if the last mouse position is empty or 0
			if (_lastMousePos == Vector2.zero)
			{
				_lastMousePos = mousePos; //If correct then set the last mouse position variable equal to current mouse position
				return; //Ignore and return
			}

			var delta = mousePos - _lastMousePos; //Check the curent mouse position variable and the last mouse position, then subtract them to get the actual delta of the two
			var lclRotation = transform.localRotation.eulerAngles; //Get the rotation angles of the radio (x,y,z)
			// Angles read back in 0..360, so each is taken within 180 degrees of the limits' middle,
			// which keeps limits below zero whole.
			var limitsMiddle = (RotationLimits.x + RotationLimits.y) / 2;
			// Horizontal and vertical motion both turn the knob. A negative Inverter makes
			// vertical motion count the other way.
			var mag = delta.x + delta.y * Inverter; //Get the magnitude of the vector2 which holds the mouse position delta
			var rot = Sensitivity * -mag; //Depending on the magnitude and sensitivity of the mouse, set the value of rotation machanics
			
			//Check if rotation position is correct, i.e On X axis then only X axis angles work and rest should be zero. i.e for Z the X and Y rotation should be zero
			var limitMin = false; //Toggle for rotation limit minimal
			var limitMax = false; //Toggle for rotation limit maximum

			//If rotation axis x is 0, then cannot turn on the x rotation axis, if y=0 then cannot turn on the Y rotation axis
			//Therefore the rotation machanics will only work on the basis of which axis we toggled to be able to rotate. I.e X, Y, or Z

			if (RotationAxis.x > 0) //If x axis, then set value to 1 else 0
			{
				lclRotation.x = limitsMiddle + Mathf.DeltaAngle(limitsMiddle, lclRotation.x) + rot; //Rotate only on Xaxis (if X axis exists)
				//Check if rotational limit is toggled then x<= minimal value (if max axis x > 0)
				limitMin = useRotationLimit && lclRotation.x < RotationLimits.x; 
				//Check if rotational limit is toggled then x>= minimal value (if max axis x > 0)
				limitMax = useRotationLimit && lclRotation.x > RotationLimits.y; 
				//Check if rotation limit is toggles, the final value of x should be mapped in beween our 2 rotation limits
				lclRotation.x = !useRotationLimit
					? lclRotation.x
					: Mathf.Clamp(lclRotation.x, RotationLimits.x, RotationLimits.y); 
			}
			else if (RotationAxis.y > 0) //If y axis, then set value to 1 else 0
			{
				
				//Code is same as above, only some changes done as y axis rotaiton is different from x axis
				lclRotation.y = limitsMiddle + Mathf.DeltaAngle(limitsMiddle, lclRotation.y) + rot;
				limitMin = useRotationLimit && lclRotation.y < RotationLimits.x;
				limitMax = useRotationLimit && lclRotation.y > RotationLimits.y;
				lclRotation.y = !useRotationLimit
					? lclRotation.y
					: Mathf.Clamp(lclRotation.y, RotationLimits.x, RotationLimits.y);
			}
			else //If Z axis, same as above
			{
				lclRotation.z = limitsMiddle + Mathf.DeltaAngle(limitsMiddle, lclRotation.z) + rot;
				limitMin = useRotationLimit && lclRotation.z < RotationLimits.x;
				limitMax = useRotationLimit && lclRotation.z > RotationLimits.y;
				lclRotation.z = !useRotationLimit
					? lclRotation.z
					: Mathf.Clamp(lclRotation.z, RotationLimits.x, RotationLimits.y);
			}
			
			//Magic occurs now : ) as on all axis, the direction of rotation is defined by the above code and the final value of
			//minimum or maximum value of the rotaton is stored in the booleans above which are defined by comparing
			//transform rotational limits and our obtained values
			
			//The following value is set to be able to map between the values to be able to set the frequency and display on the 
			//Scale from -100 to 100
			Value += Sensitivity * -mag * 0.1f;
			// Reaching a rotation limit snaps Value to the matching end, so the value and the knob
			// angle stay aligned.
			Value = !limitMax ? Value : ValueMax; // Clamp the maximal value to value max to go into the rotational range
			Value = !limitMin ? Value : ValueMin;// Clamp the minimal value to value max to go into the rotational range
			
			//Keep the value between the minimum and maximum value
			Value = !(Value > ValueMax) ? Value : ValueMax;
			Value = !(Value < ValueMin) ? Value : ValueMin;
			_localRotation = lclRotation; //Variable to help debug in inspector

			transform.localRotation = Quaternion.Euler(lclRotation); //Rotate the object at a particular angle
			_lastMousePos = mousePos; //Set the very last mouse position to our variable of lastMousePosition

		}//If nothing work at all (like mouse moves) then just reset everything
		else
		{
			// Every knob clears the shared lock whenever the button is up, so no lock survives a
			// release.
			Manager.Locked = string.Empty;
			_locked = false;
			_lastMousePos = Vector2.zero;
		}
	}
}
