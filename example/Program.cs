/*
 * Drives the game from a text console. It points the save folder at the first argument or "save",
 * creates that folder, instantiates the launch prefab, then reads one command per line until input
 * ends or quit. Each line is split into a command word and the rest of the line as its argument.
 * Wait, tap and back advance the engine loop, screen prints a text dump, and pause and resume pass
 * straight through. After each command, a quit the game has requested ends the loop, and each of
 * the three normal exits calls EngineLoop.Quit.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IdleXExample
{
    /// <summary>
    /// Plays the host's part: sets the save folder, loads the launch view and runs the frame loop
    /// on the commands read from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Application.persistentDataPath = args.Length > 0 ? args[0] : "save";
            // The folder is created before the launch prefab is instantiated; an existing folder
            // is left as it is.
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("IdleXLaunch"));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // The split is limited to two parts, so "tap a b" gives the argument "a b" with
                // its space kept; a blank line yields one empty word, which the empty case
                // ignores.
                string[] words = line.Trim().Split(' ', 2);
                string arg = words.Length > 1 ? words[1].Trim() : "";
                switch (words[0])
                {
                    case "wait":
                        // Parsing with the invariant culture makes "wait 1.5" mean one and a half
                        // seconds under any locale.
                        EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                        break;
                    case "screen":
                        Console.WriteLine(TextScreen.Dump());
                        break;
                    case "tap":
                        if (!TextScreen.Tap(arg))
                        {
                            Console.WriteLine("nothing to tap at " + arg);
                        }
                        // One frame is stepped even when the tap found nothing, so each tap
                        // command advances the loop exactly one step.
                        EngineLoop.Step();
                        break;
                    case "back":
                        // Back is delivered as an Escape key press, then one frame is stepped so
                        // the game sees it.
                        Input.PressKey(KeyCode.Escape);
                        EngineLoop.Step();
                        break;
                    case "pause":
                        EngineLoop.Pause();
                        break;
                    case "resume":
                        EngineLoop.Resume();
                        break;
                    case "quit":
                        EngineLoop.Quit();
                        return;
                    case "":
                        break;
                    default:
                        Console.WriteLine("commands: wait SECONDS, screen, tap PATH, back, pause, resume, quit");
                        break;
                }
                // Checked after every command, so a quit the game asks for itself stops reading
                // input and still shuts the loop down.
                if (Application.QuitRequested)
                {
                    EngineLoop.Quit();
                    return;
                }
            }
            // End of input, such as a closed pipe, also shuts the loop down.
            EngineLoop.Quit();
        }
    }
}
