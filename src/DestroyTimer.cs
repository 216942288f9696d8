/*
 * Destroys its own game object lifeTime seconds after Start.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour {

	public float lifeTime = 25.0f;

	void Start () {
		Invoke ("destroyObject", lifeTime);
	}
	
	private void destroyObject(){
		Destroy (this.gameObject);
	}
}
