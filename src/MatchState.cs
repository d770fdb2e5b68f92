/*
 * Keeps a round-robin league as a flat triangular table of results, one slot per pair of entrants,
 * and steps it round by round. A pair's slot is IndexStart of the larger index plus the smaller,
 * so row p holds p slots for indices 0 to p−1. Loop raises loopIndex and has the onFight callback
 * play each entrant's missing bouts, skipping ignoreIndex, the last index, whose results are
 * written from outside through Fight or the table. State is saved as
 * "playerCount|loopIndex|ignoreIndex|r,r,…".
 */
using Jalrinor.Datas.Sqlites.Orm;
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using Jalrinor.Excel.Json;
using Jalrinor.System.Managers;
using Jalrinor.Cs;

/// <summary>
/// 匹配状态
/// </summary>
[Serializable]
public class MatchState : IColumnParser
{
    /// <summary>
    /// Codes stored in the result table; NONE marks a bout not yet played.
    /// </summary>
    public class MatchResult
    {
        public const int Win = 1;
        public const int Lose = 2;
        public const int Draw = 3;
        public const int NONE = 0;

        [NonSerialized]
        public static int[] values = new int[] { NONE, Win, Lose, Draw };
    }

    public delegate int OnFight(int playerIndex, int opponentIndex);

    [field: NonSerialized]
    public event OnFight onFight;

    public int playerCount;

    /// <summary>
    /// Triangular result table of TotalMatch(playerCount) slots.
    /// </summary>
    public int[] matchResult;

    /// <summary>
    /// Current league round: Loop brings each entrant up to this many played bouts.
    /// </summary>
    public int loopIndex;

    /// <summary>
    /// Entrant whose bouts Loop never plays; Init sets it to the last index.
    /// </summary>
    public int ignoreIndex;

    public MatchState()
    {

    }

    public MatchState(int playerCount)
    {
        Init(playerCount);
    }

    private static char s = '|';
    private static char s1 = ',';

    public void ClearDelegate()
    {
        onFight = null;
    }

    public void Init(int playerCount)
    {
        this.playerCount = playerCount;
        matchResult = new int[TotalMatch(playerCount)];
        loopIndex = 0;
        ignoreIndex = playerCount - 1;
    }

    /// <summary>
    /// 下一个对手的Index
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <returns></returns>
    public int NextOpponent(int playerIndex)
    {
        // Picks an unplayed opponent in three passes: a lower index that is itself not ahead of
        // schedule (played no more than loopIndex), then any higher index short of the last one,
        // then any unplayed lower index; -1 when none is left.
        int indexStart = IndexStart(playerIndex);
        if (indexStart >= 0)
        {
            for (int index = 0; index < playerIndex; index++)
            {
                //没对战，但当前周期应该比赛的玩家index
                if (matchResult[indexStart + index] == MatchResult.NONE
                    && MatchedCount(index) <= loopIndex)
                {
                    return index;
                }
            }
        }
        for (int index = playerIndex + 1; index < playerCount - 1; index++)
        {
            int matchIndex = MatchIndex(playerIndex, index);
            if (!InvalidMatch(matchIndex) && matchResult[matchIndex] == MatchResult.NONE)
            {
                return index;
            }
        }
        if (indexStart >= 0)
        {
            for (int index = 0; index < playerIndex; index++)
            {
                if (matchResult[indexStart + index] == MatchResult.NONE)
                {
                    return index;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Same passes as NextOpponent without the schedule check, and the first unplayed lower
    /// opponent from index 2 up may be swapped for the next one; errors are logged and give -1.
    /// </summary>
    public int NextOpponentRandom(int playerIndex)
    {
        try
        {
            int indexStart = IndexStart(playerIndex);
            if (indexStart >= 0)
            {
                for (int index = 0; index < playerIndex; index++)
                {
                    //没对战
                    if (matchResult[indexStart + index] == MatchResult.NONE)
                    {
                        //加入随机成份
                        if (index >= 2 && (index + 1 < playerIndex)
                            && matchResult[indexStart + index + 1] == MatchResult.NONE)
                        {
                            // Example: for entrant 5, if 2 is the first unplayed lower index and 3
                            // is also unplayed, 2 or 3 comes back with even odds; indices 0 and 1
                            // are never swapped.
                            return index + (UnityEngine.Random.value > 0.5f ? 1 : 0);
                        }
                        else
                        {
                            return index;
                        }
                    }
                }
            }
            for (int index = playerIndex + 1; index < playerCount - 1; index++)
            {
                int matchIndex = MatchIndex(playerIndex, index);
                if (!InvalidMatch(matchIndex) && matchResult[matchIndex] == MatchResult.NONE)
                {
                    return index;
                }
            }
            if (indexStart >= 0)
            {
                for (int index = 0; index < playerIndex; index++)
                {
                    if (matchResult[indexStart + index] == MatchResult.NONE)
                    {
                        return index;
                    }
                }
            }
        }catch(Exception exc)
        {
            Dev.Log.D(exc);
        }
        return -1;
    }

    /// <summary>
    /// Counts played slots in the entrant's own row and in the column of every higher index, the
    /// last index included.
    /// </summary>
    public int MatchedCount(int playerIndex)
    {
        int count = 0;
        int indexStart = IndexStart(playerIndex);
        if (indexStart >= 0)
        {
            for (int index = 0; index < playerIndex; index++)
            {
                if (matchResult[indexStart + index] != MatchResult.NONE)
                {
                    count++;
                }
            }
        }
        for (int index = playerIndex + 1; index < playerCount; index++)
        {
            int matchIndex = MatchIndex(playerIndex, index);
            if (!InvalidMatch(matchIndex) && matchResult[matchIndex] != MatchResult.NONE)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 玩家的对战结果
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <returns></returns>
    public List<int> MatchResults(int playerIndex)
    {
        // Collects the entrant's results against each lower index and each higher index except the
        // last, NONE included, lowest index first.
        List<int> results = new List<int>();

        int indexStart = IndexStart(playerIndex);
        if (indexStart >= 0)
        {
            for (int index = 0; index < playerIndex; index++)
            {
                int matchIndex = indexStart + index;
                results.Add(matchResult[matchIndex]);
            }
        }
        for (int index = playerIndex + 1; index < playerCount - 1; index++)
        {
            int matchIndex = MatchIndex(playerIndex, index);
            results.Add(matchResult[matchIndex]);
        }

        return results;
    }

    public int MatchIndex(int player1Index, int player2Index)
    {
        // Equal indices or an index outside 0..playerCount−1 give -1. Example: entrants 1 and 3
        // give IndexStart(3) + 1 = 3 + 1 = 4, and 3 and 1 give the same slot.
        if (player1Index == player2Index
            || InvalidPlayer(player1Index)
            || InvalidPlayer(player2Index))
        {
            return -1;
        }
        int largeIndex = Mathf.Max(player1Index, player2Index);
        int smallIndex = Mathf.Min(player1Index, player2Index);
        int playerIndexStart = IndexStart(largeIndex);
        int matchIndex = playerIndexStart + smallIndex;
        return matchIndex;
    }

    /// <summary>
    /// 对战结果
    /// </summary>
    /// <param name="largeIndex"></param>
    /// <param name="smallIndex"></param>
    /// <param name="result"></param>
    public int Fight(int largeIndex, int smallIndex, int result)
    {
        // Argument order does not change the slot; a slot outside the table stores nothing, and
        // the slot index is returned either way.
        int matchIndex = MatchIndex(largeIndex, smallIndex);
        if (!InvalidMatch(matchIndex))
        {
            matchResult[matchIndex] = result;
        }
        return matchIndex;
    }

    public int IndexStart(int playerIndex)
    {
        // Row start p(p−1)/2: entrant 3 starts at 3 and entrant 4 at 6; entrant 0 has no row and
        // gets -1.
        int s = playerIndex == 0 ? -1 : (playerIndex - 1) * playerIndex / 2;
        return s;
    }

    public int IndexEnd(int playerIndex)
    {
        int s = IndexStart(playerIndex);
        // Last slot of the row, start plus p−1: entrant 3 ends at 5.
        return playerIndex == 0 ? -1 : s + playerIndex - 1;
    }

    public bool IsDone()
    {
        // True once no slot is NONE; an empty table counts as done.
        bool done = true;
        foreach (int value in matchResult)
        {
            done &= value != MatchResult.NONE;
        }
        return done;
    }

    public void Loop()
    {
        // loopIndex stops at playerCount−1, the number of bouts each entrant has in a full league.
        if (loopIndex < playerCount - 1)
        {
            loopIndex++;
        }
        // Entrants are walked from the highest index down, each playing loopIndex minus its played
        // count further bouts; one already at or past the round plays none.
        for (int index = playerCount - 1; index >= 0; index--)
        {
            int count = MatchedCount(index);
            for (int subCount = loopIndex - count; subCount > 0; subCount--)
            {
                int opponent = NextOpponent(index);
                int index1 = Mathf.Max(index, opponent);
                int index2 = Mathf.Min(index, opponent);
                int matchIndex = MatchIndex(index1, index2);
                int result = 0;
                if (!InvalidMatch(matchIndex))
                {
                    result = matchResult[matchIndex];
                }
                // A pair is played only if its slot is valid and empty and neither side is
                // ignoreIndex, which leaves the last entrant's bouts to outside code.
                if (!InvalidMatch(matchIndex) && result == MatchResult.NONE
                    && !InvalidPlayer(index1) && !InvalidPlayer(index2)
                    && ignoreIndex != index1 && ignoreIndex != index2)
                {
                    // Without a callback the bout is recorded as a draw.
                    int Result = onFight == null ? MatchResult.Draw : onFight(index1,index2);
                    int successMatchIndex = Fight(index1, index2, Result);
                }
            }
        }
    }

    public bool InvalidPlayer(int playerIndex)
    {
        return playerIndex < 0 || playerIndex >= playerCount;
    }

    public bool InvalidMatch(int matchIndex)
    {
        return matchResult == null || matchIndex < 0 || matchIndex >= matchResult.Length;
    }

    public void FromString(string str)
    {
        // Fields are read in the order ToString writes them; a non-number throws.
        if (!string.IsNullOrEmpty(str))
        {
            string[] strings = str.Split(s);

            playerCount = int.Parse(strings[0]);
            loopIndex = int.Parse(strings[1]);
            ignoreIndex = int.Parse(strings[2]);
            string[] matchStrs = strings[3].Split(s1);
            matchResult = new int[matchStrs.Length];
            for (int index = 0; index < matchStrs.Length; index++)
            {
                matchResult[index] = int.Parse(matchStrs[index]);
            }
        }
    }

    public override string ToString()
    {
        string str = string.Empty + playerCount + s + string.Empty + loopIndex + s + string.Empty + ignoreIndex + s;
        for (int index = 0; index < matchResult.Length; index++)
        {
            str += matchResult[index];
            if (index != matchResult.Length - 1)
            {
                str += s1;
            }
        }
        return str;
    }

    static public int TotalMatch(int playerCount)
    {
        // n(n−1)/2 pairs: 5 entrants give 10 bouts.
        int totalMatch = playerCount * (playerCount - 1) / 2;
        return totalMatch;
    }
}
