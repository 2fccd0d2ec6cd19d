/*
 * Owns one screen-wide block of tiles: a lineCount×5 grid of Tile components, linked to the panels
 * above and below through panelUP and panelDown. Manager calls GenerateMap once, then ColorMap to
 * lay out the pattern and DistortionMap to displace coloured tiles and place gold each time the
 * panel is reused. Tiles call NoColorTile, StartDragTile and ChangeTiles to find a neighbour in
 * direction k. Direction 0 is the next row and crosses into panelUP from the top row; 1 is the
 * next column; 2 is the previous row and crosses into panelDown from row 0; 3 is the previous
 * column. Update watches rows scroll past and reports points or game over through delegates
 * supplied by Manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class Panel : MonoBehaviour
{
    public Panel panelUP;
    public Panel panelDown;

    [HideInInspector]
    public int lineCount;

    public int pattern;

    public GameObject tilePref;

    [HideInInspector]
    public float tileSize;
    [HideInInspector]
    public Sprite fonSprite;
    [HideInInspector]
    public Sprite patternSprite;
    [HideInInspector]
    public Sprite goldSprite;
    [HideInInspector]
    public Sprite dontColorSprite;
    [HideInInspector]
    public Color colorSprite;

    /// <summary>
    /// Indexed [row, column]. Row 0 borders panelDown and the last row borders panelUP.
    /// </summary>
    public Tile[,] tileMap;
    /// <summary>
    /// Rows already scrolled past the panel's anchor. Update checks and scores row downLines next.
    /// </summary>
    public int downLines;

    /// <summary>
    /// False until Manager first customizes the panel. Later customizations skip tile creation and
    /// delegate setup.
    /// </summary>
    public bool changed;

    RectTransform rt;


    public delegate void DelegatePointsAdd();
    public DelegatePointsAdd PointsAdd;

    public delegate void DelegateGoldsAdd(RectTransform rtTile);
    public DelegateGoldsAdd GoldsAdd;


    public delegate void DelegateGameOver(Panel p);
    public DelegateGameOver GameOver;

    public delegate void DelegateGameTileEffect(RectTransform rtTile);
    public DelegateGameTileEffect GameTileEffect;


    private void Start()
    {

        rt = this.gameObject.GetComponent<RectTransform>();
    }
    public void GenerateMap()
    {
        tileMap = new Tile[lineCount, 5];
        for (int i = 0; i < lineCount; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                GameObject oj = Instantiate(tilePref, transform);
                oj.name = i + "," + j;

                // Each tile stores its own row and column, so neighbour lookups can start from the
                // Tile alone.
                tileMap[i, j] = oj.GetComponent<Tile>();
                tileMap[i, j].x = i;
                tileMap[i, j].y = j;
                tileMap[i, j].parentPanel = this;
                tileMap[i, j].TileImage = oj.GetComponent<Image>();

                tileMap[i, j].fonSprite = fonSprite;
                tileMap[i, j].patternSprite = patternSprite;
                tileMap[i, j].goldSprite = goldSprite;

                tileMap[i, j].colorSprite = colorSprite;
                tileMap[i, j].dontColorSprite = dontColorSprite;


                tileMap[i, j].mySize = tileSize;
            }
        }
    }

    public void ColorMap()
    {
        Pattern p = new Pattern();
        int linecount = 0;
        int[,] pat = p.NewPattern(pattern, out linecount);
        for (int i = 0; i < lineCount; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                // The pattern repeats every linecount rows, and Manager makes lineCount a multiple
                // of it. ColorOn and ColorOff also clear gold on every tile.
                if (pat[i % linecount, j] == 1)
                {
                    tileMap[i, j].ColorOn();
                }
                else
                {
                    tileMap[i, j].ColorOff();
                }
            }
        }
    }
    /// <summary>
    /// Same as ColorMap(), but uses the pattern passed in instead of the stored one.
    /// </summary>
    public void ColorMap(int pattern)
    {
        Pattern p = new Pattern();
        int linecount = 0;
        int[,] pat = p.NewPattern(pattern, out linecount);
        for (int i = 0; i < lineCount; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (pat[i % linecount, j] == 1)
                {
                    tileMap[i, j].ColorOn();
                }
                else
                {
                    tileMap[i, j].ColorOff();
                }
            }
        }
    }
    /// <summary>
    /// Each tile is moved with chance destr. Every tile that is not moved raises destr by C, and a
    /// move resets it, so a long run of untouched tiles becomes likelier to end. Example: with C =
    /// 0.004, ten misses in a row give 0.044 for the next tile.
    /// </summary>
    public void DistortionMap(int startLine, float C, bool distortion, bool goldOn)
    {
        float goldDestr = 0.0147458445f;
        float destr = C;
        for (int i = 0; i < lineCount; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                // Rows up to and including startLine are left as the pattern laid them.
                if (i > startLine && distortion)
                {
                    float rndm = Random.Range(0f, 1f);
                    if (tileMap[i, j].color && rndm < destr && tileMap[i, j].YourPosition())
                    {

                        BoolExclusiveArray bea = new BoolExclusiveArray(4);
                        // Directions are drawn until one has a free neighbour or ExclusiveRandom
                        // returns -1, which ends the search without a move.
                        int k;
                        do
                        {
                            k = bea.ExclusiveRandom();
                            if (k == -1)
                            {
                                break;
                            }
                        } while (!EmptyTile(k, tileMap[i, j]));

                        if (k != -1)
                        {
                            ChangeTiles(tileMap[i, j], k);
                            destr = C;
                        }
                        else
                        {
                            destr = destr + C;
                        }
                    }
                    else
                    {
                        destr = destr + C;
                    }
                }


                // Gold uses the same growing-chance scheme with its own fixed step, and only
                // coloured tiles advance it. A tile that has just moved has lost its colour and
                // cannot get gold.
                if (goldOn)
                {
                    float rndm = Random.Range(0f, 1f);
                    if (tileMap[i, j].color && rndm < goldDestr && tileMap[i, j].YourPosition())
                    {
                        goldDestr = 0.0147458445f;
                        tileMap[i, j].GoldOn();
                    }
                    else if (tileMap[i, j].color)
                    {
                        goldDestr = goldDestr + 0.0147458445f;
                    }
                }
                // Every tile is redrawn, so a call with both flags false still refreshes the map's
                // sprites.
                tileMap[i, j].SpriteChange();

            }
        }
    }



    public void GoldMap(bool goldOn)
    {

    }

    /// <summary>
    /// True only when the neighbour in direction k exists and is empty both now and in the pattern.
    /// Direction 0 does not look into panelUP, so a top-row tile is never counted as having room
    /// upward here.
    /// </summary>
    bool EmptyTile(int k, Tile tile)
    {
        bool b = false;


        int x = tile.x;
        int y = tile.y;

        if (k == 0 && x != lineCount - 1)
        {
            b = !tileMap[x + 1, y].color && tileMap[x + 1, y].YourPosition();
        }
        else if (k == 1 && y != 4)
        {
            b = !tileMap[x, y + 1].color && tileMap[x, y + 1].YourPosition();
        }
        else if (k == 2)
        {
            if (x != 0)
            {
                b = !tileMap[x - 1, y].color && tileMap[x - 1, y].YourPosition();
            }
            else if (panelDown != null)
            {
                b = !panelDown.tileMap[lineCount - 1, y].color && panelDown.tileMap[lineCount - 1, y].YourPosition();
            }
        }
        else if (k == 3 && y != 0)
        {
            b = !tileMap[x, y - 1].color && tileMap[x, y - 1].YourPosition();
        }


        return b;
    }
    /// <summary>
    /// False when the neighbour is a coloured tile off its pattern spot. A direction past the grid
    /// edge with no neighbouring panel also gives false; every other case gives true.
    /// </summary>
    public bool NoColorTile(int k, Tile tile)
    {
        bool b = false;


        int x = tile.x;
        int y = tile.y;

        if (k == 0)
        {
            if (x != lineCount - 1)
            {
                b = !(tileMap[x + 1, y].color && !tileMap[x + 1, y].oldColor);
            }
            else if (panelUP != null)
            {
                b = !(panelUP.tileMap[0, y].color && !panelUP.tileMap[0, y].oldColor);
            }
        }
        else if (k == 1 && y != 4)
        {
            b = !(tileMap[x, y + 1].color && !tileMap[x, y + 1].oldColor);
        }
        else if (k == 2)
        {
            if (x != 0)
            {
                b = !(tileMap[x - 1, y].color && !tileMap[x - 1, y].oldColor);
            }
            else if (panelDown != null)
            {
                b = !(panelDown.tileMap[lineCount - 1, y].color && !panelDown.tileMap[lineCount - 1, y].oldColor);
            }
        }
        else if (k == 3 && y != 0)
        {
            b = !(tileMap[x, y - 1].color && !tileMap[x, y - 1].oldColor);
        }


        return b;
    }
    /// <summary>
    /// Moves the colour into the neighbour. Both tiles toggle only when the neighbour is currently
    /// uncoloured, so a call on two coloured tiles changes nothing.
    /// </summary>
    public void ChangeTiles(Tile t1, int k)
    {

        int x = t1.x;
        int y = t1.y;

        Tile tile2 = null;

        if (k == 0)
        {
            if (x != lineCount - 1)
            {
                tile2 = tileMap[x + 1, y];
            }
            else if (x == lineCount - 1 && panelUP != null)
            {
                tile2 = panelUP.tileMap[0, y];
            }
        }
        else if (k == 1 && y != 4)
        {

            tile2 = tileMap[x, y + 1];
        }
        else if (k == 2)
        {
            if (x != 0)
            {
                tile2 = tileMap[x - 1, y];
            }
            else if (x == 0 && panelDown != null)
            {
                tile2 = panelDown.tileMap[lineCount - 1, y];
            }
        }
        else if (k == 3 && y != 0)
        {

            tile2 = tileMap[x, y - 1];
        }
        if (!tile2.color)
        {
            t1.ChangeColor();
            tile2.ChangeColor();
        }

        Debug.Log("ChangeTiles");

    }
    /// <summary>
    /// Finds the neighbour the same way ChangeTiles does. If it is coloured and not gold, the
    /// pointer's drag is handed to that tile, so the player moves it instead.
    /// </summary>
    public void StartDragTile(Tile t1, int k, PointerEventData eventData)
    {
        int x = t1.x;
        int y = t1.y;

        Tile tile2 = null;

        if (k == 0)
        {
            if (x != lineCount - 1)
            {
                tile2 = tileMap[x + 1, y];
            }
            else if (x == lineCount - 1 && panelUP != null)
            {
                tile2 = panelUP.tileMap[0, y];
            }
        }
        else if (k == 1 && y != 4)
        {

            tile2 = tileMap[x, y + 1];
        }
        else if (k == 2)
        {
            if (x != 0)
            {
                tile2 = tileMap[x - 1, y];
            }
            else if (x == 0 && panelDown != null)
            {
                tile2 = panelDown.tileMap[lineCount - 1, y];
            }
        }
        else if (k == 3 && y != 0)
        {

            tile2 = tileMap[x, y - 1];
        }
        if (tile2 != null && tile2.color && !tile2.gold)
        {

            eventData.pointerDrag = tile2.gameObject;
            eventData.Reset();
            Debug.Log(tile2.x + " " + tile2.y);
        }
    }
    private void Update()
    {

        // Only Manager's CustomizePanel sets the delegates, so an uncustomized panel does nothing
        // here.
        if (GameOver != null)
        {
            // Row downLines has passed once the panel is more than downLines tiles below its
            // anchor. Example: with tileSize 216 and downLines 3, this triggers below y = -648 and
            // checks row 3.
            if (rt.anchoredPosition.y < -downLines * tileSize)
            {
                int i = downLines;
                bool b = false;
                if (i < lineCount)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        // A passed row with any tile whose colour differs from the pattern ends
                        // the game. The point for that row is still added in the same frame.
                        if (tileMap[i, j].color != tileMap[i, j].oldColor)
                        {
                            b = true;

                            break;
                        }
                    }
                }
                if (b)
                {
                    GameOver(this);
                }

                // Past the last row, downLines keeps increasing but no points are awarded.
                if (i < lineCount)
                {
                    PointsAdd();
                } 
                downLines++;
            }
        }


    }

    public void RestoringMap()
    {
        // Lays the pattern back on this panel with no swaps or gold, then rebuilds panelUP and
        // re-scrambles its rows above panelUP's own downLines, again without gold.
        ColorMap();
        DistortionMap(0, PRD.C, false, false);
        if (panelUP != null)
        {
            panelUP.ColorMap();
            panelUP.DistortionMap(downLines, PRD.C, true, false);
        }
    }
    public void Blackout(Tile[] dontBlackout = null)
    {
        // A tile listed in dontBlackout keeps its look and input.
        for (int i = 0; i < tileMap.GetLength(0); i++)
        {
            for (int j = 0; j < tileMap.GetLength(1); j++)
            {
                bool blk = true;
                if (dontBlackout != null)
                {
                    for (int k = 0; k < dontBlackout.Length; k++)
                    {

                        if (tileMap[i, j] == dontBlackout[k])
                        {
                            blk = false;
                        }
                    }
                }
                if (blk)
                {
                    // The gray tint dims the tile, and the disabled raycast stops it from
                    // receiving pointer events.
                    tileMap[i, j].TileImage.color = Color.gray;
                    tileMap[i, j].TileImage.raycastTarget = false;
                }

            }
        }
    }
    public void Whiteout()
    {
        for (int i = 0; i < tileMap.GetLength(0); i++)
        {
            for (int j = 0; j < tileMap.GetLength(1); j++)
            {

                // RestoreColor puts back the tint that SpriteChange uses for the tile's state.
                tileMap[i, j].RestoreColor();
                tileMap[i, j].TileImage.raycastTarget = true;
            }
        }
    }
}
