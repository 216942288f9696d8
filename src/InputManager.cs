/*
 * Turns touches into per-frame static results that other scripts read by object name. Each Update
 * first clears the results, then applies a pending simulated click, then raycasts every touch from
 * uiCamera. A touch that starts on a collider sets clickedButton. Every touch on a collider sets
 * clickedHoldedObject. A touch that ends sets clickedButtonUp. Positions are stored as uiCamera
 * world points.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Set from outside to fake a tap on an object name. It is used for a single frame and then
	/// cleared.
	/// </summary>
	public static string simulatedClickButton = string.Empty;

	public static string clickedButton = string.Empty;
	public static Vector2 clickedButtonPosition = Vector2.zero;

	public static string clickedButtonUp = string.Empty;
	public static Vector2 clickedButtonUpPosition = Vector2.zero;

	public static string clickedHoldedObject = string.Empty;
	public static Vector2 clickedHoldedObjectPosition = Vector2.zero;

	public Camera uiCamera;

	private Ray clickBegunRay;
	private Vector2 clickBegunPosition;

	private void Update(){
		refreshButtonValues ();

		// Applied after the reset so it lasts for this frame. A touch that begins on a collider
		// later in this same Update overwrites it.
		if (InputManager.simulatedClickButton != string.Empty){
			InputManager.clickedButton = InputManager.simulatedClickButton;
			InputManager.simulatedClickButton = string.Empty;
		}

		detectClickOrTouch();
	}

	private void refreshButtonValues(){
		InputManager.clickedButton = string.Empty;
		InputManager.clickedButtonUp = string.Empty;
		InputManager.clickedHoldedObject = string.Empty;
	}



	private void detectClickOrTouch ()
	{
		if (Input.touchCount > 0) {
			// Touches are handled in index order, so with several touches the last one to hit a
			// collider sets the shared fields.
			for (int i = 0; i < Input.touchCount; i++) {
				touchHold (Input.GetTouch (i).position, i);
			}
		} 
		return;
	}

	private void touchHold (Vector3 position, int touchID)
	{
		Ray ray = uiCamera.ScreenPointToRay (position);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit)) {
			try {
				
				// Any exception while reading the touch is swallowed, and whatever fields were
				// already set for this touch are kept.
				if ((Input.touchCount > 0) && (Input.GetTouch(touchID).phase == TouchPhase.Began)) {
					InputManager.clickedButton = hit.collider.gameObject.name;
					InputManager.clickedButtonPosition = uiCamera.ScreenToWorldPoint (position);
				}

				InputManager.clickedHoldedObject = hit.collider.gameObject.name;
				InputManager.clickedHoldedObjectPosition = uiCamera.ScreenToWorldPoint (position);

				if (Input.GetTouch(touchID).phase == TouchPhase.Ended) {
					InputManager.clickedButtonUp = hit.collider.gameObject.name;
					InputManager.clickedButtonUpPosition = uiCamera.ScreenToWorldPoint (position);
				}
			} catch {

			}
		} 
	}
}
