/*
 * Reads and writes the game's player, boxer, career, scene and nation rows through the base
 * Sqlite's Query, Update and Execute. One instance is made lazily and shared by every caller.
 * Reads build fresh objects on each call, so a change made to one only lasts after it is passed
 * back to Update.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jalrinor.Boxing;
using Jalrinor.Datas.Sqlites;
using UnityEngine;

/// <summary>
/// The game's database, boxing.db under the persistent data path, made from Resources/boxing.sql.
/// </summary>
public class BoxingSqlite : Sqlite
{
    private static BoxingSqlite instance;

    private BoxingSqlite() : base(Path.Combine(Application.persistentDataPath, "boxing.db"), "boxing")
    {
    }

    public static BoxingSqlite GetInstance()
    {
        if (instance == null)
        {
            // Created on the first call and reused afterwards, so every caller works on the same
            // database object.
            instance = new BoxingSqlite();
        }
        return instance;
    }

    public Player GetPlayer()
    {
        // Query returns a List, so with no Player row the [0] index throws instead of returning
        // null.
        return Query<Player>(null)[0];
    }

    public BoxerInfo GetPlayerInfo()
    {
        return new BoxerInfo(GetPlayer());
    }

    public List<BoxerInfo> GetBoxers()
    {
        return Query<Boxer>(null).Select(boxer => new BoxerInfo(boxer)).ToList();
    }

    /// <summary>
    /// In the order and length of the ids; "-1" is the player.
    /// </summary>
    public List<BoxerInfo> GetBoxers(string[] ids)
    {
        // Keyed by UID, so two boxers with the same UID make ToDictionary throw.
        Dictionary<string, BoxerInfo> boxers = GetBoxers().ToDictionary(info => info.boxer.UID);
        // For example, ids {"3","-1"} give boxer 3 followed by the player. An id that is neither
        // "-1" nor a known UID throws KeyNotFoundException.
        return ids.Select(id => id == "-1" ? GetPlayerInfo() : boxers[id]).ToList();
    }

    public List<Career> GetCareers()
    {
        return Query<Career>(null);
    }

    public List<Scene> GetScenes()
    {
        return Query<Scene>(null);
    }

    public List<Nations> GetNations()
    {
        return Query<Nations>(null);
    }

    public Nations GetNation(Player player)
    {
        return Query<Nations>("UID=@p0", player.Nation).FirstOrDefault();
    }

    /// <summary>
    /// Saves the career with the manager's league, records and finals.
    /// </summary>
    public void Update(CareerManager careerManager)
    {
        Career career = careerManager.career;
        // The manager's competitor, match state and finals are stored as their ToString text, and
        // must be copied onto the row before it is saved.
        career.Competitor = careerManager.competitor.ToString();
        career.MatchState = careerManager.matchState.ToString();
        career.Finals = careerManager.finals.ToString();
        Update<Career>(career);
    }

    public int GetBucks()
    {
        return GetPlayer().Bucks;
    }

    public void DecreaseBucks(int count)
    {
        // Adds the negated count, so DecreaseBucks(5) runs Bucks+(-5).
        IncreaseBucks(-count);
    }

    public void IncreaseBucks(int count)
    {
        // The statement has no WHERE clause, so it changes every Player row.
        Execute("UPDATE Player SET Bucks=Bucks+@p0", count);
    }

    public void IncreaseCoins(int count)
    {
        Execute("UPDATE Player SET Coins=Coins+@p0", count);
    }
}
