/*
 * Defence goal: when the level timer runs out, the player wins.
 */
using UnityEngine;

public class DefenceType : AbstractType
{
	 public DefenceType() {
		
	 }

	public override void gameAwake() {

	}

	public override void timerFinished(){
		GameManager.instance.doWinAction ();
	}

	public override void shotEvent(string info){

	}
}
