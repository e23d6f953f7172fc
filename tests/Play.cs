using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the start's scenes through the engine's stand-in and runs their frames.
/// </summary>
static class Play
{
    public static void Load(string scene)
    {
        Scenes.Register();
        Engine.Start(scene);
    }

    // TestRoom without the boss, whose bullets would glitch the level at random. Gives the guns'
    // bullet prefab.
    public static GameObject LoadQuiet()
    {
        Load("TestRoom");
        SkullDogBehaviour boss = Find<SkullDogBehaviour>();
        boss.gameObject.SetActive(false);
        return boss.guns[0].GetComponent<GBulletGun>().bullet;
    }

    public static void Seconds(float seconds)
    {
        Frames((int)(seconds / Engine.DeltaTime + 0.5f));
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Press(string name)
    {
        Engine.Press(name);
        Engine.Frame();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static GameObject[] Named(string name) => Engine.Objects.Where(o => o.name == name).ToArray();

    public static GameObject[] Tiles() => Engine.Objects.Where(o => o.transform.parent == null && "X0TILV".Contains(o.name)).ToArray();

    public static AudioSource Source(string sound) => Find<AudioManager>().sounds.First(s => s.name == sound).source;

    public static bool Moved(Vector3 a, Vector3 b) => (a - b).sqrMagnitude > 1e-8f;

    public static bool Turned(Quaternion a, Quaternion b) => Moved(a * Vector3.forward, b * Vector3.forward) || Moved(a * Vector3.up, b * Vector3.up);

    // How far a rotor turns about its own z in the next frame, in radians.
    public static float Spin(Transform rotor)
    {
        Vector3 a = rotor.right;
        Engine.Frame();
        Vector3 b = rotor.right;
        return (float)System.Math.Atan2(a.x * b.y - a.y * b.x, a.x * b.x + a.y * b.y);
    }
}
