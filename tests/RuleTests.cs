/*
 * Checks the project's own rules directly: the best-game record, coin saving, the draw-once
 * random, the count of locked themes, and, in SceneRuleTests, map distortion, moves across the
 * edge between panels, and when the loot box is offered.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules of the project's own classes that the jobs rest on.
public class RuleTests
{
    /// <summary>
    /// Each test starts with an empty scene and no saved values.
    /// </summary>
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
        // A level that was never played has a record of 0.
        Assert.Equal(0, pattern.GetRecord(2));
    }

    [Fact]
    public void CoinsOfAGameAreAddedToTheSavedCoins()
    {
        PlayerPrefs.SetInt("Gold", 700);
        // Setting Gold adds to the saved coins rather than replacing them: 700 + 40 = 740.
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
        // Once all four indexes have been drawn, -1 signals that none is left.
        Assert.Equal(-1, array.ExclusiveRandom());
    }

    [Fact]
    public void LockedThemesAreCountedWithoutTheFirst()
    {
        Thems thems = new GameObject("Thems").AddComponent<Thems>();
        thems.fonSprites = new Sprite[3];
        // Of 3 themes, the first is never counted, so 2 start locked. Saving Thems2 unlocks one of
        // them.
        Assert.Equal(2, thems.ThemsCloseCount());
        PlayerPrefs.SetInt("Thems2", 1);
        Assert.Equal(1, thems.ThemsCloseCount());
    }
}

// The rules of the scene that the jobs rest on.
public class SceneRuleTests : SceneTest
{
    [Fact]
    public void DistortionLeavesRowsUpToStartLineAndMovesOnlyColoredTilesIntoFreeNeighbours()
    {
        Play("Pattern=1", "FirstStart=1");
        Panel panel = Upper;
        panel.ColorMap();
        // Rows up to 5, the start line, must keep every tile in place. A moved tile always has an
        // emptied tile right next to it, and every gold tile is a coloured one.
        panel.DistortionMap(5, 1f, true, true);
        Tile[] tiles = panel.tileMap.Cast<Tile>().ToArray();
        Assert.All(tiles.Where(t => t.x <= 5), t => Assert.False(t.oldColor && !t.color));
        Tile[] moved = tiles.Where(t => t.color && !t.oldColor).ToArray();
        Assert.NotEmpty(moved);
        Assert.Equal(moved.Length, tiles.Count(t => t.oldColor && !t.color));
        Assert.All(moved, t => Assert.Contains(tiles, s => s.oldColor && !s.color && Math.Abs(s.x - t.x) + Math.Abs(s.y - t.y) == 1));
        Assert.Contains(tiles, t => t.gold);
        Assert.All(tiles.Where(t => t.gold), t => Assert.True(t.color));
    }

    [Fact]
    public void TileMovesAcrossThePanelEdge()
    {
        Play("Pattern=1", "FirstStart=1");
        Panel lower = Lower, upper = Upper;
        game.Wait(5);
        // After five seconds of scrolling, moving row 11 of the lower panel in direction 0 puts
        // the tile into row 0 of the upper panel.
        lower.ChangeTiles(lower.tileMap[11, 0], 0);
        Assert.True(upper.tileMap[0, 0].color);
        game.Swipe(0, RowOf(upper.tileMap[0, 0]), "down");
        Assert.True(lower.tileMap[11, 0].color);
        Assert.False(upper.tileMap[0, 0].color);
    }

    [Fact]
    public void LootBoxAt500CoinsWhileAThemeIsLocked()
    {
        Play("Pattern=1", "FirstGameOVer=1", "Gold=500", "Thems1=1", "FirstStart=1");
        GameOver();
        // With 500 coins and theme 2 still locked, the loot box opens level 3. Once every theme is
        // open, the box is not offered.
        Assert.True(game.Click("lootbox"));
        Assert.Equal(3, Application.levelToLoad);
        Play("Pattern=1", "FirstGameOVer=1", "Gold=500", "Thems1=1", "Thems2=1", "FirstStart=1");
        GameOver();
        Assert.False(game.uiManager.lootBox.activeSelf);
    }
}
