/*
 * Runs the Spectrum scene without Unity, driven by commands read line by line from standard input.
 * SetUp registers a builder for the scene, and it must run before Host.Load, which looks the level
 * up by name. The down and up commands queue key events, wait runs whole frames and prints the GUI
 * labels whenever they change, and look prints where active objects stand. Any other non-blank
 * line gets a usage message.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Does Unity's part for Spectrum: gives the scene "Spectrum", feeds the keys typed on standard input
// and prints what the screen shows.
public static class Program {

    // The scene "Spectrum": a "Game Manager" with GameManager, and its child "Main Camera" with CameraMovement.
    public static void SetUp() {
        Host.AddLevel("Spectrum", () => {
            Console.WriteLine("Level: Spectrum");
            GameObject manager = new GameObject();
            manager.name = "Game Manager";
            manager.AddComponent(typeof(GameManager));
            GameObject camera = new GameObject();
            camera.name = "Main Camera";
            camera.transform.parent = manager.transform;
            camera.AddComponent(typeof(CameraMovement));
        });
    }

    public static void Main() {
        SetUp();
        Host.Load("Spectrum");
        string screen = "";
        for (string line; (line = Console.ReadLine()) != null; ) {
            // Splits at the first space only, so an argument keeps its inner spaces: "look Main
            // Camera" gives the command look and the argument "Main Camera".
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            float seconds;
            if (words[0] == "down" && argument != "") {
                Host.KeyDown(argument);
            } else if (words[0] == "up" && argument != "") {
                Host.KeyUp(argument);
            } else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
                // Frames are fixed at 1/60 second, so "wait 0.5" runs 30 frames, and "wait 0.005"
                // gives 0.3, which rounds to 0, so no frame runs.
                for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++) {
                    Host.Frame();
                    string shown = string.Join("\n", Host.Labels);
                    // Prints only when the labels differ from the last print. The screen starts as
                    // "", so a screen with no labels is not printed at first.
                    if (shown != screen) Console.WriteLine(screen = shown);
                }
            } else if (words[0] == "look" && argument != "") {
                // Matches by substring on active objects, so "look Camera" finds Main Camera.
                // Position is in world space and scale is the lossy scale.
                foreach (GameObject o in Host.Objects.Where(o => o.activeInHierarchy && o.name.Contains(argument)).ToArray()) {
                    Transform t = o.transform;
                    Console.WriteLine(o.name + ": position " + t.position + ", angle " + t.eulerAngles.z.ToString("F1", CultureInfo.InvariantCulture)
                        + ", scale " + t.lossyScale + (o.renderer != null ? ", colour " + o.renderer.material.color : ""));
                }
            } else if (line.Trim() != "") {
                Console.WriteLine("I don't know the command '" + line.Trim() + "'. Commands: down KEY, up KEY, wait SECONDS, look NAME.");
            }
        }
    }
}
