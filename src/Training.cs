/*
 * Runs the first-launch tutorial as a four-step state machine driven by Update, on top of an
 * already built tile Panel. Initialization must run before the first Update, because Update reads
 * arrays that it sets up. Each stage waits for a condition: a marked tile scrolling below world y
 * 0, the swapped pair returning to place, the gold tile scrolling below 0, and the gold being
 * collected. When a stage starts or ends, time is frozen or resumed, the other tiles are darkened
 * or restored, and hint prefabs are spawned or destroyed. At the end it reports an achievement,
 * records FirstStart in SaveLoad and removes itself.
 */
using UnityEngine;

public class Training : MonoBehaviour
{
    public GameObject text1Pref;
    public GameObject text2Pref;
    public GameObject imagePref;
    private GameObject text1;
    private RectTransform textRt1;
    private GameObject text2;
    private RectTransform textRt2;
    private GameObject image;
    private RectTransform imageRt;
    
    Tile [,] TileMap;
    GameObject blockPanel;
    Panel panel;
    Panel downPanel;
    Tile [] changeTile;
    Tile coin;

    RectTransform [] RTChangeTile;
    RectTransform RTcoin;

    int stage;
    bool blockPanelOn;

    /// <summary>
    /// Picks the tiles at map cells [1,3] and [1,4] as the pair to swap, and cell [3,1] as the gold
    /// tile. The map must therefore have at least 4 rows and 5 columns, or the indexing throws.
    /// </summary>
    public void Initialization(GameObject _blockPanel, Panel _panel, Panel _downPanel)
    {
        downPanel = _downPanel;
        panel = _panel;
        TileMap = panel.tileMap;
        blockPanel = _blockPanel;
        RTChangeTile = new RectTransform [2];

        changeTile = new Tile[2] {TileMap[1, 3], TileMap[1, 4] };
        panel.ChangeTiles(changeTile[0], 1);
        RTChangeTile = new RectTransform[2] { changeTile[0].gameObject.GetComponent<RectTransform>(),
            changeTile[1].gameObject.GetComponent<RectTransform>() };

        coin = TileMap[3, 1];
        coin.GoldOn();
        RTcoin = coin.gameObject.GetComponent<RectTransform>();

        panel.DistortionMap(0, PRD.C, false, false);

        blockPanelOn = true;
    }

    void Update()
    {
        // This is reapplied every frame. The block panel is shown while time runs (stages 0, 2 and
        // after) and hidden while time is frozen at stages 1 and 3.
        if (blockPanelOn)
            blockPanel.SetActive(true);
        else
            blockPanel.SetActive(false);

        #region 1
        if (RTChangeTile[0].position.y < 0 && stage == 0)
        {
            stage = 1;
            // Time.timeScale 0 stops time-scaled movement, but Update keeps running, which lets
            // the later stages detect the player's swap.
            Time.timeScale = 0;
            blockPanelOn = false;

            text1 = Instantiate(text1Pref, transform);
            textRt1 = text1.GetComponent<RectTransform>();
            // The hint is three tiles wide and two tiles tall. It is placed on the tile, then
            // shifted left by one tile size and down by half a tile plus 20. With mySize 100, the
            // offset is (−100, −70).
            textRt1.sizeDelta = new Vector2(RTChangeTile[0].sizeDelta.x * 3, RTChangeTile[0].sizeDelta.y * 2);
            textRt1.position = RTChangeTile[0].position;
            textRt1.anchoredPosition = new Vector2(textRt1.anchoredPosition.x - changeTile[0].mySize,
                textRt1.anchoredPosition.y - changeTile[0].mySize / 2 - 20);

            image = Instantiate(imagePref, transform);
            imageRt = image.GetComponent<RectTransform>();
            imageRt.position = RTChangeTile[0].position;
            imageRt.anchoredPosition = new Vector2(imageRt.anchoredPosition.x + changeTile[0].mySize /2,
                imageRt.anchoredPosition.y);

            panel.Blackout(changeTile);
            downPanel.Blackout();
        }
        #endregion




        else if(stage == 1 && changeTile[0].YourPosition() && changeTile[1].YourPosition())
        {
            // Both tiles must report being in place in the same frame before the tutorial resumes
            // scrolling.
            stage = 2;
            Time.timeScale = 1f;
            blockPanelOn = true;
            panel.Whiteout();
            downPanel.Whiteout();
            Destroy(text1);
            Destroy(image);

        }
        #region 3
        else if (stage == 2)
        {
            if (RTcoin.position.y < 0 )
            {
                stage = 3;
                Time.timeScale = 0;
                blockPanelOn = false;
                panel.Blackout(new Tile[1] { coin });
                downPanel.Blackout();

                text2 = Instantiate(text2Pref, transform);
                textRt2 = text2.GetComponent<RectTransform>();
                textRt2.sizeDelta = new Vector2(RTChangeTile[0].sizeDelta.x * 3, RTChangeTile[0].sizeDelta.y * 2);
                textRt2.position = RTcoin.position;
                // Same size and vertical offset as the first hint, but shifted right by one tile
                // size instead of left.
                textRt2.anchoredPosition = new Vector2(textRt2.anchoredPosition.x + changeTile[0].mySize,
                    textRt2.anchoredPosition.y - changeTile[0].mySize / 2 - 20);

            }
        }
        else if (stage == 3 && !coin.gold)
        {
            stage = 4;
            Time.timeScale = 1f;
            panel.Whiteout();
            downPanel.Whiteout();
            GooglePlayManager.Achiv1Open();
            SaveLoad.FirstStart = true;
            Destroy(text2);
            // Only this component is removed, so Update stops while the GameObject and its other
            // components stay.
            Destroy(this);

        }
        #endregion
    }
}
