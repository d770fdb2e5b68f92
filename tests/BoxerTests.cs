/*
 * Checks the boxer profile, the skill slot purchase, the first-time player setup and the gym
 * trainings through clicks. Results are read from Game.Player, Game.Pref, the open screen or
 * dialog, and the printed lines. Named stores a name for the fresh player, which takes the profile
 * past the BoxerChoose setup that the new-player test walks through unnamed. A fresh player holds
 * 100 Bucks, the figure every price below is counted from.
 */
using Jalrinor.Boxing;
using Jalrinor.Util;
using UnityEngine;
using Xunit;

public class BoxerTests
{
    private static void Named()
    {
        Player player = Game.Player;
        player.Name = "Ali";
        // The update goes to the store, so the profile opened next reads the name.
        BoxingSqlite.GetInstance().Update<Player>(player);
    }

    [Fact]
    public void TheProfileShowsEntriesAndSellsTraining()
    {
        Game.Fresh();
        Named();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_profile");
        Assert.Equal("BoxerProfile", Game.Screen);
        Assert.Equal(1, Game.Printed("Profile: Ali"));
        Game.Click("inv_arrows3");
        Assert.Equal(1, Game.Printed("Profile: Rocco"));
        Game.Click("arrows2");
        Game.Click("arrows2");
        // Printed counts every matching line so far, so 3 means each arrows2 click printed Ali's
        // profile after the opening one.
        Assert.Equal(3, Game.Printed("Profile: Ali"));
        Game.Click("beltframe01");
        Assert.Equal(1, Game.Printed("Profile: Titan"));
        // One experience purchase costs 10 Bucks (100 down to 90) and gives 50 Exp. addexp05 is
        // refused with CurrencyBucks and leaves Exp at 50.
        Game.Click("addexp01");
        Assert.Equal(90, Game.Player.Bucks);
        Assert.Equal(50, Game.Player.Exp);
        Game.Click("addexp05");
        Assert.Equal("CurrencyBucks", Game.Screen);
        Assert.Equal(50, Game.Player.Exp);
        Game.Click("btn11bucks");
        Game.Click("btn11profile");
        Assert.Equal("BoxingMainMenu", Game.Level);
    }

    [Fact]
    public void TheSecondSkillSlotIsBoughtWithBucksOrRefused()
    {
        Game.Fresh();
        Named();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_profile");
        Game.Click("skill01");
        Assert.Equal("RagePunch", Game.Dialog);
        Game.Click("ragepunch01");
        Assert.Equal("Skill", Game.Dialog);
        Game.Click("close_skill");
        Game.Click("frame50");
        Game.Click("ragepunch02_lock");
        Assert.Equal("SkillLocked", Game.Dialog);
        // At 40 Bucks the slot can't be paid, so CurrencyBucks opens and skillLocked stays set.
        // Back at 100 it is paid and leaves 50, so the slot costs 50.
        BoxingSqlite.GetInstance().DecreaseBucks(60);
        Game.Click("btn_skilllocked");
        Assert.Equal("CurrencyBucks", Game.Screen);
        Assert.True(Game.Pref.skillLocked);
        Game.Click("btn11bucks");
        BoxingSqlite.GetInstance().IncreaseBucks(60);
        Game.Click("btn_skilllocked");
        Assert.False(Game.Pref.skillLocked);
        Assert.Equal(50, Game.Player.Bucks);
        Assert.Equal("Skill", Game.Dialog);
        Game.Click("close_skill");
        Game.Click("skill01");
        Game.Click("frame52");
        Assert.Equal("Skill", Game.Dialog);
    }

    [Fact]
    public void ANewPlayerTakesTheGiftOnceAndChoosesNationAndName()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_profile");
        Assert.Equal("BoxerChoose", Game.Screen);
        Assert.True(Game.Find("btn_tutorialgift").active);
        // Clicking the gift twice pays only once: 100 becomes 150 and one gift line is printed.
        Game.Click("btn_tutorialgift");
        Game.Click("btn_tutorialgift");
        Assert.False(Game.Find("btn_tutorialgift").active);
        Assert.Equal(150, Game.Player.Bucks);
        Assert.Equal(1, Game.Printed("+50 Bucks from btn_tutorialgift"));

        Game.Click("flag01");
        Assert.True(Game.Find("flagpanel01").active);
        // The continent arrow followed by nation_next sets Nation to "3" and closes the panel.
        Game.Click("inv_arrows3continent");
        Game.Click("nation_next");
        Assert.Equal("3", Game.Player.Nation);
        Assert.False(Game.Find("flagpanel01").active);
        Game.Click("arrows2continent");
        Game.Click("arrows2continent");
        Assert.Equal(1, Game.Printed("Continent: Asia: Japan"));

        // Without a name, next02 keeps BoxerChoose; with one, it opens the profile.
        Game.Click("next02");
        Assert.Equal("BoxerChoose", Game.Screen);
        Game.Click("nameframe100");
        Assert.True(Game.Find("name10").active);
        Game.Find("name10").GetComponent<UILabel>().text = "Ali";
        Game.Click("next02");
        Assert.Equal("BoxerProfile", Game.Screen);
        Assert.True(Game.Find("pr_next").active);
        Assert.Equal("Ali", Game.Player.Name);
        Game.Click("close_tutorialgift");
        Game.Click("pr_next");
        Assert.Equal("BoxingMainMenu", Game.Level);
        Assert.Equal(1, Game.Printed("Flurry Tutorial_Complete 24"));
    }

    [Fact]
    public void EachTrainingRunsItsExerciseAndTheGymGivesItsExperience()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_gym");
        // Each pair names a training button and the exercise type expected in the gym. All but
        // Sandbag go home again, so the last one stays in the gym for the sandbag contact.
        string[][] trainings = { new[] { "training02", "Squat" }, new[] { "frame63", "ReflexBag" }, new[] { "training01", "Sandbag" } };
        foreach (string[] training in trainings)
        {
            Game.Click(training[0]);
            Assert.Equal("BoxingGym", Game.Level);
            GymExercise exercise = GameObjectPool.GetInstance().FindComponent<ExerciseAdapter>("_UI").gymExercise;
            Assert.Equal(training[1], exercise.type.ToString());
            Assert.True(exercise.Enable);
            if (training[1] != "Sandbag")
            {
                Game.Click("btn_gym_pp_home");
                Assert.Equal("BoxingMainMenu", Game.Level);
                Game.Click("btn_mm_gym");
            }
        }
        // The contact is sent straight to the sandbag object, which is expected to play its sound
        // once.
        Game.Find("sandbag").SendMessage("OnCollisionEnter", new Collision());
        Assert.Equal(1, Game.Printed("Sound fx_sandbag"));
        Game.Click("pause_bg_gym");
        Assert.Equal("GymPause", Game.Screen);
        Assert.Equal(0, Time.timeScale);
        Game.Click("btn_gym_pp_continue");
        Assert.Equal(1, Time.timeScale);
        Game.Click("bg101gym");
        Assert.False(SoundManager.GetInstance().soundOn);
        Game.Click("bg102gym");
        Game.Click("bg103gym");
        Assert.False(SoundManager.GetInstance().musicOn);
        Game.Click("bg104gym");

        // The first btn_gym_next opens the notification guide, whose button turns notifications
        // on; the second ends the session.
        Game.Click("btn_gym_next");
        Assert.Equal("NotificationGuide", Game.Dialog);
        Game.Click("btn_notificationguide");
        Assert.True(Game.Pref.notificationOn);
        Game.Click("btn_gym_next");
        Assert.Equal("BoxerGym", Game.Screen);
        // Each finished gym session gives 20 Exp: 20 after the first, then 40 after the second,
        // which opens no dialog.
        Assert.Equal(20, Game.Player.Exp);
        Game.Click("training01");
        Game.Click("btn_gym_next");
        Assert.Null(Game.Dialog);
        Assert.Equal(40, Game.Player.Exp);
        Game.Click("btn11gym");
        Assert.Equal("BoxingMainMenu", Game.Level);
    }
}
