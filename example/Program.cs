// The example host: lays out the scenes, loads "Main", then plays it from standard input. Each word
// of a line is a key pressed for one frame, or a number of seconds to run with no key pressed; after
// each line it prints the screen, a plain stand-in for the renderer.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Engine.LoadScene("Main");

string line;
while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
{
    foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            Engine.Run(seconds);
        else if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key))
            Engine.Step(key);
        else
            Console.WriteLine("Not a key nor a number of seconds, skipped: " + word);

        if (Engine.QuitCalled)
            break;
    }
    ShowScreen();
}

if (Engine.QuitCalled)
    Console.WriteLine("The game quit.");

static void ShowScreen()
{
    Console.WriteLine("== Scene " + Engine.SceneName);
    foreach (var obj in Engine.Objects)
    {
        var shows = "";
        var text = obj.GetComponent<Text>();
        if (text != null && text.enabled)
            shows += $" text \"{text.text}\"";
        var image = obj.GetComponent<Image>();
        if (image != null)
            shows += " colour " + image.color;
        var renderer = obj.GetComponent<SpriteRenderer>();
        if (renderer != null && renderer.enabled)
            shows += " sprite " + renderer.sprite?.name;
        var bools = obj.GetComponent<Animator>()?.Bools;
        if (bools != null)
            shows += " " + string.Join(" ", bools.Select(b => b.Key + "=" + b.Value));
        Console.WriteLine($"   {obj.name} at {obj.transform.position}{shows}");
    }
}
