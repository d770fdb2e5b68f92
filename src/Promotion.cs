/*
 * Runs a knockout bracket as an ordered list of entrant indices in which positions 0 and 1, 2 and
 * 3 and so on meet. Each round reorders every block so winners come before losers, so a list
 * position also serves as a ranking through Rank. Bouts are settled by forced winners passed to
 * Next or by the onFight callback, and the state is saved as "round|ignoreLosers|i,i,…".
 */
using UnityEngine;
using Jalrinor.Datas.Sqlites.Orm;
using System;
using System.Collections.Generic;

//晋级路线固定为 16 -8 -4 -2（x必须为2的n次幂）
public class Promotion
{
    public delegate bool OnFight(int playerIndex, int opponentIndex);
    public event OnFight onFight;

    //当前轮次
    public int currentRound;

    //本轮是否淘汰过半
    public bool ignoreLosers;

    //进入本轮的选手
    public List<int> players;

    private static char s = '|';
    private static char s1 = ',';

    public void Init(params int[] indexes)
    {
        players = new List<int>(indexes);
    }

    public bool Inited()
    {
        return players == null ? false : players.Count > 0;
    }

    public void ClearDelegate()
    {
        onFight = null;
    }

    /// <summary>
    /// List position of the entrant; an entrant not in the list ranks after every listed one, and
    /// every index gets -1 while the list is empty.
    /// </summary>
    public int Rank(int playerIndex)
    {
        if (Inited())
        {
            for (int i = 0; i < players.Count; ++i)
            {
                if (players[i] == playerIndex)
                {
                    return i;
                }
            }
            return players.Count;
        }
        return -1;
    }

    /// <summary>
    /// The partner at the neighbouring position, so position 2 meets 3 and 3 meets 2; -1 once the
    /// bracket is over.
    /// </summary>
    public int NextOpponent(int playerIndex)
    {
        int index = -1;
        if (IsDone())
        {
            return index;
        }
        var pi = players.IndexOf(playerIndex);
        return players[pi % 2 == 0 ? pi + 1 : pi - 1];
    }

    /// <summary>
    /// Example with [a,b,c,d]: round 0 is one block, a v b and c v d, giving [winner, winner,
    /// loser, loser]; round 1 splits it into two blocks of two, a final and a third-place bout, so
    /// the list ends as a ranking 1 to 4. With ignoreLosers set only the first block plays and the
    /// rest keeps its order.
    /// </summary>
    public void Next(params int[] winIndexes)
    {
        if (currentRound >= (int)Mathf.Log(players.Count, 2))
        {
            return;
        }
        //每轮s * 2，s == 1,2,4,8
        var s = (int)Mathf.Pow(2, currentRound);
        //玩家总数/s == 每局人数
        var playerCount = players.Count / s;
        var nextPlayers = new List<int>();
        if (!ignoreLosers)
        {
            for (int i = 0; i < s; ++i)
            {
                nextPlayers.AddRange(Next(players.GetRange(i * playerCount, playerCount), winIndexes));
            }
        }
        else
        {
            nextPlayers.AddRange(Next(players.GetRange(0, playerCount), winIndexes));
            nextPlayers.AddRange(players.GetRange(playerCount, players.Count - playerCount));
        }
        players = nextPlayers;
        currentRound++;
    }

    public int CurrentRound()
    {
        return currentRound;
    }

    public bool IsDone()
    {
        return Inited() && currentRound == (int)Mathf.Log(players.Count, 2);
    }

    /// <summary>
    /// Plays neighbouring pairs of the block and returns the winners in pair order followed by the
    /// losers; a listed winner takes its pair without a bout, otherwise onFight(p1, p2) true means
    /// p1 wins.
    /// </summary>
    protected List<int> Next(List<int> current, params int[] winIndexes)
    {
        var winList = new List<int>(winIndexes);
        var defeatedList = new List<int>();
        var hitList = new List<int>();
        for (int i = 1; i <= current.Count / 2; ++i)
        {
            var r1 = 2 * i - 2;
            var r2 = 2 * i - 1;
            var p1 = current[r1];
            var p2 = current[r2];
            if (winList.Contains(p1))
            {
                defeatedList.Add(p1);
                hitList.Add(p2);
            }
            else if (winList.Contains(p2))
            {
                defeatedList.Add(p2);
                hitList.Add(p1);
            }
            else
            {
                bool isWin = onFight(p1, p2);
                defeatedList.Add(isWin ? p1 : p2);
                hitList.Add(isWin ? p2 : p1);
            }
        }
        defeatedList.AddRange(hitList);

        return defeatedList;
    }

    public void FromString(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            string[] strings = str.Split(s);
            currentRound = int.Parse(strings[0]);
            ignoreLosers = bool.Parse(strings[1]);
            players = new List<int>();
            string[] ints = strings[2].Split(s1);
            // Fewer than two entries leaves the list empty, so Inited reports false.
            if (ints.Length >= 2)
            {
                for (int index = 0; index < ints.Length; index++)
                {
                    players.Add(int.Parse(ints[index]));
                }
            }
        }
    }

    public override string ToString()
    {
        string str = string.Empty;
        str += currentRound;
        str += s;
        // Written as the bool's text, which bool.Parse reads back.
        str += ignoreLosers;
        str += s;
        if (players != null)
        {
            for (int index = 0; index < players.Count; index++)
            {
                str += players[index];
                if (index < players.Count - 1)
                {
                    str += s1;
                }
            }
        }
        return str;
    }
}
