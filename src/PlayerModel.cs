/*
 * Singleton holding player progress and the sensitivity setting, persisted in PlayerPrefs with
 * in-memory caches for the achieved level and sensitivity. The constructor relies on GetInt
 * returning zero for a missing key to detect a first run, then writes initial values.
 */
using UnityEngine;

public class PlayerModel
{
    private static PlayerModel _instance;

    private int achievedLevel;

    /// <summary>
    /// How far ahead of a passed level unlocks reach; Levels sets each unlocker this far back.
    /// </summary>
    public static int unlockNextLevelsNumber = 3;

    private string sensiticityCached=string.Empty;

    PlayerModel()
    {
        if (PlayerPrefs.GetInt("player_first_run") == 0)
        {
            setAchievedLevel(0);
            PlayerPrefs.SetInt("player_first_run", 1);

            setSensetivity("Normal");
        }
    }

    public static PlayerModel instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerModel();
            }
            return _instance;
        }
    }

    public bool isLevelPassed(int levelId) // getting passed level
    {
        // A negative ID counts as passed, so an unlocker computed below zero never blocks a level.
        if(levelId < 0)
        {
            return true;
        }
        // Each level has its own key, e.g. "isLevelPassed_4". A missing key reads as 0, meaning
        // not passed.
        if (PlayerPrefs.GetInt("isLevelPassed_"+ levelId) > 0)
        {
            return true;
        }
        return false;
    }

    public void setLevelPassed(int levelId)
    {
        PlayerPrefs.SetInt("isLevelPassed_" + levelId,1);
    }

    public int getAchievedLevel()
    {
        // Zero doubles as "not loaded", so while the stored level is 0, every call reads
        // PlayerPrefs again.
        if(achievedLevel <= 0)
        {
            achievedLevel = PlayerPrefs.GetInt("player_level");
        }
        return achievedLevel;
    }

    public void setAchievedLevel(int number)
    {
        achievedLevel = number;
        PlayerPrefs.SetInt("player_level",achievedLevel);
    }

    public string getSensetivity()
    {
        // Same idea for the setting: an empty string means not loaded, and a missing key yields
        // "Normal".
        if(sensiticityCached == string.Empty)
        {
            sensiticityCached  = PlayerPrefs.GetString("sensetivity_setting","Normal");
        }
        return sensiticityCached;
    }

    public void setSensetivity(string type)
    {
        sensiticityCached = type;
        PlayerPrefs.SetString("sensetivity_setting",type);
    }
}
