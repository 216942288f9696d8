/*
 * Plain data for one level. The constructor sets six fields, and the rest are assigned afterwards.
 * A gameDuration of 0 means no timer, goalType picks the goal handler, and flagsCount defaults to
 * 1.
 */
using UnityEngine;

public class Level
{
	public int id;
    public string name;
    public string description;
    public string hintMessage;
    public string place;
    public string country;
    /// <summary>
    /// Id of the level that must be passed before the map shows this one.
    /// </summary>
    public int unlockerLevelId;
    public string goalType;
    public string scene;
	public Vector3 startPosition;
	public Vector3 startRotation;
	public int killsCount;
	public int headshotsCount;
	public float gameDuration;
	public int flagsCount = 1;

	public Level(int id, string name, string goalType, string scene, string place, string country){
        this.id = id;
        this.name = name;
        this.goalType = goalType;
        this.scene = scene;
        this.place = place;
        this.country = country;
    }
}
