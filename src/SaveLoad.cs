using UnityEngine;

/// <summary>
/// The saved values, each in PlayerPrefs under its property's own name; flags are kept as 0 or 1.
/// </summary>
public static class SaveLoad
{
    /// <summary>
    /// The saved coins. Setting it adds the coins of a game to them.
    /// </summary>
    public static int Gold
    {
        get { return PlayerPrefs.GetInt("Gold"); }
        set { PlayerPrefs.SetInt("Gold", Gold + value); }
    }

    public static int Pattern
    {
        get { return PlayerPrefs.GetInt("Pattern"); }
    }

    public static int Them
    {
        get { return PlayerPrefs.GetInt("Them"); }
    }

    public static int OptionLanguages
    {
        get { return PlayerPrefs.GetInt("OptionLanguages"); }
        set { PlayerPrefs.SetInt("OptionLanguages", value); }
    }

    public static int NumberOfGamesPlayed
    {
        get { return PlayerPrefs.GetInt("NumberOfGamesPlayed"); }
        set { PlayerPrefs.SetInt("NumberOfGamesPlayed", value); }
    }

    public static int NumberOfGamesPlayedForVideo
    {
        get { return PlayerPrefs.GetInt("NumberOfGamesPlayedForVideo"); }
        set { PlayerPrefs.SetInt("NumberOfGamesPlayedForVideo", value); }
    }

    public static bool FirstStart
    {
        get { return PlayerPrefs.GetInt("FirstStart") == 1; }
        set { PlayerPrefs.SetInt("FirstStart", value ? 1 : 0); }
    }

    public static bool FirstGameOVer
    {
        get { return PlayerPrefs.GetInt("FirstGameOVer") == 1; }
        set { PlayerPrefs.SetInt("FirstGameOVer", value ? 1 : 0); }
    }

    public static bool RateGame
    {
        get { return PlayerPrefs.GetInt("RateGame") == 1; }
        set { PlayerPrefs.SetInt("RateGame", value ? 1 : 0); }
    }
}
