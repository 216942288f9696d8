/*
 * Builds the game's scenes in code for the stub engine host and taps the screen for the player.
 * install sets the screen size and app id, registers build as EngineHost.buildScene, and stores
 * one level prefab per level under "Levels/<place>" in the resources, all sharing one soldier
 * prefab. When the host loads a scene, build makes the world map for "menu" and the level
 * scaffolding for any other name. Every root object starts switched off through obj and is
 * switched on at the end of build, so all objects exist before any Awake runs. tap turns an
 * object's world position into a screen point through Camera.main and sends a Began and an Ended
 * touch, each in a frame of its own.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part: builds the objects that the game's scenes and level prefabs hold (art is blank
/// placeholders) and taps the screen as the player's finger would.
/// </summary>
public static class Scenes
{
    public const string menu = "menu";

    /// <summary>
    /// Root objects made by obj since the last build, all still inactive; build switches them on
    /// and empties the list. Children aren't listed: they stay active and start running when their
    /// root does.
    /// </summary>
    private static List<GameObject> built = new List<GameObject>();

    public static void install()
    {
        // The screen size sets the stub camera's pixel scale: with orthographicSize 1 and height
        // 1080 there are 2/1080 world units per pixel, so 540 pixels per unit.
        Screen.width = 1920;
        Screen.height = 1080;
        Application.identifier = "com.example.shooter";
        // Has to come before any EngineHost.loadScene, since loadScene hands the scene name to
        // buildScene.
        EngineHost.buildScene = build;
        // One soldier prefab serves every battle level's born position.
        GameObject soldier = makeSoldier();
        foreach (Level level in Levels.instance.getLevels().Values)
        {
            // Stored under the path that Resources.Load is given, "Levels/" plus the place.
            EngineHost.resources["Levels/" + level.place] = makeLevel(level, soldier);
        }
    }

    // Objects are built switched off and switched on together, so each Awake finds its neighbours.
    private static void build(string name)
    {
        if (name == menu)
        {
            buildMap();
        }
        else
        {
            // Any name other than menu gets the same level scaffolding.
            buildLevel();
        }
        // The roots are switched on in the order they were made.
        built.ForEach(o => o.SetActive(true));
        // Emptying the list keeps the next build from switching on objects of a scene that
        // loadScene has since removed.
        built.Clear();
    }

    private static GameObject obj(string name, GameObject parent = null, Vector3 position = default)
    {
        GameObject gameObject = new GameObject(name);
        // Only roots are switched off; a child keeps its own active flag and runs once its root
        // does.
        if (parent == null)
        {
            gameObject.SetActive(false);
            built.Add(gameObject);
        }
        else
        {
            gameObject.transform.parent = parent.transform;
        }
        gameObject.transform.position = position;
        return gameObject;
    }

    private static TextMesh text(string name, GameObject parent = null)
    {
        return obj(name, parent).AddComponent<TextMesh>();
    }

    private static AudioClip clip(string name)
    {
        return new AudioClip { name = name };
    }

    private static void buildMap()
    {
        GameObject camera = obj("Main Camera", null, new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        Camera view = camera.AddComponent<Camera>();
        // On a 1920 by 1080 screen this view spans about 3.56 by 2 world units around the camera.
        view.orthographicSize = 1;
        camera.AddComponent<InputManager>().uiCamera = view;
        MenuUIController controller = camera.AddComponent<MenuUIController>();
        controller.hintText = text("HintText");
        controller.levelText = text("LevelText");
        controller.loadingScreen = obj("LoadingScreen");
        controller.defaultHintText = "Choose your mission";
        controller.winHintText = "Mission complete, choose the next one";
        controller.deathHintText = "Mission failed, try again";
        // Sits behind the icons at z 1, so a ray along +z through the map meets any icon first.
        obj("WorldMapPlane", null, new Vector3(0, 0, 1)).AddComponent<BoxCollider>().size = new Vector3(10, 4, 0.1f);
        makeSounds();

        GameObject popup = obj("MissionPopup", null, new Vector3(0, 0, -1));
        popup.tag = "MissionPopup";
        // Being out of the list, the popup and its children are never switched on by build.
        built.Remove(popup);  // hidden until an icon shows it
        MissionPopupScript popupScript = popup.AddComponent<MissionPopupScript>();
        popupScript.popupTitle = text("Title", popup);
        popupScript.placeName = text("Place", popup);
        popupScript.popupStory = text("Story", popup);
        popupScript.missionIcon = obj("Icon", popup).AddComponent<MeshRenderer>();
        obj("PopupBackground", popup, new Vector3(0, 0, -1)).AddComponent<BoxCollider>().size = new Vector3(3, 1.5f, 0.1f);
        // At z -1.1 the button is nearer the camera than the background at -1, so a ray along +z
        // hits the button first.
        obj("StartButton", popup, new Vector3(0.8f, -0.4f, -1.1f)).AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.3f, 0.1f);

        Material attack = new Material { color = new Color(1, 0.5f, 0.5f) };
        Material defence = new Material { color = new Color(0.5f, 0.5f, 1) };
        Material battle = new Material { color = new Color(1, 1, 0.5f) };
        // Stops at the first index with no level, so only levels numbered without a gap from 0 get
        // an icon.
        for (int id = 0; Levels.instance.getByIndex(id) != null; id++)
        {
            // Six icons per row, 1.6 apart from x -4, rows 1.2 apart going down from y 1.2; id 7
            // lands at (-4 + 1 * 1.6, 1.2 - 1 * 1.2) = (-2.4, 0).
            Vector3 position = new Vector3(-4 + id % 6 * 1.6f, 1.2f - id / 6 * 1.2f, 0);
            // Named after the place: Program's showMap counts a mission as shown when an object
            // with its place name exists.
            GameObject place = obj(Levels.instance.getByIndex(id).place, null, position);
            MissionObjectScript mission = place.AddComponent<MissionObjectScript>();
            mission.missionPopup = popupScript;
            mission.attackIconMaterial = attack;
            mission.defenceIconMaterial = defence;
            mission.battleIconMaterial = battle;
            mission.attackColor = new Color(1, 0, 0);
            mission.defenceColor = new Color(0, 0, 1);
            mission.battleColor = new Color(1, 1, 0);
            text("Title", place);
            GameObject icon = obj("Icon", place, position);
            icon.AddComponent<MeshRenderer>().material = new Material { color = new Color(1, 1, 1) };
            icon.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.1f);
            icon.AddComponent<MissionIconScript>();
        }
    }

    private static void makeSounds()
    {
        // Both scenes call this, so each gets its own SoundEffects, whose Awake replaces the
        // static instance.
        GameObject sounds = obj("SoundEffects");
        sounds.AddComponent<AudioSource>();
        SoundEffects effects = sounds.AddComponent<SoundEffects>();
        effects.buttonClick = clip("button click");
        effects.headShotShout = clip("headshot shout");
    }

    private static void buildLevel()
    {
        obj("InputManager").AddComponent<InputManager>();
        GameObject player = obj("AdvancedPlayerMobile", null, new Vector3(0, 1, 0));
        player.tag = "Player";
        player.AddComponent<vp_FPPlayerEventHandler>();
        player.AddComponent<vp_FPController>();
        player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        player.AddComponent<PlayerScript>().sitDownDeltaY = 0.3f;
        GameObject camera = obj("FPSCamera", player, new Vector3(0, 1.6f, 0));
        camera.AddComponent<vp_FPCamera>();
        PlayerFootstepScript footsteps = camera.AddComponent<PlayerFootstepScript>();
        footsteps.footstepSounds.Add(clip("step left"));
        footsteps.footstepSounds.Add(clip("step right"));
        footsteps.RandomPitch = new Vector2(0.9f, 1.1f);

        GameObject tracker = obj("TimeTracker");
        tracker.AddComponent<TextMesh>();
        tracker.AddComponent<TimeTracker>();
        GameObject music = obj("GameMusicManager");
        music.AddComponent<AudioSource>();
        GameMusicManager musicManager = music.AddComponent<GameMusicManager>();
        musicManager.defaultMusic = clip("calm music");
        musicManager.battleMusic = clip("battle music");
        makeSounds();

        // Program.play finds the menus through this name.
        GameObject ui = obj("RootUI");
        vapp_UIController menus = ui.AddComponent<vapp_UIController>();
        menus.winMenu = makeMenu("WinMenu", ui);
        // A child of the win menu, so it only runs while the win menu is open; openWinMenu sets it
        // to its argument.
        menus.newLevelPopup = obj("NewLevelPopup", menus.winMenu);
        menus.newLevelPopup.SetActive(false);
        menus.deathMenu = makeMenu("DeathMenu", ui);
        obj("GameLevelLoader").AddComponent<GameLevelLoader>();
    }

    private static GameObject makeMenu(string name, GameObject ui)
    {
        GameObject menu = obj(name, ui);
        // Menus start switched off; openWinMenu and openDeathMenu switch them on, and Program.play
        // stops once either is active.
        menu.SetActive(false);
        // Program presses it by name through InputManager.simulatedClickButton, not by a tap.
        obj("MapButton", menu).AddComponent<BoxCollider>();
        return menu;
    }

    // Battle levels get a born position ahead of the start pose, attack levels their flag zones.
    private static GameObject makeLevel(Level level, GameObject soldier)
    {
        // A prefab root survives loadScene, which removes only non-prefab roots.
        GameObject root = EngineHost.prefab(level.place);
        if (level.goalType == "battle")
        {
            // Battle levels place their born position 15 units along +z from the start position.
            BornScript born = obj("BornPosition", root, level.startPosition + new Vector3(0, 0, 15)).AddComponent<BornScript>();
            born.enemies = new[] { soldier };
            born.bornFrequency = new Vector2(1, 3);
            born.bornRadius = 3;
            born.producingLimit = 3;
            born.enemyLimit = 2;
            born.enemyParams = new BornScript.EnemyParams();
        }
        // Zero passes for any goal type other than attack; with flagsCount 3 the zones sit 20, 40
        // and 60 units along +x from the start.
        for (int flag = 0; level.goalType == "attack" && flag < level.flagsCount; flag++)
        {
            // Every zone is named Flag, the name Program.play looks up to move the player in.
            GameObject zone = obj("Flag", root, level.startPosition + new Vector3(20 * (flag + 1), 0, 0));
            BoxCollider area = zone.AddComponent<BoxCollider>();
            area.size = new Vector3(4, 4, 4);
            // A 4-unit trigger box, so EngineHost's trigger pass sends OnTriggerEnter to both
            // sides when a collider starts overlapping it.
            area.isTrigger = true;
            zone.AddComponent<EnterEventSender>();
        }
        return root;
    }

    public static GameObject makeSoldier()
    {
        GameObject soldier = EngineHost.prefab("Soldier");
        soldier.tag = "Enemy";
        soldier.AddComponent<Animator>();
        soldier.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        // Program.play treats an enemy as alive only while this collider is enabled.
        soldier.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        soldier.AddComponent<MoveScript>();
        soldier.AddComponent<FreezeScript>();
        soldier.AddComponent<EnemyLeavePickupScript>().enemyPickups = new[] { makePickup("AmmoPickup"), makePickup("HealthPickup") };
        soldier.AddComponent<EnemyDamageHandler>();
        soldier.AddComponent<EnemyScript>();
        obj("Weapon", soldier).AddComponent<vp_Shooter>();
        return soldier;
    }

    private static GameObject makePickup(string name)
    {
        GameObject pickup = EngineHost.prefab(name);
        pickup.AddComponent<vp_Respawner>();
        return pickup;
    }

    public static void tap(GameObject target)
    {
        // Needs a camera tagged MainCamera, which only the map scene builds here. With that camera
        // at (0, 0, -10), an icon at (-2.4, 0) maps to x = -2.4 * 540 + 960 = -336 and y = 540.
        Vector2 point = Camera.main.WorldToScreenPoint(target.transform.position);
        // Press and release each get a frame, so the game sees them in separate Updates.
        touch(point, TouchPhase.Began);
        touch(point, TouchPhase.Ended);
        // Input.touches persists between frames, so without this the Ended touch would repeat
        // every later frame.
        Input.touches = new Touch[0];
    }

    public static void touch(Vector2 point, TouchPhase phase)
    {
        // Replaces any earlier touches with this single one, then advances time by one step.
        Input.touches = new[] { new Touch { position = point, phase = phase } };
        EngineHost.frame();
    }
}
