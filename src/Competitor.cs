/*
 * Holds league tallies for each entrant, with the player added last under id "-1", and turns them
 * into text and back. Entries are joined with '|', and each entry's fields with ',' in the order
 * id, ko, win, draw, lose.
 */
using UnityEngine;
using Jalrinor.Datas.Sqlites.Orm;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Competitor : IColumnParser
{
    public CompetitorInfo[] competitors;

    public Competitor()
    {

    }

    /// <summary>
    /// Makes one entry per boxer id plus a trailing player entry, so PlayerIndex is the last
    /// position.
    /// </summary>
    public Competitor(params string[] boxerIds)
    {
        competitors = new CompetitorInfo[boxerIds.Length + 1];
        for (int i = 0; i < boxerIds.Length; i++)
        {
            CompetitorInfo ci = new CompetitorInfo();
            ci.id = boxerIds[i];
            competitors[i] = ci;
        }

        CompetitorInfo ci1 = new CompetitorInfo();
        ci1.id = "-1";
        ci1.ko = 0;
        competitors[boxerIds.Length] = ci1;
    }

    [System.Serializable]
    public class CompetitorInfo
    {
        private static char s = ',';

        public string id;
        public int ko;
        public int win;
        public int draw;
        public int lose;

        public int point
        {
            get
            {
                // Three per win, one per draw and one per KO: 2 wins, 1 draw and 1 KO give 8.
                return win * 3 + draw * 1 + ko * 1;
            }
        }

        public override string ToString()
        {
            return id + s + ko + s + win + s + draw + s + lose;
        }

        /// <summary>
        /// Empty input leaves the fields unchanged; missing or non-numeric fields make parsing
        /// throw.
        /// </summary>
        public void FromString(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                string[] strs = str.Split(s);
                id = strs[0];
                ko = int.Parse(strs[1]);
                win = int.Parse(strs[2]);
                draw = int.Parse(strs[3]);
                lose = int.Parse(strs[4]);
            }
        }
    }

    public string[] Ids
    {
        get {
            List<string> ids = new List<string>();
            for(int i = 0; i < competitors.Length; ++i)
            {
                ids.Add(competitors[i].id);
            }
            return ids.ToArray();
        }
    }

    private static char s = '|';

    public int PlayerIndex()
    {
        return competitors.Length - 1;
    }

    public string OpponentId(int opponentIndex)
    {
        return competitors[opponentIndex].id;
    }

    /// <summary>
    /// The player's "-1" id goes straight to the last position; an unknown id gives -1.
    /// </summary>
    public int OpponentIndex(string opponentId)
    {
        if (opponentId.Equals("-1"))
        {
            return PlayerIndex();
        }
        for (int index = 0; index < competitors.Length; ++index)
        {
            var competitor = competitors[index];
            if (competitor.id.Equals(opponentId))
            {
                return index;
            }
        }
        return -1;
    }

    /// <summary>
    /// Rebuilds the list with one entry per '|' segment; empty input leaves the list as it was.
    /// </summary>
    public void FromString(string str)
    {
        if (!string.IsNullOrEmpty (str))
        {
            string[] strings = str.Split (s);
			competitors = new CompetitorInfo[strings.Length];
			for (int index = 0; index < strings.Length; index++)
			{
				CompetitorInfo competitorInfo = new CompetitorInfo ();
				competitorInfo.FromString (strings [index]);
				competitors [index] = competitorInfo;
			}
        }
    }

    public override string ToString()
    {
        string str = string.Empty;
        for(int index = 0; index < competitors.Length; index++)
        {
            var competitorInfo = competitors[index];
            str += competitorInfo.ToString();
            if(index != competitors.Length -1)
            {
                str += s;
            }
        }
        return str;
    }
}
