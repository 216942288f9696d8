using UnityEngine;

public class KillType : AbstractType
{

	public int currentKillsCount = 0;
	private TextMesh menuBar;
	private int currentheadshotsCount;

	 public KillType() {
		
	 }

	 public override void gameAwake() {
		currentKillsCount = 0;
		currentheadshotsCount = 0;
		killsCount = GameManager.instance.getCurrentLevel().killsCount;
		headshotsCount = GameManager.instance.getCurrentLevel().headshotsCount;
		menuBar =  GameObject.Find("AdvancedPlayerMobile").GetComponent<PlayerScript>().menuBar;
		GameManager.showHint (GameManager.instance.getCurrentLevel().description);
	}

	public override void checkWin(){
		// Either target reaching its count wins; a count of zero disables that goal. Both can call
		// doWinAction on the same kill; GameManager runs only the first.
		if (currentKillsCount >= killsCount && killsCount > 0) {
			GameManager.instance.doWinAction ();
		}

		if (currentheadshotsCount >= headshotsCount && headshotsCount >0) {
			GameManager.instance.doWinAction ();
		}
	}

	public override void addKill(){
		currentKillsCount++;
		menuBar.text = currentKillsCount.ToString ();
		checkWin ();
	}

	/// <summary>
	/// Running out of time before a target is met is a loss.
	/// </summary>
	public override void timerFinished(){
		GameManager.instance.doDeathAction ();
	}

	public override void shotEvent(string info){
		Debug.Log (info);
		if (info == "head") {
			currentheadshotsCount++;
		}
	}

}
