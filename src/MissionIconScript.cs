/*
 * Makes a mission icon pulse. Each frame its scale moves by changeValue between startScale.x -
 * range and startScale.x + range, and its colour darkens or brightens by changeValue*30. With
 * changeValue 0.0002, a full shrink from the top takes 50 frames and shifts colour by 0.006 per
 * frame. The speed depends on frame rate, not time.
 */
using System;
using UnityEngine;

public class MissionIconScript : MonoBehaviour
{
	MeshRenderer iconMeshRenderer;

	Transform iconTransform;

	float range = 0.005f;
	float changeValue = 0.0002f;
	Color startColor;
	int colorChangeParam = 30;
	Vector3 startScale;

	bool toDown = true;


	void Start(){
		StartForAnimation ();
	}

	void Update(){
		UpdateForAnimation ();
	}

	private void StartForAnimation()
	{
		startScale = transform.localScale;

		iconMeshRenderer = GetComponent<MeshRenderer>();
		iconTransform = GetComponent<Transform> ();
		startColor = iconMeshRenderer.material.color;
		// Randomised by ±10% (0.00018 to 0.00022) so neighbouring icons drift out of step.
		changeValue = UnityEngine.Random.Range(changeValue - (changeValue * 0.1f), (changeValue + changeValue * 0.1f));

	}

	private void UpdateForAnimation()
	{

		if (toDown) {
			iconTransform.localScale = new Vector3(iconTransform.localScale.x - changeValue, iconTransform.localScale.y - changeValue, 1);
			// The three-component Color constructor sets alpha to 1 on every step.
			iconMeshRenderer.material.color = new Color (iconMeshRenderer.material.color.r - changeValue * colorChangeParam, iconMeshRenderer.material.color.g - changeValue * colorChangeParam, iconMeshRenderer.material.color.b - changeValue * colorChangeParam);
			// The x < 0 test also reverses the pulse if range is larger than the start scale.
			if ( iconTransform.localScale.x < startScale.x - range || iconTransform.localScale.x < 0) {
				toDown = false;
			}
		} else {
			iconTransform.localScale = new Vector3(iconTransform.localScale.x + changeValue, iconTransform.localScale.y + changeValue, 1);
			iconMeshRenderer.material.color = new Color (iconMeshRenderer.material.color.r + changeValue * colorChangeParam, iconMeshRenderer.material.color.g + changeValue * colorChangeParam, iconMeshRenderer.material.color.b + changeValue * colorChangeParam);
			if ( iconTransform.localScale.x > startScale.x + range) {
				toDown = true;
			}
		}
	}


}
