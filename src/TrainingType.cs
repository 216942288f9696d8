/*
 * Training goal: shows a "Training" hint and ignores shot events.
 */
using UnityEngine;

public class TrainingType : AbstractType
{

	public TrainingType() {
		
	}

	 public override void gameAwake() {
		GameManager.showHint("Training");
	}

	public override void shotEvent(string info){

	}
}
