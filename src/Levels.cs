/*
 * Builds, once per process, a fixed catalogue of 18 levels with IDs 0 to 17 and serves lookups by
 * ID, name or place. It also keeps the current level ID, persisted in PlayerPrefs under "Level".
 * The first read of instance runs the constructor, which loads the saved current ID and then fills
 * two dictionaries in step: one from name to Level and one from ID to name, so an ID lookup goes
 * through the name. From the fourth level on, each level records which earlier level unlocks it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Levels
{
    /// <summary>
    /// Created lazily by instance and never replaced, so every caller shares the same dictionaries.
    /// </summary>
    static Levels _instance;

    /// <summary>
    /// Keyed by display name. Dictionary.Add throws ArgumentException on a repeated name, so every
    /// name in the constructor must be distinct.
    /// </summary>
    Dictionary<string, Level> levels = new Dictionary<string, Level>();
    /// <summary>
    /// Maps each numeric level ID to its name, which is the key into levels. Both maps get an entry
    /// for every level.
    /// </summary>
    Dictionary<int, string> levelNameMap = new Dictionary<int, string>();
    /// <summary>
    /// Static, so it outlives any single instance. It is read from and written back to PlayerPrefs
    /// rather than taken from the catalogue, and nothing checks that it names an existing level.
    /// </summary>
    static int currentLevelID;

    /// <summary>
    /// Private, so instances come only through the instance property.
    /// </summary>
    Levels()
    {
        // Runs before the catalogue is built, since the saved ID does not depend on it.
        setupCurrentLevel();

        Level newLevel;
        string name;

        // Gives each level its ID in declaration order and is advanced after every entry. Moving a
        // block renumbers every later level and shifts each of their unlockers.
        int levelNumber=0;

        name = "Germany defence";
        // Each entry follows the same steps: construct with ID, name and four descriptive strings,
        // set texts and spawn pose, optionally set a duration, unlocker or flag count, then
        // register in both maps and advance the ID.
        newLevel = new Level(levelNumber, name, "defence", "mountains", "Munich", "Germany");
        newLevel.description = "Defend our position";
        newLevel.hintMessage = "Stay alive before help from our forces";
        // Read by PlayerScript.Awake, which skips a zero vector for either field. The rotation is
        // given as Euler angles in degrees, here a 180 degree turn about the vertical axis.
        newLevel.startPosition = new Vector3(928, 0.7f, 919);
        newLevel.startRotation = new Vector3(0, 180, 0);
        // Each level created with "defence" sets a duration here: 120, 110, 170, 200, 170 and 300.
        // The other levels keep whatever Level itself defaults to.
        newLevel.gameDuration = 120;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Asia Front";
        newLevel = new Level(levelNumber, name, "attack", "winter", "Himalayas", "Nepal");
        newLevel.description = "Attack enemy base in mountains";
        newLevel.hintMessage = "Find and capture enemy flag";
        newLevel.startPosition = new Vector3(-203, 36.5f,57);
        newLevel.startRotation = new Vector3(0, -23, 0);
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Mosul battle";
        newLevel = new Level(levelNumber, name, "battle", "arabic", "Mosul", "Iraq");
        newLevel.description = "Win the battle";
        newLevel.hintMessage = "Kill all enemies to win";
        newLevel.startPosition = new Vector3(180,15.6f,138);
        newLevel.startRotation = new Vector3(0, 4.5f, 0);
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Mediteranian front";
        newLevel = new Level(levelNumber, name, "attack", "arabic", "Tripoli", "Libya");
        newLevel.description = "Attack and оccupy enemy position";
        newLevel.hintMessage = "Find and capture enemy flag";
        newLevel.startPosition = new Vector3(200, 15.8f, 268);
        newLevel.startRotation = new Vector3(0, 180, 0);
        // Unlocked by the level three places earlier, e.g. 3 - 3 = 0, so "Mediteranian front"
        // needs "Germany defence". Levels 0 to 2 set no unlocker.
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Battle in Indonesia";
        newLevel = new Level(levelNumber, name, "battle", "mountains", "Sintang", "Indonesia");
        newLevel.description = "Win the battle";
        newLevel.hintMessage = "Kill all enemies to win";
        newLevel.startPosition = new Vector3(771,3.7f,959);
        newLevel.startRotation = new Vector3(0, 180, 0);
        // Same rule as the level before: 4 - 3 = 1, so "Battle in Indonesia" needs "Asia Front".
        // The offset comes from a static field read at construction, so changing
        // unlockNextLevelsNumber afterwards leaves already built levels untouched.
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Defence of Russia";
        newLevel = new Level(levelNumber, name, "defence", "winter", "Krasnoyarsk", "Russia");
        newLevel.description = "Survive enemy attack";
        newLevel.hintMessage = "Stay alive before help from our forces";
        newLevel.startPosition = new Vector3(-90,39.6f,-202);
        newLevel.startRotation = new Vector3(0, 172, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        newLevel.gameDuration = 110;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Paris is near";
        newLevel = new Level(levelNumber, name, "attack", "mountains", "Senlis", "France");
        newLevel.description = "Paris forces are near, attack them";
        newLevel.hintMessage = "Find and capture enemy flag";
        newLevel.startPosition = new Vector3(839, 0.8f, 922);
        newLevel.startRotation = new Vector3(0, 180, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Desert Defence";
        newLevel = new Level(levelNumber, name, "defence", "desert1", "Gibson Desert", "Australia");
        newLevel.description = "Defend our position, defend Australia";
        newLevel.hintMessage = "Stay alive before help from our forces";
        newLevel.startPosition = new Vector3(357, 7.5f, 23);
        newLevel.startRotation = new Vector3(0, 50, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        newLevel.gameDuration = 170;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Battle in Mountains";
        newLevel = new Level(levelNumber, name, "battle", "winter", "Nakatsugawa", "Japan");
        newLevel.description = "East front, decisive battle";
        newLevel.hintMessage = "Find sniper and good position to kill all enemies";
        newLevel.startPosition = new Vector3(30, 51, -89);
        newLevel.startRotation = new Vector3(0, 4.5f, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Spanish attack";
        newLevel = new Level(levelNumber, name, "attack", "mountains", "Zaragoza", "Spain");
        newLevel.description = "Occupy enemy's last European base";
        newLevel.hintMessage = "Find and capture enemy flag";
        newLevel.startPosition = new Vector3(969, 0.7f, 654);
        newLevel.startRotation = new Vector3(0, 273, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Ulaanbaatar battle";
        newLevel = new Level(levelNumber, name, "battle", "desert2", "Ulaanbaatar", "Mongolia");
        newLevel.description = "Important battle in Asia";
        newLevel.hintMessage = "Kill all enemies to win";
        newLevel.startPosition = new Vector3(215.8f, -4, 753);
        newLevel.startRotation = new Vector3(0, 273, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Defend Mexico";
        newLevel = new Level(levelNumber, name, "defence", "mountains", "Chihuahua", "Mexico");
        newLevel.description = "Time to defend, Mexico needs you!";
        newLevel.hintMessage = "Stay alive before help from our forces";
        newLevel.startPosition = new Vector3(844, 0.1f, 474);
        newLevel.startRotation = new Vector3(0, 2, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        newLevel.gameDuration = 200;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Al Wadiah Battle";
        newLevel = new Level(levelNumber, name, "battle", "desert3", "Al Wadiah", "Saudi Arabia");
        newLevel.description = "Important battle in Asia";
        newLevel.hintMessage = "Kill all enemies to win";
        newLevel.startPosition = new Vector3(216, -5, 410);
        newLevel.startRotation = new Vector3(0, -90, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "South America Occupation";
        newLevel = new Level(levelNumber, name, "attack", "mountains", "Brasilia", "Brazil");
        newLevel.description = "Occupation of South America";
        newLevel.hintMessage = "Find and capture enemy 3 flags";
        newLevel.startPosition = new Vector3(980.09f,0.7f,861.57f);
        newLevel.startRotation = new Vector3(0, -16, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        // Matches the three flags in the hint text. Only this level and "Sahara Attack" (4) set a
        // flag count; the others keep Level's default.
        newLevel.flagsCount = 3;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "American front";
        newLevel = new Level(levelNumber, name, "defence", "winter", "Newfoundland", "Canada");
        newLevel.description = "Enemy attacking, defend our positions";
        newLevel.hintMessage = "Stay alive before help from our forces";
        newLevel.startPosition = new Vector3(216.6f,27.1f,114.3f);
        newLevel.startRotation = new Vector3(0, 112, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        newLevel.gameDuration = 170;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Sahara Attack";
        newLevel = new Level(levelNumber, name, "attack", "desert3", "Laayoune", "Western Sahara");
        newLevel.description = "Occupy Laayoune";
        newLevel.hintMessage = "Find and capture 4 enemy flags";
        newLevel.startPosition = new Vector3(141.8f, -5, 480.37f);
        newLevel.startRotation = new Vector3(0, 180, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        newLevel.flagsCount = 4;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Defend China";
        newLevel = new Level(levelNumber, name, "defence", "mountains", "Chifeng", "China");
        newLevel.description = "We are surrendered, survive enemy attack";
        newLevel.hintMessage = "Stay alive before help from our forces";
        newLevel.startPosition = new Vector3(697, 7.8f, 836);
        newLevel.startRotation = new Vector3(0, 309.8f, 0);
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        newLevel.gameDuration = 300;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        levelNumber++;

        name = "Final Occupation";
        newLevel = new Level(levelNumber, name, "battle", "mountains", "Antisiranana", "Madagascar");
        newLevel.description = "Enemy escaped to Madagascar,\nlets do the final attack";
        newLevel.hintMessage = "Kill all enemies to win";
        newLevel.startPosition = new Vector3(797.9f, 0.8f, 768.05f);
        newLevel.startRotation = new Vector3(0, 1, 0);
        // 17 - 3 = 14, so "Final Occupation" needs "American front", the last unlocker in the
        // chain.
        newLevel.unlockerLevelId = levelNumber - PlayerModel.unlockNextLevelsNumber;
        levelNameMap.Add(levelNumber, name);
        levels.Add(name, newLevel);
        // The counter ends at 18 and is discarded; nothing stores the level count.
        levelNumber++;

    }

    /// <summary>
    /// Builds the catalogue on first access and returns the same object afterwards. The null check
    /// has no locking.
    /// </summary>
    public static Levels instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Levels();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns the internal dictionary itself, so any change a caller makes is seen by every later
    /// lookup.
    /// </summary>
    public Dictionary<string,Level> getLevels()
    {
        return levels;
    }

    /// <summary>
    /// Two lookups, ID to name and then name to Level. Returns null when the ID is outside 0 to 17
    /// or either lookup fails.
    /// </summary>
    public Level getByIndex(int index)
    {
        string levelName;
        if (levelNameMap.TryGetValue(index, out levelName))
        {
            Level level;
            if (levels.TryGetValue(levelName, out level))
            {
                return level;
            }
        }
        return null;
    }

    /// <summary>
    /// Exact, case-sensitive match on the display name; returns null when absent.
    /// </summary>
    public Level getByName(string name)
    {
        Level level;
        if (levels.TryGetValue(name, out level))
        {
            return level;
        }
        return null;
    }

    /// <summary>
    /// Linear scan over all levels comparing place by string equality. Returns the first match in
    /// dictionary enumeration order, or null.
    /// </summary>
    public Level getByPlace(string place)
    {
        foreach (KeyValuePair<string, Level> kp in levels)
        {
            if(kp.Value.place == place)
            {
                return kp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the static value loaded by setupCurrentLevel or changed by increaseLevel and
    /// setLevel, not a lookup in the catalogue.
    /// </summary>
    public int getCurrentLevelID()
    {
        return currentLevelID;
    }

    /// <summary>
    /// Public, so the saved value can be reloaded. With no saved key it defaults to 1 and writes
    /// that default, so later runs take the first branch.
    /// </summary>
    public void setupCurrentLevel()
    {
        if (PlayerPrefs.HasKey("Level"))
        {
            currentLevelID = PlayerPrefs.GetInt("Level");
        }
        else
        {
            currentLevelID = 1;
            PlayerPrefs.SetInt("Level",1);
        }
    }

    /// <summary>
    /// No upper bound: from 17 this stores 18, for which getByIndex returns null.
    /// </summary>
    public void increaseLevel()
    {
        currentLevelID++;
        PlayerPrefs.SetInt("Level", currentLevelID);
    }

    /// <summary>
    /// Accepts any ID, including negative ones or ones beyond the catalogue, and persists it
    /// immediately.
    /// </summary>
    public void setLevel(int id)
    {
        currentLevelID = id;
        PlayerPrefs.SetInt("Level", currentLevelID);
    }
}
