using UnityEngine;

/// <summary>
/// The levels' patterns, five tiles wide: row 0 is the bottom row, 1 a pattern tile and 0 a plain
/// one. Each level keeps its best points in PlayerPrefs under "Record" and its id.
/// </summary>
public class Pattern
{
    static readonly int[][,] patterns = {
        // 0, the tutorial's: (1,3) and (3,1) are pattern tiles, (1,4) is not.
        new int[,] {
            { 1, 0, 1, 0, 1 },
            { 0, 1, 0, 1, 0 },
            { 1, 0, 1, 0, 1 },
            { 0, 1, 0, 1, 0 } },
        new int[,] {
            { 0, 0, 1, 0, 0 },
            { 0, 1, 0, 1, 0 },
            { 1, 0, 0, 0, 1 } },
        new int[,] {
            { 1, 1, 0, 1, 1 },
            { 0, 0, 1, 0, 0 } },
        new int[,] {
            { 1, 0, 0, 0, 0 },
            { 0, 1, 0, 0, 0 },
            { 0, 0, 1, 0, 0 },
            { 0, 0, 0, 1, 0 },
            { 0, 0, 0, 0, 1 } },
    };

    public int[,] NewPattern(int id, out int lineCount)
    {
        lineCount = LineCount(id);
        return (int[,])patterns[id].Clone();
    }

    public int LineCount(int id)
    {
        return patterns[id].GetLength(0);
    }

    /// <summary>
    /// Coins that one gold tile gives on this level.
    /// </summary>
    public int GetGoldFactor(int id)
    {
        return id + 1;
    }

    public int GetRecord(int id)
    {
        return PlayerPrefs.GetInt("Record" + id);
    }

    /// <summary>
    /// Keeps the points of a game as the level's record when they beat it.
    /// </summary>
    public void Points(int id, int points)
    {
        if (points > GetRecord(id))
        {
            PlayerPrefs.SetInt("Record" + id, points);
        }
    }
}
