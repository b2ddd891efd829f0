/*
 * Replays a text script against the game: it loads saved PlayerPrefs as "key = value" lines,
 * builds the scenes, loads build scene 0, then passes each console line to Run. The loop ends on
 * the quit command, at end of input, or when Host.quit is set. In every one of those cases the
 * prefs are then written back in the same format, so the next run starts from them. Run turns
 * click, swipe and key into input calls with Host.Frame(FRAME) steps between them. Show prints the
 * tree of active objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the splash and then plays the typed commands, one a line, at 60 frames a second.
/// </summary>
public static class Program
{
    /// <summary>
    /// One sixtieth of a second, the step given to Host.Frame after each input change in click,
    /// swipe and key.
    /// </summary>
    public const float FRAME = 1f / 60f;

    /// <summary>
    /// The PlayerPrefs that the device keeps between runs, in the lines that the prefs command prints.
    /// </summary>
    public const string PREFS_FILE = "prefs.txt";

    public static void Main()
    {
        Scenes.Setup();
        Host.Print = Console.WriteLine;
        if (File.Exists(PREFS_FILE))
        {
            foreach (string pref in File.ReadAllLines(PREFS_FILE))
            {
                // Splits on " = ", the separator Prefs() writes. A line without it makes kv[1]
                // throw, and the value must parse as an invariant integer.
                string[] kv = pref.Split(" = ");
                Host.Prefs[kv[0]] = int.Parse(kv[1], CultureInfo.InvariantCulture);
            }
        }
        Host.LoadNow(0);
        string line;
        // Host.quit is tested before ReadLine, so no further line is consumed once the game has
        // asked to quit.
        while (!Host.quit && (line = Console.ReadLine()) != null && Run(line))
        {
        }
        File.WriteAllLines(PREFS_FILE, Prefs());
    }

    static IEnumerable<string> Prefs()
    {
        // Sorting by key makes the file and the prefs command list keys in the same order every
        // run.
        return Host.Prefs.OrderBy(p => p.Key).Select(p => p.Key + " = " + p.Value);
    }

    static float F(string s)
    {
        // Invariant culture, so "0.5" means one half whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs one command; false on quit.
    /// </summary>
    public static bool Run(string line)
    {
        // RemoveEmptyEntries lets arguments be separated by several spaces. A blank line gives an
        // empty array and is skipped.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
        {
            return true;
        }
        switch (a[0])
        {
            case "quit":
                return false;
            case "wait":
                Host.Wait(F(a[1]));
                break;
            // Press and release fall in separate frames, with one FRAME step after each.
            case "click":
                Host.Mouse(F(a[1]), F(a[2]));
                Host.Button(true);
                Host.Frame(FRAME);
                Host.Button(false);
                Host.Frame(FRAME);
                break;
            case "swipe":
                // Began at X1, Moved at the midpoint, Ended at X2, all at height Y. For example,
                // "swipe 100 300 400" touches x = 100, 200, then 300 at y = 400, one frame apiece.
                Host.Touch(TouchPhase.Began, F(a[1]), F(a[3]));
                Host.Frame(FRAME);
                Host.Touch(TouchPhase.Moved, (F(a[1]) + F(a[2])) / 2, F(a[3]));
                Host.Frame(FRAME);
                Host.Touch(TouchPhase.Ended, F(a[2]), F(a[3]));
                Host.Frame(FRAME);
                break;
            case "key":
                // Enum.Parse is case-sensitive, so NAME must match a KeyCode member exactly. Any
                // other name throws.
                Host.Key(Enum.Parse<KeyCode>(a[1]));
                Host.Frame(FRAME);
                break;
            case "send":
                GameObject target = GameObject.Find(a[1]);
                if (target != null)
                {
                    target.SendMessage(a[2]);
                }
                else
                {
                    Console.WriteLine("no object " + a[1]);
                }
                break;
            case "show":
                // Only root objects are passed in, because Show walks each child itself.
                foreach (GameObject go in Host.Objects.Where(o => o.transform.parent == null))
                {
                    Show(go.transform, 0);
                }
                break;
            case "prefs":
                foreach (string pref in Prefs())
                {
                    Console.WriteLine(pref);
                }
                break;
            default:
                Console.WriteLine("commands: wait S, click X Y, swipe X1 X2 Y, key NAME, send OBJECT METHOD, show, prefs, quit");
                break;
        }
        return true;
    }

    /// <summary>
    /// One line an active object: its place in the hierarchy, its position in screen pixels (what
    /// click takes), z turn in whole degrees where it is not 0, frame or text, alpha.
    /// </summary>
    static void Show(Transform t, int depth)
    {
        // Returning here also skips the whole subtree, since the recursion comes after.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        string what = string.Empty;
        exSprite s = t.GetComponent<exSprite>();
        // The index is checked against the atlas first, so an unset frame prints no name.
        if (s != null && s.atlas != null && s.index >= 0 && s.index < s.atlas.elements.Count)
        {
            what = " " + s.atlas.elements[s.index].name + (s.enabled ? string.Empty : " (hidden)") + " a=" + s.color.a.ToString("0.##", CultureInfo.InvariantCulture);
        }
        exSpriteFont f = t.GetComponent<exSpriteFont>();
        if (f != null)
        {
            // Runs after the sprite check, so an object with both a sprite and a font shows the
            // text.
            what = " \"" + f.text + "\"" + (f.enabled ? string.Empty : " (hidden)");
        }
        // Shifting by the camera and half the screen gives pixels from the bottom-left corner.
        // With the camera at the origin on 1024 x 768, world (0, 0) prints as (512, 384).
        Vector3 p = t.position - Camera.main.transform.position;
        // Rounding comes before % 360, so an angle of 359.6 becomes 360, then 0, and no r= is
        // printed.
        int turn = (int)Math.Round(t.rotation.eulerAngles.z) % 360;
        Console.WriteLine(new string(' ', depth * 2) + t.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#})", p.x + Screen.width / 2, p.y + Screen.height / 2) + (turn != 0 ? " r=" + turn : string.Empty) + what);
        foreach (Transform child in t)
        {
            Show(child, depth + 1);
        }
    }
}
