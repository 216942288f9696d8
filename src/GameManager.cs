/*
 * Keeps one lazily created game session that picks a goal handler for the current level, passes
 * gameplay events to it, and ends the game on a win or a death. awakeGame has to run first in each
 * level so that gameTypeHandler exists. startGame stores the player event handler that showHint
 * relies on. doWinAction and doDeathAction both check isGameFinished, so only the first ending
 * takes effect. menuHintStatus carries the outcome to the menu scene, which reads it and then
 * clears it.
 */
using UnityEngine;
using Prime31;
using UnityEngine.SceneManagement;

public class GameManager
{

	private static GameManager _instance;

	private Level currentLevel;

	/// <summary>
	/// Place name that getCurrentLevel falls back to when no level has been set.
	/// </summary>
	public string defaultLevel = "Antisiranana";

	public bool isGameFinished = false;

	private static vp_FPPlayerEventHandler playerEventHandler;

	/// <summary>
	/// Static, so it outlives a level. awakeGame replaces it only for the goal types "defence",
	/// "battle" and "attack". Any other goal type keeps the previous handler, which is null on
	/// first use.
	/// </summary>
	public static AbstractType gameTypeHandler = null;

	public bool showAllLevelsOnMap = false;

	public string menuHintStatus;

	//properties
	public static GameManager instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = new GameManager();
			}

			return _instance;
		}
	}

	private GameManager() {
	}

	public void awakeGame() {
		menuHintStatus = "default";
		isGameFinished = false;
		if (vp_TimeUtility.Paused) {
			vp_TimeUtility.Paused = false;
		}
		// Fills currentLevel from defaultLevel if none was set, so the goalType reads below never
		// see a null level.
		getCurrentLevel ();
		if (GameManager.instance.currentLevel.goalType == "defence") {
			gameTypeHandler = new DefenceType ();
			gameTypeHandler.gameAwake ();
		} else if (GameManager.instance.currentLevel.goalType == "battle") {
			gameTypeHandler = new BattleType ();
			gameTypeHandler.gameAwake ();
		} else if (GameManager.instance.currentLevel.goalType == "attack") {
			gameTypeHandler = new AttackType ();
			gameTypeHandler.gameAwake ();
		}
	}

	/// <summary>
	/// Reads currentLevel directly, so a level must already be set, either by setCurrentLevel or by
	/// awakeGame.
	/// </summary>
	public static void startGame(vp_FPPlayerEventHandler eventHandler) {
		playerEventHandler = eventHandler;
		GameManager.instance.menuHintStatus = "default";
		NativeController.trackEvent ("level start " + GameManager.instance.currentLevel.id);
	}

	public void registerAsBornPosition(){
		gameTypeHandler.registeredBornPositionsCount++;
	}

	/// <summary>
	/// Also adds producingLimit to the number of enemies the handler expects. For example, two
	/// positions registered with 5 each give 2 positions and 10 enemies.
	/// </summary>
	public void registerAsBornPosition(int producingLimit){
		gameTypeHandler.registeredBornPositionsCount++;
		gameTypeHandler.enemiesToBeProducedCount += producingLimit;
	}

	public void bornPositionDefeatedEvent(){
		gameTypeHandler.bornPositionDefeatedEvent ();
	}

	public void addKill(){
		gameTypeHandler.addKill();
		NativeController.trackEvent ("game kill");
	}

	public void addShot(string info){
		Debug.Log (info);
		if (info == "head") {
			SoundEffects.instance.playSound (SoundEffects.instance.headShotShout);
			NativeController.trackEvent ("game headshot");
		}
		gameTypeHandler.shotEvent (info);
	}

	public void timerFinished(){
		gameTypeHandler.timerFinished ();
	}

	public void addCurrentWaveEnemyCount(int ammount){
		gameTypeHandler.addCurrentWaveEnemyCount(ammount);
	}

	public void enterPositionEvent(string info){
		gameTypeHandler.enterPositionEvent (info);
	}

	public void ammoFinished(){
		showHint ("no ammo");
		NativeController.trackEvent ("game no ammo");
	}

	public void doWinAction(){
		if (isGameFinished) {
			return;
		}
		isGameFinished = true;
		bool showLevelsInfoPopup = false;
		bool isPopupShown = false;

		// Progress advances only on a level's first win. The achieved level goes up by one, and
		// ranks 1, 2, 5, 9 and 14 report an achievement. For example, at rank 4 it becomes 5 and
		// reports achievement_major. A replayed win skips this block, so isPopupShown stays false
		// and the menu shows the default hint.
		if (!PlayerModel.instance.isLevelPassed (currentLevel.id)) {
			NativeController.trackEvent ("level win " + currentLevel.id);
			PlayerModel.instance.setAchievedLevel(PlayerModel.instance.getAchievedLevel() + 1);
			PlayerModel.instance.setLevelPassed (currentLevel.id);
			int achievedLevel = PlayerModel.instance.getAchievedLevel();
			if (achievedLevel == 1 ) {
				PlayServiceUtilScript.reportAchievement ("achievement_soldier");
				showLevelsInfoPopup = true;
			} else if (achievedLevel == 2) {
				PlayServiceUtilScript.reportAchievement ("achievement_captain");
				showLevelsInfoPopup = true;
			} else if (achievedLevel == 5) {
				PlayServiceUtilScript.reportAchievement ("achievement_major");
				showLevelsInfoPopup = true;
			} else if (achievedLevel == 9) {
				PlayServiceUtilScript.reportAchievement ("achievement_general");
				showLevelsInfoPopup = true;
			} else if (achievedLevel == 14) {
				PlayServiceUtilScript.reportAchievement ("achievement_general_of_the_army");
				showLevelsInfoPopup = true;
			}
			PlayServiceUtilScript.submitScore (achievedLevel);
			isPopupShown = true;
			menuHintStatus = "win";
		}
		// showLevelsInfoPopup is true when a new rank or the rating dialog came up. In that case
		// the interstitial below is skipped.
		if (!RateUsUtil.isRatingDone ()) {
			RateUsUtil.showDialog ();
			showLevelsInfoPopup = true;
		}
		// Needs a RootUI object carrying a vapp_UIController in the scene.
		GameObject.Find ("RootUI").GetComponent<vapp_UIController> ().openWinMenu (isPopupShown);
		if ( !showLevelsInfoPopup ) {
			NativeController.showInterstitial ();
		}
	}

	public void doDeathAction(){
		if (isGameFinished) {
			return;
		}
		menuHintStatus = "death";
		isGameFinished = true;
		GameObject.Find ("RootUI").GetComponent<vapp_UIController> ().openDeathMenu ();
		NativeController.trackEvent ("level death " + currentLevel.id);
		NativeController.showInterstitial ();

	}

	/// <summary>
	/// Uses playerEventHandler, which is only set by startGame and is null before then.
	/// </summary>
	public static void showHint(string hint){
		playerEventHandler.HUDText.Send.Invoke (hint);
	}

	public bool isTimeTrackerNeeded(){
		// A gameDuration of 0 means the level has no time limit.
		if (GameManager.instance.getCurrentLevel ().gameDuration == 0) {
			return false;
		}
		return true;
	}

	public void setCurrentLevel (int id)
	{
		currentLevel = Levels.instance.getByIndex (id);
	}

	public void setCurrentLevel (Level level)
	{
		currentLevel = level;
	}

	public Level getCurrentLevel ()
	{
		if (currentLevel == null) {
			// The fallback level is stored, so later calls return the same level until
			// setCurrentLevel changes it.
			currentLevel = Levels.instance.getByPlace (defaultLevel);
		}
		return currentLevel;
	}
}
