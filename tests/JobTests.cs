/*
 * Plays the game scene frame by frame and checks what the player would see. SceneTest starts each
 * test with a seeded random and with standard error sent to a StringWriter, so every Debug line,
 * every sound (logged as "sound: " plus the clip name), every opened address and every shown video
 * can be checked as text. Play starts a fresh run from "Key=value" saved values and steps one
 * frame so each script's Start has run. Lower, Upper, RowOf and Shown locate panels, rows and
 * shown UI objects. Tests drive input only through GameScene's Tap, Swipe, Press, Back and Click.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Plays the example's game scene as the player would: a new run, seeded, with the log kept.</summary>
public abstract class SceneTest
{
    protected GameScene game;
    protected readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets an empty log and the same seed
    /// 7 for UnityEngine.Random.
    /// </summary>
    protected SceneTest()
    {
        Console.SetError(log);
        UnityEngine.Random.InitState(7);
    }

    protected GameScene Play(params string[] settings)
    {
        game = GameScene.NewRun(settings);
        game.Wait(GameScene.FrameTime);
        return game;
    }

    /// <summary>
    /// The lower panel is the one whose panelUP is set, and Upper is that panel's panelUP, so both
    /// names follow the panels as they swap places.
    /// </summary>
    protected Panel Lower { get { return game.Panels().First(p => p.panelUP != null); } }
    protected Panel Upper { get { return Lower.panelUP; } }

    /// <summary>
    /// Gives -1 if the tile is in no row.
    /// </summary>
    protected int RowOf(Tile tile) { return game.Rows().FindIndex(r => r.Contains(tile)); }

    /// <summary>
    /// Gives up after 1500 frames and then fails the assert, so a condition that never comes true
    /// cannot hang the test.
    /// </summary>
    protected void WaitUntil(Func<bool> done)
    {
        for (int i = 0; i < 1500 && !done(); i++) game.Wait(GameScene.FrameTime);
        Assert.True(done());
    }

    /// <summary>
    /// Only direct children of the canvas are searched, and hidden ones are skipped, so a null
    /// result means nothing of that name is on screen.
    /// </summary>
    protected GameObject Shown(string name)
    {
        return Enumerable.Range(0, game.canvas.childCount).Select(i => game.canvas.GetChild(i).gameObject)
            .FirstOrDefault(g => g.name == name && g.activeSelf);
    }

    /// <summary>Displaces the pattern tile of row 1, column 1 of the lower panel; the row leaves unrepaired.</summary>
    protected void GameOver()
    {
        Lower.ChangeTiles(Lower.tileMap[1, 1], 1);
        WaitUntil(() => Time.timeScale == 0);
    }
}

// One test a job.
public class JobTests : SceneTest
{
    [Fact]
    public void LevelStartsInTheSavedPatternAndTheme()
    {
        // NewRun alone runs no frame, so the score text can be checked before the first frame and
        // the tiles only after it.
        game = GameScene.NewRun("Pattern=1", "Them=2", "Gold=700", "FirstStart=1", "Record1=15");
        Assert.Equal("0", game.manager.pointsText.text);
        game.Wait(GameScene.FrameTime);
        Assert.Equal(12, Lower.tileMap.GetLength(0));
        // Panels hold 12 rows of 216 units each, so the upper panel stands 2592 units above the
        // lower one. The check allows one decimal place.
        Assert.Equal(12 * 216, Upper.transform.position.y - Lower.transform.position.y, 1);
        Assert.Equal("pattern2", Lower.tileMap[0, 2].TileImage.sprite.name);
        Assert.Equal("fon2", Lower.tileMap[0, 1].TileImage.sprite.name);
        Assert.Equal("700", game.manager.goldsText.text);
        // With Record1=15 the marker sits on row 15, counting from 0 at the lower panel's first
        // row: the lower panel's 12 rows, then row 3 of the upper panel.
        Assert.Equal(Upper.tileMap[3, 2].transform.position.y, Shown("Record").transform.position.y);
        Assert.Equal("Best result", Shown("Record").GetComponent<Text>().text);
    }

    [Fact]
    public void RowsScrollFasterAndEachPassedRowScores()
    {
        Play("Pattern=1", "FirstStart=1");
        Panel lower = Lower;
        float y0 = lower.transform.position.y;
        game.Wait(1);
        float y1 = lower.transform.position.y;
        game.Wait(1);
        // The second second of scrolling covers more distance than the first, which shows that the
        // rows speed up.
        Assert.True(y1 - lower.transform.position.y > y0 - y1);
        // -960 is the bottom of the 1920-high screen, with the origin at the centre. For a panel
        // at y = -1500: (-960 + 1500) / 216 = 2.5, truncated to 2, plus 1 gives 3 points.
        Assert.Equal((int)((-960 - lower.transform.position.y) / 216) + 1, game.manager.points);
        lower.ChangeTiles(lower.tileMap[0, 2], 1);
        // The scrolled-away lower panel comes back on top, and the displaced tile at [0, 2] is
        // coloured again.
        WaitUntil(() => Upper == lower);
        Assert.True(lower.tileMap[0, 2].color);
        Assert.Equal(12 * 216, lower.transform.position.y - Lower.transform.position.y, 1);
    }

    [Fact]
    public void SwipedTileReturnsWithEffectAndSound()
    {
        Play("Pattern=1", "FirstStart=1");
        Lower.ChangeTiles(Lower.tileMap[1, 1], 1);
        game.Swipe(2, RowOf(Lower.tileMap[1, 2]), "left");
        Assert.True(Lower.tileMap[1, 1].color);
        Assert.False(Lower.tileMap[1, 2].color);
        Assert.Equal("pattern0", Shown("TileEffect").GetComponent<Image>().sprite.name);
        Assert.Contains("sound: click", log.ToString());
        // The tile effect lasts less than half a second.
        game.Wait(0.5f);
        Assert.Null(Shown("TileEffect"));

        // On a 720 px wide screen a swipe whose first pixels go a little up still goes left.
        Lower.ChangeTiles(Lower.tileMap[1, 1], 1);
        Screen.width = 720;
        // ScreenToWorldPoint subtracts half the screen size, so adding it back turns a world
        // position into a screen position. At 720 × 1920 that offset is (360, 960).
        Vector2 from = (Vector2)Lower.tileMap[1, 2].transform.position + new Vector2(Screen.width / 2f, Screen.height / 2f);
        InputModule.Press(from);
        // Over 25 moves the pointer ends at (-243, 8) from the press point, although the first
        // move, (-3, 8), points mostly up. The swipe is expected to go left and not into row 2.
        for (float d = 0; d <= 240; d += 10) InputModule.Move(from + new Vector2(-3 - d, 8));
        InputModule.Release();
        Assert.True(Lower.tileMap[1, 1].color);
        Assert.False(Lower.tileMap[2, 2].color);
    }

    [Fact]
    public void PressBesideHandsTheDragToTheDisplacedTile()
    {
        Play("Pattern=1", "FirstStart=1");
        Lower.ChangeTiles(Lower.tileMap[1, 1], 1);
        // The press lands one row away from the displaced tile, yet the drag still returns that
        // tile to [1, 1].
        game.Press(2, RowOf(Lower.tileMap[2, 2]), "down", "left");
        Assert.True(Lower.tileMap[1, 1].color);
        Assert.False(Lower.tileMap[1, 2].color);
    }

    [Fact]
    public void GoldTileGivesTheLevelsCoins()
    {
        Play("Pattern=1", "Gold=700", "FirstStart=1");
        Tile tile = Lower.tileMap[1, 1];
        tile.GoldOn();
        tile.SpriteChange();
        game.Tap(1, RowOf(tile));
        // The shown total is the saved 700 plus this game's coins from GetGoldFactor(1).
        Assert.Equal(new Pattern().GetGoldFactor(1), game.manager.golds);
        Assert.Equal("702", game.manager.goldsText.text);
        Assert.Equal("pattern0", tile.TileImage.sprite.name);
        Assert.Contains("sound: coin", log.ToString());
        Assert.NotNull(Shown("CoinEffect"));
        // The coin effect is gone after 1.5 seconds.
        game.Wait(1.5f);
        Assert.Null(Shown("CoinEffect"));
    }

    [Fact]
    public void PauseGraysTheTilesAndContinueResumes()
    {
        Play("Pattern=1", "FirstStart=1");
        Tile tile = Lower.tileMap[1, 1];
        tile.GoldOn();
        game.Back();
        // A time scale of 0 is the paused state. Time.deltaTime is then 0, so nothing scrolls.
        Assert.Equal(0, Time.timeScale);
        Assert.All(game.Panels().SelectMany(p => p.tileMap.Cast<Tile>()), t => Assert.Equal(Color.gray, t.TileImage.color));
        Assert.Equal("Pause", game.uiManager.windowText.text);
        // A tap during the pause does not collect the gold tile.
        game.Tap(1, RowOf(tile));
        Assert.True(tile.gold);
        // Click reports whether the named button could be pressed. Later tests rely on false
        // meaning the button is not offered.
        Assert.True(game.Click("continue"));
        Assert.Equal(1, Time.timeScale);
        Assert.All(Lower.tileMap.Cast<Tile>(), t => Assert.True(t.TileImage.raycastTarget && t.TileImage.color != Color.gray));
        Assert.True(game.Click("pause"));
        Assert.True(game.uiManager.window.activeSelf);
    }

    [Fact]
    public void UnrepairedRowEndsTheGame()
    {
        // FirstGameOVer=1 skips the first-game-over reward, so the ordinary game-over window
        // appears.
        Play("Pattern=1", "FirstGameOVer=1", "FirstStart=1");
        GameOver();
        Assert.Equal("Game over", game.uiManager.windowText.text);
        Assert.True(game.uiManager.window.activeSelf);
        Assert.False(game.uiManager.upBAR.activeSelf);
    }

    [Fact]
    public void FirstGameOverWithLockedThemesGivesCoinsAndTheLootBoxOnly()
    {
        // Without FirstGameOVer, the first loss pays 1000 coins and shows the loot box in place of
        // the window. It also saves the flag.
        Play("Pattern=1", "FirstStart=1");
        GameOver();
        Assert.Equal(1000, game.manager.golds);
        Assert.False(game.uiManager.window.activeSelf);
        Assert.True(game.uiManager.lootBox.activeInHierarchy);
        Assert.True(SaveLoad.FirstGameOVer);
    }

    [Fact]
    public void VideoContinueRestoresTheMapOncePerLevel()
    {
        Play("Pattern=1", "FirstGameOVer=1", "FirstStart=1");
        GameOver();
        Assert.True(game.Click("continue"));
        Assert.Contains("video rewardedVideo", log.ToString());
        Assert.Equal(1, Time.timeScale);
        Assert.True(Lower.tileMap[1, 1].color);
        Lower.ChangeTiles(Lower.tileMap[4, 1], 1);
        WaitUntil(() => Time.timeScale == 0);
        // The video continue is offered once per level, so the second loss in the same level has
        // no continue.
        Assert.False(game.Click("continue"));
    }

    [Fact]
    public void FailedVideoHidesContinue()
    {
        Play("Pattern=1", "FirstGameOVer=1", "FirstStart=1");
        GameOver();
        // Set after the loss, so only the continue's video fails. NewRun sets the result back to
        // Finished for the next run.
        Advertisement.result = ShowResult.Failed;
        game.Click("continue");
        Assert.False(game.uiManager.continueImage.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void CoinsForAVideoAfterTheContinueAt200Points()
    {
        // RateGame=1 marks the game as rated, so the rate prompt stays away.
        Play("Pattern=1", "FirstGameOVer=1", "RateGame=1", "FirstStart=1");
        GameOver();
        Assert.False(game.uiManager.coinsForVideo.activeSelf);
        game.Click("continue");
        // With 200 points the second loss offers coins for a video. It pays 100 coins, and only
        // once.
        game.manager.points = 200;
        Lower.ChangeTiles(Lower.tileMap[4, 1], 1);
        WaitUntil(() => Time.timeScale == 0);
        Assert.True(game.Click("video"));
        Assert.Equal(100, game.manager.golds);
        Assert.False(game.Click("video"));
    }

    [Fact]
    public void RatePromptEveryFifthGameUntilRated()
    {
        Play("Pattern=1", "FirstGameOVer=1", "NumberOfGamesPlayed=5", "FirstStart=1");
        GameOver();
        Assert.True(game.Click("rate"));
        Assert.True(SaveLoad.RateGame);
        Assert.Contains("open https://play.google.com/store/apps/details?id=", log.ToString());
        Assert.False(game.uiManager.rateGamesWindow.activeSelf);
        // Play starts a new run and clears the saved RateGame, so the prompt is missing here
        // because 6 games is not a multiple of 5.
        Play("Pattern=1", "FirstGameOVer=1", "NumberOfGamesPlayed=6", "FirstStart=1");
        GameOver();
        Assert.False(game.uiManager.rateGamesWindow.activeSelf);
    }

    [Fact]
    public void LeavingSavesCoinsRecordAndCounters()
    {
        // The scene's 300 coins are added to the saved 700, making 1000, and the 10 points beat
        // the saved record of 5.
        Play("Pattern=1", "Gold=700", "Record1=5", "NumberOfGamesPlayedForVideo=5", "FirstStart=1");
        game.manager.golds = 300;
        game.manager.points = 10;
        game.Back();
        Assert.True(game.Click("repeat"));
        Assert.Equal(1, Application.levelToLoad);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1000, SaveLoad.Gold);
        Assert.Equal(10, new Pattern().GetRecord(1));
        Assert.Equal(1, SaveLoad.NumberOfGamesPlayed);
        Assert.Equal(new[] { "ACHIEVEMENT_ID_4", "ACHIEVEMENT_ID_5", "ACHIEVEMENT_ID_6", "ACHIEVEMENT_ID_2" }, Social.achievements);
        // Load reopens the scene without a new run, so the saved values carry over: 1000 + 150 =
        // 1150. The record stays at 10 because this game scored 0.
        game = GameScene.Load();
        Social.achievements.Clear();
        game.manager.golds = 150;
        game.Back();
        Assert.True(game.Click("exit"));
        Assert.Equal(0, Application.levelToLoad);
        Assert.Equal(1150, SaveLoad.Gold);
        Assert.Equal(10, new Pattern().GetRecord(1));
        Assert.Equal(new[] { "ACHIEVEMENT_ID_4" }, Social.achievements);
        Assert.Contains("video nonRewarded", log.ToString());
        // NumberOfGamesPlayedForVideo began at 5, and after the exit and its non-rewarded video it
        // is back at 0.
        Assert.Equal(0, SaveLoad.NumberOfGamesPlayedForVideo);
    }

    [Fact]
    public void TutorialFreezesForTheSwapThenForTheCoin()
    {
        // Without FirstStart the tutorial runs.
        Play("Pattern=0");
        Panel upper = Upper;
        WaitUntil(() => Time.timeScale == 0);
        // One more frame lets the frozen scene grey the tiles and show its hint.
        game.Wait(GameScene.FrameTime);
        // Only the two tiles of the swap stay lit.
        Assert.Equal(2, upper.tileMap.Cast<Tile>().Count(t => t.TileImage.color != Color.gray));
        Assert.NotNull(Shown("SwipeHint"));
        game.Swipe(4, RowOf(upper.tileMap[1, 4]), "left");
        game.Wait(GameScene.FrameTime);
        Assert.Equal(1, Time.timeScale);
        WaitUntil(() => Time.timeScale == 0);
        game.Wait(GameScene.FrameTime);
        Assert.Equal("Click on unusual tiles to earn coins.", Shown("ClickHint").GetComponent<Text>().text);
        game.Tap(1, RowOf(upper.tileMap[3, 1]));
        game.Wait(GameScene.FrameTime);
        Assert.Equal(1, Time.timeScale);
        Assert.True(SaveLoad.FirstStart);
        Assert.Contains("ACHIEVEMENT_ID_1", Social.achievements);
    }

    [Fact]
    public void RussianSystemLanguageShowsRussianText()
    {
        // systemLanguage is a static field that NewRun does not reset, so the finally block
        // restores English for later tests.
        Application.systemLanguage = SystemLanguage.Russian;
        try
        {
            Play("Pattern=1", "FirstStart=1", "Record1=3");
            Assert.Equal("Рекорд", Shown("Record").GetComponent<Text>().text);
            Assert.Equal(2, SaveLoad.OptionLanguages);
            // A key with no translation comes back unchanged.
            Assert.Equal("no such key", Localization.Translate("no such key"));
        }
        finally
        {
            Application.systemLanguage = SystemLanguage.English;
        }
    }

    [Fact]
    public void SignsInToGooglePlayAtStart()
    {
        // NewRun signs out, so the sign-in checked here comes from the scene itself.
        Play();
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void ButtonStandsAThirdOfTheCanvasWidthPlus50Below()
    {
        Play("FirstStart=1");
        game.Back();
        // The frame's layout pass places the button after the pause window opens. The value -410
        // agrees with the test's name for a canvas 1080 wide: 1080 / 3 + 50 = 410.
        game.Wait(GameScene.FrameTime);
        Assert.Equal(-410, game.repeatButton.anchoredPosition.y, 1);
    }
}
