using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts the game as the start does: a fresh state, the scene loaded, a second of frames.
public abstract class Game
{
    protected const string Preview = "Canvas/PreviewCardPopup/PreviewRight/PreviewCardBuyButtons/";

    protected Game() => Start();

    protected static void Start(Action before = null)
    {
        Host.Reset();
        UnityEngine.Random.InitState(7);
        before?.Invoke();
        Host.LoadScene(Path.Combine(AppContext.BaseDirectory, "Scene.json"));
        Host.Run(1);
    }

    protected static Player Player => GameObject.Find("EventSystem").GetComponent<Player>();
    protected static FCScratchCardDesign Card => Player.ActiveCard.GetComponent<FCScratchCardDesign>();
    protected static int Wallet(string what) => PlayerPrefs.GetInt("Player" + what);
    protected static GameObject At(string path) => GameObject.Find(path);
    protected static string TextAt(string path) => At(path).GetComponent<Text>().text;
    protected static int Money(string text) => int.Parse(text.TrimStart('$'));

    protected static void Tap(string path, float seconds = 1)
    {
        Assert.True(Host.Tap(path), "can't tap " + path);
        Host.Run(seconds);
    }

    protected static void Buy(string machine, bool lucky = false)
    {
        Tap("Canvas/Cards/" + machine);
        Tap(Preview + (lucky ? "LuckyTicket" : "NormalTicket"));
    }

    protected static void ScratchCard() => Assert.True(Host.Scratch("Canvas/" + Player.ActiveCard.name + "/ScratchBackground"));

    // A returning player: prefs as a previous run left them.
    protected static void Returning(int coins, int charms, int exp = 0)
    {
        Start(() =>
        {
            PlayerPrefs.SetInt("FirstTime", 0);
            PlayerPrefs.SetInt("PlayerCoins", coins);
            PlayerPrefs.SetInt("PlayerCharms", charms);
            PlayerPrefs.SetInt("PlayerExp", exp);
            PlayerPrefs.SetInt("PlayerLevel", FCLevels.getLevelFromExp(exp));
        });
    }
}
