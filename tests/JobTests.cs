using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// One test a job of the design, played as a player plays it.
public class JobTests : Game
{
    [Fact]
    public void StartSetsUpANewPlayerAndALaterRunKeepsTheWallet()
    {
        var file = Path.GetTempFileName();
        File.Delete(file);
        Start(() => PlayerPrefs.Open(file));
        Assert.Equal("250", TextAt("Canvas/TopBar/Coins"));
        Assert.Equal("5", TextAt("Canvas/TopBar/Charms"));
        Assert.Equal("Level 1", TextAt("Canvas/TopBar/Level"));
        Assert.True(At("Canvas/Cards/bootycove").GetComponent<Button>().interactable);
        Assert.False(At("Canvas/Cards/luckyclovers/Button").GetComponent<Button>().interactable);
        Assert.Equal("LEVEL 2", TextAt("Canvas/Cards/luckyclovers/LevelLock"));
        Buy("bootycove");
        int coins = Wallet("Coins");
        PlayerPrefs.Save();

        Start(() => PlayerPrefs.Open(file));
        File.Delete(file);
        Assert.Equal(coins.ToString(), TextAt("Canvas/TopBar/Coins"));
        Assert.Equal(1, PlayerStats.GetStat("PlayerCardsScratched"));
    }

    [Fact]
    public void PreviewShowsTheCard()
    {
        Assert.False(Host.Tap("Canvas/Cards/golddigger/Button"));
        Returning(1000, 10, FCLevels.getMinExp(4));
        Tap("Canvas/Cards/golddigger");
        Assert.Equal("Gold Digger", TextAt("Canvas/PreviewCardPopup/PreviewRight/PreviewCardPopupTitle"));
        Assert.StartsWith("Find 3 or more gems", TextAt("Canvas/PreviewCardPopup/PreviewRight/PreviewCardPopupDescription"));
        Assert.Equal("100", TextAt(Preview + "NormalTicket"));
        Assert.Equal("10", TextAt(Preview + "LuckyTicket"));
        Assert.Equal("$5,000", TextAt("Canvas/PreviewCardPopup/PreviewCardTopPrizeValue"));
        Assert.Equal("Previews/golddigger", At("Canvas/PreviewCardPopup/PreviewImage").GetComponent<Image>().sprite.name);
        Assert.NotNull(At("Canvas/PopupMask"));
        Tap("Canvas/PreviewCardPopup/Close");
        Assert.Null(At("Canvas/PreviewCardPopup"));
        Assert.Null(At("Canvas/PopupMask"));
    }

    [Fact]
    public void BuyingACardWithCoinsCreditsItsPrize()
    {
        Buy("merrymoney");
        var card = Card;
        Assert.Equal(250 - 20 + card.GetPrize(), Wallet("Coins"));
        Assert.Equal("230", TextAt("Canvas/TopBar/Coins"));
        Assert.Matches(@"^\d{4}-\d{4}-\d{4}$", card.GameNumberText.text);
        Assert.Equal(2, At("Canvas/ScratchCards").transform.Cast<Transform>().Count());
        Assert.Equal(12, Player.ActiveCard.GetComponentsInChildren<GeneratedSymbol>().Length);
        Assert.True(At("Canvas/Bottom/CheckButton").activeSelf);
        Assert.Null(At("Canvas/Cards"));

        Returning(5, 5);
        Buy("bootycove");
        Assert.True(Player.ActiveCard == null);
        Assert.Equal("Not Enough Coins", TextAt("Canvas/ShortMessage/Text"));
        Assert.Equal(5, Wallet("Coins"));

        // A prize that the denominations can't make up within the card's two panels
        Returning(100000, 0, FCLevels.getMinExp(6));
        Resources.Load<GameObject>("Cards/cashmoney").GetComponent<FCScratchCardDesign>().Prizes.ForEach(p => { p.MinScore = 0; p.Value = 300; });
        for (int i = 0; i < 6; i++)
        {
            int coins = Wallet("Coins");
            Player.BuyCard("Cards/cashmoney", 200);
            Assert.Equal(300, Card.GetBasePrize());
            Assert.Equal(coins - 200 + Card.GetPrize(), Wallet("Coins"));
        }
    }

    [Fact]
    public void BuyingALuckyCardWithCharms()
    {
        Buy("merrymoney", lucky: true);
        Assert.Equal(3, Wallet("Charms"));
        Assert.True(Player.IsLucky());
        Assert.Equal(1, PlayerStats.GetStat("PlayerLuckyCardsScratched"));

        Returning(250, 1);
        Buy("merrymoney", lucky: true);
        Assert.True(Player.ActiveCard == null);
        Assert.Equal("Not Enough Charms", TextAt("Canvas/ShortMessage/Text"));
        Assert.Equal(1, Wallet("Charms"));
    }

    [Fact]
    public void ScratchingAllPanelsChecksTheCard()
    {
        Buy("bootycove");
        Assert.True(Host.Scratch("Canvas/bootycove(Clone)/Panel"));
        Assert.Equal(new[] { 1f, 0f }, At("Canvas/ScratchCards").GetComponentsInChildren<EraseProgress>().Select(e => e.GetProgress()));
        Assert.True(At("Canvas/Bottom/CheckButton").activeSelf);
        Assert.StartsWith("scratch", At("Sounds/ScratchingAudioSource").GetComponent<AudioSource>().clip.name);
        ScratchCard();
        Assert.Null(At("Canvas/Bottom/CheckButton"));
        Assert.True(At("Canvas/Bottom/BuyButton").activeSelf);
    }

    [Fact]
    public void CheckingACardGivesExperienceRevealsAndLevelsUp()
    {
        Buy("merrymoney", lucky: true);
        int prize = Card.GetPrize();
        int coins = Wallet("Coins");
        Tap("Canvas/Bottom/CheckButton");
        Assert.Equal(200, Wallet("Exp"));
        Assert.Equal(2, Wallet("Level"));
        Assert.Equal(coins + 50, Wallet("Coins"));
        Assert.Equal("Level 2", TextAt("Canvas/TopBar/Level"));
        Assert.Equal("50 Bonus Coins", TextAt("Canvas/LevelUpPopup/BonusCoins/BonusText"));
        Assert.NotNull(At("Canvas/LevelUpPopup/NewCardsAtLevel"));
        Assert.All(Player.ActiveCard.GetComponentsInChildren<FCPanel>(), p => Assert.False(p.GetComponent<Image>().enabled));
        var winners = Player.ActiveCard.GetComponentsInChildren<GeneratedSymbol>().Where(s => s.IsWinner).ToList();
        Assert.Equal(prize, winners.Sum(s => Money(s.GetComponent<Text>().text)) / 3);
        Assert.All(winners, s => Assert.Equal(34f / 255, s.GetComponent<Image>().color.g));
        Assert.Equal("You won $" + prize, TextAt("Canvas/ShortMessage/Text"));
        Assert.StartsWith("win-", At("Sounds/FeedbackAudioSource").GetComponent<AudioSource>().clip.name);
        Assert.True(At("Canvas/Confetti").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(At("Canvas/Bottom/LuckyButton").activeSelf && At("Canvas/Bottom/MoreCardsButton").activeSelf);
        Host.Run(10);
        Assert.Null(At("Canvas/LevelUpPopup"));
        Assert.Null(At("Canvas/Confetti"));
    }

    [Fact]
    public void CollectingBonusCoins()
    {
        var badge = At("Canvas/TopBar/CoinsNotification").GetComponent<Image>();
        Assert.True(badge.enabled);
        Tap("Canvas/Cards/bonus-coins-panel/Collect", 2);
        Assert.Equal(250 + 3 * 30, Wallet("Coins"));
        Assert.Equal("Collected 90 coins", TextAt("Canvas/ShortMessage/Text"));
        Assert.False(badge.enabled);
        Assert.Equal(0, At("Canvas/Cards/bonus-coins-panel/Bar").GetComponent<Image>().fillAmount, 3);
        Assert.Matches("^(3:00:00|2:59:5.) until full$", TextAt("Canvas/Cards/bonus-coins-panel/Timer"));
        Tap("Canvas/Cards/bonus-coins-panel/Collect");
        Assert.Equal("No Coins to Collect", TextAt("Canvas/ShortMessage/Text"));
        Assert.Equal(340, Wallet("Coins"));
    }

    [Theory]
    [InlineData("Canvas/TopBar/MenuButton", "Canvas/TopMenu/Stats", "StatisticsPanel")]
    [InlineData("Canvas/TopBar/MenuButton", "Canvas/TopMenu/Settings", "SettingsPanel")]
    [InlineData("Canvas/TopBar/MenuButton", "Canvas/TopMenu/Credits", "CreditsPanel")]
    [InlineData("Canvas/TopBar/MenuButton", "Canvas/TopMenu/Help", "HelpPanel")]
    [InlineData("Canvas/TopBar/CoinsAddButton", null, "MoreCoinsPanel")]
    [InlineData("Canvas/TopBar/CharmsAddButton", null, "MoreCharmsPanel")]
    public void TopMenuOpensAndClosesEachPanel(string button, string menuItem, string panel)
    {
        Tap(button);
        if (menuItem != null) Tap(menuItem);
        Assert.Null(At("Canvas/TopMenu"));
        Assert.NotNull(At("Canvas/" + panel));
        Tap("Canvas/" + panel + "/Close");
        Assert.Null(At(panel));
    }

    [Fact]
    public void StatisticsPanelShowsTheEightStatistics()
    {
        var names = PlayerStats.GetNamesOfStatistics();
        for (int i = 0; i < names.Count; i++) PlayerStats.SetStat(names[i], 10 + i);
        Tap("Canvas/TopBar/MenuButton");
        Tap("Canvas/TopMenu/Stats");
        for (int i = 0; i < names.Count; i++)
            Assert.Equal((10 + i).ToString(), TextAt("Canvas/StatisticsPanel/Stats/" + names[i] + "/StatValue"));
    }

    [Fact]
    public void SettingsAreKeptAndInForce()
    {
        Tap("Canvas/TopBar/MenuButton");
        Tap("Canvas/TopMenu/Settings");
        foreach (var toggle in new[] { "ScratchingSounds", "Music", "ScratchNearlyCompleteCards" })
        {
            Assert.True(At("Canvas/SettingsPanel/" + toggle).GetComponent<Toggle>().isOn);
            Tap("Canvas/SettingsPanel/" + toggle);
            Assert.Equal(0, PlayerPrefs.GetInt("Setting" + toggle));
        }
        Tap("Canvas/SettingsPanel/Close");
        Tap("Canvas/TopBar/MenuButton");
        Tap("Canvas/TopMenu/Settings");
        Assert.False(At("Canvas/SettingsPanel/Music").GetComponent<Toggle>().isOn);
        Tap("Canvas/SettingsPanel/Close");

        Buy("merrymoney", lucky: true);
        ScratchCard();
        Assert.Null(At("Sounds/ScratchingAudioSource").GetComponent<AudioSource>().clip);
        Assert.True(At("Canvas/Bottom/CheckButton").activeSelf);
        Tap("Canvas/Bottom/CheckButton");
        Assert.Equal(2, Wallet("Level"));
        Assert.Null(At("Sounds/FeedbackAudioSource").GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void InAppPurchasesUnpaidCreditNothing()
    {
        Tap("Canvas/TopBar/CoinsAddButton");
        At("Canvas/MoreCoinsPanel").GetComponent<PlayerIAPManager>().OnPurchaseClicked("coins5000");
        foreach (var item in new[] { "Coins5000", "Coins12000", "MysteryCoins" }) Tap("Canvas/MoreCoinsPanel/" + item);
        Assert.Equal(250, Wallet("Coins"));
        Assert.Null(At("RedEnvelope"));
    }

    [Fact]
    public void InAppPurchasesPaidCreditCoinsAndCharms()
    {
        FakeStore.Pays = true;
        Tap("Canvas/TopBar/CoinsAddButton");
        Tap("Canvas/MoreCoinsPanel/Coins5000");
        Tap("Canvas/MoreCoinsPanel/Coins12000");
        Assert.Equal(250 + 5000 + 12000, Wallet("Coins"));
        Assert.Equal("12,000 coins added!", TextAt("Canvas/ShortMessage/Text"));
        Tap("Canvas/TopBar/CharmsAddButton");
        Tap("Canvas/MoreCharmsPanel/Charms20");
        Tap("Canvas/MoreCharmsPanel/Charms50");
        Assert.Equal(5 + 70, Wallet("Charms"));
        Assert.Equal("75", TextAt("Canvas/TopBar/Charms"));
        Tap("Canvas/MoreCharmsPanel/MysteryCharms");
        Assert.NotNull(At("Canvas/RedEnvelope"));
    }

    [Fact]
    public void RedEnvelopeCreditsItsRewardAndPlaysItsCards()
    {
        FakeStore.Pays = true;
        Tap("Canvas/TopBar/CoinsAddButton");
        Tap("Canvas/MoreCoinsPanel/MysteryCoins");
        int reward = Wallet("Coins") - 250;
        Assert.InRange(reward, 18000, 29999);
        Assert.False(At("Canvas/TopBar/CoinsAddButton").GetComponent<Button>().interactable);
        Tap("Canvas/RedEnvelope/Front", 5);
        var items = At("Canvas/RedEnvelope/Back/Contents").GetComponentsInChildren<RedEnvelopeItem>();
        Assert.Equal(4, items.Length);
        foreach (var item in items)
        {
            Tap("Canvas/RedEnvelope/Back/Contents/" + item.name);
            Assert.True(Card.GetSingleUse());
            ScratchCard();
            if (item.numberOfCoins > 0) Assert.Equal("You won " + reward + " coins!", TextAt("Canvas/ShortMessage/Text"));
            Host.Run(4);
        }
        Host.Run(2);
        Assert.Null(At("Canvas/RedEnvelope"));
        Assert.NotNull(At("Canvas/Cards"));
        Assert.True(At("Canvas/TopBar/CoinsAddButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void PopupShowsAndItsButtonHidesIt()
    {
        var popup = Player.Popup.GetComponent<Popup>();
        popup.ShowPopup("Welcome", "Scratch to win", "OK");
        Host.Run(1);
        Assert.Equal("Welcome", TextAt("Canvas/Popup/PopupTitle"));
        Assert.Equal("Scratch to win", TextAt("Canvas/Popup/PopupDescription"));
        Assert.Equal("OK", TextAt("Canvas/Popup/PopupButton/Label"));
        Assert.Equal(1, popup.GetComponent<Image>().color.a);
        Tap("Canvas/Popup/PopupButton");
        Assert.Null(At("Canvas/Popup"));

        popup.ShowPopup("Welcome", "Scratch to win", "OK");
        Tap("Canvas/Popup/PopupButton", 0);
        popup.ShowPopup("Level up", "New cards", "OK");
        Host.Run(1);
        Assert.Equal("Level up", TextAt("Canvas/Popup/PopupTitle"));
    }

    [Fact]
    public void MoreCardsAndBuyingTheSameCardAgain()
    {
        Buy("bootycove");
        Tap("Canvas/Bottom/CheckButton");
        Tap("Canvas/Bottom/MoreCardsButton");
        Assert.True(Player.ActiveCard == null);
        Assert.NotNull(At("Canvas/Cards/bootycove"));
        Buy("bootycove");
        Tap("Canvas/Bottom/CheckButton");
        var first = Player.ActiveCard;
        int coins = Wallet("Coins");
        Tap("Canvas/Bottom/BuyButton");
        Assert.NotEqual(first, Player.ActiveCard);
        Assert.Equal("Booty Cove", Card.Name);
        Assert.Equal(coins - 10 + Card.GetPrize(), Wallet("Coins"));
        Assert.Equal(3, PlayerStats.GetStat("PlayerCardsScratched"));
    }
}
