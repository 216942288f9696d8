/*
 * Drives the game's enemy scripts through EngineHost frames. Each test opens a level or builds
 * objects, places soldiers relative to the player, and advances simulated time. It then checks
 * animator flags, positions, activation and printed lines. The GameTest base supplies openLevel,
 * soldierAt, player, livingEnemies, hit, count and find.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Enemy soldiers, their death, freezing and removal.
public class EnemyTests : GameTest
{
    /// <summary>
    /// Steps one frame of EngineHost.step at a time for about the given seconds and returns true at
    /// the first frame that ends with the flag set; a flag set and cleared within one frame is
    /// never seen.
    /// </summary>
    private static bool seen(GameObject enemy, string flag, float seconds)
    {
        for (float time = 0; time < seconds; time += EngineHost.step)
        {
            EngineHost.frame();
            if (enemy.GetComponent<Animator>().GetBool(flag))
            {
                return true;
            }
        }
        return false;
    }

    [Fact]
    public void EnemyAI_seesPlayerAimsShootsReloadsAndAimsLowerAtCrouch()
    {
        openLevel(0);
        GameObject soldier = soldierAt(new Vector3(0, 0, -7));  // facing the player, in range
        vp_Shooter gun = soldier.GetComponentInChildren<vp_Shooter>();
        // The gun's fire point fix is expected to be in place as soon as soldierAt returns.
        Assert.Equal(new Vector3(0, 1.6f, 0), gun.firePointFix);
        Assert.True(seen(soldier, "aim", 1));
        Assert.True(seen(soldier, "shoot", 5));
        // Once the soldier shoots, the music manager's source should have switched to the battle
        // clip.
        Assert.Same(GameMusicManager.instance.battleMusic, find("GameMusicManager").GetComponent<AudioSource>().clip);
        // Pitch runs from 0 to 360 and looking down raises it, so aiming at the crouched player
        // must add more than 2 degrees within half a second.
        float standingPitch = soldier.transform.rotation.eulerAngles.x;
        player.GetComponent<PlayerScript>().sitDownAction();
        EngineHost.run(0.5f);
        Assert.True(soldier.transform.rotation.eulerAngles.x > standingPitch + 2);
        // TryFire counts every shot, so by now more than 10 shots must have been fired.
        Assert.True(gun.shotsFired > 10);
        // After enough shots the soldier reloads within 10 s, then aims again within 2 s.
        Assert.True(seen(soldier, "reload", 10));
        Assert.True(seen(soldier, "aim", 2));
    }

    [Fact]
    public void EnemyModes_keepPositionCrouchesInPlaceAndAggressiveAttacks()
    {
        openLevel(0);
        GameObject keeper = soldierAt(new Vector3(0, 0, 30));
        keeper.SendMessage("keepPositionMessage");
        // The born parameters are copied onto EnemyScript and FreezeScript; after both messages
        // the keeper may stray at most 0.5 from its post.
        keeper.SendMessage("installBornParams", new BornScript.EnemyParams { seePlayerRange = 20, freezeDistance = 50 });
        Assert.Equal(20, keeper.GetComponent<EnemyScript>().seePlayerRange);
        Assert.Equal(0.5f, keeper.GetComponent<EnemyScript>().maxDistanceFromPosition);
        Assert.Equal(50, keeper.GetComponent<FreezeScript>().freezeDistance);
        Vector3 post = keeper.transform.position;
        Assert.True(seen(keeper, "sit", 10));
        EngineHost.frame();
        // One frame after the sit flag, the crouched capsule's centre is at 0.26, to 3 decimals.
        Assert.Equal(0.26f, keeper.GetComponent<CapsuleCollider>().center.y, 3);
        Assert.True(Vector3.Distance(post, keeper.transform.position) < 0.01f);

        GameObject attacker = soldierAt(new Vector3(20, 0, 20));
        attacker.SendMessage("beAgressiveMessage");
        // beAgressiveMessage sets aim at once, before any frame runs.
        Assert.True(attacker.GetComponent<Animator>().GetBool("aim"));
        float distance = Vector3.Distance(attacker.transform.position, player.transform.position);
        EngineHost.run(20);  // up to 5 s of aiming, then it runs or walks at the player
        Assert.True(Vector3.Distance(attacker.transform.position, player.transform.position) < distance - 3);
    }

    [Fact]
    public void EnemyHit_alertsBuddiesAndDeathCountsDropsAndRemoves()
    {
        openLevel(2);
        // Standing 20 units back, the player is outside their sight, so only the hit can alert the
        // second soldier.
        player.transform.position += new Vector3(0, 0, -20);  // out of their sight
        EngineHost.run(5);
        GameObject[] pair = livingEnemies();
        hit(pair[0], 0.5f);
        // One hit leaves 50 health; the second identical hit kills and gives one kill event,
        // written as the Analytics stub prints it.
        Assert.Equal(50, pair[0].GetComponent<Animator>().GetFloat("health"));
        Assert.True(pair[1].GetComponent<Animator>().GetBool("aim"));
        hit(pair[0], 0.5f);
        Assert.Equal(1, count("event: game kill"));
        EngineHost.run(3);
        // The drop is an ammo or a health pickup clone, and its respawner is off so it does not
        // return.
        GameObject pickup = GameObject.Find("AmmoPickup(Clone)") ?? GameObject.Find("HealthPickup(Clone)");
        Assert.False(pickup.GetComponent<vp_Respawner>().enabled);
        Assert.False(pair[0] == null);
        EngineHost.run(3);
        // The body is still there after 3 s but gone after 6 s, so deadViewTime lies between them.
        Assert.True(pair[0] == null);  // after deadViewTime
        EngineHost.run(22);
        // 22 more seconds make 28 s since the kill, past the pickup's 25 s.
        Assert.True(pickup == null);  // after 25 s

        GameManager.instance.addShot("head");
        Assert.Equal("headshot shout", find("SoundEffects").GetComponent<AudioSource>().clip.name);
        Assert.Equal(1, count("event: game headshot"));
    }

    [Fact]
    public void Freeze_sleepsFarEnemyWakesItNearAndLeavesDisabledOnesOff()
    {
        openLevel(0);
        GameObject far = soldierAt(new Vector3(0, 0, 250));
        GameObject questEnemy = soldierAt(new Vector3(0, 0, 20));
        EngineHost.run(0.1f);
        questEnemy.SetActive(false);
        EngineHost.run(3);
        // Within 3 s the soldier 250 units away freezes; bringing the player to 100 units wakes
        // it.
        Assert.False(far.activeSelf);
        player.transform.position = far.transform.position + new Vector3(0, 0, -100);
        EngineHost.run(3);
        Assert.True(far.activeSelf);
        player.transform.position = questEnemy.transform.position + new Vector3(0, 0, -10);
        EngineHost.run(3);
        // The quest enemy, switched off by hand, stays off even with the player 10 units from it.
        Assert.False(questEnemy.activeSelf);

        questEnemy.SetActive(true);  // the quest lets it back in; it freezes and wakes like the rest
        EngineHost.run(3);
        player.transform.position = far.transform.position;
        EngineHost.run(3);
        Assert.False(questEnemy.activeSelf);
        player.transform.position = questEnemy.transform.position + new Vector3(0, 0, -10);
        EngineHost.run(3);
        Assert.True(questEnemy.activeSelf);
    }

    [Fact]
    public void RemovalZone_removesEnemyAndItsBornPositionReplacesIt()
    {
        openLevel(2);
        EngineHost.run(5);
        GameObject[] pair = livingEnemies();
        GameObject zone = new GameObject("RemovePosition");
        // A trigger box 50 units from the player is the removal zone; a soldier moved into it is
        // gone within 0.1 s.
        zone.transform.position = player.transform.position + new Vector3(50, 0, 0);
        BoxCollider area = zone.AddComponent<BoxCollider>();
        area.isTrigger = true;
        zone.AddComponent<EnemyRemovePositionScript>();
        pair[0].transform.position = zone.transform.position;
        EngineHost.run(0.1f);
        Assert.True(pair[0] == null);
        EngineHost.run(4);
        // Within 4 s its born position spawns a replacement, so two enemies live again.
        Assert.Equal(2, livingEnemies().Length);
    }

    [Fact]
    public void Move_enemySentAlongZMovesAlongZ()
    {
        GameObject walker = new GameObject("Walker");
        walker.AddComponent<CharacterController>();
        walker.AddComponent<CapsuleCollider>();
        MoveScript move = walker.AddComponent<MoveScript>();
        move.setDirection(Vector3.forward);
        EngineHost.frame();
        // One move call per frame for 50 frames must carry z to walkSpeed, to one decimal: one
        // second of travel straight along z, with x left at 0.
        for (int frame = 0; frame < 50; frame++)
        {
            move.move(move.walkSpeed);
            EngineHost.frame();
        }
        Assert.Equal(0, walker.transform.position.x);
        Assert.Equal(move.walkSpeed, walker.transform.position.z, 1);
    }
}
