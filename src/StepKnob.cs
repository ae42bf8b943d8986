using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knob that snaps between the y angles in StepPositions, with Value as the index.
/// </summary>
public class StepKnob: MonoBehaviour
{
	public List<float> StepPositions; //List of possible knob y-rotations
	private Vector2 _lastMousePos;

	private bool _locked; //Rotational locks (mouse substitute)
	
	
	[SerializeField] private float _threshold;
	public int Value;
	[SerializeField] private Vector3 _localRotation;

	/// <summary>
	/// Called on the first frame the script is loaded
	/// </summary>
	private void Start()
	{

		// StepPositions must hold at least one entry, and the knob starts at index 0.
		var step = StepPositions[0];
		var lclRotation = transform.localRotation.eulerAngles;
		lclRotation.y = step;
		_localRotation.y = step;
			
		transform.localRotation = Quaternion.Euler(lclRotation);
	}

	/// <summary>
	/// Called once per frame
	/// </summary>
	private void Update()
	{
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

				if (Manager.Locked != string.Empty && Manager.Locked != name)
				{
					_locked = false;
					return; //Ignore if manager value != lock value
				}

				_locked = true; //if correct, lock the transform of the radio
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
			
			
			var mag = delta.x + delta.y; //Get the magnitude of the vector2 which holds the mouse position delta

			_threshold += mag;
			
			// About 35 px of accumulated drag moves one step. Dragging in the negative direction
			// raises the index.
			if (Mathf.Abs(_threshold) > 35)
			{
				if (_threshold < 0)
				{
					Value++;
				}else if (_threshold > 0)
				{
					Value--;
				}

				// The index is clamped to the list bounds, so extra dragging past either end is
				// ignored.
				if (Value >= StepPositions.Count)
				{
					Value = StepPositions.Count - 1;
				}else if (Value < 0)
				{
					Value = 0;
				}

				var step = StepPositions[Value];
				var lclRotation = transform.localRotation.eulerAngles;
				lclRotation.y = step;
				
				_localRotation.y = step;
			
				transform.localRotation = Quaternion.Euler(lclRotation);
				
				// The accumulator is reset after each step, so one long drag moves a single step
				// per 35 px.
				_threshold = 0;
				
			}
			_lastMousePos = mousePos; //Set the very last mouse position to our variable of lastMousePosition
		}
		else
		{
			Manager.Locked = string.Empty;
			_locked = false;
			_lastMousePos = Vector2.zero;
			// Partial drag progress is discarded on release.
			_threshold = 0;
		}
	}
}
