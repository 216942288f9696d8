/*
 * Gives every game test the same setup and a set of helpers. The first construction snapshots
 * every mutable static field in the game's assemblies. Each construction then puts those values
 * back, swaps collections for new empty ones, captures Console output and installs the scenes, and
 * Dispose restores the console. Helpers open the map or a level by loading a scene and running the
 * engine briefly, find objects, and count printed lines, which is how tests see analytics, ads and
 * hints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the game would: every static of the game, the stand-ins and
/// the example set back to its first value, the scenes installed and the console captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Filled once per process, when the first test is constructed, so it holds the values from
    /// before any test ran; later tests restore from it rather than from an earlier test's
    /// leftovers.
    /// </summary>
    private static Dictionary<FieldInfo, object> firstValues;

    protected GameTest()
    {
        firstValues ??= new[] { typeof(GameManager), typeof(GameObject), typeof(Scenes) }.SelectMany(t => t.Assembly.GetTypes())
            .Where(t => !t.ContainsGenericParameters && !t.Name.Contains('<'))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .ToDictionary(f => f, f => f.GetValue(null));
        foreach (KeyValuePair<FieldInfo, object> first in firstValues)
        {
            // Collections are filled in place, so each test gets a new empty one.
            bool collection = first.Value is IEnumerable && !(first.Value is string) && !(first.Value is Array);
            // A null value is not IEnumerable, so it is restored as null; a filled List, for
            // example, is replaced by a new List of the same runtime type.
            first.Key.SetValue(null, collection ? Activator.CreateInstance(first.Value.GetType()) : first.Value);
        }
        Console.SetOut(output);
        // Installing last registers the scenes into the freshly reset statics, so the loop above
        // does not wipe them.
        Scenes.install();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string printed => output.ToString();

    protected int count(string line)
    {
        // Matches whole lines exactly after dropping a trailing carriage return, so "hint: x" does
        // not match "hint: xy"; a line never printed gives 0.
        return printed.Split('\n').Count(l => l.TrimEnd('\r') == line);
    }

    protected static GameObject find(string name) => GameObject.Find(name);

    protected static GameObject player => GameObject.FindGameObjectWithTag("Player");

    protected static vapp_UIController menus => find("RootUI").GetComponent<vapp_UIController>();

    protected static void openMap()
    {
        EngineHost.loadScene(Scenes.menu);
        EngineHost.run(0.1f);
    }

    protected static void openLevel(int id)
    {
        GameManager.instance.setCurrentLevel(id);
        EngineHost.loadScene(GameManager.instance.getCurrentLevel().scene);
        EngineHost.run(0.2f);
    }

    protected static string[] shownPlaces()
    {
        return Levels.instance.getLevels().Values.Where(l => find(l.place) != null).Select(l => l.place).ToArray();
    }

    protected static GameObject soldierAt(Vector3 offset)
    {
        GameObject soldier = UnityEngine.Object.Instantiate(Scenes.makeSoldier());
        soldier.transform.position = player.transform.position + offset;
        return soldier;
    }

    protected static GameObject[] livingEnemies()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.GetComponent<CapsuleCollider>().enabled).ToArray();
    }

    protected static void hit(GameObject enemy, float damage)
    {
        enemy.GetComponent<EnemyDamageHandler>().Damage(damage);
    }
}
