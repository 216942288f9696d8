/*
 * Drives the world-map camera in the menu scene. Awake decides whether every mission is shown.
 * Start picks the hint from the last game's outcome and then clears that outcome. Each Update
 * eases the camera toward a tapped mission, pans it by dragging WorldMapPlane with inertia, and
 * clamps it to the map bounds. openGame blocks map input through disableEvents, and Update then
 * shows the loading screen while the scene loads asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

public class MenuUIController : MonoBehaviour
{

	/// <summary>
	/// Static, so it carries across scene loads. openGame sets it and the next menu Start clears
	/// it.
	/// </summary>
	private static bool disableEvents = false;

	public static MenuUIController instance;

	public GameObject loadingScreen;

	public TextMesh hintText;
	public TextMesh levelText;
	public float followSpeed = 0.05f;

	public float sensetivity = 3f;
	public float inertionFactor = 5f;

	public string defaultHintText ;
	public string winHintText ;
	public string deathHintText ;

	/// <summary>
	/// Half the visible map height in world units. Combined with mapResolution and the screen
	/// aspect ratio, it also gives the horizontal bound.
	/// </summary>
	private float verticalHalfSize = 0.93f;
	private float mapResolution = 1.85f;
    

	private Vector2 scrollerVector;
	private Vector2 lastTouchedPosition;

	private float resolution;

	private Vector3 iconClickPosition;
	private bool goToIconClickPosition;

	void Awake(){
		MenuUIController.instance = this;
		// Every mission is revealed once the levels numbered Count-1 through Count-4, counted from
		// the size of the level list, are all passed.
		if (PlayerModel.instance.isLevelPassed(Levels.instance.getLevels().Count-1)  
			&& PlayerModel.instance.isLevelPassed(Levels.instance.getLevels().Count-2) 
			&& PlayerModel.instance.isLevelPassed(Levels.instance.getLevels().Count-3)
			&& PlayerModel.instance.isLevelPassed(Levels.instance.getLevels().Count-4) ) {
			GameManager.instance.showAllLevelsOnMap = true;
		}
	}

	void OnDisable(){
		MenuUIController.instance = null;
	}

	private void Start ()
	{
		if (vp_TimeUtility.Paused) {
			vp_TimeUtility.Paused = false;
		}

		// Screen aspect ratio. For example, 1920x1080 gives about 1.78, so x stays within about
		// ±0.93*1.85*1.78 = ±3.06.
		resolution = (float)Screen.width/Screen.height;
		if (GameManager.instance.menuHintStatus == "win") {
			hintText.text = winHintText;
			NativeController.showInterstitial ();
		} else if (GameManager.instance.menuHintStatus == "death") {
			hintText.text = deathHintText;
			NativeController.showInterstitial ();
		} else {
			if (PlayerModel.instance.isLevelPassed (0) || PlayerModel.instance.isLevelPassed (1) || PlayerModel.instance.isLevelPassed (2) ) {
				NativeController.showInterstitial ();
			}
			hintText.text = defaultHintText;
		}


		// Cleared so that coming back to the menu without playing shows the default hint.
		GameManager.instance.menuHintStatus = string.Empty;
		levelText.text = "Level: " + PlayerModel.instance.getAchievedLevel();
		loadingScreen.SetActive (false);
		MenuUIController.disableEvents = false;
	}

	public void setIconClickPosition(Vector3 pos){
		iconClickPosition = pos;
		goToIconClickPosition = true;
	}

	private void Update ()
	{
		if (goToIconClickPosition) {

			// Clamp the target to the same bounds the camera is kept in.
			if (iconClickPosition.x < -verticalHalfSize * mapResolution * resolution) {
				iconClickPosition = new Vector3 (-verticalHalfSize * mapResolution * resolution, iconClickPosition.y, transform.position.z);
			}
			if (iconClickPosition.x > verticalHalfSize * mapResolution * resolution) {
				iconClickPosition = new Vector3 (verticalHalfSize * mapResolution * resolution, iconClickPosition.y, transform.position.z);
			}
			if (iconClickPosition.y > verticalHalfSize) {
				iconClickPosition = new Vector3 (iconClickPosition.x, verticalHalfSize, transform.position.z);
			}
			if (iconClickPosition.y < -verticalHalfSize) {
				iconClickPosition = new Vector3 (iconClickPosition.x, -verticalHalfSize, transform.position.z);
			}

			// Covers a fixed fraction of the distance each frame, about 0.083 at 60 fps with
			// followSpeed 0.05, and stops once within 0.05 units.
			transform.position = Vector3.Lerp (transform.position, iconClickPosition, Time.deltaTime * followSpeed * 100);
			if (Vector3.Distance (transform.position, iconClickPosition) < 0.05f) {
				goToIconClickPosition = false;
			}
		}

		// While a level loads, the loading screen is activated once and all map input, panning and
		// clamping are skipped.
		if (MenuUIController.disableEvents) {
			if (!loadingScreen.activeSelf) {
				loadingScreen.SetActive (true);
				if (PlayerModel.instance.isLevelPassed (0) || PlayerModel.instance.isLevelPassed (1) || PlayerModel.instance.isLevelPassed (2) ) {
					NativeController.showInterstitial ();
				}
			}
			return;
		}

		// The first held frame only records the point, because Vector2.zero stands for "no
		// previous point". Each later frame adds the world-space delta times 100 to
		// scrollerVector.
		if (InputManager.clickedHoldedObject == "WorldMapPlane") {
			if (lastTouchedPosition != Vector2.zero) {
				scrollerVector += (InputManager.clickedHoldedObjectPosition - lastTouchedPosition) * 100;
			}
			lastTouchedPosition = InputManager.clickedHoldedObjectPosition;

		}else{
			if (lastTouchedPosition != Vector2.zero) {
				lastTouchedPosition = Vector2.zero;
			}
		}

		// The camera moves opposite the drag vector. scrollerVector then decays toward zero, so
		// panning continues briefly after release.
		transform.position = Vector3.Lerp (transform.position, new Vector3 (transform.position.x - scrollerVector.x, transform.position.y - scrollerVector.y, transform.position.z), Time.deltaTime * followSpeed);
		if (scrollerVector != Vector2.zero) {
			scrollerVector = Vector2.Lerp (scrollerVector, Vector2.zero, Time.deltaTime * inertionFactor);
		}
		// The clamp runs after both movements, so neither the drag nor the mission target can
		// leave the bounds.
		if (transform.position.x < -verticalHalfSize * mapResolution * resolution) {
			transform.position = new Vector3 (-verticalHalfSize * mapResolution * resolution, transform.position.y, transform.position.z);
		}
		if (transform.position.x > verticalHalfSize * mapResolution * resolution) {
			transform.position = new Vector3 (verticalHalfSize * mapResolution * resolution, transform.position.y, transform.position.z);
		}
		if (transform.position.y > verticalHalfSize) {
			transform.position = new Vector3 (transform.position.x, verticalHalfSize, transform.position.z);
		}
		if (transform.position.y < -verticalHalfSize) {
			transform.position = new Vector3 (transform.position.x, -verticalHalfSize, transform.position.z);
		}

	}

	public static void closeAllPopups()
	{
		// Tag lookup returns only active objects, so popups that are already hidden are not
		// touched.
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("MissionPopup"))
		{
			gameObject.SetActive(false);
		}
	}

	public static void closeAllPopups(GameObject currentPopup)
	{
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("MissionPopup"))
		{
			if (gameObject != currentPopup){
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Passes level.id to setCurrentLevel, which looks it up through Levels.getByIndex, and then
	/// loads the level's scene.
	/// </summary>
	public static void openGame(Level level){
		MenuUIController.disableEvents = true;
		GameManager.instance.setCurrentLevel (level.id);
		SceneManager.LoadSceneAsync (level.scene);
	}
}
