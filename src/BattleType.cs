/*
 * Counts born positions reported as defeated and, after each one, calls the game manager's win
 * action once that count reaches registeredBornPositionsCount from the base class.
 */
using UnityEngine;

/// <summary>
/// Defeating every registered born position is a win.
/// </summary>
public class BattleType : AbstractType
{
	private int defeatedBornPositionsCount;

	public BattleType() {

	}

	public override void gameAwake() {

	}

	public override void bornPositionDefeatedEvent(){
		defeatedBornPositionsCount++;
		checkWin ();
	}

	public override void checkWin(){
		// With no positions registered, 0 >= 0 holds, so any call wins; later defeat events past
		// the total call the win action again.
		if (defeatedBornPositionsCount >= registeredBornPositionsCount) {
			GameManager.instance.doWinAction ();
		}
	}

	public override void shotEvent(string info){

	}
}
