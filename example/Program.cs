using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one mission as a player would: opens the world map, taps the mission and its Start button,
/// plays the level to the win, taps the map button and closes the interstitial.
/// Usage: dotnet run --project example [place]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.install();
        Level level = args.Length > 0 ? Levels.instance.getByPlace(args[0]) : Levels.instance.getByIndex(0);
        if (level == null)
        {
            Console.WriteLine("No level at " + args[0]);
            return;
        }
        EngineHost.loadScene(Scenes.menu);
        EngineHost.run(1);
        showMap();
        GameObject icon = GameObject.Find("mission_" + level.name);
        if (icon == null)
        {
            Console.WriteLine(level.place + " is locked: pass the mission that unlocks it first");
            return;
        }
        Scenes.tap(icon);
        EngineHost.run(1);
        MissionPopupScript popup = GameObject.FindGameObjectWithTag("MissionPopup").GetComponent<MissionPopupScript>();
        Console.WriteLine("popup: " + popup.popupTitle.text + " | " + popup.placeName.text + " | " + popup.popupStory.text);
        Scenes.tap(GameObject.Find("StartButton"));
        EngineHost.run(1);
        play(level);
        InputManager.simulatedClickButton = "MapButton";
        EngineHost.run(1);
        if (GoogleMobileAd.closeInterstitial())
        {
            EngineHost.run(1);
        }
        showMap();
    }

    // Attack: walk into each flag zone; battle: hit every living enemy; defence: wait out the timer.
    private static void play(Level level)
    {
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        vapp_UIController menus = GameObject.Find("RootUI").GetComponent<vapp_UIController>();
        for (int second = 0; second < 600 && !menus.winMenu.activeSelf && !menus.deathMenu.activeSelf; second++)
        {
            GameObject zone = GameObject.Find("Flag");
            if (zone != null)
            {
                player.position = zone.transform.position;
            }
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.GetComponent<CapsuleCollider>().enabled))
            {
                Console.WriteLine("hit " + enemy.name);
                enemy.GetComponent<EnemyDamageHandler>().Damage(1f);
            }
            EngineHost.run(1);
        }
        Console.WriteLine("win menu: " + menus.winMenu.activeSelf + ", new-level popup: " + menus.newLevelPopup.activeSelf + ", death menu: " + menus.deathMenu.activeSelf);
    }

    private static void showMap()
    {
        string missions = string.Join(", ", Levels.instance.getLevels().Values.Where(l => GameObject.Find(l.place) != null).Select(l => l.place));
        Console.WriteLine("map: " + MenuUIController.instance.hintText.text + " | " + MenuUIController.instance.levelText.text + " | missions: " + missions);
    }
}
