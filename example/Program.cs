// The start: plays Unity's part for the game. It loads the scene, runs the frames (1/60 s each) and
// turns typed commands into taps: show, click PATH, scratch PATH, wait SECONDS, quit.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

PlayerPrefs.Open("PlayerPrefs.txt");
Host.LoadScene(Path.Combine(AppContext.BaseDirectory, "Scene.json"));
Host.Run(1);
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Trim().Split(' ', 2);
    var path = words.Length > 1 ? words[1] : "";
    if (words[0] == "quit") break;
    if (words[0] == "show")
        foreach (var root in Host.Roots()) Show(root.transform, root.name);
    else if (words[0] == "wait" && float.TryParse(path, CultureInfo.InvariantCulture, out var seconds))
        Host.Run(seconds);
    else if (words[0] == "click" ? !Host.Tap(path) : words[0] == "scratch" ? !Host.Scratch(path) : words[0] != "wait")
    {
        Console.WriteLine(words[0] is "click" or "scratch" ? "Nothing to " + words[0] + " at " + path : "Commands: show, click PATH, scratch PATH, wait SECONDS, quit");
        continue;
    }
    Host.Run(1);
}
PlayerPrefs.Save();

// Each active object that has a Text, a Button or a Toggle, by path, with what it shows.
static void Show(Transform t, string path)
{
    if (!t.gameObject.activeSelf) return;
    var text = t.GetComponent<Text>();
    var button = t.GetComponent<Button>();
    var toggle = t.GetComponent<Toggle>();
    if (text != null || button != null || toggle != null)
        Console.WriteLine(path + (text != null ? ": " + text.text : "") + (button != null && !button.interactable ? " (disabled)" : "")
            + (toggle != null ? (toggle.isOn ? " on" : " off") : ""));
    foreach (Transform child in t) Show(child, path + "/" + child.gameObject.name);
}
