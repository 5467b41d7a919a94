// The start: does the host's part of the game. It builds a scene as the engine would load it, feeds it
// the input lines read from standard input, runs its frames and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Game {
    public static void Main(string[] args) {
        string scene = args.Length > 0 ? args[0] : "survival";
        if (scene == "pigs")
            Pigs();
        else
            Survival();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;) {
            Play(line);
            Console.WriteLine(Screen());
        }
    }

    // click B X Y, hold KEY, release KEY, axis NAME VALUE or wait N.
    public static void Play(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try {
            switch (words[0]) {
                case "click":
                    Input.mousePosition = new Vector3(Number(words[2]), Number(words[3]), 0);
                    Input.mouseButtonDown = int.Parse(words[1]);
                    Scene.Run(1);
                    Input.mouseButtonDown = -1;
                    break;
                case "hold":
                    Input.held.Add(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "release":
                    Input.held.Remove(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "axis":
                    Input.axes[words[1]] = Number(words[2]);
                    break;
                case "wait":
                    Scene.Run(int.Parse(words[1]));
                    break;
                default:
                    throw new FormatException();
            }
        } catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
            Console.WriteLine("can't read: " + line);
        }
    }

    static float Number(string word) {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // The game time, the active top-level objects, then the shown UI.
    public static string Screen() {
        List<string> lines = new List<string> { string.Format(CultureInfo.InvariantCulture, "time {0:F2}", Time.time) };
        foreach (var group in Scene.objects.Where(o => o.transform.parent == null && o.activeSelf).GroupBy(o => o.name))
            lines.AddRange(group.Count() > 3 ? new[] { group.Key + " x" + group.Count() } : group.Select(o => o.name + " " + o.transform.position));
        foreach (GameObject o in Scene.objects.Where(o => o.activeInHierarchy)) {
            if (o.GetComponent<Image>() is Image image && image.enabled)
                lines.Add(string.Format(CultureInfo.InvariantCulture, "[{0} {1:F2}]", image.name, image.fillAmount));
            if (o.GetComponent<Text>() is Text text && text.enabled)
                lines.Add("[" + text.text + "]");
        }
        return string.Join(Environment.NewLine, lines);
    }
}
