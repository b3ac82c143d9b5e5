/*
 * Walks the menus through Play's host commands: the splash, the start and name pages, sound and
 * its saved mute, the main menu, the shop, buying, the ship choice and the loading screen. Fresh
 * starts from nothing, and ToMain reaches the main menu. Host.Start runs the game again on the
 * prefs already saved, which is how the tests check what is remembered. Coins begin at 6666, and
 * level and ship prices are read back from PlayerPrefs, where -1 marks something owned.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Jobs 1 to 8: the splash, the start screen, sound, the main menu, the shop, buying, the ship choice and loading.</summary>
public class MenuTests
{
    [Fact]
    public void SplashDropsTheLogoFadesThePanelAndOpensStart()
    {
        Fresh();
        Transform logo = GameObject.Find("Logo").transform;
        Do("wait 1");
        // One second in, the logo is still falling and the panel is partly faded in.
        Assert.InRange(logo.localPosition.y, 0.01f, 399f);
        Assert.InRange(Get<Image>("Panel").color.a, 0.2f, 0.5f);
        Do("wait 2.2");
        // By 3.2 seconds the logo rests at 0.01 and the panel is opaque. The Logo scene follows at
        // 3.7 seconds and Start at 4.2, which is the wait the other tests use to reach Start.
        Assert.Equal(0.01f, logo.localPosition.y, 3);
        Assert.Equal(1f, Get<Image>("Panel").color.a, 3);
        Assert.Contains("== Logo ==", Do("wait 0.5"));
        Assert.Contains("== Start ==", Do("wait 0.5"));
    }

    [Fact]
    public void FirstStartSeedsCoinsAndPricesAndALaterStartKeepsWhatWasSaved()
    {
        ToMain();
        Assert.Equal(6666, PlayerPrefs.GetInt("Coins"));
        // Level 2 costs 3000 and level 3 costs 4000. Ship 1001 starts owned (-1), and the other
        // ships carry their prices.
        Assert.Equal(new[] { 3000, 4000, -1, 4000, 4500, 6000, 7500, 8000 }, new[] { "Level2", "Level3", "1001", "1002", "1003", "1004", "1005", "1006" }.Select(PlayerPrefs.GetInt));
        Do("click Shop");
        Do("click Buy1002");
        Do("click Buy");

        PlayerPrefs.file = PlayerPrefs.file;
        // A restart on the saved data keeps the purchase: 6666 minus 4000 leaves 2666, 1002 stays
        // owned, and 1003 keeps its price.
        Host.Start();
        Do("wait 4.2");
        Assert.Contains("Name (field): Tester", Do("click Start"));
        string main = Do("click Enter");
        Assert.Contains("Coins: : 2666", main);
        Assert.Equal(-1, PlayerPrefs.GetInt("1002"));
        Assert.Equal(4500, PlayerPrefs.GetInt("1003"));
    }

    [Fact]
    public void TheNamePageOpensMainOnlyWithASavedName()
    {
        Fresh();
        Do("wait 4.2");
        Assert.Contains("Placeholder: Input Your Name...", Do("click Start"));
        // Enter without a name stays on Start. Once a name is typed, Enter opens Main showing it.
        Assert.Contains("== Start ==", Do("click Enter"));
        Do("type Name Ann");
        Assert.Contains("PlayerName: : Ann", Do("click Enter"));
    }

    [Fact]
    public void TheNoticeOpensAndCloses()
    {
        Fresh();
        Do("wait 4.2");
        Assert.Contains("AlertText:", Do("click Notice"));
        Assert.DoesNotContain("AlertText:", Do("click CloseAlert"));
    }

    [Fact]
    public void SoundPlaysMusicAndEffectsAndTheMuteIsRemembered()
    {
        Fresh();
        string start = Do("wait 4.2");
        Assert.Contains("sound: music game_begin_sound at volume 1", start);
        Assert.Contains("sound: effect mcx20070509 at volume 1", Do("click Notice"));
        // Muting disables the music source and drops effects to volume 0.
        Do("click Mute");
        Assert.False(AudioManager.Instance.bg_Source.enabled);
        Assert.Contains("sound: effect mcx20070509 at volume 0", Do("click Start"));

        Host.Start();
        string again = Do("wait 4.2");
        // On the next start the toggle is still on, and no music plays until it is turned off.
        Assert.Contains("Mute (toggle): on", again);
        Assert.DoesNotContain("music", again);
        Do("click Mute");
        Assert.True(AudioManager.Instance.bg_Source.enabled);
        Assert.Contains("at volume 1", Do("click Notice"));
    }

    [Fact]
    public void MainMenuShowsItsPagesAndKeepsLevelsLockedUntilBought()
    {
        string main = ToMain();
        Assert.Contains("Coins: : 6666", main);
        Assert.Contains("Level2Lock: locked", main);
        // A locked level ignores clicks until it is bought in the shop.
        Assert.Contains("Level2 does not respond", Do("click Level2"));
        Assert.Contains("Return", Do("click Setting"));
        Do("click Return");
        Do("click Shop");
        Do("click BuyLevel2");
        Do("click Buy");
        main = Do("click Return");
        // Buying level 2 unlocks only that level, and choosing it sets GameLevel to 2.
        Assert.DoesNotContain("Level2Lock", main);
        Assert.Contains("Level3Lock: locked", main);
        Assert.Contains("ShipName: Fletcher", Do("click Level2"));
        Assert.Equal(2, StaticDefine.GameLevel);
        Do("click Return");
        Assert.Contains("== Start ==", Do("click ReturnStart"));
    }

    [Fact]
    public void ShopShowsTheHoveredShipAndTheCoins()
    {
        ToMain();
        string shop = Do("click Shop");
        Assert.Contains("ShopShip: Fletcher", shop);
        Assert.Contains("ShopCoins: 6666", shop);
        Assert.Contains("ShopName: Tester", shop);
        Assert.Contains("Lock1002: locked", shop);
        // Hovering over a ship card replaces the shown ship and its stats.
        Assert.Contains("ShopShip: Texas\n    血量： 2000", Do("hover Ship1004"));
    }

    [Fact]
    public void BuyingTakesTheCoinsOrWithTooFewSpendsNothing()
    {
        ToMain();
        Do("click Shop");
        Assert.Contains("BuyText", Do("click Buy1002"));
        // A ship's buy button opens the confirmation, with the price of 4000 held in
        // BuySystem.money.
        Assert.Equal(4000, BuySystem.money);
        string bought = Do("click Buy");
        Assert.Contains("ShopCoins: 2666", bought);
        Assert.DoesNotContain("Lock1002", bought);
        Assert.DoesNotContain("BuyText", bought);
        Assert.Contains("sound: effect xh20070419", bought);

        // Ship 1003 costs 4500, more than the 2666 left, so the purchase is refused and logged and
        // nothing changes. Quit then closes the dialog.
        Do("click Buy1003");
        string refused = Do("click Buy");
        Assert.Contains("BuyText", refused);
        Assert.Contains("ShopCoins: 2666", refused);
        Assert.Contains("Lock1003: locked", refused);
        Assert.Contains("log: Coins is not enough", refused);
        Assert.DoesNotContain("BuyText", Do("click Quit"));
    }

    [Fact]
    public void ChoosingStepsThroughTheShipsAndFightsOnlyWithAnOwnedOne()
    {
        ToMain();
        string first = Do("click Level1");
        Assert.Contains("picture: 1001\nmodel: Model1001", first);
        Assert.Contains("ShipStats: Fletcher", first);
        Assert.Contains("AttackBonus: +0", first);
        Assert.Contains("Tip", first);
        // The first ship has no Back control, and its shown model slowly rotates.
        Assert.DoesNotContain("Back", first.Substring(first.IndexOf("controls:")));
        Transform model = GameObject.Find("Model1001").transform;
        Do("wait 2");
        Assert.NotEqual(Quaternion.identity.w, model.rotation.w);

        string second = Do("click Forward");
        Assert.Contains("ShipName: Sovereign", second);
        // A locked ship shows its name but no stats.
        Assert.Contains("ShipStats: 未解锁", second);
        Assert.Contains("picture: 1002\nmodel: Model1002", second);
        for (int i = 0; i < 4; i++) Do("click Forward");
        Assert.Contains("ShipName: Bismarck", Do("click Forward"));
        // At the last ship, the Forward control disappears.
        Assert.DoesNotContain("Forward", Do("wait 0.1").Split("controls:")[1]);

        // Fight refuses a locked ship. Stepping back to an owned one lets Fight open the loading
        // scene, with that ship named.
        string locked = Do("click Fight");
        Assert.Contains("ShipAlert: This ship is locked", locked);
        for (int i = 0; i < 5; i++) Do("click Back");
        Assert.Contains("== Transitional ==", Do("click Fight"));
        Assert.Equal("Fletcher", StaticDefine.shipName);
    }

    [Fact]
    public void LoadingCountsUpToAHundredThenOpensTheFight()
    {
        ToMain();
        Do("click Level1");
        string loading = Do("click Fight");
        // The progress slider starts at 0 and is partway along after a second. It reaches 1, with
        // the text 100 %, when the fight opens.
        Assert.Contains("Progress (slider): 0.0", loading);
        Slider slider = Get<Slider>("Progress");
        Text text = Get<Text>("Percent");
        Assert.Contains("== Transitional ==", Do("wait 1"));
        Assert.InRange(slider.value, 0.3f, 0.9f);
        Assert.Contains("== Fight ==", Do("wait 1.2"));
        Assert.Equal(1f, slider.value, 3);
        Assert.Equal("100 %", text.text);
    }
}
