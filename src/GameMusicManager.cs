/*
 * Plays default or battle music on one AudioSource. Each clip resumes from where it was last left.
 * changeToBattleMode raises a flag, and checkTheMode runs every battleModeKeepTime seconds: it
 * clears the flag if it is set, and otherwise switches back to default music. So the music returns
 * to default between one and two intervals after the last battle call, for example 10 to 20
 * seconds.
 */
using UnityEngine;

public class GameMusicManager : MonoBehaviour
{
	//fields

	public AudioClip defaultMusic;
	public float defaultVolume = 0.3f;
	/// <summary>
	/// Playback position saved when leaving the default clip, restored when it comes back.
	/// </summary>
	private float defaultMusicCurrentTime;

	public AudioClip battleMusic;
	public float battleVolume = 0.9f;
	private float battleMusicCurrentTime;

	public float battleModeKeepTime = 10;

	public static GameMusicManager instance;
	private AudioSource audioSource;
	private bool battleMode = false; 
	//methods


	void Awake ()
	{
		//Checks if instance already exists
		if( instance != null ){
			Debug.LogError("Multiple instances of SoundEffects!");
		}
		// A newer instance replaces the older one as instance after the error is logged.
		instance = this;
		audioSource = GetComponent<AudioSource>();
		changeToDefaultMode();
		InvokeRepeating("checkTheMode", 0f, battleModeKeepTime);
	}

	public void changeToBattleMode(){
		battleMode = true;
		// Marks battle as active again even when battle music is already playing. This postpones
		// the switch back to default.
		if (audioSource.clip == battleMusic) {
			return;
		}
		defaultMusicCurrentTime = audioSource.time;
		audioSource.clip = battleMusic;
		audioSource.time = battleMusicCurrentTime;
		audioSource.volume = battleVolume;
		play ();
	}

	public void changeToDefaultMode(){
		if (audioSource.clip == defaultMusic) {
			return;
		}
		battleMusicCurrentTime = audioSource.time;
		audioSource.clip = defaultMusic;
		audioSource.time = defaultMusicCurrentTime;
		audioSource.volume = defaultVolume;
		play ();

	}

	private void play(){
		if (!audioSource.isPlaying) {
			audioSource.Play ();
		}
	}

	/// <summary>
	/// A battle call since the last check keeps battle music for one more interval.
	/// </summary>
	private void checkTheMode(){
		if (battleMode) {
			battleMode = false;
			return;
		}
		changeToDefaultMode ();
	}
}
