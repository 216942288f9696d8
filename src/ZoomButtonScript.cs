/*
 * Shows the zoom button only while the player holds one of six named weapons, checking the current
 * weapon name every refreshRate seconds and toggling mesh and collider together so the button is
 * never visible yet untappable.
 */
using UnityEngine;

public class ZoomButtonScript : MonoBehaviour {
	vp_FPPlayerEventHandler player;
	MeshRenderer meshRenderer;
	BoxCollider boxCollider;
	public float refreshRate = 0.7f;

	// Use this for initialization
	void Start () {
		meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
		boxCollider = this.gameObject.GetComponent<BoxCollider>();
		vp_UIControl control= this.gameObject.GetComponent<vp_UIControl>();
		player = control.Manager.Player;

		meshRenderer.enabled = false;
		boxCollider.enabled = false;

		// The first check runs at once, and refreshRate is read only here, so changing it later
		// has no effect.
		InvokeRepeating("updateZoomButton", 0f, refreshRate);
	}

	void updateZoomButton(){

		if(player.CurrentWeaponName.Get() == "I-MK12" 
			|| player.CurrentWeaponName.Get() == "H-SVD" 
			|| player.CurrentWeaponName.Get() == "J-Dragunov"
		    || player.CurrentWeaponName.Get() == "E-AA12"
		    || player.CurrentWeaponName.Get() == "C-AK47"
		   	|| player.CurrentWeaponName.Get() == "B-M4A1"){
			meshRenderer.enabled = true;
			boxCollider.enabled = true;
		}else{
			meshRenderer.enabled = false;
			boxCollider.enabled = false;
		}
	}
}
