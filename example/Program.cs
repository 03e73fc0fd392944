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
for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
{
    var words = line.Split(' ', 2);
    var path = words.Length > 1 ? words[1] : "";
    bool done = true;
    switch (words[0])
    {
        case "show":
            foreach (var root in Host.Roots()) Show(root.transform, root.name);
            break;
        case "click":
            done = Host.Tap(path);
            break;
        case "scratch":
            done = Host.Scratch(path);
            break;
        case "wait":
            done = float.TryParse(path, CultureInfo.InvariantCulture, out var seconds);
            if (done) Host.Run(seconds);
            break;
        default:
            done = false;
            break;
    }
    if (done) Host.Run(1);
    else Console.WriteLine("Can't do \"" + line + "\" (commands: show, click PATH, scratch PATH, wait SECONDS, quit)");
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
