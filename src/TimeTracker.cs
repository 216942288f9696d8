using UnityEngine;

public class TimeTracker : MonoBehaviour
{
	private float time;
	private TextMesh text;
	private bool hintSent = false;

	private void Awake(){
		if (!GameManager.instance.isTimeTrackerNeeded()) {
			gameObject.SetActive (false);
			Debug.Log ("disabling the tracker");
		}
	}

	private void Start ()
	{
		text = GetComponent<TextMesh>();
		// One extra second so the display starts at the full duration rather than a second below
		// it.
		time = GameManager.instance.getCurrentLevel().gameDuration+1;
	}

	private void Update ()
	{
		if (time > 0) {
			time -= Time.deltaTime;
			if (time < 10 && !hintSent) {
					GameManager.showHint ("10 seconds remaining");
					hintSent = true;
			} 
		} 

		text.text = TimerUtil.timeToString (time);

		// Once time reaches zero this fires on every frame; GameManager ends a finished game only
		// once.
		if (time <= 0) {
			GameManager.instance.timerFinished ();
		}
	}
}
