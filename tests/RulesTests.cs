/*
 * Tests the tournament rule classes directly: the MatchState round-robin league, the Promotion
 * seeded knockout, the Finals bracket paired by wins, and Competitor records. Each fact moves a
 * structure through its methods and then checks that its pipe-separated ToString text is restored
 * by FromString.
 */
using System.Collections.Generic;
using Xunit;

public class RulesTests
{
    [Fact]
    public void TheLeagueSimulatesEveryBoutButThePlayersAndSavesItsState()
    {
        // Four players give 4 × 3 / 2 = 6 match slots.
        MatchState league = new MatchState(4);
        List<int> fought = new List<int>();
        // Each pair is encoded as a * 10 + b to record the order of bouts. Only pairs without
        // player 3 are simulated: 2-0, then 1-0, then 2-1.
        league.onFight += (a, b) => { fought.Add(a * 10 + b); return MatchState.MatchResult.Win; };
        Assert.Equal(6, league.matchResult.Length);
        Assert.InRange(league.NextOpponentRandom(3), 0, 2);

        while (league.loopIndex < 3)
        {
            league.Loop();
        }
        Assert.Equal(new[] { 20, 10, 21 }, fought.ToArray());
        Assert.False(league.IsDone());
        for (int opponent = 0; opponent < 3; opponent++)
        {
            // Fight returns the same slot index that MatchIndex gives for the pair.
            Assert.Equal(league.MatchIndex(3, opponent), league.Fight(opponent, 3, MatchState.MatchResult.Lose));
        }
        Assert.True(league.IsDone());
        Assert.Equal(-1, league.NextOpponentRandom(3));

        MatchState saved = new MatchState();
        saved.FromString(league.ToString());
        // The three simulated wins serialize as 1 and the player's three losses as 2.
        Assert.Equal("4|3|3|1,1,1,2,2,2", saved.ToString());
        Assert.Equal(3, saved.MatchedCount(3));
    }

    [Fact]
    public void TheLeagueRejectsInvalidPairsAndStopsLoopIndexAtTheLastRound()
    {
        MatchState league = new MatchState(3);
        // A player cannot be paired with itself, and an index of 5 is outside three players, so
        // both give -1. MatchIndex gives the same slot in either argument order.
        Assert.Equal(-1, league.MatchIndex(1, 1));
        Assert.Equal(-1, league.Fight(0, 5, MatchState.MatchResult.Win));
        Assert.Equal(league.MatchIndex(2, 1), league.MatchIndex(1, 2));
        for (int round = 0; round < 5; round++)
        {
            league.Loop();
        }
        // Five loops with three players stop loopIndex at 2, the last round.
        Assert.Equal(2, league.loopIndex);
        // Without a handler a simulated bout is a draw.
        Assert.Equal(MatchState.MatchResult.Draw, league.matchResult[league.MatchIndex(0, 1)]);
        // A single player has no bouts, so the league is done from the start.
        Assert.True(new MatchState(1).IsDone());
    }

    [Fact]
    public void TheFinalsPairSeedsAndOrderWinnersFirst()
    {
        Promotion finals = new Promotion();
        Assert.Equal(-1, finals.Rank(5));
        Assert.False(finals.IsDone());
        // Neighbours pair in seed order: 5 with 2 and 7 with 1.
        finals.Init(5, 2, 7, 1);
        Assert.Equal(2, finals.NextOpponent(5));
        Assert.Equal(7, finals.NextOpponent(1));

        // The winners, 2 and 7, move to the front, so the next round pairs 2 with 7 and 5 with 1.
        finals.Next(2, 7);
        Assert.Equal(new[] { 2, 7, 5, 1 }, finals.players.ToArray());
        Assert.Equal(7, finals.NextOpponent(2));
        Assert.Equal(1, finals.NextOpponent(5));

        // For the pair (2, 7) the handler returns false, and 7 ends up first.
        finals.onFight += (a, b) => b < a;
        finals.Next();
        Assert.True(finals.IsDone());
        Assert.Equal(-1, finals.NextOpponent(2));
        Assert.Equal(new[] { 7, 2, 5, 1 }, finals.players.ToArray());
        // Rank(2) is 1, matching its position in the list. The absent player 9 gets 4, the player
        // count.
        Assert.Equal(1, finals.Rank(2));
        Assert.Equal(4, finals.Rank(9));
        finals.Next(7);
        Assert.Equal(2, finals.currentRound);

        Promotion saved = new Promotion();
        saved.FromString(finals.ToString());
        // The saved text holds the round, a flag and the player order.
        Assert.Equal("2|False|7,2,5,1", saved.ToString());
        Assert.True(saved.IsDone());
        saved.FromString("0|False|3");
        // A single player is not enough for Init to count as done.
        Assert.False(saved.Inited());
    }

    [Fact]
    public void TheWinCountBracketPairsByRoundsWon()
    {
        Finals finals = new Finals();
        // The default four players pair 0 with 1 and 2 with 3.
        Assert.Equal(1, finals.NextOpponent(0));
        Assert.Equal(2, finals.NextOpponent(3));
        finals.onFight += (a, b) => false;
        finals.Next(0);
        // Player 0 is given the win against 1. The false handler gives the other bout to 3,
        // leaving 0 and 3 with one win each.
        Assert.Equal("4|0-1,1-0,2-0,3-1", finals.ToString());
        Assert.Equal(3, finals.NextOpponent(0));
        // Player 0's second win ends the bracket.
        finals.Fight(0, 3, true);
        Assert.True(finals.IsDone());
        Assert.Equal(-1, finals.NextOpponent(0));

        Finals saved = new Finals();
        saved.FromString(finals.ToString());
        Assert.Equal("4|0-2,1-0,2-0,3-1", saved.ToString());
    }

    [Fact]
    public void TheRecordsCountPointsAndFindOpponentsById()
    {
        // The player "4" and opponent "9" are followed by a "-1" entry, and PlayerIndex and
        // OpponentIndex("-1") both give 2.
        Competitor competitor = new Competitor("4", "9");
        Assert.Equal(2, competitor.PlayerIndex());
        Assert.Equal(2, competitor.OpponentIndex("-1"));
        Assert.Equal(1, competitor.OpponentIndex("9"));
        Assert.Equal(-1, competitor.OpponentIndex("5"));
        Assert.Equal("9", competitor.OpponentId(1));

        Competitor.CompetitorInfo info = competitor.competitors[0];
        info.win = 2;
        info.ko = 1;
        info.draw = 1;
        info.lose = 3;
        // Two wins, one KO, one draw and three losses total 8 points.
        Assert.Equal(8, info.point);

        Competitor saved = new Competitor();
        // Changes made through info show up in the saved text, so info refers to the competitor's
        // own record.
        saved.FromString(competitor.ToString());
        Assert.Equal("4,1,2,1,3|9,0,0,0,0|-1,0,0,0,0", saved.ToString());
        Assert.Equal(new[] { "4", "9", "-1" }, saved.Ids);
        saved.FromString("");
        // Loading an empty string leaves all three entries in place.
        Assert.Equal(3, saved.competitors.Length);
    }
}
