using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: loads the Menu, then runs frames of the engine's stand-in from commands read one a
/// line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    const string Usage = "commands: wait [N] | press NAME | axis NAME VALUE | click NAME | show";

    public static void Main()
    {
        Scenes.Register();
        Engine.Start("Menu");
        string line;
        // Quit is checked before each read, so no further line is taken once the game has quit.
        while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A wait whose count is not a whole number falls through to the usage text. A count of
            // zero or less runs no frame.
            if (words[0] == "wait" && words.Length <= 2 && (words.Length == 1 || int.TryParse(words[1], out _)))
            {
                int frames = words.Length == 1 ? 1 : int.Parse(words[1]);
                // Stops mid-count as soon as a frame quits the game.
                for (int i = 0; i < frames && !Engine.QuitCalled; i++) Engine.Frame();
            }
            else if (words[0] == "press" && words.Length == 2)
            {
                Engine.Press(words[1]);
                Engine.Frame();
            }
            else if (words[0] == "axis" && words.Length >= 3 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                // Every word between the command and the last goes into the axis name, so "axis
                // Mouse Y -45" sets "Mouse Y". The value is read with the invariant culture, so
                // the decimal point is always a dot. No frame runs here.
                Engine.SetAxis(string.Join(" ", words[1..^1]), value);
            }
            else if (words[0] == "click" && words.Length == 2)
            {
                Click(words[1]);
            }
            else if (words[0] == "show" && words.Length == 1)
            {
                Show();
            }
            else
            {
                Console.WriteLine(Usage);
            }
        }
    }

    // A button calls its public method during a frame.
    static void Click(string method)
    {
        Menu menu = Object.FindObjectOfType<Menu>();
        if (menu == null || typeof(Menu).GetMethod(method) == null)
        {
            Console.WriteLine("no button calls " + method + " here");
            return;
        }
        typeof(Menu).GetMethod(method).Invoke(menu, null);
        Engine.Frame();
    }

    // What the screen would show.
    static void Show()
    {
        Console.WriteLine($"scene {Engine.Scene}, time {Time.time:0.00} s");
        Manager manager = Object.FindObjectOfType<Manager>();
        if (manager != null)
        {
            Console.WriteLine($"score {manager.scoreText.text}, glitch {manager.glichText.text}, game over panel {Shown(manager.gameover)}, win panel {Shown(manager.gamewin)}");
        }
        StamGun stamGun = Object.FindObjectOfType<StamGun>();
        if (stamGun != null) Console.WriteLine($"steam {stamGun.slider1.value} / {stamGun.slider2.value}");
        Console.WriteLine($"cursor {(Cursor.visible ? "shown" : "hidden")}, {Cursor.lockState}");
        Life life = Object.FindObjectOfType<Life>();
        if (life != null)
        {
            Console.WriteLine($"player at {life.transform.position}, velocity {life.GetComponent<Rigidbody>().velocity}, hp {life.hp}");
        }
        Console.WriteLine("objects: " + string.Join(", ", Engine.Objects.GroupBy(o => o.name).Select(g => g.Key + " " + g.Count())));
    }

    static string Shown(GameObject panel) => panel.activeSelf ? "shown" : "hidden";
}
