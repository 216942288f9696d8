using UnityEngine;

/// <summary>
/// Capturing the level's flagsCount flag zones is a win; enemies entering them change nothing.
/// </summary>
public class AttackType : AbstractType
{
	private int capturedFlagsCount;

	public AttackType() {

	}

	public override void gameAwake() {

	}

	public override void enterPositionEvent(string info){
		if (info == "Player") {
			capturedFlagsCount++;
			checkWin ();
		}
	}

	public override void checkWin(){
		if (capturedFlagsCount >= GameManager.instance.getCurrentLevel ().flagsCount) {
			GameManager.instance.doWinAction ();
		}
	}

	public override void shotEvent(string info){

	}
}
