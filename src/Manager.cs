/*
 * Runs the scrolling board. Start loads the saved pattern and theme, sizes tiles to a fifth of the
 * canvas width, and builds two stacked Panel instances that share sprites and callbacks. Each
 * frame TransformPanels moves both panels down at a slowly rising speed. Once the lower panel has
 * scrolled fully out, it swaps the panel1/panel2 references and re-customizes the old lower panel
 * as the new upper one. Panels report rows passed, gold taps, tile effects and game over through
 * the delegates set in CustomizePanel, and these feed the score texts, EffectsGame and UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
    public Thems thems;
    int themID;

    public GameObject themsPref;
    UIManager uiManager;

    public GameObject recordPref;

    public GameObject panelPrefs;
    public float startSpeed;
    public float deltaSpeed;

    Sprite fonSprite;
    Sprite patternSprite;
    Sprite goldSprite;
    Sprite dontColorSprite;
    Color colorSprite;

    /// <summary>
    /// panel1 is the lower panel and panel2 the one stacked above it. TransformPanels swaps all
    /// four fields of each set together, so each set stays matched.
    /// </summary>
    GameObject panel1;
    GameObject panel2;
    GridLayoutGroup glgPanel1;
    RectTransform rtPanel1;
    Panel panel1Script;

    GridLayoutGroup glgPanel2;
    RectTransform rtPanel2;
    Panel panel2Script;

    RectTransform rtCan;

    float widthCanvas;
    float heightCanvas;

    float tileSize;
    int lineCount;
    float panelHeight;
    [HideInInspector]
    public int patternID;
    /// <summary>
    /// Counts CustomizePanel calls: 0 for the first panel, 1 for the second, then one more per
    /// recycle. It is compared with recordPanel and gates distortion and training.
    /// </summary>
    int countPanel;
    public int record;

    EffectsGame effectsGame;
    GameObject recordGameObject;
    int recordPanel;

    [HideInInspector]
    public int points;
    public Text pointsText;

    [HideInInspector]
    public int golds;
    [HideInInspector]
    public int oldGolds;
    public Text goldsText;
    int goldFactor = 1;



    private void Start()
    {
        PRD.StartNewPRD();
        effectsGame = this.gameObject.GetComponent<EffectsGame>();
        oldGolds = SaveLoad.Gold;
        // Themes load before the panels are built because CustomizePanel copies these sprites into
        // each panel. InitializeComponent must run before rtCan is read.
        Thems();
        InitializeComponent();

        widthCanvas = rtCan.sizeDelta.x;
        heightCanvas = rtCan.sizeDelta.y;

        tileSize = widthCanvas / 5;

        Pattern patt = new Pattern();

        goldFactor = patt.GetGoldFactor(patternID);
        record = patt.GetRecord(patternID);

        // The row count that fits on screen, plus one, is rounded up past the next multiple of the
        // pattern's line count. A panel therefore covers more than the canvas and repeats the
        // pattern whole. Example: a 1920-high, 1080-wide canvas gives tileSize 216; 1920/216
        // truncates to 8, plus 1 is 9; with a 4-line pattern, (9/4+1)*4 = 12 rows.
        lineCount = (((int)(heightCanvas / tileSize) + 1) / patt.LineCount(patternID) + 1) * patt.LineCount(patternID);

        panelHeight = lineCount * tileSize;

        // Index of the panel, counted in creation order, that holds the record row; record %
        // lineCount gives the row inside it.
        recordPanel = record / lineCount;


        CreatePanelDef();
        CreatePanelUp();

        // Set here because CustomizePanel receives null for panelUp. Without it, neighbour lookups
        // from panel1's top row could not reach panel2.
        panel1Script.panelUP = panel2Script;

        UiInfo();

    }
    void Thems()
    {
        themsPref = Instantiate(themsPref);

        thems = themsPref.GetComponent<Thems>();

        patternID = SaveLoad.Pattern;
        themID = SaveLoad.Them;

        thems.ThemsSprites(themID, out fonSprite, out patternSprite, out goldSprite, out dontColorSprite, out colorSprite);

    }
    void InitializeComponent()
    {
        uiManager = this.gameObject.GetComponent<UIManager>();
        rtCan = this.gameObject.GetComponent<RectTransform>();
    }
    private void Update()
    {
        BackButtonAndroid();
        TransformPanels();


    }



    void CreatePanelDef()
    {
        panel1 = Instantiate(panelPrefs, transform);
        panel1.transform.SetSiblingIndex(0);
        glgPanel1 = panel1.GetComponent<GridLayoutGroup>();
        rtPanel1 = panel1.GetComponent<RectTransform>();
        panel1Script = panel1.GetComponent<Panel>();

        glgPanel1.cellSize = new Vector2(tileSize, tileSize);
        rtPanel1.sizeDelta = new Vector2(widthCanvas, panelHeight);

        CustomizePanel(glgPanel1, rtPanel1, panel1Script, null, null, null);

    }

    void CreatePanelUp()
    {
        panel2 = Instantiate(panelPrefs, transform);
        panel2.transform.SetSiblingIndex(0);
        glgPanel2 = panel2.GetComponent<GridLayoutGroup>();
        rtPanel2 = panel2.GetComponent<RectTransform>();
        panel2Script = panel2.GetComponent<Panel>();

        glgPanel2.cellSize = new Vector2(tileSize, tileSize);
        rtPanel2.sizeDelta = new Vector2(widthCanvas, panelHeight);

        CustomizePanel(glgPanel2, rtPanel2, panel2Script, null, panel1Script, rtPanel1);

    }
    void CustomizePanel(GridLayoutGroup glg, RectTransform rt, Panel panel, Panel panelUp, Panel panelDown, RectTransform rtPanelDown)
    {
        // The upper panel is placed one panelHeight above the current lower panel, with the offset
        // read from rtPanel1.
        if (rtPanelDown != null)
        {
            rt.anchoredPosition = new Vector3(0, panelHeight + rtPanel1.anchoredPosition.y, 0);
        }



        // Sprites, callbacks, size and pattern are set only on a panel's first customization. A
        // recycled panel keeps them and its tiles, and is only recoloured.
        if (!panel.changed)
        {
            panel.fonSprite = fonSprite;
            panel.patternSprite = patternSprite;
            panel.goldSprite = goldSprite;

            panel.colorSprite = colorSprite;
            panel.dontColorSprite = dontColorSprite;

            panel.PointsAdd = new Panel.DelegatePointsAdd(PointsAdd);
            panel.GoldsAdd = new Panel.DelegateGoldsAdd(GoldsAdd);
            panel.GameOver = new Panel.DelegateGameOver(GameOver);
            panel.GameTileEffect = new Panel.DelegateGameTileEffect(EffectTile);
            panel.tileSize = tileSize;

            panel.pattern = patternID;

        }
        // Resets the row counter that Panel.Update uses for scoring, since the panel starts again
        // above the screen.
        panel.downLines = 0;

        panel.panelDown = panelDown;
        panel.panelUP = panelUp;
        panel.lineCount = lineCount;
        if (!panel.changed)
        {
            panel.GenerateMap();
        }

        panel.ColorMap();

        // When FirstStart is false on pattern 0, the second panel built goes to Training instead
        // of being distorted. Otherwise the map is scrambled; the first panel (countPanel 0) gets
        // neither swaps nor gold.
        if (!SaveLoad.FirstStart && patternID == 0 && countPanel == 1)
        {
            Training tr = this.gameObject.GetComponent<Training>();
            tr.enabled = true;
            tr.Initialization(uiManager.backgroundWindow, panel, panel1Script);
        }
        else
        {
            panel.DistortionMap(0, PRD.C, countPanel >= 1, countPanel >= 1);
        }



        // Example: record 30 with 12 rows gives recordPanel 2, so the marker goes on the third
        // panel built, in column 2.
        if (record != 0 && countPanel == recordPanel)
        {

            Debug.Log(record % lineCount);
            recordGameObject = Instantiate(recordPref, rtCan);
            recordGameObject.GetComponent<GameRecordText>().tileRt = panel.tileMap[(record % lineCount), 2].GetComponent<RectTransform>();
            recordGameObject.transform.SetSiblingIndex(2);
        }
        // Two customizations later, the panel that holds the marker is the one being recycled, so
        // the marker is removed.
        if (countPanel == recordPanel + 2 && recordGameObject != null)
        {
            Destroy(recordGameObject);
        }

        if (!panel.changed)
        {
            panel.changed = true;
        }

        countPanel++;
    }
    void TransformPanels()
    {
        // True once the lower panel is more than a full panelHeight below its anchor, that is,
        // completely scrolled past.
        if (rtPanel1.anchoredPosition.y < -panelHeight)
        {
            GameObject panelTemp = panel1;
            GridLayoutGroup glgPanelTemp = glgPanel1;
            RectTransform rtPanelTemp = rtPanel1;
            Panel panelScriptTemp = panel1Script;

            panel1 = panel2;
            glgPanel1 = glgPanel2;
            rtPanel1 = rtPanel2;
            panel1Script = panel2Script;

            panel2 = panelTemp;
            glgPanel2 = glgPanelTemp;
            rtPanel2 = rtPanelTemp;
            panel2Script = panelScriptTemp;

            CustomizePanel(glgPanel2, rtPanel2, panel2Script, null, panel1Script, rtPanel1);

            panel1Script.panelUP = panel2Script;
        }

        // Speed grows by deltaSpeed/startSpeed per second, while deltaSpeed decays by 1/150 of
        // itself per second, so the acceleration fades. Example: startSpeed 200 and deltaSpeed 100
        // add 0.5 per second at first.
        startSpeed += deltaSpeed / startSpeed * Time.deltaTime;
        deltaSpeed += -(deltaSpeed / 150f) * Time.deltaTime;
        float moveDistance = startSpeed * Time.deltaTime;
        // Both panels move by the same distance, so the gap between them stays fixed.
        rtPanel1.Translate(new Vector2(0, -moveDistance));
        rtPanel2.Translate(new Vector2(0, -moveDistance));
    }
    void PointsAdd()
    {
        points++;
        PRD.AddDeltaPRD();
        UiInfo();
    }
    void UiInfo()
    {
        pointsText.text = points.ToString();
        // Shows the saved total read in Start plus the coins earned this run.
        goldsText.text = (golds+ oldGolds).ToString();
    }
    void GoldsAdd(RectTransform rtTile)
    {
        golds = golds + goldFactor;
        UiInfo();
        effectsGame.ShowCoinsEffect(rtTile, tileSize);

    }
    void EffectTile(RectTransform rtTile)
    {

        effectsGame.ShowEffect(rtTile, tileSize, patternSprite);
    }

    public void PauseOn()
    {
        // An empty array grays every tile and turns off its raycasts, which blocks input while
        // paused.
        panel1Script.Blackout(new Tile[0]);
        panel2Script.Blackout(new Tile[0]);
    }
    public void PauseOff()
    {
        panel1Script.Whiteout();
        panel2Script.Whiteout();
    }

    public void GameOver(Panel p)
    {
        uiManager.GameOver(p);
    }

    void BackButtonAndroid()
    {
        // On Android, Unity reports the system back button as KeyCode.Escape.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                uiManager.Pause();
            }
        }
    }


}
