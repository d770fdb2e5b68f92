/*
 * Runs one career: a round-robin league among the stored boxers plus the player, then a
 * four-entrant knockout for the top of the table. The constructor restores a Competitor tally
 * list, a MatchState result table and a Promotion bracket from the Career record's strings, or
 * builds fresh ones, and hooks OnFight and OnFightFinals in as simulators for bouts the player is
 * not in. All three structures share one indexing, with the player at the last index. Fight and
 * FightFinals add results to the boxer records and hand them to YxThreadHandler to be saved, and
 * GetStatInfos sorts the table that seeds the bracket.
 */
using Jalrinor.Cs;
using Jalrinor.Excel.Json;
using Jalrinor.System.Managers;
using System.Collections.Generic;
using System.Linq;
using System;
using LitJson;
using Jalrinor.Events;
using UnityEngine;
using Jalrinor.Datas.Sqlites.Orm;
using Jalrinor.Datas.Sqlites;

/// <summary>
/// 生涯管理
/// </summary>
public class CareerManager
{
    [NonSerialized]
    public Career career;
    [NonSerialized]
    private BoxerInfo playerInfo;
    /// <summary>
    /// Boxer records looked up from the competitor ids; GetStatInfos, Fight and FightFinals pair
    /// each entry with the competitor entry at the same position.
    /// </summary>
    [NonSerialized]
    private List<BoxerInfo> players;

	public MatchState matchState;
    public Promotion finals;
    public Competitor competitor;

    public enum CareerState
    {
        Available = 0,
        Unavailable = 1,
        Win = 2,
    }

	/// <summary>
	/// One standings row: a competitor's position index with its boxer record and league tallies,
	/// sortable through CompareTo.
	/// </summary>
	public class StatInfo : IComparable
	{
		public int index;
        public Promotion finals;
		public BoxerInfo boxerInfo;
		public Competitor.CompetitorInfo competitorInfo;

		public StatInfo(int index, Promotion finals, BoxerInfo boxerInfo, Competitor.CompetitorInfo competitorInfo)
		{
			this.index = index;
            this.finals = finals;
			this.boxerInfo = boxerInfo;
			this.competitorInfo = competitorInfo;
		}

		public override string ToString ()
		{
			return boxerInfo.boxer.Name + ":" + ClassHelper.ToString<Competitor.CompetitorInfo>(competitorInfo);
		}

		/// <summary>
		/// Orders rows best first: bracket position, then more points, more wins, more KOs, more
		/// draws, fewer losses, then the player (id "-1") after any tied rival, then id text, then
		/// name. Before the bracket is seeded Rank gives -1 for every row, so the order falls
		/// through to points. Example: this row 7 points, other 5 gives 5 - 7 = -2, so this row
		/// sorts first.
		/// </summary>
		public int CompareTo (object obj)
		{
			StatInfo other = (StatInfo)obj;
            int rank2 = finals.Rank(other.index);
            int rank1 = finals.Rank(this.index);
            int result = rank1 - rank2;
            if (result == 0)
            {
                result = other.competitorInfo.point - this.competitorInfo.point;
            }
            if (result == 0)
            {
                result = other.competitorInfo.win - this.competitorInfo.win;
            }
            if (result == 0)
            {
                result = other.competitorInfo.ko - this.competitorInfo.ko;
            }
            if (result == 0)
            {
                result = other.competitorInfo.draw - this.competitorInfo.draw;
            }
            if (result == 0)
            {
                result = this.competitorInfo.lose - other.competitorInfo.lose;
            }
            if (result == 0)
            {
                if (this.competitorInfo.id.Equals("-1"))
                {
                    result = 1;
                }else if (other.competitorInfo.id.Equals("-1"))
                {
                    result = -1;
                }
            }
            if (result == 0)
            {
                result = this.competitorInfo.id.CompareTo(other.competitorInfo.id);
            }
            if (result == 0)
            {
                result = this.boxerInfo.Name.CompareTo(other.boxerInfo.Name);
            }
			return result;
		}
	}

    /// <summary>
    /// The Boxers string is a comma-separated id list; a fresh MatchState gets one slot more than
    /// it has ids, matching the player entry Competitor appends. Delegates are cleared and then
    /// set, so both structures call back into this manager.
    /// </summary>
    public CareerManager(Career career)
    {
        this.career = career;

        string[] boxers = career.Boxers.Split(',');

        if (!string.IsNullOrEmpty(career.Competitor))
        {
            competitor = new Competitor();
            competitor.FromString(career.Competitor);
        }
        else {
            competitor = new Competitor(boxers);
        }

        if (!string.IsNullOrEmpty(career.MatchState))
        {
            matchState = new MatchState();
            matchState.FromString(career.MatchState);
        }
        else
        {
            matchState = new MatchState(boxers.Length + 1);
        }

        if (!string.IsNullOrEmpty(career.Finals))
        {
            finals = new Promotion();
            finals.FromString(career.Finals);
        }
        else
        {
            finals =new Promotion();
        }

        matchState.ClearDelegate();
        matchState.onFight += OnFight;

        finals.ClearDelegate();
        finals.onFight += OnFightFinals;

        var sql = BoxingSqlite.GetInstance();

        playerInfo = sql.GetPlayerInfo();
        // Looks up boxer records for every competitor id, the player's "-1" included.
        players = sql.GetBoxers(competitor.Ids);
    }

    public BoxerInfo Player()
    {
        return playerInfo;
    }

    public int PlayerIndex()
    {
        return competitor.PlayerIndex();
    }

    /// <summary>
    /// One-based position of the Player boxer in the sorted table; if no row holds a Player, the
    /// row count comes back.
    /// </summary>
    public int PlayerRank()
    {
        var statInfos = GetStatInfos();
        for(int i=0;i<statInfos.Count; ++i)
        {
            var statInfo = statInfos[i];
            if (statInfo.boxerInfo.boxer is Player){
                return i + 1;
            }
        }
        return statInfos.Count;
    }

    /// <summary>
    /// The opponent is found by UID among the loaded boxers; if the index is out of range or no
    /// boxer matches, the lookup throws and null is returned.
    /// </summary>
    public BoxerInfo NextOpponent()
    {
        try{
            var nextIndex = NextOpponentIndex();
            string opponentId = competitor.OpponentId(nextIndex);
            var opponent = players.Where<BoxerInfo>((BoxerInfo boxer) => {
                return boxer.boxer.UID == opponentId;
            }).First();
            return opponent;
        }catch(Exception exc)
        {

        }
        return null;
    }

    /// <summary>
    /// 匹配下一个对手
    /// </summary>
    /// <returns></returns>
    public int NextOpponentIndex()
    {
        // While the league runs, a random unplayed league opponent is drawn; after it, the bracket
        // is seeded on first need and the player's bracket partner is used. With both stages over,
        // the player's own index comes back.
        var playerIndex = competitor.PlayerIndex();
        var oppentIndex = playerIndex;
        if (!matchState.IsDone())
        {
            oppentIndex = matchState.NextOpponentRandom(playerIndex);
        }
        else if (!finals.IsDone())
        {
            if (!finals.Inited())
            {
                InitFinal();
            }
            oppentIndex = finals.NextOpponent(playerIndex);
        }
        return oppentIndex;
    }

    /// <summary>
    /// Position of the given boxer in the competitor list, or -1 when its UID is absent.
    /// </summary>
    public int NextOpponentIndex(BoxerInfo boxerInfo)
    {
        return competitor.OpponentIndex(boxerInfo.boxer.UID);
    }

    /// <summary>
    /// 全部比赛都结束了
    /// </summary>
    /// <returns></returns>
    public bool IsAllDone()
    {
        // The career is over when the league has ended with the player outside the top four, so
        // kept out of the bracket, or when league and bracket have both ended.
        var PlayerRank_ = PlayerRank();

        var fail = matchState.IsDone() && PlayerRank_ > 4;
        var success = matchState.IsDone() && finals.IsDone();
        return fail || success;
    }

    /// <summary>
    /// 预赛是否都结束了
    /// </summary>
    /// <returns></returns>
    public bool IsMatchDone()
    {
        return matchState.IsDone();
    }

    public bool IsSemiFinal()
    {
        // Bracket round 0 is the semi-final and round 1 the final, since InitFinal seeds four
        // entrants.
        return matchState.IsDone() && finals.currentRound == 0;
    }

    public bool IsFinal()
    {
        return matchState.IsDone() && finals.currentRound == 1;
    }

    public bool IsFinalDone()
    {
        return finals.IsDone();
    }

    /// <summary>
    /// 重置生涯
    /// </summary>
    public void Reset()
    {
        // Rebuilds all three structures from the Boxers list, discarding every result, hooks the
        // simulators back in and saves the manager.
        string[] boxers = career.Boxers.Split(',');

        competitor = new Competitor(boxers);
        matchState = new MatchState(boxers.Length + 1);
        finals = new Promotion();
        matchState.onFight += OnFight;
        finals.onFight += OnFightFinals;

        BoxingSqlite.GetInstance().Update(this);
    }

    /// <summary>
    /// 玩家当前比赛以外对战结果
    /// </summary>
    /// <param name="win"></param>
    public void LoopForPlayer(bool win)
    {
        // After the player's own bout, simulates everyone else up to the same point.
        if (matchState.IsDone())
        {
            if (finals.IsDone())
            {
                return;
            }

                if (!finals.Inited())
                {
                    InitFinal();
                }

                // Outside the top four the player is not in the bracket, so both bracket rounds
                // are simulated in full through OnFightFinals.
                if (PlayerRank() > 4)//未进入半决赛
                {
                    finals.Next();
                    finals.Next();
                }
                else
                {
                    // The player's pairing is settled by the given outcome; Next simulates every
                    // other pairing.
                    var playerIndex = competitor.PlayerIndex();
                    var oppentIndex = finals.NextOpponent(playerIndex);
                    if (win)
                    {
                        finals.Next(playerIndex);
                    }
                    else
                    {
                        finals.Next(oppentIndex);
                    }
                }
        }
        else {
            // League: rounds are stepped until loopIndex reaches the player's played count, so the
            // other boxers catch up to as many league bouts as the player.
            var playerIndex = competitor.PlayerIndex();
            var matchCount = matchState.MatchedCount(playerIndex);
            while (matchState.loopIndex < matchCount)
            {
                matchState.Loop();
            }
        }
    }

    /// <summary>
    /// Seeds the bracket from the top four rows in table order, so first meets second and third
    /// meets fourth; the player's "-1" id maps to the player index. The table must hold at least
    /// four rows.
    /// </summary>
    private void InitFinal()
    {
        var statInfos = GetStatInfos();
        var first = competitor.OpponentIndex(statInfos[0].competitorInfo.id);
        var second = competitor.OpponentIndex(statInfos[1].competitorInfo.id);
        var three = competitor.OpponentIndex(statInfos[2].competitorInfo.id);
        var four = competitor.OpponentIndex(statInfos[3].competitorInfo.id);
        finals.Init(first, second, three, four);
    }

    /// <summary>
    /// Simulates a bracket bout between two entrants for Promotion; true means the first fighter
    /// won.
    /// </summary>
    public bool OnFightFinals(int playerIndex, int opponentIndex)
    {
        bool result;
        float playerProp = playerIndex * 1.0f / (playerIndex + opponentIndex) * GlobalHelper.DrawProp * UnityEngine.Random.value;
        float opponentProp = playerIndex * 1.0f / (playerIndex + opponentIndex) * (1.0f - GlobalHelper.DrawProp);
        float drawProp = 1 - playerProp - opponentProp;
        // The first fighter wins when a random value is at or under its share of the summed
        // indices times one minus DrawProp. Example: indices 2 and 6 give 2 / 8 = 0.25, so the win
        // chance is 0.25 × (1 − DrawProp). Only the winner can score a KO, with chance KOWinProp.
        result = UnityEngine.Random.value <= opponentProp ? true : false;
        var playerKo = result ? (UnityEngine.Random.value <= GlobalHelper.KOWinProp ? 1 : 0) : 0;
        var opponentKo = result ? 0 : (UnityEngine.Random.value <= GlobalHelper.KOWinProp ? 1 : 0);

        FightFinals(playerIndex, opponentIndex, result, playerKo, opponentKo);

        return result;
    }

    /// <summary>
    /// Simulates a league bout for MatchState.Loop and returns a MatchResult code from the first
    /// fighter's side.
    /// </summary>
    public int OnFight(int playerIndex, int opponentIndex)
    {
        int result = 2;

        float playerProp = playerIndex * 1.0f / (playerIndex + opponentIndex) * GlobalHelper.DrawProp * UnityEngine.Random.value;
        float opponentProp = playerIndex * 1.0f / (playerIndex + opponentIndex) * (1.0f - GlobalHelper.DrawProp);
        float drawProp = 1 - playerProp - opponentProp;

        // One random value falls into bands: below playerProp is a draw (3), the next
        // opponentProp-wide band a win (1), the rest a loss (2). Example: indices 2 and 6 give a
        // share of 0.25, so the win band is 0.25 × (1 − DrawProp) wide, above a draw band of 0.25
        // × DrawProp × a second random value.
        float p = UnityEngine.Random.value;
        if (p < playerProp)
        {
            result = 3;
        }
        else if (p < playerProp + opponentProp)
        {
            result = 1;
        }
        else
        {
            result = 2;
        }

        // Only the winner of the bout can be credited a KO, with chance KOWinProp.
        int playerKo = result == 1 ? (UnityEngine.Random.value <= GlobalHelper.KOWinProp ? 1 : 0) : 0;
        int opponentKo = result == 2 ? (UnityEngine.Random.value <= GlobalHelper.KOWinProp ? 1 : 0) : 0;

        Fight(playerIndex, opponentIndex, result, playerKo, opponentKo);
        return result;
    }

    public void FightFinals(int playerIndex, int opponentIndex, bool result, int playerKo, int opponentKo)
    {
        // Bracket results change only the boxers' career totals, not the league tallies, so they
        // never move points in the table.
        if (playerIndex == -1 || opponentIndex == -1)
        {
            return;
        }
        if (finals.IsDone())
        {
            return;
        }

        var statInfos = GetStatInfos();

        var player = players[playerIndex];
        var opponent = players[opponentIndex];

        player.boxer.KO += playerKo;
        opponent.boxer.KO += opponentKo;

        if (result)
        {
            player.boxer.Win += 1;
            opponent.boxer.Lose += 1;
        }
        else
        {
            player.boxer.Lose += 1;
            opponent.boxer.Win += 1;
        }

        // Both changed boxer records are handed to YxThreadHandler to be saved.
        YxThreadHandler.GetInstance().Run<object>(delegate
        {
            BoxingSqlite.GetInstance().Update(player.boxer);
            BoxingSqlite.GetInstance().Update(opponent.boxer);
            return null;
        });
    }

    /// <summary>
    /// Records a league result from the first fighter's side, in the boxer career totals and in the
    /// tallies behind points, then stores the code in the result table; Win means the first index
    /// won.
    /// </summary>
    public void Fight(int playerIndex, int opponentIndex, int result, int playerKo, int opponentKo)
    {
        if (playerIndex == -1 || opponentIndex == -1)
        {
            return;
        }
        if (matchState.IsDone())
        {
            return;
        }

        var ci1 = competitor.competitors[playerIndex];
        var ci2 = competitor.competitors[opponentIndex];

        var player = players[playerIndex];
        var opponent = players[opponentIndex];

        player.boxer.KO += playerKo;
        ci1.ko += playerKo;

        opponent.boxer.KO += opponentKo;
        ci2.ko += opponentKo;

        switch (result)
        {
            //Win
            case MatchState.MatchResult.Win:
                player.boxer.Win += 1;
                ci1.win += 1;
                opponent.boxer.Lose += 1;
                ci2.lose += 1;
                break;
            //Draw
            case MatchState.MatchResult.Draw:
                player.boxer.Draw += 1;
                ci1.draw += 1;
                opponent.boxer.Draw += 1;
                ci2.draw += 1;
                break;
            //Lose
            case MatchState.MatchResult.Lose:
                player.boxer.Lose += 1;
                ci1.lose += 1;
                opponent.boxer.Win += 1;
                ci2.win += 1;
                break;
        }

        // The table slot is the same whichever order the two indices come in.
        int matchIndex = matchState.MatchIndex(playerIndex, opponentIndex);
        matchState.matchResult[matchIndex] = result;

        YxThreadHandler.GetInstance().Run<object>(delegate
        {
            BoxingSqlite.GetInstance().Update<Boxer>(player.boxer);
            BoxingSqlite.GetInstance().Update<Boxer>(opponent.boxer);
            return null;
        });
    }

    /// <summary>
    /// Builds one row per loaded boxer, paired with the competitor entry at the same position, and
    /// sorts with StatInfo.CompareTo, giving the current table best first.
    /// </summary>
    public List<StatInfo> GetStatInfos()
    {
        List<StatInfo> statInfos = new List<StatInfo>();

        for (int index = 0; index < players.Count; index++)
        {
            BoxerInfo boxerInfo = players[index];
            var competitorInfo = competitor.competitors[index];

            StatInfo statInfo = new StatInfo(index, finals, boxerInfo, competitorInfo);
            statInfos.Add(statInfo);
        }

        statInfos.Sort();

        return statInfos;
    }
}
