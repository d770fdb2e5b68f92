/*
 * Drives the boxing game through clicks and back presses and checks where each press leads. It
 * covers hiding a full-screen ad, pausing and resuming a bout or a gym session, closing guides and
 * dialogs, stepping through player setup, and leaving the quick play and career screens. Every
 * test starts with Game.Fresh() and the main menu scene, then reaches its screen by clicks in a
 * fixed order, so each assertion depends on the steps before it. Time.timeScale is checked
 * wherever a pause ends.
 */
using Jalrinor.Boxing;
using Jalrinor.Plugins;
using UnityEngine;
using Xunit;

public class BackKeyTests
{
    [Fact]
    public void TheBackKeyHidesAdsPausesAndGoesOnOncePerDebounce()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_quickplay");
        Game.Click("btn_ss_next");
        Game.Click("fight01");
        // With the ad flag raised, the first back press is expected only to hide the ad, leaving
        // the bout on Playing.
        Platform.fullScreenSmallShowing = true;
        Game.Back();
        Assert.False(Platform.fullScreenSmallShowing);
        Assert.Equal("Playing", Game.Screen);

        // With no ad showing, the same press now pauses the bout.
        Game.Back();
        Assert.Equal("PlayingPause", Game.Screen);
        // A second press 0.1 s later is ignored; one after the 0.6 s continues.
        Input.Press(KeyCode.Escape);
        EngineLoop.Step();
        Assert.Equal("PlayingPause", Game.Screen);
        // Resuming must also restore Time.timeScale to 1.
        Game.Back();
        Assert.Equal("Playing", Game.Screen);
        Assert.Equal(1, Time.timeScale);

        // With tutorialPlaying cleared, a back press is expected to leave the bout on Playing.
        Game.Pref.tutorialPlaying = false;
        Game.Back();
        Assert.Equal("Playing", Game.Screen);
    }

    [Fact]
    public void TheBackKeyInTheGymClosesTheGuideAndPausesOrContinues()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_gym");
        Game.Click("training03");
        // The training is expected to be running, so back opens GymPause.
        Game.Back();
        Assert.Equal("GymPause", Game.Screen);
        Game.Click("help_gym");
        Assert.True(Game.Find("gymtutorialpanel").active);
        // Back closes only the guide panel, opens no dialog and keeps the pause; the next press
        // continues the session.
        Game.Back();
        Assert.False(Game.Find("gymtutorialpanel").active);
        Assert.Null(Game.Dialog);
        Game.Back();
        Assert.Equal("Gym", Game.Screen);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheBackKeyInPlayerSetupTakesTheGiftKeepsTheNationAndHoldsTheTutorial()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_profile");
        // On BoxerChoose, back takes the tutorial gift: its button hides and Bucks rise from 100
        // to 150.
        Game.Back();
        Assert.False(Game.Find("btn_tutorialgift").active);
        Assert.Equal(150, Game.Player.Bucks);
        Game.Click("flag01");
        Game.Click("inv_arrows3continent");
        // Back closes the flag panel without taking the continent change, so Nation stays "1",
        // while nation_next would have set "3".
        Game.Back();
        Assert.False(Game.Find("flagpanel01").active);
        Assert.Equal("1", Game.Player.Nation);
        // Nothing lies beneath the player setup, so the fallback keeps it.
        Game.Back();
        Assert.Equal("BoxerChoose", Game.Screen);

        Game.Click("nameframe100");
        Game.Find("name10").GetComponent<UILabel>().text = "Ali";
        Game.Click("next02");
        // Once a name is confirmed, back is expected to keep the player on BoxerProfile.
        Game.Back();
        Assert.Equal("BoxerProfile", Game.Screen);
        Game.Click("pr_next");
        Game.Click("btn_mm_gym");
        // Back from the gym leads to the BoxingBoxer level while tutorialGymMain is false, and to
        // the main menu while it is true.
        Game.Pref.tutorialGymMain = false;
        Game.Back();
        Assert.Equal("BoxingBoxer", Game.Level);
        Game.Pref.tutorialGymMain = true;
        Game.Back();
        Assert.Equal("BoxingMainMenu", Game.Level);
        Game.Click("btn_mm_profile");
        Game.Back();
        Assert.Equal("BoxingMainMenu", Game.Level);
    }

    [Fact]
    public void TheBackKeyClosesTheDialogThenLeavesEachScreenItsWay()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_credits");
        Game.Back();
        Assert.Null(Game.Dialog);
        Game.Click("btn_options");
        Game.Back();
        Assert.Equal("MainMenu", Game.Screen);
        // With btn_mm_achieve inactive, a back press on the main menu is expected to open no
        // dialog.
        Game.Find("btn_mm_achieve").active = false;
        Game.Back();
        Assert.Null(Game.Dialog);

        Game.Click("btn_mm_quickplay");
        Game.Back();
        Assert.Equal("BoxingMainMenu", Game.Level);
        Game.Click("btn_mm_quickplay");
        Game.Click("btn_ss_next");
        Game.Click("fight01");
        // Runs the engine long enough for the bout to end on its final stats, where back leads to
        // the main menu screen.
        EngineLoop.Run(31);
        Assert.Equal("SelectBoxerFinalStats", Game.Screen);
        Game.Back();
        Assert.Equal("MainMenu", Game.Screen);

        Game.Click("btn_mm_career");
        Game.Click("career_next");
        // Back from the first career screen returns to CareerMap, as it also does from the loop
        // screen after a career bout.
        Game.Back();
        Assert.Equal("CareerMap", Game.Screen);
        Game.Click("career_next");
        Game.Click("fight01");
        EngineLoop.Run(31);
        Assert.Equal("SelectBoxerCareerLoop", Game.Screen);
        Game.Back();
        Assert.Equal("CareerMap", Game.Screen);
    }
}
