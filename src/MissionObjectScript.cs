/*
 * Puts one level on the world map. The level is found by matching this object's name to a place.
 * Start chooses visibility and styling. Update opens the mission popup when this icon is tapped.
 */
using System;
using UnityEngine;

public class MissionObjectScript : MonoBehaviour
{

	/*
	 * data
	 */
	private Level level;

	/*
	 * instances
	*/

	public MissionPopupScript missionPopup;
	private MissionIconScript missionIcon;
	private TextMesh iconTitle;
	public Material attackIconMaterial;
	public Material defenceIconMaterial;
	public Material battleIconMaterial;
	private Material levelIconMaterial;
	public Color attackColor;
	public Color defenceColor;
	public Color battleColor;


    void Start()
    {
		level = Levels.instance.getByPlace (this.gameObject.name);
        if (level != null)
        {
			// Visibility order: show-all reveals every mission. Otherwise a passed level is
			// hidden, levels 0 to 2 are shown, and the rest appear only once their unlocker level
			// is passed.
			if (GameManager.instance.showAllLevelsOnMap) {
				gameObject.SetActive(true);
			}else if (PlayerModel.instance.isLevelPassed(level.id))
            {
                gameObject.SetActive(false);
            }
            else if (level.id <= 2) {
                gameObject.SetActive(true);
            }
            else if (!PlayerModel.instance.isLevelPassed(level.unlockerLevelId))
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
		if (level == null) {
			// No level to show or start; Update would read it on every mission tap.
			enabled = false;
			return;
		}
		iconTitle = GetComponentInChildren<TextMesh>();
		iconTitle.text = level.place;
		missionIcon = GetComponentInChildren<MissionIconScript>();
		// Renamed so the object name InputManager reports when it is tapped is "mission_" +
		// level.name, which Update compares against.
		missionIcon.name = "mission_" + level.name;
		
		if (level.goalType == "attack"){
			levelIconMaterial = attackIconMaterial;
			iconTitle.color = attackColor;
		}else if (level.goalType == "battle"){
			levelIconMaterial = battleIconMaterial;
			iconTitle.color = battleColor;
		}else{
			levelIconMaterial = defenceIconMaterial;
			iconTitle.color = defenceColor;
		}
		missionIcon.GetComponent<MeshRenderer>().material = levelIconMaterial;

    }

	public void startMission(){
		MenuUIController.openGame(level);
	}

	private void Update()
	{
		
		// A match sets clickedButton to null, so no other script that reads it later in this frame
		// acts on the same tap.
		if (InputManager.clickedButton != null && InputManager.clickedButton.StartsWith( "mission" )) {
			string value = InputManager.clickedButton.Replace("mission_", string.Empty);
			if (value == level.name){
				InputManager.clickedButton = null;
				SoundEffects.instance.playSound (SoundEffects.instance.buttonClick);
				missionPopup.show(level, transform, levelIconMaterial);
			}
		}
	}
}
