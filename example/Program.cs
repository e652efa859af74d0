/*
 * Drives the registered scenes from standard input through Host. Each down, move, up or wait line
 * changes the remembered mouse position and button, passes them to Host and runs one frame, so a
 * press or release shows up as an edge in that frame. Screen lines and unknown lines run no frame.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: loads start_scene, runs frames at 1/60 s and takes the mouse from standard input,
/// a line each: "down X Y", "move X Y", "up" (one frame each), "wait S" (S seconds), "screen" (prints each
/// active Graphic in drawing order). End of input ends it.
/// </summary>
public static class Program
{
    private const float Frame = 1f / 60f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("start_scene");
        // LoadScene only queues the scene; this first frame builds it.
        Host.RunFrame(Frame);

        var mouse = new Vector2(0f, 0f);
        bool pressed = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }

            switch (words[0])
            {
                case "down":
                case "move":
                    mouse = new Vector2(Number(words[1]), Number(words[2]));
                    // A move keeps the button as it was, so down followed by move drags with the
                    // button still held.
                    pressed = pressed || words[0] == "down";
                    break;
                case "up":
                    pressed = false;
                    break;
                case "wait":
                    // The loop runs one frame fewer than asked because the shared frame below adds
                    // the last one: wait 0.5 gives 30, so 29 frames here plus one; wait 0 still
                    // runs one frame.
                    for (int frames = (int)Math.Round(Number(words[1]) / Frame); frames > 1; frames--)
                    {
                        Host.RunFrame(Frame);
                    }

                    break;
                case "screen":
                    PrintScreen();
                    continue;
                default:
                    Console.WriteLine("unknown: " + line);
                    continue;
            }

            Host.SetMouse(mouse, pressed);
            Host.RunFrame(Frame);
        }
    }

    private static float Number(string text)
    {
        // The invariant culture makes the decimal separator a dot whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static void PrintScreen()
    {
        foreach (Graphic graphic in Host.Graphics())
        {
            Vector3 centre = graphic.transform.position;
            RectTransform rect = graphic.rectTransform;
            Color c = graphic.color;
            // Newlines are escaped so each Graphic prints on a single line.
            string text = graphic is Text label ? " \"" + label.text.Replace("\n", "\\n") + "\"" : string.Empty;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0}, {2:0}) {3:0}x{4:0} rgba({5:0.00}, {6:0.00}, {7:0.00}, {8:0.00}){9}",
                graphic.name, centre.x, centre.y, rect.sizeDelta.x * rect.localScale.x, rect.sizeDelta.y * rect.localScale.y, c.r, c.g, c.b, c.a, text));
        }

        Console.WriteLine();
    }
}
