/*
 * Tests that drive the game through Play and Engine, one rule per test. Each test loads TestRoom
 * with the boss switched off, takes components with Play.Find, sets their fields, steps frames,
 * then asserts on the resulting objects or values. The engine's state is global, so tests run one
 * at a time and each test starts by loading its scene again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules that the jobs rest on, related cases grouped.
/// </summary>
public class RuleTests
{
    [Fact]
    public void SpawnerPlacesTheTileOfItsNeighbourPatternAndXWhenNotSurrounded()
    {
        // Row strings become grid rows i from top to bottom, characters become columns j; 1 marks
        // a room cell.
        int[,] grid = Grid("11100", "11110", "11010", "00011", "01001");
        // Edge cells with a T or L pattern look out on nothing, so they get X.
        string[] expected = { "XXXVX", "XXTLI", "XLVIV", "XITLX", "V0XVV" };
        // The spawners face the way the builder faces.
        foreach (float yaw in new[] { 0f, 90f })
        {
            Play.LoadQuiet();
            SpawnBuilder builder = Play.Find<SpawnBuilder>();
            // A set generate flag makes the next frame build a new grid (see the generation test),
            // so it is cleared before the hand-made grid is given.
            builder.generate = false;
            builder.transform.rotation = Quaternion.Euler(0, yaw, 0);
            builder.levelArray = grid;
            // The generation test's 125 frames for 2.5 s imply a 0.02 s frame, so this is
            // (int)(155 + 0.5) = 155 frames.
            Play.Seconds(3.1f);
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    // Cells are 25 units apart, centred on the origin: cell (0,0) is at x -50, z
                    // 49.9 and cell (4,4) at x 50, z -50.1.
                    Vector3 cell = new Vector3(j * 25 - 50, 0, 50 - i * 25 - 0.1f);
                    // Exactly one root tile must stand at the cell; a second tile there fails the
                    // test.
                    GameObject tile = Assert.Single(Play.Tiles(), t => !Play.Moved(t.transform.position, cell));
                    Assert.Equal(expected[i][j].ToString(), tile.name);
                    // A V tile faces its only linked side.
                    Vector3 ahead = tile.transform.forward;
                    // Forward z of +1 points to the row above (i - 1) and forward x of +1 to the
                    // next column (j + 1). The neighbour it faces must hold the same value as the
                    // V cell.
                    if (tile.name == "V") Assert.Equal(grid[i, j], grid[i - (int)System.Math.Round(ahead.z), j + (int)System.Math.Round(ahead.x)]);
                }
            }
        }
    }

    /// <summary>
    /// The array is square with the row count as side, so each row must have at least that many
    /// digit characters.
    /// </summary>
    static int[,] Grid(params string[] rows)
    {
        var grid = new int[rows.Length, rows.Length];
        for (int i = 0; i < rows.Length; i++)
        {
            for (int j = 0; j < rows.Length; j++) grid[i, j] = rows[i][j] - '0';
        }
        return grid;
    }

    [Fact]
    public void GeneratedGridIsAConnectedBlockFromTheCentreAndANonPositiveSideGivesOneCell()
    {
        Play.LoadQuiet();
        SpawnBuilder builder = Play.Find<SpawnBuilder>();
        builder.arraySide = 7;
        builder.spawnn = false;
        Engine.Frame();
        int[,] grid = builder.levelArray;
        var reached = new HashSet<(int, int)>();
        var next = new Stack<(int, int)>();
        // (3, 3) is the centre of a 7 by 7 grid.
        next.Push((3, 3));
        while (next.Count > 0)
        {
            var (i, j) = next.Pop();
            // Bounds are checked before indexing, and a failed HashSet.Add stops the walk from
            // visiting a cell twice.
            if (i < 0 || j < 0 || i >= 7 || j >= 7 || grid[i, j] != 1 || !reached.Add((i, j))) continue;
            next.Push((i - 1, j));
            next.Push((i + 1, j));
            next.Push((i, j - 1));
            next.Push((i, j + 1));
        }
        // Five reachable cells and five cells set in all mean every room joins the centre's block.
        Assert.Equal(5, reached.Count);
        Assert.Equal(5, grid.Cast<int>().Count(cell => cell == 1));

        builder.arraySide = 0;
        builder.generate = true;
        Engine.Frame();
        // new int[1, 1] is a single cell holding 0.
        Assert.Equal(new int[1, 1], builder.levelArray);

        // No cell can take a second room: generation stops with the seed alone.
        builder.arraySide = 1;
        builder.numberOfRooms = 2;
        builder.generate = true;
        // Frame runs on another thread so that a generation loop that never ends fails after 10 s
        // instead of hanging the run.
        Assert.True(System.Threading.Tasks.Task.Run(Engine.Frame).Wait(10000));
        Assert.Equal(new[,] { { 1 } }, builder.levelArray);
    }

    [Fact]
    public void GlitchLevelTakesUpTo15FromTimeAndUpTo85FromCoins()
    {
        Play.LoadQuiet();
        Manager manager = Play.Find<Manager>();
        manager.startTime = 2;
        Play.Seconds(3);
        // With startTime 2, three seconds already give the time part's full 15.
        Assert.Equal(15, manager.glich);
        manager.GetCoin();
        Engine.Frame();
        // One coin adds 28; three coins bring the level to 100, which is 15 plus the 85 the coins
        // can give.
        Assert.Equal(15 + 28, manager.glich);
        manager.GetCoin();
        manager.GetCoin();
        Engine.Frame();
        Assert.Equal(100, manager.glich);
    }

    [Fact]
    public void HouseBelowForce50RunsOneEffectAndFrom50EachEffectRollsOnItsOwn()
    {
        Assert.All(GlitchHouses(30), changes => Assert.Equal(1, changes));
        int[] from50 = GlitchHouses(50);
        // At force 50 some houses change nothing and some are swapped.
        Assert.Contains(0, from50);
        Assert.Contains(-1, from50);
        // A spin moves and turns the house; with a stretch as well, all three change.
        Assert.Contains(3, from50);
    }

    // Glitches a hundred copies of a level's house and tells, for each, how many of position,
    // rotation and scale changed in the next 2.5 s, or -1 when it was swapped for another prefab.
    static int[] GlitchHouses(int force)
    {
        Play.LoadQuiet();
        Play.Seconds(3.1f);
        GameObject original = Play.Find<House>().gameObject;
        // Copies stand 10 units apart, high above the level.
        House[] houses = Enumerable.Range(0, 100).Select(i => Object.Instantiate(original, new Vector3(i * 10, 200, 0), Quaternion.identity).GetComponent<House>()).ToArray();
        // One frame lets the copies settle before their start values are taken.
        Engine.Frame();
        var start = houses.Select(h => (h.transform.position, h.transform.rotation, h.transform.localScale)).ToArray();
        var changed = new bool[100, 3];
        foreach (House house in houses) house.Glitch(force);
        // 125 frames of 0.02 s make the 2.5 s; |= keeps a change seen in any frame.
        for (int frame = 0; frame < 125; frame++)
        {
            Engine.Frame();
            for (int i = 0; i < 100; i++)
            {
                // A destroyed object compares equal to null in Unity, which is how a swap shows.
                if (houses[i] == null) continue;
                Transform t = houses[i].transform;
                changed[i, 0] |= Play.Moved(t.position, start[i].position);
                changed[i, 1] |= Play.Turned(t.rotation, start[i].rotation);
                changed[i, 2] |= Play.Moved(t.localScale, start[i].localScale);
            }
        }
        return Enumerable.Range(0, 100).Select(i => houses[i] == null ? -1 : Enumerable.Range(0, 3).Count(k => changed[i, k])).ToArray();
    }

    [Fact]
    public void IslandGrowsAHardOnlyFromForce75AndWhileNoOtherIsActive()
    {
        Assert.Equal(0, GlitchIslands(74, false));
        // With a hard already active, no island grows one.
        Assert.Equal(0, GlitchIslands(75, true));
        // At 75 each island rolls 20% for a hard; the first one blocks the rest.
        Assert.Equal(1, GlitchIslands(75, false));
    }

    // Glitches a hundred copies of a level's island and counts the hards grown.
    static int GlitchIslands(int force, bool hardActive)
    {
        Play.LoadQuiet();
        Play.Seconds(3.1f);
        GameObject original = Play.Find<Island>().gameObject;
        // Copies stand 12 units apart, above the house copies' height.
        Island[] islands = Enumerable.Range(0, 100).Select(i => Object.Instantiate(original, new Vector3(i * 12, 300, 0), Quaternion.identity).GetComponent<Island>()).ToArray();
        Engine.Frame();
        if (hardActive) Play.Find<Manager>().HardOn();
        foreach (Island island in islands) island.Glitch(force);
        Play.Seconds(1.1f);
        // Hards are counted by object name across the whole scene.
        return Play.Named("Hard").Length;
    }

    [Fact]
    public void SteamGunRefusesAShotWithoutEnoughSteamAndOnlyTwitchesTheRotors()
    {
        Play.LoadQuiet();
        Engine.Frame();
        StamGun gun = Play.Find<StamGun>();
        Rigidbody body = gun.fpsController.GetComponent<Rigidbody>();
        // Each press steps one frame, so shots come six frames apart.
        for (int i = 0; i < 10; i++)
        {
            Play.Press("Fire1");
            Play.Frames(5);
        }
        Assert.Equal(0, gun.slider1.value);
        float speed = body.velocity.magnitude;
        // The press takes effect in the frame that Spin steps.
        Engine.Press("Fire1");
        // A shot would reverse the rotors; the twitch only slows them.
        Assert.True(Play.Spin(gun.StamAnimator.rotors[0]) > 0);
        Assert.True(body.velocity.magnitude < speed);
        Assert.Equal(0, gun.slider1.value);
    }

    [Fact]
    public void HookDoesNotFireWhileTheLastOneIsOut()
    {
        Play.LoadQuiet();
        Engine.Frame();
        Play.Press("Fire1");
        Play.Frames(5);
        // The second press comes while the first hook is still out.
        Play.Press("Fire1");
        Assert.Single(Play.Named("Hook"));
    }

    [Fact]
    public void AudioManagerWarnsOfAnUnknownNameAndPlaysNothing()
    {
        Play.LoadQuiet();
        AudioManager audio = Play.Find<AudioManager>();
        var output = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        // Warnings go to the console, so its output is captured here and restored before
        // asserting.
        System.Console.SetOut(output);
        audio.Play("Nope");
        audio.Stop("Nope");
        System.Console.SetOut(console);
        // Play and Stop each warn once about the unknown name.
        Assert.Equal(2, output.ToString().Split('\n').Count(line => line.Contains("Nope")));
        Assert.All(audio.sounds, sound => Assert.False(sound.source.isPlaying));
    }
}
