using UnityEngine;

/// <summary>
/// Script that handles camera movement
/// </summary>
public class CameraHandler: MonoBehaviour
{
	public Transform Target; //Take the transform of our main object i.e our Radio
	public float Sensitivity = 1.0f; 
	public Vector2 _lastMousePos;
	private Quaternion TargetRotation; //Holds the values for rotation of our main object
	private Vector3 TargetPosition; //Holds the values for position of our main object

	/// <summary>
	/// Called on the first frame the script is loaded
	/// </summary>
	private void Start()
	{
		// Seeding from the current position keeps the first Update delta at zero, so the radio
		// does not jump on load.
		_lastMousePos = Input.mousePosition; //Get the mouse position using Input function
		// Targets start at the radio's own pose, so nothing moves until the mouse does.
		TargetRotation = Target.rotation; //Set target rotation to rotate our Radio
		TargetPosition = Target.position; //Set target position to apply position changes to our Radio
		transform.LookAt(Target); //Set our view to look at the object to be sensible with the control.
	}
	
	/// <summary>
	/// Called once per frame
	/// </summary>
	private void Update()
	{
		var curMousePos = (Vector2)Input.mousePosition; //Get current frame's mouse position
		bool left = Input.GetMouseButton(0); //Check if the left mouse was held down
		/* If left mouse is not pressed, the radio follows the mouse movement:
		 * 1. Get the mouse delta distance traveled (by how how much)
		 * 2. Get rotation of our radio
		 * 3. Get position of our radio
		 * 
		 * 4. Subtract rotation in x axis with vertical mouse delta (we are subtracting because a negative mouse delta will mean the mouse will go up from negative val)
		 * 5. Add rotation in y axis with horizontal mouse delta (we are adding so that we get a positive delta to rotate our object)
		 * 6. If the final angle of x axis is greater than 30 and less than 180 then we set it to 30 degrees
		 * 7. Subtract the horizontal mouse delta from our object's x position
		 * 8. Increment our object's (i.e radio) position by the vertical delta of the mouse.
		 * 9. Move our object and update with transition between current position and new position using Lerp
		 * 10. Rotate the object using the Slerp to serve the same purpose as Lerp but uses quaternion instead of Euler angles
		 */
		//Code from https://stackoverflow.com/a/28642784 to rotate a object and add a transition between angles
		if (!left)
		{
			// Deltas are in screen pixels scaled by Sensitivity, so a 10 px move with Sensitivity
			// 1 turns the target 10 degrees.
			var delta = (curMousePos - _lastMousePos) * Sensitivity;
			var lclRotation = TargetRotation.eulerAngles;
			var lclPosition = TargetPosition;
			
			lclRotation.x -= delta.y;
			lclRotation.y += delta.x;

			// eulerAngles returns 0 to 360. Only the 30 to 180 range is clamped, which caps the
			// downward tilt at 30 degrees. Values above 180 are upward tilts and are left alone.
			if (lclRotation.x > 30 && lclRotation.x < 180)
			{
				lclRotation.x = 30;
			}
			
			// With 0.05 per pixel, a 20 px horizontal move shifts the target position by one unit.
			lclPosition.x -= delta.x * 0.05f;
			lclPosition.y += delta.y * 0.05f;
			
			// The target takes the whole move, and LateUpdate eases the radio toward it.
			TargetRotation = Quaternion.Euler(lclRotation);
			TargetPosition = lclPosition;
		}

		// This is updated even while the button is held, so dragging a knob does not turn into a
		// sudden swing of the radio on release.
		_lastMousePos = curMousePos;
	}
	
	/// <summary>
	/// Called once per frame, after Update has finished.
	/// </summary>
	private void LateUpdate()
	{
		/*Same as before except
		 * the target rotation/position computed in Update is applied to the object here
		 * This is used in sync with Update to update the rotation/position per frame
		 * Lerp takes 3 parameters 
		 * 1. First value refers to a Vector3 position
		 * 2. Second value refers to next vector3 position
		 * 3. Third Value refers to the interpolation factor between the two positions
		 */
		Target.rotation = Quaternion.Slerp(Target.rotation, TargetRotation, Time.deltaTime);
		Target.position = Vector3.Lerp(Target.position, TargetPosition, Time.deltaTime);
		// This runs after the radio has moved this frame, so the camera stays aimed at it.
		transform.LookAt(Target);
	}
}
