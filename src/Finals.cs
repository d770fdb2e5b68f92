/*
 * Tracks a knockout bracket as a map from entrant index to wins so far, so an entrant's win count
 * is the round it has reached. Entrants level with the highest count are paired in the
 * dictionary's enumeration order, first with second, third with fourth, and Next settles each pair
 * from forced winners or the onFight callback. The bracket is over when the top count equals log2
 * of playerCount, two rounds for the default four. State is saved as
 * "count|index-wins,index-wins".
 */
using UnityEngine;
using Jalrinor.Excel.Json;
using System.Collections.Generic;
using System;
using Jalrinor.Datas.Sqlites.Orm;

[Serializable]
public class Finals
{
    public delegate bool OnFight(int playerIndex, int opponentIndex);
    public event OnFight onFight;

    public int playerCount;

    public Dictionary<int, int> state;

    /// <summary>
    /// Defaults to four entrants at zero wins.
    /// </summary>
    public Finals()
    {
        Init(4);
    }

    private static char s = '|';
    private static char s1 = ',';
    private static char s2 = '-';

    private void Init(int playerCount)
    {
        this.playerCount = playerCount;
        this.state = new Dictionary<int, int>();
        for (int index = 0; index < playerCount; ++index)
        {
            state.Add(index, 0);
        }
    }

    public void ClearDelegate()
    {
        onFight = null;
    }

    public bool IsDone()
    {
        // Example: with 4 entrants finalRound is 2, so the bracket ends once someone has two wins.
        var finalRound = (int)Mathf.Log(playerCount, 2);
        var currentRound = CurrentRound();
        return finalRound == currentRound;
    }

    public int CurrentRound()
    {
        int currentRound = 0;
        foreach (int value in state.Values)
        {
            currentRound = Mathf.Max(currentRound, value);
        }
        return currentRound;
    }

    public void Fight(int player1Index, int player2Index, bool win)
    {
        if (win)
        {
            state[player1Index]++;
        }
        else
        {
            state[player2Index]++;
        }
    }

    /// <summary>
    /// Walks the entrants at the top win count in pairs and returns the partner of playerIndex, or
    /// -1 when the bracket is over; if the player is in no pair, the last index noted while
    /// scanning comes back.
    /// </summary>
    public int NextOpponent(int playerIndex)
    {
        int opponentIndex = -1;
        if (IsDone())
        {
            return opponentIndex;
        }
        int currentRound = CurrentRound();
        bool isEven = true;
        foreach (int key in state.Keys)
        {
            if (isEven && state[key] == currentRound)
            {
                isEven = false;
                opponentIndex = key;
            }
            else if (!isEven && state[key] == currentRound)
            {
                isEven = true;
                if (opponentIndex == playerIndex)
                {
                    return key;
                }
                else if (key == playerIndex)
                {
                    return opponentIndex;
                }
            }
        }
        return opponentIndex;
    }

    /// <summary>
    /// The round is read once before the loop, so a winner raised to the next level is not paired
    /// again in the same call; keys are copied first because values change inside the loop.
    /// </summary>
    public void Next(params int[] winIndexes)
    {
        int opponentIndex = -1;
        List<int> winList = new List<int>(winIndexes);
        int currentRound = CurrentRound();
        bool isEven = true;
        var keys = new List<int>(state.Keys);
        foreach (int key in keys)
        {
            if (isEven && state[key] == currentRound)
            {
                isEven = false;
                opponentIndex = key;
            }
            else if (!isEven && state[key] == currentRound)
            {
                isEven = true;
                if (winList.Contains(opponentIndex))
                {
                    state[opponentIndex]++;
                }
                else if (winList.Contains(key))
                {
                    state[key]++;
                }
                else
                {
                    // onFight must be set here; true means the first of the pair wins.
                    bool isWin = onFight(opponentIndex, key);
                    if (isWin)
                    {
                        state[opponentIndex]++;
                    }
                    else
                    {
                        state[key]++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Example: "4|0-1,1-0,2-1,3-0" gives four entrants with 0 and 2 through to the second round.
    /// </summary>
    public void FromString(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            string[] strings = str.Split(s);

            this.playerCount = int.Parse(strings[0]);
            this.state = new Dictionary<int, int>();
            string[] elements = strings[1].Split(s1);
            for (int index = 0; index < elements.Length; ++index)
            {
                string[] kv = elements[index].Split(s2);
                state.Add(int.Parse(kv[0]), int.Parse(kv[1]));
            }
        }
    }

    public override string ToString()
    {
        string str = string.Empty;
        str += playerCount;
        str += s;
        int index = 0;
        foreach (int key in state.Keys)
        {
            str += (key.ToString() + s2 + state[key]);
            if (index < state.Keys.Count - 1)
            {
                str += s1;
            }
            index++;
        }
        return str;
    }
}
