/*
 * Drives the boxing main menu through the Game test harness. Each fact resets state with
 * Game.Fresh and loads the BoxingMainMenu level. It then clicks objects by name and checks the
 * resulting screen or dialog, the player's bucks and coins, preference fields, and how many times
 * a log line was printed. Game.Pref, Game.Player and the BoxingMem and BoxingSqlite singletons
 * keep state from one click to the next within a fact, so the click order is part of each test.
 */
using System.Reflection;
using Jalrinor.Boxing;
using Jalrinor.Events;
using Jalrinor.Stores;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheMainMenuOpensItsScreensOnlyFromItselfAndItsDialogsOpenAndClose()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Assert.Equal("MainMenu", Game.Screen);
        // Each row holds the button that opens a dialog, the button that closes it, and the dialog
        // name expected while it is open.
        string[][] dialogs =
        {
            new[] { "btn_mm_achieve", "close_achievement", "Achieve" },
            new[] { "btn_credits", "close_credits", "Credits" },
            new[] { "btn_help", "close_help", "Help" },
            new[] { "btn_mm_limited", "close_limited", "Limited" },
            new[] { "btn_mm_dailybonus", "close_dailybonus", "DailyBonus" },
        };
        foreach (string[] dialog in dialogs)
        {
            Game.Click(dialog[0]);
            Assert.Equal(dialog[2], Game.Dialog);
            Game.Click(dialog[1]);
            Assert.Null(Game.Dialog);
        }
        // The right and left arrows are clicked back and forth, then the inverted arrow. The help
        // page must end at 1 without page 4 ever being printed.
        Game.Click("btn_help");
        foreach (string arrow in new[] { "arrows01_help", "arrows02_help", "arrows01_help", "inv_arrows03_help" })
        {
            Game.Click(arrow);
        }
        Assert.Equal(0, Game.Printed("Help page 4"));
        Assert.Equal(1, BoxingMem.GetInstance().helpPage);
        Game.Click("close_help");

        Game.Click("btn_options");
        Assert.Equal("Options", Game.Screen);
        // While Options is showing, these main menu buttons must leave the level unchanged. That
        // is what "only from itself" in the test name refers to.
        foreach (string button in new[] { "btn_mm_career", "btn_mm_quickplay", "btn_mm_profile", "btn_mm_gym" })
        {
            Game.Click(button);
            Assert.Equal("BoxingMainMenu", Game.Level);
        }
        // Options is closed first, so the same buttons now open their screens.
        Game.Click("btn11options");
        Game.Click("btn_mm_career");
        Assert.Equal("CareerMap", Game.Screen);
        Game.Click("btn11careermap");
        Game.Click("btn_mm_quickplay");
        Assert.Equal("SelectScene", Game.Screen);
        // The level is reloaded because Quick Play has moved to another screen.
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_profile");
        Assert.Equal("BoxerChoose", Game.Screen);
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_gym");
        Assert.Equal("BoxerGym", Game.Screen);
        // Visiting the gym sets gymOnce.
        Assert.True(Game.Pref.gymOnce);
    }

    [Fact]
    public void TheQuitDialogQuitsOpensMoreGamesOrCloses()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        // Back on the main menu opens the quit dialog instead of quitting at once.
        Game.Back();
        Assert.Equal("QuitGame", Game.Dialog);
        Game.Click("btn_quit_no");
        Assert.Null(Game.Dialog);
        Game.Back();
        // More Games prints its platform line and does not request a quit. Only the yes button
        // sets quitRequested.
        Game.Click("btn_quit_moregames");
        Assert.Equal(1, Game.Printed("Platform more games"));
        Assert.False(Application.quitRequested);
        Game.Back();
        Game.Click("btn_quit_yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheCurrencyStoresOpenAndAPurchaseGrantsNothingUnpaid()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("money01");
        Assert.Equal("CurrencyBucks", Game.Screen);
        Assert.Equal(1, Game.Printed("Flurry Bucks_Open PlusButton"));
        // The second argument picks among buttons that share a name. The printed product number is
        // not that argument: 2 prints product 7 and 3 prints product 2.
        Game.Click("btn_buycurrency", 2);
        Assert.Equal(1, Game.Printed("Platform purchase 7: not paid"));
        Game.Click("btn11bucks");
        Game.Click("btn22");
        Assert.Equal("CurrencyCoins", Game.Screen);
        Game.Click("btn_buycurrency", 3);
        Assert.Equal(1, Game.Printed("Platform purchase 2: not paid"));
        // Both purchases went unpaid, so the starting balances of 100 bucks and 500 coins are
        // unchanged.
        Assert.Equal(100, Game.Player.Bucks);
        Assert.Equal(500, Game.Player.Coins);
        Game.Click("btn11bucks");
        Assert.Equal("MainMenu", Game.Screen);

        // A NotEnough event for coins, posted from the main menu, opens the coin store and records
        // the pid as the buy type.
        StoreEvent notEnough = new StoreEvent();
        notEnough.storeEventType = StoreEventType.NotEnough;
        notEnough.value = "Coins";
        notEnough.pid = "Ring";
        EventManager.GetInstance().Post<StoreEvent>(notEnough);
        Assert.Equal("CurrencyCoins", Game.Screen);
        Assert.Equal("Ring", FlurryLoggerUtils.buyType);
    }

    [Fact]
    public void TheEnergyWindowRefillsWithBucksOrSendsToTheStore()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        // With full energy, the energy button opens no dialog.
        Game.Click("btn_energy");
        Assert.Null(Game.Dialog);
        Game.Pref.energyCurrent = 0;
        Game.Click("energy01");
        Assert.Equal("Energy", Game.Dialog);
        // Closing the Energy dialog while energy is zero shows the notification guide.
        Game.Click("close_energy");
        Assert.Equal("EnergyGuide", Game.Dialog);
        Game.Click("btn_energynotificationguide");
        Assert.True(Game.Pref.energyOn);
        Assert.Null(Game.Dialog);
        // With notifications now on, closing the energy window leaves no dialog.
        Game.Click("frame03");
        Game.Click("close_energy");
        Assert.Null(Game.Dialog);

        Game.Click("btn_energy");
        // A refill costs 10 bucks: bucks go from 100 to 90 and energy goes from 0 to 5.
        Game.Click("btn_energybuy");
        Assert.Equal(5, Game.Pref.energyCurrent);
        Assert.Equal(90, Game.Player.Bucks);
        Assert.Null(Game.Dialog);
        // Bucks drop from 90 to 5, below the 10 needed, so buying leaves energy at 1 and opens the
        // bucks store.
        BoxingSqlite.GetInstance().DecreaseBucks(85);
        Game.Pref.energyCurrent = 1;
        Game.Click("btn_energy");
        Game.Click("btn_energybuy");
        Assert.Equal(1, Game.Pref.energyCurrent);
        Assert.Equal("CurrencyBucks", Game.Screen);
        Assert.Equal(1, Game.Printed("Flurry Bucks_Open Energy"));
    }

    [Fact]
    public void TheDailyBonusGivesTheDueDayOnce()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_dailybonus");
        // Day 2 is not yet due, so clicking it leaves coins at 500. The first day 1 click adds
        // 100, and the repeated clicks add nothing.
        Game.Click("reward_day2");
        Assert.Equal(500, Game.Player.Coins);
        Game.Click("reward_day1");
        Game.Click("reward_day1");
        Game.Click("reward_day2");
        Assert.Equal(600, Game.Player.Coins);
        Game.Click("closeDailyBonus");
        Assert.Null(Game.Dialog);
        Assert.Equal(600, Game.Player.Coins);

        // With the bonus last taken yesterday, day 2 is due. Just opening and closing the dialog
        // grants 200 (600 to 800), so two coin lines have been printed in total.
        Game.Pref.dailyBonusTaken = System.DateTime.Today.AddDays(-1);
        Game.Click("btn_mm_dailybonus");
        Game.Click("closeDailyBonus");
        Assert.Equal(800, Game.Player.Coins);
        Assert.Equal(2, Game.Printed("Coins from"));
    }

    [Fact]
    public void SavedPreferencesKeepAPaidSlotAndTheDaysBonusIntoTheNextRun()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_dailybonus");
        Game.Click("reward_day1");
        Game.Pref.skillLocked = false;
        BoxingPref.Save();
        // Clearing the private static instance makes Game.Pref load again from the saved data.
        // Afterwards skillLocked is still false and the day's bonus still counts as taken, so
        // coins stay at 600.
        typeof(BoxingPref).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Assert.False(Game.Pref.skillLocked);
        Game.Click("reward_day1");
        Game.Click("reward_day2");
        Assert.Equal(600, Game.Player.Coins);
    }

    [Fact]
    public void TheShopRateMoreGamesAndTheLimitedOfferReachThePlatform()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        // The Shop screen is reached from the rate control, and its rate frame prints the platform
        // store page once.
        Game.Click("rate01");
        Game.Click("btn12");
        Assert.Equal("Shop", Game.Screen);
        Game.Click("rateframe01");
        Assert.Equal(1, Game.Printed("Platform store page"));
        Game.Click("btn_special");
        Assert.Equal("Specials", BoxingMem.GetInstance().shopTab);
        Game.Click("btn_rings");
        Assert.Equal("Rings", BoxingMem.GetInstance().shopTab);
        Game.Click("btn11ss");
        Assert.Equal("MainMenu", Game.Screen);
        Game.Click("btn_moregames");
        Assert.Equal(1, Game.Printed("Platform more games"));
        Game.Click("btn_mm_limited");
        // Opening the limited offer logs 17. Its unpaid purchase, product 11, leaves bucks at 100.
        Assert.Equal(1, Game.Printed("Flurry LimitedOffer_Open 17"));
        Game.Click("btn_ltobuy");
        Assert.Equal(1, Game.Printed("Platform purchase 11: not paid"));
        Assert.Equal(100, Game.Player.Bucks);
    }
}
