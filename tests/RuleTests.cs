using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : Game
{
    static readonly string[] Designs = { "bootycove", "merrymoney", "luckyclovers", "spookycash", "golddigger", "candycash", "cashmoney", "overthemoon", "luxuryclub", "hearts" };

    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    static List<string> Texts(Transform container) => container.Cast<Transform>().Select(t => t.GetComponent<Text>().text).ToList();
    static int Count(List<string> texts, string text) => texts.Count(t => t == text);

    // Checks what a panel shows against its prize and returns whether it won.
    static bool CheckPanel(FCPanel panel, FCScratchCardDesign card)
    {
        int prize = Field<int>(panel, "prize");
        var icons = Texts(Field<Transform>(panel, "symbolContainer"));
        var prizeContainer = Field<Transform>(panel, "prizeContainer");
        string shownPrize = prizeContainer == null ? null : Texts(prizeContainer).Single();
        Assert.Contains(prize, card.GetPrizeDenominationValues().Append(0));
        switch (panel.PanelPanelType)
        {
            case FCPanel.PanelType.Match3:
            case FCPanel.PanelType.Match3SymbolPrize:
                var triples = icons.Where(t => Count(icons, t) >= 3).Distinct().ToList();
                Assert.Equal(panel.NumberOfSymbols, icons.Count);
                Assert.Equal(prize > 0 ? 1 : 0, triples.Count);
                if (prize > 0) Assert.Equal(3, Count(icons, triples[0]));
                if (prize > 0) Assert.Equal("$" + prize, panel.PanelPanelType == FCPanel.PanelType.Match3 ? shownPrize : triples[0]);
                break;
            case FCPanel.PanelType.WinningNumbers:
                var winners = Texts(Field<Transform>(panel, "winningSymbolContainer"));
                var yours = Field<Transform>(panel, "symbolContainer").Cast<Transform>();
                Assert.Equal(panel.NumberOfSymbols, yours.Count());
                Assert.Equal(prize, yours.Where(t => winners.Contains(t.GetComponent<Text>().text))
                    .Sum(t => Money(t.Find("prize").GetComponentInChildren<Text>().text)));
                break;
            case FCPanel.PanelType.HigherNumber:
                Assert.Equal(prize > 0, int.Parse(icons[0]) > int.Parse(icons[1]));
                if (prize > 0) Assert.Equal("$" + prize, shownPrize);
                break;
            case FCPanel.PanelType.MinNumberOfSymbols:
                Assert.Equal(prize > 0, Count(icons, panel.WinningSymbols[0].Symbol.name) >= panel.MinNumberOfSymbolsNeeded);
                if (prize > 0) Assert.Equal("$" + prize, shownPrize);
                break;
            case FCPanel.PanelType.HigherSum:
                int target = icons.Sum(int.Parse);
                int won = 0;
                foreach (var sub in Field<FCSubPanel[]>(panel, "subPanels"))
                {
                    Assert.Equal(sub.prize > 0, Texts(sub.symbolContainer).Sum(int.Parse) > target);
                    if (sub.prize > 0) Assert.Equal("$" + sub.prize, Texts(sub.prizeContainer).Single());
                    won += sub.prize;
                }
                Assert.Equal(prize, won);
                break;
        }
        return prize > 0;
    }

    static bool CheckBonus(FCBonusPanel bonus, FCScratchCardDesign card)
    {
        int prize = Field<int>(bonus, "prize");
        var icons = Texts(Field<Transform>(bonus, "symbolContainer"));
        switch (bonus.panelType)
        {
            case FCBonusPanel.BonusPanelType.YesOrNo:
                Assert.Equal(prize > 0 ? "$" + prize : "no", icons.Single());
                break;
            case FCBonusPanel.BonusPanelType.Multiplier:
                Assert.Equal((int.Parse(icons.Single().TrimStart('x')) - 1) * card.GetBasePrize(), prize);
                break;
            case FCBonusPanel.BonusPanelType.TreasureHunt:
                int found = Count(icons, bonus.WinningSymbols[0].Symbol.name);
                Assert.Equal(bonus.NumberOfSymbols, icons.Count);
                Assert.Equal(prize, bonus.MinNumSymbolsForPrizeValue.FirstOrDefault(m => m.MinNumSymbols == found)?.Value ?? 0);
                break;
            case FCBonusPanel.BonusPanelType.ExactSum:
                Assert.Equal(prize > 0, icons.Sum(int.Parse) == bonus.TargetSum);
                break;
        }
        return prize > 0;
    }

    [Fact]
    public void EveryPanelAndBonusTypeShowsThePrizeItCreditsWinningAndLosing()
    {
        Returning(100000, 0, FCLevels.getMinExp(10));
        var seen = new HashSet<string>();
        foreach (var design in Designs)
            for (int i = 0; i < 30; i++)
            {
                Player.SetLucky(i % 2 == 0);
                Player.LoadCard("Cards/" + design);
                Host.Frame();
                var card = Card;
                var panels = Player.ActiveCard.GetComponentsInChildren<FCPanel>();
                var bonuses = Player.ActiveCard.GetComponentsInChildren<FCBonusPanel>();
                foreach (var panel in panels) seen.Add(panel.PanelPanelType + " " + CheckPanel(panel, card));
                foreach (var bonus in bonuses) seen.Add(bonus.panelType + " " + CheckBonus(bonus, card));
                Assert.Equal(card.GetBasePrize(), panels.Sum(p => Field<int>(p, "prize")));
                Assert.Equal(card.GetPrize(), card.GetBasePrize() + bonuses.Sum(b => Field<int>(b, "prize")));
                if (i == 0) ScratchCard(); else Player.CheckCard();
                Assert.Null(At("Canvas/Bottom/CheckButton"));
            }
        Player.LoadCard("Cards/luckycoins", true, 1234, 0);
        Assert.Equal("1234", Texts(Field<Transform>(Player.ActiveCard.GetComponentInChildren<FCBonusPanel>(), "symbolContainer")).Single());
        Player.LoadCard("Cards/luckycharms", true, 0, 77);
        Assert.Equal("77", Texts(Field<Transform>(Player.ActiveCard.GetComponentInChildren<FCBonusPanel>(), "symbolContainer")).Single());
        var expected = Enum.GetNames<FCPanel.PanelType>().Concat(new[] { "YesOrNo", "Multiplier", "TreasureHunt", "ExactSum" })
            .SelectMany(t => new[] { t + " True", t + " False" });
        Assert.Empty(expected.Except(seen));
    }

    [Fact]
    public void ALuckyCardScoresAtLeast095()
    {
        UnityEngine.Random.InitState(7416653); // the card's first roll rounds to zero
        Player.SetLucky(true);
        Assert.True(Task.Run(() => Player.LoadCard("Cards/bootycove")).Wait(5000), "the lucky score never reached one half");
        Assert.InRange(Card.GetScore(), 0.95f, 1f);
        for (int i = 0; i < 200; i++)
        {
            Player.SetLucky(true);
            Player.LoadCard("Cards/bootycove");
            Assert.InRange(Card.GetScore(), 0.95f, 1f);
            Assert.True(Card.GetPrize() > 0);
            Host.Frame();
        }
    }

    [Theory]
    [InlineData(1, 1000, 1, 1000)]
    [InlineData(5, 1000, 3, 0)]
    public void CollectingCoinsCapsAtThreeRefillsAndKeepsThePartOfAnHourPast(int hours, int seconds, int refills, int kept)
    {
        Returning(0, 0, FCLevels.getMinExp(3));
        PlayerPrefs.SetInt("LastCollectedCoins", Epoch.Current() - hours * 3600 - seconds);
        Tap("Canvas/Cards/bonus-coins-panel/Collect");
        Assert.Equal(refills * 50, Wallet("Coins"));
        Assert.InRange(Epoch.Current() - PlayerPrefs.GetInt("LastCollectedCoins"), kept, kept + 2);
    }

    [Fact]
    public void AnAdEveryTwentyCardsAfterAHundred()
    {
        Returning(100000, 0);
        PlayerStats.SetStat("PlayerCardsScratched", 80);
        var shownAt = new List<int>();
        for (int card = 1; card <= 62; card++)
        {
            Player.BuyCard("Cards/bootycove", 10);
            Player.CheckCard();
            Host.Frame();
            if (AdManager.AdsShown > shownAt.Count) shownAt.Add(PlayerStats.GetStat("PlayerCardsScratched"));
        }
        Assert.Equal(new[] { 101, 121, 141 }, shownAt);
    }

    [Theory]
    [InlineData(169, 1, 0)]
    [InlineData(170, 2, 50)]
    public void AddingExperienceLevelsUpAtTheThreshold(int exp, int level, int bonus)
    {
        Player.AddPlayerExp(exp);
        Host.Run(1);
        Assert.Equal(level, Wallet("Level"));
        Assert.Equal(250 + bonus, Wallet("Coins"));
        Assert.Equal(level > 1, At("Canvas/LevelUpPopup") != null);
    }

    [Fact]
    public void WinningStreakGrowsWithWinsAndResetsOnALoss()
    {
        Returning(100000, 0);
        int streak = 0, highestStreak = 0, highestWin = 0, resetsAfterAStreak = 0;
        for (int i = 0; i < 300 && resetsAfterAStreak < 2; i++)
        {
            Player.BuyCard("Cards/bootycove", 10);
            int prize = Card.GetPrize();
            if (prize == 0 && streak > 1) resetsAfterAStreak++;
            streak = prize > 0 ? streak + 1 : 0;
            highestStreak = Math.Max(highestStreak, streak);
            highestWin = Math.Max(highestWin, prize);
            Assert.Equal(streak, PlayerStats.GetStat("PlayerCurrentWinningStreak"));
            Assert.Equal(highestStreak, PlayerStats.GetStat("PlayerHighestWinningStreak"));
            Assert.Equal(highestWin, PlayerStats.GetStat("PlayerHighestAmountWon"));
            Host.Frame();
        }
        Assert.Equal(2, resetsAfterAStreak);
    }
}
