// The start: loads the scene and runs the game, reading the phone's input as typed lines.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Console.WriteLine("commands: click PATH | touch X Y SECONDS | tilt X | wait SECONDS | screen (screen 1920x1080)");
        Console.Write(Scene.Screen());
        string line;
        // The loop ends when ReadLine returns null at the end of input; only then does Host.Quit
        // below run.
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets several spaces stand between words, and a blank or all-space
            // line yields no words and is skipped.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // Parsing uses the invariant culture, so "0.5" reads the same whatever the machine's
            // locale. A missing word throws IndexOutOfRangeException and a non-number throws
            // FormatException; the catch below turns both into the usage line.
            Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
            try
            {
                switch (words[0])
                {
                    case "click":
                        Console.WriteLine(Scene.Click(words[1]) ? "tapped " + words[1] : "refused: " + words[1] + " is hidden or takes no tap");
                        break;
                    case "touch":
                        Scene.Touch(number(1), number(2), number(3));
                        break;
                    case "tilt":
                        // Only the x axis of the tilt is set, with y and z at 0, and the value
                        // stays in Host.acceleration for every later frame until the next tilt.
                        Host.acceleration = new Vector3(number(1), 0, 0);
                        break;
                    case "wait":
                        Host.Run(number(1));
                        break;
                    case "screen":
                        Console.Write(Scene.Screen());
                        break;
                    default:
                        Console.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                // Only the two parse failures are caught here; any other exception from a command
                // leaves the loop.
                Console.WriteLine("usage: click PATH | touch X Y SECONDS | tilt X | wait SECONDS | screen");
            }
        }
        Host.Quit();
    }
}
