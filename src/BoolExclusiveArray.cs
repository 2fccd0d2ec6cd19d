using UnityEngine;

/// <summary>
/// Draws the indexes 0..n-1 in random order, each once.
/// </summary>
public class BoolExclusiveArray
{
    bool[] given;
    int left;

    public BoolExclusiveArray(int n)
    {
        given = new bool[n];
        left = n;
    }

    /// <summary>
    /// A random index not given before, or -1 once all were given.
    /// </summary>
    public int ExclusiveRandom()
    {
        if (left == 0)
        {
            return -1;
        }
        int skip = Random.Range(0, left);
        for (int i = 0; i < given.Length; i++)
        {
            if (!given[i] && skip-- == 0)
            {
                given[i] = true;
                left--;
                return i;
            }
        }
        return -1;
    }
}
