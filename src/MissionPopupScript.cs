/*
 * Fills and places the mission popup for a tapped level and centres the map camera on it. Its
 * Start button launches that level, and a tap on its background hides it.
 */
using UnityEngine;

public class MissionPopupScript : MonoBehaviour
{
	Level activeLevel;

	public MeshRenderer missionIcon;

	public TextMesh popupTitle;
	public TextMesh placeName;
	public TextMesh popupStory;

	public void show(Level level, Transform iconTransform, Material levelTypeMaterial){
		popupTitle.text = level.name;
		placeName.text = level.place + ", " + level.country;
		popupStory.text = level.description;
		// Renderer.materials returns a copy, so the array is edited and then assigned back.
		Material[] iconMaterials = missionIcon.materials;
		iconMaterials[0] = levelTypeMaterial;
		missionIcon.materials = iconMaterials;
		// Icons with y above 0.5 get the popup 2 units below them, and all others get it 1 unit
		// above.
		transform.position = new Vector3(iconTransform.position.x, iconTransform.position.y  + (iconTransform.position.y > 0.5f ? -2 : 1), transform.position.z);
		activeLevel = level;
		MenuUIController.instance.setIconClickPosition(new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z));
		gameObject.SetActive (true);
	}

	void Update(){
		// Start needs activeLevel, which only show sets.
		if (InputManager.clickedButton == "StartButton"){
			InputManager.clickedButton = null;
			SoundEffects.instance.playSound (SoundEffects.instance.buttonClick);
			MenuUIController.openGame(activeLevel);
			gameObject.SetActive (false);
		}else if(InputManager.clickedButton == "PopupBackground"){
			gameObject.SetActive (false);
		}
	}
}
