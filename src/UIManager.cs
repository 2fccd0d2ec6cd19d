/*
 * Drives the in-game pause and game-over window, Unity Ads rewarded and interstitial videos, the
 * rate-game prompt, the loot-box button and saving before scene changes. Start needs a Manager on
 * the same GameObject and reads scores, gold and themes from it. GameOver must run before a
 * continue video finishes, because HandleShowResult restores the Panel stored there. Repeat, Exit
 * and ButtonLootBox each call Save and reset timeScale to 1 before loading another scene. Each of
 * them therefore counts one more game played.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Advertisements;

public class UIManager : MonoBehaviour
{
    Manager manager;

    public GameObject upBAR;
    public GameObject window;
    public GameObject backgroundWindow;
    public GameObject lootBox;
    public GameObject rateGamesWindow;
    public GameObject coinsForVideo;
    bool coinsForVideoWatched;

    public Text windowText;
    public Text pointText;
    public Text maxPointText;
    public Text goldText;
    public Image continueImage;
    public Sprite continuePause;
    public Sprite continueTheEnd;


    bool gameOver;
    bool windowOn;
    Thems thems;
    Panel panelRestoring;
    /// <summary>
    /// Lets the continue video be offered once: the first game over with an ad ready clears it.
    /// Later game overs in this instance hide the continue button, and it also gates the
    /// coins-for-video offer.
    /// </summary>
    bool reGame = true;

    void Start()
    {
        manager = gameObject.GetComponent<Manager>();
        window.SetActive(false);
        backgroundWindow.SetActive(false);
        lootBox.SetActive(false);
        thems = manager.thems;
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("ADS_GAME_ID_PLACEHOLDER");
        }
        else { Debug.Log("NoInitializeAds"); }
    }

    public void Pause()
    {
        Time.timeScale = 0;
        manager.PauseOn();
        // The same window serves pause and game over. The sprite and the title text tell the two
        // states apart.
        continueImage.sprite = continuePause;
        window.SetActive(true);
        backgroundWindow.SetActive(true);
        upBAR.SetActive(false);
        windowText.text = Localization.Translate("Pause");
        pointText.text = manager.points.ToString();
        goldText.text = manager.golds.ToString();
        maxPointText.text = manager.record.ToString();
        
    }

    public void Continue()
    {
        // During game over, Continue plays a rewarded video when one is ready; outside game over it
        // just closes the window as a resume from pause.
        if (gameOver && Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show("rewardedVideo", options);
        }
        else if (!gameOver)
        {
            manager.PauseOff();
            Time.timeScale = 1;
            window.SetActive(false);
            backgroundWindow.SetActive(false);
            lootBox.SetActive(false);
            upBAR.SetActive(true);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            gameOver = false;
            // A finished or skipped video both revive the player. The map is rebuilt on the Panel
            // that GameOver stored, so a video shown before any GameOver would hit a null
            // panelRestoring.
            panelRestoring.RestoringMap();
            manager.PauseOff();
            Time.timeScale = 1;
            window.SetActive(false);
            backgroundWindow.SetActive(false);
            lootBox.SetActive(false);
            upBAR.SetActive(true);
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            gameOver = false;
            panelRestoring.RestoringMap();
            manager.PauseOff();
            Time.timeScale = 1;
            window.SetActive(false);
            backgroundWindow.SetActive(false);
            lootBox.SetActive(false);
            upBAR.SetActive(true);

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
            // The window stays open with the game still over. Only the continue button is removed.
            continueImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A finished or skipped video both grant 100 coins; only a finished one plays the effect.
    /// Either way the offer is hidden, and coinsForVideoWatched keeps it from reappearing.
    /// </summary>
    void HandleShowResultCoins(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            manager.golds += 100;
            coinsForVideoWatched = true;
            gameObject.GetComponent<EffectsGame>().ShowCoinsEffectForVideo();
        }
        else if (result == ShowResult.Skipped)
        {
            manager.golds += 100;
            coinsForVideoWatched = true;
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
        // Hidden and refreshed in all three outcomes. The gold total may now reach the loot-box
        // threshold, so its visibility is rechecked.
        coinsForVideo.SetActive(false);
        goldText.text = manager.golds.ToString();
        LootBoxVisible();
    }

    public void GameOver(Panel p)
    {
        Time.timeScale = 0;
        manager.PauseOn();
        gameOver = true;
        continueImage.sprite = continueTheEnd;
        panelRestoring = p;

        // The first-ever game over, while locked themes remain, skips the normal window. It gives
        // 1000 gold and shows the loot box centred and tripled in size instead. Because 1000
        // already exceeds the 500 threshold, LootBoxVisible shows it.
        if (!SaveLoad.FirstGameOVer && thems.ThemsCloseCount() > 0)
        {
            RectTransform rt = lootBox.GetComponent<RectTransform>();
            rt.parent = gameObject.GetComponent<RectTransform>();
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.position = new Vector2(0,0);
            rt.localScale = new Vector2(3,3);
            manager.golds += 1000;
            LootBoxVisible();
            backgroundWindow.SetActive(true);
            upBAR.SetActive(false);
            SaveLoad.FirstGameOVer = true;
        }
        else
        {
            // The rate window is decided first, because the coins offer is hidden whenever that
            // window is active.
            RateGamesWindowVisible();
            CoinsForVideoVisible();
            LootBoxVisible();

            // CoinsForVideoVisible ran above while reGame was still true, so the coins offer never
            // appears on the game over that consumes the continue.
            if (!reGame || !Advertisement.IsReady("rewardedVideo"))
                continueImage.gameObject.SetActive(false);
            else
                reGame = false;

            window.SetActive(true);
            backgroundWindow.SetActive(true);
            upBAR.SetActive(false);
            windowText.text = Localization.Translate("Game over");
            pointText.text = manager.points.ToString();
            goldText.text = manager.golds.ToString();
            maxPointText.text = manager.record.ToString();
        }
    }

    void CoinsForVideoVisible()
    {
        // Every condition must hold. For example, on a later game over with 250 points, no rate
        // window and an ad ready, the offer appears. With 150 points it does not.
        if (!reGame && !rateGamesWindow.active && !coinsForVideoWatched && manager.points >= 200 && Advertisement.IsReady("rewardedVideo"))
            coinsForVideo.SetActive(true);
    }

    public void OnClickCoinsForVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResultCoins;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void RateGamesWindowVisible()
    {
        // The count is taken before Save increments it, so the prompt appears at counts 0, 5, 10
        // and so on until the player taps rate.
        if (SaveLoad.NumberOfGamesPlayed % 5 == 0 && !SaveLoad.RateGame)
        {
            rateGamesWindow.SetActive(true);
        }
    }

    public void RateGameButton()
    {
        SaveLoad.RateGame = true;
        rateGamesWindow.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.NorleRa.TilesRestoreThePattern");
    }

    void LootBoxVisible()
    {
        thems = manager.thems;
        // Counts current and older gold together. For example, 300 plus 250 makes 550, which shows
        // the box. With no locked themes left, it is always hidden.
        if (thems.ThemsCloseCount() > 0 && (manager.golds + manager.oldGolds >= 500))
        {
            lootBox.SetActive(true);
        }
        else
        {
            lootBox.SetActive(false);
        }
    }

    public void Repeat()
    {
        Save();
        Time.timeScale = 1;
        Application.LoadLevel(1);
    }
    public void Exit()
    {
        Save();
        // The counter is read after Save has incremented it, so the ad plays once it goes above 5.
        // The reset writes 0 to the PlayerPrefs key of that name.
        if (SaveLoad.NumberOfGamesPlayedForVideo > 5)
        {
            Advertisement.Show("nonRewarded");
            PlayerPrefs.SetInt("NumberOfGamesPlayedForVideo", 0);
        }
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

    public void Save()
    {
        // The three gold achievements are checked separately, so 350 gold reports all three, and
        // repeated reports are sent on every save.
        SaveLoad.Gold = manager.golds;
        //если монет больше чем 100 - 200 - 300
        if (manager.golds >= 100)
        {
            GooglePlayManager.Achiv4Open();
        }
        if (manager.golds >= 200)
        {
            GooglePlayManager.Achiv5Open();
        }
        if (manager.golds >= 300)
        {
            GooglePlayManager.Achiv6Open();
        }

        new Pattern().Points(manager.patternID, manager.points);
        SaveLoad.NumberOfGamesPlayed++;
        SaveLoad.NumberOfGamesPlayedForVideo++;
        // The counter was just incremented, so this fires on the save that ends the first game.
        if (SaveLoad.NumberOfGamesPlayed == 1)
        {
            GooglePlayManager.Achiv2Open();
        }
    }

    public void ButtonLootBox()
    {
        Save();
        Time.timeScale = 1;
        Application.LoadLevel(3);
    }
}
