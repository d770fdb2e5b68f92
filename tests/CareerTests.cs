/*
 * Drives a CareerManager straight on the fresh first career, without screens. It wins the seven
 * league bouts, reloads the saved career and checks that it matches, then plays the finals to the
 * end. It then checks the saved totals of the player and the computer boxers, and finally resets
 * the career and plays on. Each bout is followed by LoopForPlayer(true) and an update of the
 * store.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CareerTests
{
    [Fact]
    public void ACareerRunsFromTheSeedToItsEndAndGoesOnFromItsSave()
    {
        Game.Fresh();
        BoxingSqlite sql = BoxingSqlite.GetInstance();
        Career career = sql.GetCareers()[0];
        CareerManager manager = new CareerManager(career);
        int player = manager.PlayerIndex();
        Assert.Equal(7, player);

        int bouts = 0;
        // The bout count guards the loop, so a manager that never finishes fails the test instead
        // of hanging.
        while (!manager.IsMatchDone())
        {
            BoxerInfo opponent = manager.NextOpponent();
            Assert.NotNull(opponent);
            int opponentIndex = manager.NextOpponentIndex(opponent);
            // The 1 passed in each of the seven league bouts matches the seven KOs asserted later;
            // the finals pass 0. The two final wins bring Win to 9.
            manager.Fight(player, opponentIndex, MatchState.MatchResult.Win, 1, 0);
            manager.LoopForPlayer(true);
            sql.Update(manager);
            bouts++;
            Assert.True(bouts <= 7);
        }
        Assert.Equal(7, bouts);
        Assert.Equal(1, manager.PlayerRank());
        Assert.False(manager.IsAllDone());
        Assert.True(manager.IsSemiFinal());

        // The store is read back only after Game.WaitForWorker, and the reloaded manager must show
        // the same competitor text.
        Game.WaitForWorker();
        CareerManager again = new CareerManager(sql.GetCareers()[0]);
        Assert.True(again.IsMatchDone());
        Assert.Equal(manager.competitor.ToString(), again.competitor.ToString());

        while (!again.IsAllDone())
        {
            int opponentIndex = again.NextOpponentIndex();
            again.FightFinals(player, opponentIndex, true, 0, 0);
            again.LoopForPlayer(true);
            sql.Update(again);
        }
        Assert.True(again.IsFinalDone());
        Assert.Equal(1, again.PlayerRank());

        Game.WaitForWorker();
        Player saved = sql.GetPlayer();
        Assert.Equal(9, saved.Win);
        Assert.Equal(7, saved.KO);
        int computerBouts = sql.GetBoxers(career.Boxers.Split(',')).Sum(b => b.boxer.Win + b.boxer.Lose + b.boxer.Draw);
        // 21 league bouts among them, 7 against the player, and the other two pairs of the finals.
        Assert.Equal(21 * 2 + 7 + 2 * 2 + 2, computerBouts);

        again.Reset();
        Assert.False(new CareerManager(sql.GetCareers()[0]).IsMatchDone());
        // The reset career goes on in the same manager: its simulated bouts are scored, not only drawn.
        again.Fight(player, again.NextOpponentIndex(), MatchState.MatchResult.Win, 0, 0);
        again.LoopForPlayer(true);
        Assert.True(again.competitor.competitors.Sum(c => c.win + c.lose + c.draw) > 2);
    }
}
