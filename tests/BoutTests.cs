/*
 * Plays quick-play and career bouts through clicks, simulated hits and engine runs, then checks
 * the outcome in several places: the BoxingSqlite store, BoxingSelectBoxerParam, the two
 * UIPlayerSelector components and the printed log lines. Selector reads the boxer chosen on each
 * side, and QuickPlay reaches the boxer select. WinTheRest drives a CareerManager directly to
 * finish the career's remaining bouts and save it, so the screens that follow read a finished
 * career. Energy, bucks and locks are set or asserted around the clicks that spend them.
 */
using Jalrinor.Boxing;
using Jalrinor.Plugins;
using Jalrinor.Util;
using UnityEngine;
using Xunit;

public class BoutTests
{
    private static UIPlayerSelector Selector(int n)
    {
        // Index 1 is the player's side and 2 the opponent's: the career test finds a Player on
        // UIPlayer1 and Rocco on UIPlayer2.
        return GameObjectPool.GetInstance().FindComponent<UIPlayerSelector>("UIPlayer" + n);
    }

    private static void QuickPlay()
    {
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_quickplay");
        Game.Click("btn_ss_next");
    }

    /// <summary>
    /// The career's bouts left, all won, and saved.
    /// </summary>
    private static void WinTheRest(Career career)
    {
        CareerManager manager = new CareerManager(career);
        // League bouts are fought until IsMatchDone, then finals through FightFinals, always as
        // wins, until IsAllDone. LoopForPlayer(true) follows every bout before the next opponent
        // is taken.
        while (!manager.IsAllDone())
        {
            int opponent = manager.NextOpponentIndex();
            if (manager.IsMatchDone())
            {
                manager.FightFinals(manager.PlayerIndex(), opponent, true, 0, 0);
            }
            else
            {
                manager.Fight(manager.PlayerIndex(), opponent, MatchState.MatchResult.Win, 0, 0);
            }
            manager.LoopForPlayer(true);
        }
        // The finished career is written back so the next screen reads it from the store.
        BoxingSqlite.GetInstance().Update(manager);
    }

    [Fact]
    public void ACareerGoesFromTheMapThroughItsBoutsToItsEnd()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_career");
        Game.Click("arrows02_career");
        // The second career, picked by arrows02_career, does not open here and leaves the main
        // menu in place; it is asserted Available after the first career is won.
        Game.Click("career_next");
        Assert.Equal("BoxingMainMenu", Game.Level);
        Game.Click("inv_arrows04_career");
        Game.Click("career_next");
        Assert.Equal("SelectBoxerCareer", Game.Screen);
        Assert.True(Selector(1).Current().boxer is Player);
        Assert.Equal("Rocco", Selector(2).Current().Name);

        Game.Click("fight01");
        Assert.Equal("BoxingPlaying", Game.Level);
        // One head hit on Boxer2 decides the bout: the entry with id -1 gains one win and no KO,
        // both in the printed line and in the stored Competitor text.
        Game.Hit("Boxer2", "Head");
        EngineLoop.Run(31);
        Assert.Equal("SelectBoxerCareerLoop", Game.Screen);
        Assert.Equal(1, Game.Printed(":id=-1,ko=0,win=1,draw=0,lose=0"));
        Assert.Contains("-1,0,1,0,0", BoxingSqlite.GetInstance().GetCareers()[0].Competitor);
        Game.Click("showRank");
        Assert.Equal("SelectBoxerRank", Game.Screen);
        // From the standings, next returns to SelectBoxerCareer with an opponent other than Rocco.
        Game.Click("btn11rank");
        Game.Click("btn_rn_next");
        Assert.Equal("SelectBoxerCareer", Game.Screen);
        Assert.NotEqual("Rocco", Selector(2).Current().Name);

        WinTheRest(BoxingSelectBoxerParam.Get().career);
        // With every bout won, next opens CareerDone, marks the first career Win and makes the
        // second Available.
        Game.Click("btn_rn_next");
        Assert.Equal("CareerDone", Game.Dialog);
        Assert.Equal(CareerManager.CareerState.Win, BoxingSqlite.GetInstance().GetCareers()[0].State);
        Assert.Equal(CareerManager.CareerState.Available, BoxingSqlite.GetInstance().GetCareers()[1].State);
        Game.Click("close_careerdone");
        Assert.Null(Game.Dialog);

        // Restart clears the league, so a manager built from the stored career is no longer
        // match-done.
        Game.Click("btn_rn_restart");
        Assert.Equal("SelectBoxerCareer", Game.Screen);
        Assert.False(new CareerManager(BoxingSqlite.GetInstance().GetCareers()[0]).IsMatchDone());
        Game.Click("btn11ranknext");
        Assert.Equal("CareerMap", Game.Screen);
    }

    [Fact]
    public void AFinishedCareerOpensOnItsStandingsAndStartsAgainFromThere()
    {
        Game.Fresh();
        // Because the career is won before the menu loads, career_next opens the standings screen.
        // Restart brings back the first opponent, Rocco, and the new win is stored again as
        // "-1,0,1,0,0".
        WinTheRest(BoxingSqlite.GetInstance().GetCareers()[0]);
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_career");
        Game.Click("career_next");
        Assert.Equal("SelectBoxerCareerLoop", Game.Screen);
        Game.Click("btn_rn_restart");
        Assert.Equal("Rocco", Selector(2).Current().Name);
        Game.Click("fight01");
        Game.Hit("Boxer2", "Head");
        EngineLoop.Run(31);
        Assert.Contains("-1,0,1,0,0", BoxingSqlite.GetInstance().GetCareers()[0].Competitor);
    }

    [Fact]
    public void QuickPlaySetsRingRoundsAndBoxersAndBuysALockedBoxer()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_quickplay");
        Game.Click("arrows01r");
        Game.Click("arrows02r");
        Game.Click("arrows01r");
        Game.Click("btn_ss_next");
        // The ring chosen by these arrows is refused: next opens the shop on its Rings tab. After
        // leaving the shop, inv_arrows04r picks a ring that next accepts.
        Assert.Equal("Shop", Game.Screen);
        Assert.Equal("Rings", BoxingMem.GetInstance().shopTab);
        Game.Click("btn11ss");
        Game.Click("inv_arrows04r");
        Game.Click("btn_ss_next");
        Assert.Equal("SelectBoxerQuickPlay", Game.Screen);

        BoxingSelectBoxerParam param = BoxingSelectBoxerParam.Get();
        Game.Click("inv_arrows12bg");
        Game.Click("arrows11bg");
        Assert.Equal(2, param.rounds);
        Game.Click("inv_arrows14bg");
        // Starting from the value set by inv_arrows14bg, six arrows13 clicks bring the round time
        // to 180.
        for (int step = 0; step < 6; step++)
        {
            Game.Click("arrows13");
        }
        Assert.Equal(180, param.roundTime);
        Game.Click("arrows06");
        Game.Click("inv_arrows08");
        Game.Click("inv_arrows08");
        Assert.Equal("Rocco", Selector(2).Current().Name);
        Game.Click("arrows02");
        Assert.Equal("Diego", Selector(1).Current().Name);
        Game.Click("inv_arrows04");
        Game.Click("inv_arrows04");
        Assert.Equal("Titan", Selector(1).Current().Name);

        // For this boxer, lock01 opens CurrencyBucks instead of unlocking it. fight01 leads there
        // too and leaves energy at 5.
        Game.Click("lock01");
        Assert.Equal("CurrencyBucks", Game.Screen);
        Game.Click("btn11bucks");
        Game.Click("fight01");
        Assert.Equal("CurrencyBucks", Game.Screen);
        Assert.Equal(5, Game.Pref.energyCurrent);
        Game.Click("btn11bucks");
        Game.Click("inv_arrows03");
        // After inv_arrows03, lock01 unlocks the boxer at index 12 and takes 50 Bucks, from 100
        // down to 50.
        Game.Click("lock01");
        Assert.False(BoxingSqlite.GetInstance().GetBoxers()[12].boxer.Locked);
        Assert.Equal(50, Game.Player.Bucks);
        Assert.Equal("Arena", BoxingSqlite.GetInstance().GetScenes()[1].Name);

        // The back buttons step from the boxer select to SelectScene, and from there to the main
        // menu.
        Game.Click("btn11selectboxer");
        Assert.Equal("SelectScene", Game.Screen);
        Game.Click("btn11selectring");
        Assert.Equal("BoxingMainMenu", Game.Level);
    }

    [Fact]
    public void FightsSpendEnergyAndTheFinalStatsLeadOn()
    {
        Game.Fresh();
        Game.Load("BoxingMainMenu");
        Game.Click("btn_mm_quickplay");
        Game.Click("arrows01r");
        Game.Click("btn_ss_next");
        // With energy at 1, each started bout spends it to 0, so every later fight needs the
        // refill that follows an Energy dialog.
        Game.Pref.energyCurrent = 1;
        Game.Click("fight01");
        Assert.Equal("BoxingPlaying", Game.Level);
        Assert.Equal(1, Game.Printed("Rocco vs Diego, 1 x 30 s, Arena"));
        Assert.Equal(0, Game.Pref.energyCurrent);
        EngineLoop.Run(31);
        Assert.Equal("SelectBoxerFinalStats", Game.Screen);
        Game.Click("fight02");
        Assert.Equal("Energy", Game.Dialog);
        Game.Click("close_energy");
        Game.Pref.energyCurrent = 1;
        Game.Click("fight02");
        Assert.Equal("BoxingPlaying", Game.Level);
        EngineLoop.Run(31);
        Game.Click("btn_newmatch");
        Assert.Equal("SelectBoxerQuickPlay", Game.Screen);
        Game.Click("fight01");
        Assert.Equal("Energy", Game.Dialog);
        // playedCount counts the two bouts started so far, not the refused attempt.
        Assert.Equal(2, Game.Pref.playedCount);
        Game.Click("close_energy");
        Game.Pref.energyCurrent = 1;
        Game.Click("fight01");
        // Three fight lines have been printed, one for each started bout.
        Assert.Equal(3, Game.Printed(", Arena"));
        EngineLoop.Run(31);
        Game.Click("btn11finalstats");
        Assert.Equal("BoxingMainMenu", Game.Level);
    }

    [Fact]
    public void PunchesLandedDecideTheBoutAndPauseStopsThem()
    {
        Game.Fresh();
        QuickPlay();
        Game.Click("fight01");
        Game.Hit("Boxer1", "Head");
        // While paused, Time.timeScale is 0 and the two spine hits are not counted. The three
        // other hits, two on Boxer1 and one on Boxer2, give "Time! Rocco 1 - 2 Diego" and a Lose
        // result.
        Game.Click("pause_bg");
        Assert.Equal("PlayingPause", Game.Screen);
        Assert.Equal(0, Time.timeScale);
        Game.Hit("Boxer1", "Spine");
        Game.Hit("Boxer1", "Spine");
        Game.Click("btn_continue_playing");
        Assert.Equal("Playing", Game.Screen);
        Game.Hit("Boxer2", "Spine");
        // bg103playing and bg101playing switch music and sound off, and bg104playing and
        // bg102playing are expected to switch them back; only sound is checked.
        Game.Click("bg103playing");
        Game.Click("bg101playing");
        Assert.False(SoundManager.GetInstance().musicOn);
        Assert.False(SoundManager.GetInstance().soundOn);
        Game.Click("bg104playing");
        Game.Click("bg102playing");
        Assert.True(SoundManager.GetInstance().soundOn);
        Game.Hit("Boxer1", "Spine");
        EngineLoop.Run(31);
        Assert.Equal("SelectBoxerFinalStats", Game.Screen);
        Assert.Equal(MatchState.MatchResult.Lose, BoxingSelectBoxerParam.Get().result);
        Assert.Equal(1, Game.Printed("Time! Rocco 1 - 2 Diego"));

        Game.Click("fight02");
        Game.Hit("Boxer2", "Head");
        Game.Click("pause_playing");
        Assert.Equal("PlayingPause", Game.Screen);
        // Restart resumes at timeScale 1 and starts the count over, so one head hit prints
        // "Punches landed 1 - 0" a second time.
        Game.Click("btn_restart_playing");
        Assert.Equal(1, Time.timeScale);
        Game.Hit("Boxer2", "Head");
        Assert.Equal(2, Game.Printed("Punches landed 1 - 0"));
        Game.Click("pause_bg");
        // Going home from the pause also resets timeScale to 1.
        Game.Click("btn_home_playing");
        Assert.Equal("BoxingMainMenu", Game.Level);
        Assert.Equal(1, Time.timeScale);
    }
}
