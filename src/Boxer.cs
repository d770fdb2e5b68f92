/// <summary>
/// A boxer's row. A locked boxer is bought for its price in bucks.
/// </summary>
public class Boxer
{
    public string UID;
    public string Name;
    public int KO;
    public int Win;
    public int Lose;
    public int Draw;
    public bool Locked;
    public int Price;
}

/// <summary>
/// The player's row: UID "-1", with experience, nation and money.
/// </summary>
public class Player : Boxer
{
    public int Exp;
    public string Nation;
    public int Bucks;
    public int Coins;
}

public class BoxerInfo
{
    public Boxer boxer;

    public BoxerInfo(Boxer boxer)
    {
        this.boxer = boxer;
    }

    public string Name
    {
        get { return boxer.Name; }
    }
}

public class Career
{
    public string UID;
    public string Name;
    /// <summary>
    /// The computer boxers' ids, comma-separated.
    /// </summary>
    public string Boxers;
    public string Competitor;
    public string MatchState;
    public string Finals;
    public CareerManager.CareerState State;
}

public class Nations
{
    public string UID;
    public string Name;
    public string Continent;
}
