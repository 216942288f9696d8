using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level's menus on "RootUI": win menu with its new-level popup, and death menu. Both pause the
/// game; their map button loads the world map.
/// </summary>
public class vapp_UIController : MonoBehaviour
{
	public GameObject winMenu;
	public GameObject deathMenu;
	public GameObject newLevelPopup;

	public string mapSceneName = "menu";

	public void openWinMenu(bool isPopupShown){
		winMenu.SetActive (true);
		newLevelPopup.SetActive (isPopupShown);
		vp_TimeUtility.Paused = true;
	}

	public void openDeathMenu(){
		deathMenu.SetActive (true);
		vp_TimeUtility.Paused = true;
	}

	void Update(){
		if (InputManager.clickedButton == "MapButton") {
			InputManager.clickedButton = null;
			SceneManager.LoadSceneAsync (mapSceneName);
		}
	}
}
