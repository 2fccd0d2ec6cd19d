using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules of the project's own classes that the jobs rest on.
public class RuleTests
{
    public RuleTests()
    {
        Frames.NewRun();
    }

    [Fact]
    public void RecordIsKeptAtTheBestGame()
    {
        Pattern pattern = new Pattern();
        pattern.Points(1, 30);
        pattern.Points(1, 20);
        Assert.Equal(30, pattern.GetRecord(1));
        Assert.Equal(0, pattern.GetRecord(2));
    }

    [Fact]
    public void CoinsOfAGameAreAddedToTheSavedCoins()
    {
        PlayerPrefs.SetInt("Gold", 700);
        SaveLoad.Gold = 40;
        Assert.Equal(740, SaveLoad.Gold);
    }

    [Fact]
    public void ExclusiveRandomGivesEachIndexOnceThenRunsOut()
    {
        BoolExclusiveArray array = new BoolExclusiveArray(4);
        int[] given = { array.ExclusiveRandom(), array.ExclusiveRandom(), array.ExclusiveRandom(), array.ExclusiveRandom() };
        System.Array.Sort(given);
        Assert.Equal(new[] { 0, 1, 2, 3 }, given);
        Assert.Equal(-1, array.ExclusiveRandom());
    }

    [Fact]
    public void LockedThemesAreCountedWithoutTheFirst()
    {
        Thems thems = new GameObject("Thems").AddComponent<Thems>();
        thems.fonSprites = new Sprite[3];
        Assert.Equal(2, thems.ThemsCloseCount());
        PlayerPrefs.SetInt("Thems2", 1);
        Assert.Equal(1, thems.ThemsCloseCount());
    }
}
