using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the game's two scenes, "Menu" and "TestRoom", in code, as the engine
/// would load them from its scene files. The art is blank: empty game objects with boxes.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("TestRoom", BuildTestRoom);
    }

    static void BuildMenu()
    {
        new GameObject("Menu").AddComponent<Menu>();
    }

    static void BuildTestRoom()
    {
        GameObject shot = Engine.Prefab("Shot");
        // The shot lasts half a second: the tests find it still there at 0.4 s and gone at 0.6 s.
        shot.AddComponent<TimeKiller>().TimeInMin = 0.5f;

        GameObject bullet = Engine.Prefab("GlitchBullet");
        // No drag, so a fired bullet keeps the speed it is pushed with.
        Body(bullet, 0);
        Box(bullet, 1, true);
        bullet.AddComponent<GlitchBullet>().prShot = shot;
        // Gone 10 s after it appears; the tests check it at 9.8 s and at 10.2 s.
        bullet.AddComponent<VisionKiller>().lifeTime = 10;

        GameObject flower = Engine.Prefab("Flower");
        Box(flower, 2, false);
        flower.AddComponent<VisionKiller>().lifeTime = 30;

        // A spike hurts and pushes away; after 20 s it withers into a flower.
        GameObject spike = Engine.Prefab("Spike");
        Box(spike, 6, true);
        spike.AddComponent<KnockBackAura>().isDamaged = true;
        TimeKiller withering = spike.AddComponent<TimeKiller>();
        withering.TimeInMin = 20;
        withering.isPostSpawn = true;
        withering.spawn = flower;

        GameObject hard = Engine.Prefab("Hard");
        Box(hard, 10, true);
        hard.AddComponent<KnockBackAura>().directionType = 2;

        GameObject newHouse = Engine.Prefab("NewHouse");
        Box(newHouse, 4, false);
        GameObject darkHouse = Engine.Prefab("DarkHouse");
        Box(darkHouse, 4, true);
        darkHouse.AddComponent<KnockBackAura>().directionType = 1;

        GameObject[] tiles = new GameObject[6];
        string[] shapes = { "X", "0", "T", "I", "L", "V" };
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i] = Tile(shapes[i], newHouse, darkHouse, spike, flower, hard);
        }

        GameObject gameManager = new GameObject("GameManager") { tag = "Manager" };
        // 150 units across, wider than five 25-unit tiles side by side (125 units).
        Box(gameManager, new Vector3(150, 30, 150), true);
        Manager manager = gameManager.AddComponent<Manager>();
        // The win panel shows after the third coin.
        manager.maxCoins = 3;
        manager.scoreText = new GameObject("Score").AddComponent<Text>();
        manager.glichText = new GameObject("Glitch").AddComponent<Text>();
        manager.gameover = Panel("GameOver");
        manager.gamewin = Panel("GameWin");
        // Past 80% of its rooms Generate may stop short when no cell fits; 5 rooms never get there.
        SpawnBuilder builder = gameManager.AddComponent<SpawnBuilder>();
        // A 5 × 5 grid gives 25 spawners, as the tests count.
        builder.arraySide = 5;
        builder.numberOfRooms = 5;
        builder.generate = true;
        builder.spawnn = true;
        // Index 0 must stay Empty and index 1 Room, because the contact test places them by index.
        builder.spawners = new[] { Spawner("Empty", tiles), Spawner("Room", tiles) };
        // The names are looked up as strings. The tests fetch Main, GetCoin and Pff, and only Main
        // loops.
        gameManager.AddComponent<AudioManager>().sounds = new[] { Sound("Main", 0.5f, true), Sound("GetCoin", 1, false), Sound("Pff", 0.8f, false) };

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, 2, 0);
        Body(player, 5);
        Box(player, new Vector3(1, 2, 1), false);
        FpsController fpsController = player.AddComponent<FpsController>();
        player.AddComponent<Life>();
        // The head sits 0.8 above the body's centre. Both guns hang off it and turn with it.
        GameObject head = Child(player, "Head", new Vector3(0, 0.8f, 0));
        fpsController.head = head.transform;

        GameObject hook = Engine.Prefab("Hook");
        Body(hook, 0);
        Box(hook, 0.5f, true);
        hook.AddComponent<CatShot>().force = 40;
        // The gun's box reaches the hook's spawn point, one unit ahead.
        GameObject catGunObject = Child(head, "CatGun", Vector3.zero);
        Box(catGunObject, 3, true);
        CatGun catGun = catGunObject.AddComponent<CatGun>();
        catGun.hookPrefab = hook;
        catGun.fpsController = fpsController;

        GameObject stamGunObject = Child(head, "StamGun", Vector3.zero);
        StamGun stamGun = stamGunObject.AddComponent<StamGun>();
        stamGun.fpsController = fpsController;
        stamGun.force = 8;
        stamGun.slider1 = new GameObject("Steam1").AddComponent<Slider>();
        stamGun.slider2 = new GameObject("Steam2").AddComponent<Slider>();
        // Fog1 sits ahead of the gun and Fog2 behind it. The tests expect Fire1 to play fog1 and
        // Fire2 fog2.
        stamGun.fog1 = new[] { Child(stamGunObject, "Fog1", new Vector3(0, 0, 1)).AddComponent<ParticleSystem>() };
        stamGun.fog2 = new[] { Child(stamGunObject, "Fog2", new Vector3(0, 0, -1)).AddComponent<ParticleSystem>() };
        StamAnimator stamAnimator = stamGunObject.AddComponent<StamAnimator>();
        stamAnimator.rotors = new[] { Child(stamGunObject, "Rotor1", new Vector3(-0.3f, 0, 0)).transform, Child(stamGunObject, "Rotor2", new Vector3(0.3f, 0, 0)).transform };
        stamAnimator.localSpeeds = new[] { 1f, -1f };
        stamAnimator.speed = 360;
        stamAnimator.acseleration = 3;
        stamGun.StamAnimator = stamAnimator;

        GameObject skullPoint = new GameObject("SkullPoint");
        skullPoint.transform.position = new Vector3(0, 12, 0);
        GameObject boss = new GameObject("SkullDog");
        // The boss starts 60 units out along x at height 12. The boss test checks that it leaves
        // this point in its first turn.
        boss.transform.position = new Vector3(60, 12, 0);
        SkullDogBehaviour skullDog = boss.AddComponent<SkullDogBehaviour>();
        skullDog.skullPoint = skullPoint.transform;
        skullDog.guns = new[] { Gun(boss, "Gun1", -1, bullet), Gun(boss, "Gun2", 1, bullet) };
        SkullDogGfx gfx = boss.AddComponent<SkullDogGfx>();
        gfx.head = Child(boss, "SkullHead", Vector3.zero);
        gfx.jaw = Child(boss, "Jaw", new Vector3(0, -1, 0.5f));
        gfx.eye1 = Child(gfx.head, "Eye1", new Vector3(-0.5f, 0.5f, 0.8f));
        gfx.eye2 = Child(gfx.head, "Eye2", new Vector3(0.5f, 0.5f, 0.8f));
    }

    // A level tile, named by its shape: ground to hook onto, a house, an island and a coin, off
    // the lines through its centre, where the spawners look for their neighbours.
    static GameObject Tile(string shape, GameObject newHouse, GameObject darkHouse, GameObject spike, GameObject flower, GameObject hard)
    {
        GameObject tile = Engine.Prefab(shape);
        GameObject ground = Child(tile, "Ground", new Vector3(0, -1, 0));
        // The hook test needs the hook to anchor on this tagged ground.
        ground.tag = "Terrain";
        Box(ground, new Vector3(25, 1, 25), false);

        GameObject houseObject = Child(tile, "House", new Vector3(6, 3, 6));
        // The House and Island tests watch this renderer blink.
        houseObject.AddComponent<MeshRenderer>();
        Box(houseObject, 4, false);
        House house = houseObject.AddComponent<House>();
        house.replacementObjects = new[] { newHouse };
        house.darkObjects = new[] { darkHouse };

        GameObject islandObject = Child(tile, "Island", new Vector3(-6, 3, -6));
        islandObject.AddComponent<MeshRenderer>();
        Box(islandObject, 4, false);
        Island island = islandObject.AddComponent<Island>();
        island.spikes = new[] { spike };
        island.flowers = new[] { flower };
        island.hards = new[] { hard };

        GameObject coin = Child(tile, "Coin", new Vector3(6, 2, -6));
        Box(coin, 1, true);
        coin.AddComponent<Coin>();
        return tile;
    }

    // tiles holds X, 0, T, I, L and V. The spawner's box reaches a neighbour's ray 12 units away,
    // and its contact box just touches the neighbour's.
    static GameObject Spawner(string objectName, GameObject[] tiles)
    {
        GameObject spawner = Engine.Prefab(objectName + "Spawner");
        Box(spawner, 26, true);
        SpawnRotator rotator = spawner.AddComponent<SpawnRotator>();
        rotator.objectName = objectName;
        rotator.ObjectX = new[] { tiles[0] };
        rotator.Object0 = new[] { tiles[1] };
        rotator.ObjectT = new[] { tiles[2] };
        rotator.ObjectI = new[] { tiles[3] };
        rotator.ObjectL = new[] { tiles[4] };
        rotator.ObjectV = new[] { tiles[5] };
        GameObject contact = Child(spawner, "SpawnCollider", Vector3.zero);
        // Tiles stand 25 apart, so two 25.2 boxes overlap: the half-widths give 12.6 + 12.6 =
        // 25.2, which is more than 25.
        Box(contact, new Vector3(25.2f, 1, 25.2f), false);
        contact.AddComponent<SpawnCollider>();
        return spawner;
    }

    // A gun on the boss, on the side given, turned a little outwards and down.
    static GameObject Gun(GameObject boss, string name, int side, GameObject bullet)
    {
        GameObject gun = Child(boss, name, new Vector3(side * 1.5f, 0, 1));
        gun.transform.localRotation = Quaternion.Euler(20, side * 20, 0);
        gun.AddComponent<GBulletGun>().bullet = bullet;
        return gun;
    }

    static Sound Sound(string name, float volume, bool loop)
    {
        return new Sound { name = name, clip = new AudioClip { name = name }, volume = volume, pitch = 1, loop = loop };
    }

    static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        // Panels start hidden, and the tests read activeSelf to see a game end.
        panel.SetActive(false);
        return panel;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // The parent is set first because setting it keeps the world position. A localPosition set
        // before it would be changed by the reparenting.
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    static void Body(GameObject gameObject, float drag)
    {
        Rigidbody body = gameObject.AddComponent<Rigidbody>();
        // No gravity: there is no contact response to stand on.
        body.useGravity = false;
        body.drag = drag;
    }

    static void Box(GameObject gameObject, float side, bool isTrigger)
    {
        Box(gameObject, new Vector3(side, side, side), isTrigger);
    }

    static void Box(GameObject gameObject, Vector3 size, bool isTrigger)
    {
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.size = size;
        // Sizes are full edge lengths, not half: a side of 26 reaches 13 from the centre.
        box.isTrigger = isTrigger;
    }
}
