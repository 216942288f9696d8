using UnityEngine;

/// <summary>
/// Plays the interface's one-shot sounds on its AudioSource.
/// </summary>
public class SoundEffects : MonoBehaviour
{
	public AudioClip buttonClick;
	public AudioClip headShotShout;

	public static SoundEffects instance;
	private AudioSource audioSource;

	void Awake ()
	{
		instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	public void playSound(AudioClip clip){
		audioSource.clip = clip;
		audioSource.Play ();
	}
}
