/*
 * Covers enemy behaviour: walking, turning at walls and ledges, charging, jumping, and death by
 * stomp, bullet or invincible contact, along with the bosses, their minions and the wrappers that
 * manage enemies. Begin loads a scene and builds a player at x 20, an inactive Prefabs holder with
 * a Smoke object, and an inactive Exit referenced by a BossLevelPassTrigger, so the boss tests can
 * check when the exit turns on. Enemy builds each enemy with faked skin ray contacts, and the
 * tests edit those contacts to stand in for walls and ground. Touch places the player or a bullet
 * at a chosen angle around an enemy and raises the trigger message. State and Dead judge outcomes
 * from the animator's current state.
 */
using System.Linq;
using CreativeSpore.SmartColliders;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Enemies in a small level: the player, each enemy under its wrapper, and contacts raised with
/// SendMessage as the physics engine would raise them.
/// </summary>
public class EnemyTests
{
    /// <summary>
    /// Begin resets all of these on each call, including the second Begin in the worm test.
    /// </summary>
    GameObject player, smoke, exit;
    SmartPlatformController controller;
    Transform prefabs;

    void Begin(string sceneName = "World1-1")
    {
        Setup.NewSave();
        Host.Start();
        SceneManager.LoadScene(sceneName);
        Host.Run(Host.FrameTime);
        player = Host.Make("Player");
        player.tag = "Player";
        controller = player.AddComponent<SmartPlatformController>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.transform.position = new Vector3(20, 0, 0);
        // Prefabs stays inactive, so the smoke object and the minion templates placed under it
        // don't act on their own.
        prefabs = Host.Make("Prefabs", null, false).transform;
        smoke = Host.Make("Smoke", prefabs);
        exit = Host.Make("Exit", null, false);
        Host.Make("BossLevelPassTrigger").AddComponent<BossLevelPassTrigger>().levelExit = exit;
    }

    /// <summary>An enemy with its body, animator and skin rays, under a wrapper, standing on ground.</summary>
    T Enemy<T>(string name, float x, Transform parent = null) where T : MonoBehaviour, new()
    {
        // With no parent given, a new Wrapper object is made for the enemy. The enemy starts
        // inactive, so its components are in place before it wakes.
        GameObject obj = Host.Make(name, parent ?? Host.Make(name + "Wrapper").transform, false);
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<Animator>();
        obj.AddComponent<BoxCollider2D>();
        // The skin rays start with no wall contact on the right and with both bottom rays touching
        // ground. Tests change these entries by index, so the list lengths must stay one and two.
        SmartRectCollider2D rays = obj.AddComponent<SmartRectCollider2D>();
        rays.SkinRightRayContacts.Add(false);
        rays.SkinBottomRayContacts.AddRange(new[] { true, true });
        T enemy = obj.AddComponent<T>();
        // Only enemy types that declare a public smokeEffect field get the smoke object. For other
        // types GetField returns null, and the null-conditional call skips the assignment.
        typeof(T).GetField("smokeEffect")?.SetValue(enemy, smoke);
        obj.transform.position = new Vector3(x, 0, 0);
        obj.SetActive(true);
        return enemy;
    }

    /// <summary>The player touches the enemy from the given angle off straight up.</summary>
    void Touch(Component enemy, float degrees, GameObject by = null)
    {
        by = by ?? player;
        by.transform.position = enemy.transform.position + new Vector3((float)System.Math.Sin(degrees * Mathf.Deg2Rad), Mathf.Cos(degrees * Mathf.Deg2Rad), 0);
        // The toucher is placed one unit from the enemy, along the given angle measured from
        // straight up. At 0 degrees it is directly above, at 90 it is level on the right, and at
        // 70 it is at about (0.94, 0.34) from the enemy.
        enemy.gameObject.SendMessage("OnTriggerEnter2D", by.GetComponent<Collider2D>());
    }

    GameObject Bullet()
    {
        // The bullet is tagged Bullet and has a collider. The asserts expect it to be destroyed
        // within a frame of hitting an enemy.
        GameObject bullet = Host.Make("Axe");
        bullet.tag = "Bullet";
        bullet.AddComponent<BoxCollider2D>();
        return bullet;
    }

    static string State(Component enemy)
    {
        // Only these six states are looked for; in any other state this returns null. The frog
        // boss test expects null while its boss is in Engine.Undrawn.
        string[] states = { "Walk", "Aggro", "Die", "Dying", "Jumping", "Landing" };
        return states.FirstOrDefault(s => enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(s));
    }

    static SmartRectCollider2D Rays(Component enemy)
    {
        return enemy.GetComponent<SmartRectCollider2D>();
    }

    static bool Dead(Component enemy)
    {
        // A destroyed enemy counts as dead through Unity's overloaded null check. Otherwise the
        // enemy is dead when its animator is in Die, or in Dying if that is its current state.
        return enemy == null || enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(State(enemy) == "Dying" ? "Dying" : "Die");
    }

    [Fact]
    public void TheCowWalksTurnsAndChargesAGroundedPlayer()
    {
        Begin();
        Cow cow = Enemy<Cow>("Cow", 0);
        cow.walkSpeed = 1f;
        cow.attackDistance = 3f;
        cow.moveDistance = 2f;
        GameObject brick = Host.Make("Brick");
        brick.tag = "Brick";
        brick.AddComponent<BoxCollider2D>();
        brick.AddComponent<Brick>().brickType = Brick.BrickType.Special;
        // After half a second of walking at speed 1, the cow has moved right.
        Host.Run(0.5f);
        Assert.True(cow.transform.position.x > 0f);
        // A Special brick touched while the cow walks survives. The same brick is destroyed later,
        // when the cow touches it during its charge.
        cow.gameObject.SendMessage("OnTriggerEnter2D", brick.GetComponent<Collider2D>());
        Host.Run(Host.FrameTime);
        Assert.True(brick != null);

        // Losing the second bottom ray contact turns the cow to scale x -1. It is still turned
        // after 0.6 seconds and faces back to 1 within another 0.2 seconds.
        Rays(cow).SkinBottomRayContacts[1] = false;
        Host.Run(Host.FrameTime);
        Assert.Equal(-1f, cow.transform.localScale.x);
        Host.Run(0.6f);
        Assert.Equal(-1f, cow.transform.localScale.x);
        Host.Run(0.2f);
        Assert.Equal(1f, cow.transform.localScale.x);
        Rays(cow).SkinBottomRayContacts[1] = true;

        // The player is two units left of the cow and half a unit up. The cow keeps walking until
        // the player is grounded, then enters Aggro facing left. From standstill it moves more
        // than 0.3 units left in 0.7 seconds.
        float x = cow.transform.position.x;
        player.transform.position = new Vector3(x - 2, 0.5f, 0);
        Host.Run(1f);
        Assert.Equal("Walk", State(cow));
        controller.IsGrounded = true;
        Host.Run(1.1f);
        Assert.Equal(("Aggro", -1f), (State(cow), cow.transform.localScale.x));
        cow.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        x = cow.transform.position.x;
        Host.Run(0.7f);
        Assert.True(cow.transform.position.x < x - 0.3f);
        cow.gameObject.SendMessage("OnTriggerEnter2D", brick.GetComponent<Collider2D>());
        Host.Run(Host.FrameTime);
        Assert.True(brick == null);
        // A contact on the right skin ray ends the charge, and the cow is back in Walk within one
        // frame.
        Rays(cow).SkinRightRayContacts[0] = true;
        Host.Run(Host.FrameTime);
        Assert.Equal("Walk", State(cow));
    }

    [Fact]
    public void AStompKillsTheCowAndTheSmokeAndRemovalFollow()
    {
        Begin();
        Cow cow = Enemy<Cow>("Cow", 0);
        cow.thisDieReboundForce = 8f;
        Host.Run(Host.FrameTime);
        // The player falls onto the cow at 70 degrees. This kills the cow, turns off its collider,
        // leaves stealth off, and sets the player's y velocity to the cow's rebound force of 8.
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(1, -5);
        Touch(cow, 70);
        Assert.Equal(("Die", 8f), (State(cow), player.GetComponent<Rigidbody2D>().velocity.y));
        Assert.False(cow.GetComponent<Collider2D>().enabled);
        Assert.False(controller.isStealth);
        // The smoke clone appears between 0.7 and 0.9 seconds after the stomp, and the cow is
        // destroyed by 1.1 seconds.
        Host.Run(0.7f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Smoke(Clone)");
        Host.Run(0.2f);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Smoke(Clone)");
        Host.Run(0.2f);
        Assert.True(cow == null);
    }

    [Fact]
    public void EggsStartFacingThePlayerAndTurnAtWalls()
    {
        Begin();
        player.transform.position = new Vector3(-5, 0, 0);
        // With the player at x -5, both enemies walk left at speed 1. After one second the egg is
        // near x -1 and the miniboss near x 9.
        Egg egg = Enemy<Egg>("Egg", 0);
        Egg_MiniBoss mini = Enemy<Egg_MiniBoss>("Egg_MiniBoss", 10);
        egg.walkSpeed = mini.walkSpeed = 1f;
        Host.Run(1f);
        Assert.InRange(egg.transform.position.x, -1f, -0.9f);
        Assert.InRange(mini.transform.position.x, 8.9f, 9.1f);
        // One frame of right wall contact turns the egg, after which it moves right.
        Rays(egg).SkinRightRayContacts[0] = true;
        Host.Run(Host.FrameTime);
        Rays(egg).SkinRightRayContacts[0] = false;
        float x = egg.transform.position.x;
        Host.Run(0.5f);
        Assert.True(egg.transform.position.x > x);
        // Once the egg is in Engine.Undrawn, its x stays unchanged over half a second.
        Engine.Undrawn.Add(egg.gameObject);
        Host.Run(Host.FrameTime);
        x = egg.transform.position.x;
        Host.Run(0.5f);
        Assert.Equal(x, egg.transform.position.x);
    }

    [Fact]
    public void StompsInvinciblePlayersBulletsAndStealthFollowEachEnemysRule()
    {
        Begin();
        // Each entry pairs a spawner with a stomp angle. A touch 5 degrees further from vertical
        // counts as a side contact, and a touch 5 degrees closer counts as a stomp.
        foreach (var (spawn, stomp) in new (System.Func<MonoBehaviour>, float)[]
        {
            (() => Enemy<Cow>("Cow", 0), 75f), (() => Enemy<Egg>("Egg", 0), 45f), (() => Enemy<Egg_MiniBoss>("Mini", 0), 45f),
            (() => Enemy<Frog>("Frog", 0), 45f), (() => Enemy<Frog_MiniBoss>("FrogMini", 0), 45f)
        })
        {
            // Each new enemy gets one frame before it is touched.
            System.Func<MonoBehaviour> make = () =>
            {
                MonoBehaviour made = spawn();
                Host.Run(Host.FrameTime);
                return made;
            };
            MonoBehaviour enemy = make();
            // A side touch turns on the player's stealth and leaves the enemy alive. A second side
            // touch during stealth still doesn't kill it.
            Touch(enemy, stomp + 5);
            Assert.True(controller.isStealth && !Dead(enemy));
            Touch(enemy, stomp + 5);
            Assert.False(Dead(enemy));
            controller.isStealth = false;
            // With stealth cleared, the near-vertical touch kills the enemy.
            Touch(enemy, stomp - 5);
            Assert.True(Dead(enemy));

            enemy = make();
            GameObject bullet = Bullet();
            // A bullet from the side kills every one of these enemy types and is gone one frame
            // later.
            Touch(enemy, 90, bullet);
            Host.Run(Host.FrameTime);
            Assert.True(Dead(enemy) && bullet == null);

            enemy = make();
            // An invincible player kills even from the side, and stealth stays off.
            controller.isInvincible = true;
            Touch(enemy, 90);
            controller.isInvincible = false;
            Assert.True(Dead(enemy) && !controller.isStealth);
        }
    }

    [Fact]
    public void TheEggBossTakesFourStompsAndSpawnsMinionsWhileBoosted()
    {
        Begin("World1-Boss");
        Transform minions = Host.Make("MiniBosses").transform;
        // The minion template sits under the inactive Prefabs holder. Spawned copies are expected
        // under MiniBosses.
        Egg_MiniBoss minion = Enemy<Egg_MiniBoss>("Minion", 0, prefabs);
        Egg_Boss boss = Enemy<Egg_Boss>("Egg_Boss", 0);
        boss.miniBoss = minion.gameObject;
        boss.miniBosses = minions;
        // The guard has one HP, isNeedPassLevel false and an empty minion holder. It dies from one
        // stomp and leaves the exit off.
        Egg_Boss guard = Enemy<Egg_Boss>("Guard", 10);
        guard.HP = 1;
        guard.isNeedPassLevel = false;
        guard.miniBosses = Host.Make("NoMinions").transform;
        Host.Run(Host.FrameTime);
        Touch(guard, 30);
        Assert.Equal(("Die", false), (State(guard), exit.activeSelf));
        // The first stomp raises the boss's walkSpeed to 5. After 2.2 seconds it is back to 3, and
        // MiniBosses holds three minions.
        Touch(boss, 30);
        Assert.Equal(5f, boss.walkSpeed);
        Host.Run(2.2f);
        Assert.Equal((3f, 3), (boss.walkSpeed, minions.childCount));
        Touch(boss, 30);
        Touch(boss, 30);
        Assert.False(exit.activeSelf);
        // Here a 60 degree touch is a side contact that gives stealth, while the 30 degree touches
        // count as stomps. The fourth counted stomp kills the boss, turns on the exit and puts
        // every minion in Die, and the boss is destroyed within 1.1 seconds.
        Touch(boss, 60);
        Assert.True(controller.isStealth);
        Touch(boss, 30);
        Assert.Equal("Die", State(boss));
        Assert.True(exit.activeSelf);
        Assert.All(minions.Cast<Transform>(), m => Assert.Equal("Die", State(m)));
        Host.Run(1.1f);
        Assert.True(boss == null);
    }

    [Fact]
    public void FrogsJumpTowardThePlayerAndLand()
    {
        Begin();
        GameObject wrapper = Host.Make("FrogWrapper", null, false);
        Frog frog = Enemy<Frog>("Frog", 0, wrapper.transform);
        wrapper.AddComponent<FrogManager>();
        // The first frog sits under a FrogManager wrapper, and the miniboss gets its own plain
        // wrapper. With the player at x -2, both face left and are Jumping after 1.6 seconds.
        wrapper.SetActive(true);
        Frog_MiniBoss mini = Enemy<Frog_MiniBoss>("FrogMini", 10);
        frog.attackDistance = mini.attackDistance = 3f;
        player.transform.position = new Vector3(-2, 0, 0);
        Host.Run(1.6f);
        Assert.Equal(("Jumping", -1f), (State(frog), frog.transform.localScale.x));
        Assert.Equal(("Jumping", -1f), (State(mini), mini.transform.localScale.x));
        // jump is called directly, and the frog's y velocity becomes 5.
        frog.gameObject.SendMessage("jump");
        mini.gameObject.SendMessage("jump");
        Assert.Equal(5f, frog.GetComponent<Rigidbody2D>().velocity.y);
        // With both bottom rays cleared, the frogs are off the ground. Two frames of stopped time
        // leave the airborne frog active, while the same check after landing deactivates it.
        Rays(frog).SkinBottomRayContacts[0] = Rays(frog).SkinBottomRayContacts[1] = false;
        Rays(mini).SkinBottomRayContacts[0] = Rays(mini).SkinBottomRayContacts[1] = false;
        Time.timeScale = 0f;
        Host.Run(2 * Host.FrameTime);
        Assert.True(frog.gameObject.activeSelf);
        Time.timeScale = 1f;
        // After 0.7 seconds the wrapper has followed the frog to about (-2, 3.5), and the miniboss
        // has moved to about x 7.
        Host.Run(0.7f);
        Assert.InRange(wrapper.transform.position.x, -2.1f, -1.9f);
        Assert.InRange(wrapper.transform.position.y, 3.4f, 3.6f);
        Assert.InRange(mini.transform.position.x, 6.9f, 7.1f);
        frog.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Putting the frog back at ground level with one bottom ray contact puts it in Landing
        // within one frame.
        frog.transform.position = new Vector3(-2, 0, 0);
        Rays(frog).SkinBottomRayContacts[0] = true;
        Host.Run(Host.FrameTime);
        Assert.Equal("Landing", State(frog));

        // While the frog is in Landing, the asserts expect a jump call to leave both its state and
        // the wrapper's x unchanged.
        frog.gameObject.SendMessage("jump");
        Host.Run(0.2f);
        Assert.Equal("Landing", State(frog));
        Assert.InRange(wrapper.transform.position.x, -2.1f, -1.9f);
        Time.timeScale = 0f;
        Host.Run(2 * Host.FrameTime);
        Assert.False(frog.gameObject.activeSelf);
    }

    [Fact]
    public void TheFrogBossCallsUpToThreeMinionsAndTakesThreeStomps()
    {
        Begin("World5-4");
        Frog_Boss_Manager manager = Host.Make("Frog_Boss_Manager", null, false).AddComponent<Frog_Boss_Manager>();
        manager.frog_Mini_BossPrefab = Enemy<Frog_MiniBoss>("FrogMini", 0, prefabs).gameObject;
        manager.gameObject.SetActive(true);
        Frog_Boss boss = Enemy<Frog_Boss>("Frog_Boss", 3);
        // While the boss is in Engine.Undrawn, it is in none of the listed states. Once the list
        // is cleared, it is Jumping within 1.6 seconds.
        Engine.Undrawn.Add(boss.gameObject);
        Host.Run(1.6f);
        Assert.Null(State(boss));
        Engine.Undrawn.Clear();
        Host.Run(1.6f);
        Assert.Equal("Jumping", State(boss));
        // Four jumps are forced, each ending in Landing. The manager ends up with three minion
        // children, each at (3, 0.1).
        for (int i = 0; i < 4; i++)
        {
            boss.gameObject.SendMessage("jump");
            boss.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Host.Run(0.2f);
            Assert.Equal("Landing", State(boss));
            Host.Run(0.5f);
        }
        Assert.Equal(3, manager.transform.childCount);
        Transform[] minions = manager.transform.Cast<Transform>().ToArray();
        Assert.All(minions, m => Assert.Equal(new Vector3(3, 0.1f, 0), m.position));
        // The first minion loses its bottom rays and the player moves to x -20. After one frame
        // the first minion faces right and the second faces left.
        Rays(minions[0]).SkinBottomRayContacts.Clear();
        player.transform.position = new Vector3(-20, 0, 0);
        Host.Run(Host.FrameTime);
        Assert.Equal((1f, -1f), (Mathf.Sign(minions[0].localScale.x), Mathf.Sign(minions[1].localScale.x)));
        // Three stomps kill the boss. After the first it is still Jumping. The third puts the boss
        // and every minion in Dying and turns on the exit.
        Touch(boss, 30);
        Assert.Equal("Jumping", State(boss));
        Touch(boss, 30);
        Assert.False(exit.activeSelf);
        Touch(boss, 30);
        Assert.Equal("Dying", State(boss));
        Assert.True(exit.activeSelf);
        Assert.All(manager.transform.Cast<Transform>(), m => Assert.Equal("Dying", State(m)));
    }

    [Fact]
    public void TheCrocodilePausesWhileThePlayerIsNearAndHurtsUnlessKilled()
    {
        Begin();
        GameObject zone = Host.Make("CrocodileZone", null, false);
        Crocodile crocodile = Enemy<Crocodile>("Crocodile", 0, zone.transform);
        crocodile.gameObject.AddComponent<PatrolBehaviour>();
        zone.AddComponent<CrocodileManager>();
        zone.SetActive(true);
        Host.Run(0.5f);
        float x = crocodile.transform.position.x;
        Assert.True(x > 0f);
        // The zone's enter message stops the patrolling crocodile in place, and the exit message
        // lets it move right again.
        zone.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Host.Run(0.5f);
        Assert.Equal(x, crocodile.transform.position.x);
        zone.SendMessage("OnTriggerExit2D", player.GetComponent<Collider2D>());
        Host.Run(0.5f);
        Assert.True(crocodile.transform.position.x > x);

        // The first touch from above happens while stealth is set. The asserts expect the next
        // touch to log exactly Player hurt.
        controller.isStealth = true;
        Touch(crocodile, 0);
        Assert.Equal("Player hurt", Setup.Log(() => Touch(crocodile, 0)).Trim());
        // A bullet kills the crocodile. Within 0.6 seconds its PatrolBehaviour is removed, its
        // collider is off and one smoke clone exists, and it is destroyed 0.5 seconds later.
        Touch(crocodile, 90, Bullet());
        Host.Run(0.6f);
        Assert.Null(crocodile.GetComponent<PatrolBehaviour>());
        Assert.False(crocodile.GetComponent<Collider2D>().enabled);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Smoke(Clone)");
        Host.Run(0.5f);
        Assert.True(crocodile == null);

        // A fresh crocodile touched from above by an invincible player reaches Die, and no hurt is
        // logged.
        crocodile = Enemy<Crocodile>("Crocodile", 0);
        controller.isInvincible = true;
        Assert.DoesNotContain("Player hurt", Setup.Log(() => Touch(crocodile, 0)));
        Assert.Equal("Die", State(crocodile));
    }

    [Fact]
    public void TheWormRisesUnderBricksBreaksThemAndDiesOnTheThirdTailStomp()
    {
        Begin("World3-Boss");
        GameObject bricks = Host.Make("BrokenBricks");
        // The three bricks sit at x 0, 2 and 4. The worm's x is expected to settle 0.24 to the
        // right of one of them.
        for (int i = 0; i < 3; i++)
        {
            GameObject brick = Host.Make("Brick" + i, bricks.transform);
            brick.tag = "Brick";
            brick.AddComponent<BoxCollider2D>();
            brick.transform.position = new Vector3(i * 2, 0, 0);
        }
        GameObject wormObject = Host.Make("Worm", null, false);
        wormObject.AddComponent<Animator>();
        wormObject.AddComponent<BoxCollider2D>();
        Worm_Boss worm = wormObject.AddComponent<Worm_Boss>();
        worm.BrokenBricks = bricks;
        worm.smokeEffect = smoke;
        wormObject.transform.position = new Vector3(0, -3.5f, 0);
        GameObject tail = Host.Make("Tail", wormObject.transform);
        tail.AddComponent<TailCollider>();
        wormObject.SetActive(true);
        // After 3.7 seconds in total, the worm has risen to about y 0.07.
        Host.Run(0.8f);
        Assert.Contains(worm.transform.position.x, new[] { 0.24f, 2.24f, 4.24f });
        Host.Run(2.9f);
        Assert.InRange(worm.transform.position.y, 0.06f, 0.08f);
        // The brick under the worm is found by the same 0.24 offset. Two enter messages from that
        // brick remove only one brick.
        Transform under = bricks.transform.Cast<Transform>().First(b => b.position.x + 0.24f == worm.transform.position.x);
        wormObject.SendMessage("OnTriggerEnter2D", under.GetComponent<Collider2D>());
        wormObject.SendMessage("OnTriggerEnter2D", under.GetComponent<Collider2D>());
        Host.Run(Host.FrameTime);
        Assert.Equal(2, bricks.transform.childCount);
        Host.Run(1.6f);
        Assert.Contains(worm.transform.position.x, new[] { 0.24f, 2.24f, 4.24f });

        // A tail touch at 85 degrees doesn't bounce the player. A touch at 70 costs the worm a hit
        // point and sets the player's y velocity to 50, and the worm then sinks.
        Touch(tail.transform, 85);
        Assert.Equal(0f, player.GetComponent<Rigidbody2D>().velocity.y);
        Touch(tail.transform, 70);
        Assert.Equal((2, 50f), (worm.HP, player.GetComponent<Rigidbody2D>().velocity.y));
        float y = worm.transform.position.y;
        Host.Run(0.5f);
        Assert.True(worm.transform.position.y < y);
        // Two more tail touches from straight above finish the worm: the exit turns on and the
        // worm's collider is disabled.
        Touch(tail.transform, 0);
        Touch(tail.transform, 0);
        Assert.True(exit.activeSelf);
        Assert.False(wormObject.GetComponent<Collider2D>().enabled);

        // Begin runs again for World5-1. There, a worm killed directly reaches Die but leaves the
        // exit off.
        Begin("World5-1");
        wormObject = Host.Make("Worm", null, false);
        wormObject.AddComponent<Animator>();
        wormObject.AddComponent<BoxCollider2D>();
        worm = wormObject.AddComponent<Worm_Boss>();
        worm.BrokenBricks = Host.Make("BrokenBricks");
        worm.smokeEffect = smoke;
        wormObject.SetActive(true);
        worm.Kill();
        Assert.Equal(("Die", false), (State(worm), exit.activeSelf));
    }

    [Fact]
    public void WrappersFollowTheirEnemyAndHideWhileNotDrawnOrOnVictory()
    {
        Begin();
        GameObject wrapper = Host.Make("EggWrapper", null, false);
        Egg egg = Enemy<Egg>("Egg", 3, wrapper.transform);
        egg.walkSpeed = 1f;
        // The EnemyManager wrapper follows the walking egg to within 0.03 units.
        wrapper.AddComponent<EnemyManager>();
        wrapper.SetActive(true);
        Host.Run(1f);
        Assert.InRange(egg.transform.position.x - wrapper.transform.position.x, 0f, 0.03f);
        Assert.True(wrapper.transform.position.x > 3f);
        // Two frames with time stopped deactivate the egg, and two frames at normal time
        // reactivate it.
        Time.timeScale = 0f;
        Host.Run(2 * Host.FrameTime);
        Assert.False(egg.gameObject.activeSelf);
        Time.timeScale = 1f;
        Host.Run(2 * Host.FrameTime);
        Assert.True(egg.gameObject.activeSelf);
        GameObject frogWrapper = Host.Make("FrogWrapper", null, false);
        Enemy<Frog>("Frog", 6, frogWrapper.transform);
        frogWrapper.AddComponent<FrogManager>();
        GameObject zone = Host.Make("CrocodileZone", null, false);
        zone.AddComponent<CrocodileManager>();
        frogWrapper.SetActive(true);
        zone.SetActive(true);
        // Setting isEnemyControlHide deactivates the egg, frog and crocodile wrappers within one
        // frame.
        GameManager.Instance.isEnemyControlHide = true;
        Host.Run(Host.FrameTime);
        Assert.Equal((false, false, false), (wrapper.activeSelf, frogWrapper.activeSelf, zone.activeSelf));
    }
}
