using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job, through the scenes the start builds.
/// </summary>
public class JobTests
{
    [Fact]
    public void MenuShowsTheCursorStartsTheGameAndQuits()
    {
        Play.Load("Menu");
        // The cursor is hidden first, so the assertion after one frame proves that the menu showed
        // it again.
        Cursor.visible = false;
        Engine.Frame();
        Assert.True(Cursor.visible);
        Play.Find<Menu>().StartGame();
        // StartGame only records the scene name, as LoadScene does, so the change to TestRoom
        // shows only after the next frame.
        Engine.Frame();
        Assert.Equal("TestRoom", Engine.Scene);

        Play.Load("Menu");
        // Quit sets the flag at once, so no frame is needed before the assertion.
        Play.Find<Menu>().EscapeGame();
        Assert.True(Engine.QuitCalled);
    }

    [Fact]
    public void LevelIsBuiltFromTheCollectedSpawnersAt3SecondsAndTheyGoAt4()
    {
        Play.LoadQuiet();
        Play.Frames(2);
        Assert.Equal(25, Play.Find<Manager>().spawns.Count);
        // The 2.9 and 0.1 second steps bracket the three-second build: there are no tiles before
        // it and 25 after, one per collected spawn. The spawners' rotators stay until one more
        // second has passed.
        Play.Seconds(2.9f);
        Assert.Empty(Play.Tiles());
        Play.Seconds(0.1f);
        Assert.Equal(25, Play.Tiles().Length);
        Assert.Equal(25, Engine.Objects.Count(o => o.GetComponent<SpawnRotator>() != null));
        Play.Seconds(1);
        Assert.DoesNotContain(Engine.Objects, o => o.GetComponent<SpawnRotator>() != null);
    }

    [Fact]
    public void CountdownTicksEachSecondToZeroAndTheTextsShowIt()
    {
        Play.LoadQuiet();
        Manager manager = Play.Find<Manager>();
        // With a start time of 4, four ticks make a full countdown.
        manager.startTime = 4;
        Play.Seconds(2.5f);
        // Three ticks of four: 3 / 4 * 15.
        Assert.Equal("11", manager.glichText.text);
        Assert.Equal("0", manager.scoreText.text);
        // After ten more seconds the count has reached zero, and the text shows the full 15.
        Play.Seconds(10);
        Assert.Equal("15", manager.glichText.text);
    }

    [Fact]
    public void CoinsCountUpToTheWinScreenAndTheMenuFollows()
    {
        Play.LoadQuiet();
        Play.Seconds(4.1f);
        Manager manager = Play.Find<Manager>();
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        GameObject[] coins = Play.Named("Coin");
        Assert.False(Play.Source("GetCoin").isPlaying);
        for (int i = 0; i < manager.maxCoins; i++)
        {
            Assert.False(manager.gamewin.activeSelf);
            // Moving the player onto a coin lets the physics step see the overlap. The two frames
            // give the pickup, and the destroy queued until the end of the frame, time to land,
            // after which the coin equals null.
            player.position = coins[i].transform.position;
            Play.Frames(2);
            Assert.Equal((i + 1).ToString(), manager.scoreText.text);
            Assert.True(coins[i] == null);
        }
        Assert.True(Play.Source("GetCoin").isPlaying);
        Assert.True(manager.gamewin.activeSelf);
        Assert.False(Play.Source("Main").isPlaying);
        // Taken together, 3.9 and 0.2 seconds bracket the four-second wait between the win and the
        // menu.
        Play.Seconds(3.9f);
        Assert.Equal("TestRoom", Engine.Scene);
        Play.Seconds(0.2f);
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void DamagingAuraHurtsOnEntryUntilGameOverAndTheMenuFollows()
    {
        Play.LoadQuiet();
        Play.Seconds(3.1f);
        Manager manager = Play.Find<Manager>();
        Life life = Play.Find<Life>();
        // Starting from 20 hp, each spike placed on the player costs 10. The first leaves 10 and
        // the second ends the game.
        life.hp = 20;
        GameObject spike = Play.Find<Island>().spikes[0];
        Object.Instantiate(spike, life.transform.position, Quaternion.identity);
        // Five frames of overlap still cost only 10, so the damage comes on entry and not again on
        // each later frame.
        Play.Frames(5);
        Assert.Equal(10, life.hp);
        Assert.False(manager.gameover.activeSelf);
        Object.Instantiate(spike, life.transform.position, Quaternion.identity);
        Engine.Frame();
        Assert.Equal(0, life.hp);
        Assert.True(manager.gameover.activeSelf);
        Play.Seconds(4.1f);
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void LReloadsTheRoomAndEscapeTogglesTheCursor()
    {
        Play.LoadQuiet();
        // After one frame the room has hidden and locked the cursor, and each Escape press flips
        // both settings.
        Engine.Frame();
        Assert.False(Cursor.visible);
        Play.Press("Escape");
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Play.Press("Escape");
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Manager manager = Play.Find<Manager>();
        Play.Press("L");
        Assert.Equal("TestRoom", Engine.Scene);
        // The reload destroys the old Manager, so the held reference equals null while a new
        // Manager is found.
        Assert.True(manager == null);
        Assert.NotNull(Play.Find<Manager>());
    }

    [Fact]
    public void BossSwitchesTurnsAndItsGunsFireWithTheGlitchLevelAndTheTurnsForce()
    {
        Play.Load("TestRoom");
        Manager manager = Play.Find<Manager>();
        manager.GetCoin();
        SkullDogBehaviour boss = Play.Find<SkullDogBehaviour>();
        // A turn timer of 1 makes the boss switch to turn 1 within the first 1.5 seconds.
        boss.turnTimer = 1;
        Play.Seconds(1.5f);
        Assert.Equal(1, boss.currentTurn);
        Assert.True(Play.Moved(boss.transform.position, new Vector3(60, 12, 0)));
        Assert.Equal(4, LastBullet().GetComponent<Rigidbody>().velocity.magnitude, 3);
        // Calling GetCoin before the run raises glich, and each bullet carries that value as
        // glitchForce, 28 here.
        Assert.Equal(28, LastBullet().glitchForce);
        Assert.Equal(manager.glich, LastBullet().glitchForce);
        Play.Seconds(1.4f);
        // Bullet speeds change over the turn: 4 at first, 30 after 1.4 more seconds, and 10 after
        // another 0.6.
        Assert.Equal(30, LastBullet().GetComponent<Rigidbody>().velocity.magnitude, 3);
        Vector3 toPlayer = GameObject.FindGameObjectWithTag("Player").transform.position - boss.transform.position;
        // Faces the player, lagging a little as it flies.
        Assert.True((boss.transform.forward - toPlayer.normalized).magnitude < 0.4f);
        Play.Seconds(0.6f);
        Assert.Equal(10, LastBullet().GetComponent<Rigidbody>().velocity.magnitude, 3);
        Play.Seconds(0.7f);
        Vector3 rest = boss.transform.position;
        GameObject[] fired = Play.Named("GlitchBullet");
        Play.Seconds(0.7f);
        // Once the turn is over, currentTurn is back at 0, the boss stays where it rested, and no
        // new bullet appears: every bullet still present was in the earlier list.
        Assert.Equal(0, boss.currentTurn);
        Assert.False(Play.Moved(boss.transform.position, rest));
        Assert.All(Play.Named("GlitchBullet"), bullet => Assert.Contains(bullet, fired));
    }

    /// <summary>
    /// The newest bullet is taken to be the last one in the list that Play.Named returns.
    /// </summary>
    static GlitchBullet LastBullet() => Play.Named("GlitchBullet").Last().GetComponent<GlitchBullet>();

    [Fact]
    public void BossHeadAndJawRockAgainstEachOtherAndTheEyesLookAbout()
    {
        Play.Load("TestRoom");
        SkullDogGfx gfx = Play.Find<SkullDogGfx>();
        Play.Frames(20);
        float head = gfx.head.transform.forward.y;
        Assert.True(System.Math.Abs(head) > 0.01f);
        // The jaw's forward.y is the head's forward.y negated, to four places.
        Assert.Equal(-head, gfx.jaw.transform.forward.y, 4);
        Assert.True(Play.Moved(gfx.eye1.transform.forward, Vector3.forward));
        Assert.True(Play.Moved(gfx.eye2.transform.forward, Vector3.forward));
    }

    [Fact]
    public void HouseBlinksForASecondThenGlitchesAndDragonGlichSwapsItDark()
    {
        GameObject bullet = Play.LoadQuiet();
        Play.Seconds(3.1f);
        House[] houses = Play.Named("House").Select(o => o.GetComponent<House>()).ToArray();
        Transform house = houses[0].transform;
        MeshRenderer renderer = house.GetComponent<MeshRenderer>();
        Vector3 position = house.position, scale = house.localScale;
        Quaternion rotation = house.rotation;
        // A GlitchBullet pushed upward at 30 is placed on the house. After one frame it is gone
        // and exactly one Shot exists.
        GameObject shot = Object.Instantiate(bullet, position, Quaternion.identity);
        shot.GetComponent<GlitchBullet>().Push(30, Vector3.up, 0);
        Engine.Frame();
        Assert.True(shot == null);
        Assert.Single(Play.Named("Shot"));
        bool blinked = false, changed = false;
        // The 105 frames cover both the blink and the change. The house must not change during the
        // first 45 frames, and the renderer must be on at the end.
        for (int i = 0; i < 105; i++)
        {
            Engine.Frame();
            blinked |= !renderer.enabled;
            bool now = Play.Moved(house.position, position) || Play.Turned(house.rotation, rotation) || Play.Moved(house.localScale, scale);
            Assert.False(now && i < 45);
            changed |= now;
        }
        Assert.True(blinked && changed && renderer.enabled);

        Vector3 spot = houses[1].transform.position;
        // Within 2.5 seconds DragonGlich replaces the house with a DarkHouse at the same spot.
        houses[1].DragonGlich();
        Play.Seconds(2.5f);
        Assert.True(houses[1] == null);
        Assert.Contains(Play.Named("DarkHouse"), o => !Play.Moved(o.transform.position, spot));
    }

    [Fact]
    public void IslandBlinksThenGrowsOneThingAndIgnoresHitsFor20Seconds()
    {
        Play.LoadQuiet();
        Play.Seconds(3.1f);
        Island island = Play.Find<Island>();
        MeshRenderer renderer = island.GetComponent<MeshRenderer>();
        // A hit first blinks for 45 frames with nothing grown, and then, within 0.2 seconds more,
        // grows exactly one Spike or Flower.
        island.Glitch(10);
        bool blinked = false;
        for (int i = 0; i < 45; i++)
        {
            Engine.Frame();
            blinked |= !renderer.enabled;
        }
        Assert.True(blinked);
        Assert.Empty(Grown());
        Play.Seconds(0.2f);
        Assert.Contains(Assert.Single(Grown()).name, new[] { "Spike", "Flower" });
        // A second hit 1.1 seconds later grows nothing. After 19 more seconds a hit grows again,
        // which gives two.
        island.Glitch(10);
        Play.Seconds(1.1f);
        Assert.Single(Grown());
        Play.Seconds(19);
        island.Glitch(10);
        Play.Seconds(1.1f);
        Assert.Equal(2, Grown().Length);
    }

    static GameObject[] Grown() => Engine.Objects.Where(o => o.name == "Spike" || o.name == "Flower" || o.name == "Hard").ToArray();

    [Fact]
    public void HookAnchorsOnTerrainPullsThePlayerAndCanThenBeFiredAgain()
    {
        Play.LoadQuiet();
        Play.Seconds(3.1f);
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        // Mouse Y is held at -45 for one frame to aim the hook before it is fired.
        Engine.SetAxis("Mouse Y", -45);
        Engine.Frame();
        Engine.SetAxis("Mouse Y", 0);
        Play.Press("Fire1");
        GameObject hook = Assert.Single(Play.Named("Hook"));
        Play.Frames(10);
        // The hook becoming kinematic marks that it has anchored. The shrinking distance after
        // that shows the player being pulled toward it.
        Assert.True(hook.GetComponent<Rigidbody>().isKinematic);
        float distance = (hook.transform.position - player.position).magnitude;
        Play.Frames(10);
        Assert.True((hook.transform.position - player.position).magnitude < distance);
        Play.Seconds(2);
        // Two seconds later the hook is gone, and a new press fires exactly one more.
        Assert.True(hook == null);
        Play.Press("Fire1");
        Assert.Single(Play.Named("Hook"));
    }

    [Fact]
    public void SteamGunBlowsThePlayerBothWaysWithFogSoundAndRotorsAndRefills()
    {
        Play.LoadQuiet();
        Engine.Frame();
        StamGun gun = Play.Find<StamGun>();
        Rigidbody body = gun.fpsController.GetComponent<Rigidbody>();
        Transform rotor = gun.StamAnimator.rotors[0];
        // The sign of Play.Spin flips from positive to negative once the gun fires.
        Assert.True(Play.Spin(rotor) > 0);
        Play.Press("Fire1");
        // Fire1 pushes the body forward and up and lowers slider1 to 90. Fire2 pushes it backward
        // and lowers slider2 to 80.
        Assert.True(body.velocity.z > 0 && body.velocity.y > 0);
        Assert.Equal(90, gun.slider1.value);
        Assert.True(gun.fog1[0].isPlaying);
        Assert.True(Play.Source("Pff").isPlaying);
        Assert.True(Play.Spin(rotor) < 0);
        Play.Frames(5);
        Play.Press("Fire2");
        Assert.True(body.velocity.z < 0);
        Assert.Equal(80, gun.slider2.value);
        Assert.True(gun.fog2[0].isPlaying);
        Play.Seconds(3);
        // After three seconds slider1 is back above 80.
        Assert.True(gun.slider1.value > 80);
    }

    [Fact]
    public void AurasPushThePlayerAwayAlongTheirForwardOrUp()
    {
        Play.LoadQuiet();
        Play.Seconds(3.1f);
        Rigidbody body = Play.Find<FpsController>().GetComponent<Rigidbody>();
        Island island = Play.Find<Island>();
        // The unturned spike pushes along +x, straight away from itself. The dark house faces -x
        // and pushes along that forward, although the player sits on its +x side. The hard pushes
        // straight up.
        Assert.False(Play.Moved(Push(body, island.spikes[0], Quaternion.identity), Vector3.right));
        Assert.False(Play.Moved(Push(body, Play.Find<House>().darkObjects[0], Quaternion.LookRotation(-Vector3.right)), -Vector3.right));
        Assert.False(Play.Moved(Push(body, island.hards[0], Quaternion.identity), Vector3.up));
    }

    // The direction the player is pushed in by an aura placed two units on its left.
    static Vector3 Push(Rigidbody body, GameObject aura, Quaternion rotation)
    {
        body.transform.position = new Vector3(0, 50, 0);
        body.velocity = Vector3.zero;
        GameObject placed = Object.Instantiate(aura, new Vector3(-2, 50, 0), rotation);
        Play.Frames(2);
        // Destroy waits for the end of the frame, so one more frame removes the aura before the
        // velocity is read.
        Object.Destroy(placed);
        Engine.Frame();
        return body.velocity.normalized;
    }

    [Fact]
    public void TimeKillerAndVisionKillerRemoveTheirObjectsInTime()
    {
        GameObject bullet = Play.LoadQuiet();
        Play.Seconds(3.1f);
        GameObject shot = Object.Instantiate(bullet.GetComponent<GlitchBullet>().prShot, new Vector3(0, 80, 0), Quaternion.identity);
        GameObject unseen = Object.Instantiate(bullet, new Vector3(0, 90, 0), Quaternion.identity);
        Vector3 spot = new Vector3(0, 100, 0);
        GameObject spike = Object.Instantiate(Play.Find<Island>().spikes[0], spot, Quaternion.identity);
        // Counting from placement, the shot goes between 0.4 and 0.6 seconds, the bullet between
        // 9.8 and 10.2, and the spike between 10.2 and 20.1, leaving a Flower where the spike
        // stood.
        Play.Seconds(0.4f);
        Assert.True(shot != null);
        Play.Seconds(0.2f);
        Assert.True(shot == null);
        Play.Seconds(9.2f);
        Assert.True(unseen != null);
        Play.Seconds(0.4f);
        Assert.True(unseen == null);
        Assert.True(spike != null);
        Play.Seconds(9.9f);
        Assert.True(spike == null);
        Assert.Contains(Play.Named("Flower"), o => !Play.Moved(o.transform.position, spot));
    }

    [Fact]
    public void AudioManagerPlaysAndStopsNamedSoundsWithTheirSettings()
    {
        Play.LoadQuiet();
        Engine.Frame();
        AudioSource main = Play.Source("Main");
        // After one frame Main is playing in a loop at volume 0.5, with a clip named Main. Pff
        // plays once, without looping.
        Assert.True(main.isPlaying && main.loop);
        Assert.Equal(0.5f, main.volume);
        Assert.Equal("Main", main.clip.name);
        Play.Find<AudioManager>().Stop("Main");
        Assert.False(main.isPlaying);
        Play.Find<AudioManager>().Play("Pff");
        Assert.True(Play.Source("Pff").isPlaying);
        Assert.False(Play.Source("Pff").loop);
    }

    [Fact]
    public void SpawnColliderRecordsTheNeighbourItTouched()
    {
        Play.LoadQuiet();
        SpawnBuilder builder = Play.Find<SpawnBuilder>();
        // With generate and spawnn cleared, the checks cover the two spawners placed 25 units
        // apart on x. The first must report Room as its neighbour and not Empty, and the second
        // must report Empty.
        builder.generate = false;
        builder.spawnn = false;
        Object.Instantiate(builder.spawners[0], new Vector3(0, 0, 200), Quaternion.identity);
        Object.Instantiate(builder.spawners[1], new Vector3(25, 0, 200), Quaternion.identity);
        SpawnCollider[] contacts = Play.Named("SpawnCollider").Select(o => o.GetComponent<SpawnCollider>()).ToArray();
        Play.Frames(2);
        Assert.True(contacts[0].IsThisNearly("Room"));
        Assert.False(contacts[0].IsThisNearly("Empty"));
        Assert.True(contacts[1].IsThisNearly("Empty"));
    }
}
