using UnityEngine;

/// <summary>
/// Goal handler of a level's game mode. Events that a mode has no rule for do nothing.
/// </summary>
public abstract class AbstractType
{
	public int registeredBornPositionsCount;
	public int enemiesToBeProducedCount;
	public int killsCount;
	public int headshotsCount;

	public abstract void gameAwake();

	public abstract void shotEvent(string info);

	public virtual void gameStart(){
	}

	public virtual void timerFinished(){
	}

	public virtual void checkWin(){
	}

	public virtual void addKill(){
	}

	public virtual void bornPositionDefeatedEvent(){
	}

	public virtual void addCurrentWaveEnemyCount(int ammount){
	}

	public virtual void enterPositionEvent(string info){
	}
}
