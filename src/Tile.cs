/*
 * One cell of a panel grid. It holds its current colour, the pattern's colour (oldColor) and a
 * gold flag, and SpriteChange draws it from those. Touch handling lets the player slide a coloured
 * tile that is off its spot into a neighbouring empty cell. OnPointerDown collects gold,
 * OnBeginDrag decides whether this tile or a neighbour takes the drag, and OnDrag or OnEndDrag
 * turns the finger's movement into a direction for Panel.ChangeTiles.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class Tile : MonoBehaviour ,IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    [HideInInspector]
    public Panel parentPanel;
    /// <summary>
    /// Current state. oldColor holds what the pattern wants here, and ColorOn and ColorOff set
    /// both.
    /// </summary>
    [HideInInspector]
    public bool color;
    [HideInInspector]
    public bool gold;
    [HideInInspector]
    public bool oldColor;

    /// <summary>
    /// x is the row and y the column in parentPanel.tileMap.
    /// </summary>
    [HideInInspector]
    public int x;
    [HideInInspector]
    public int y;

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


    [HideInInspector]
    public Image TileImage;
    [HideInInspector]
    public float mySize;
    RectTransform rtTile;

    /// <summary>
    /// Set when the press landed on gold, so that touch only collects the coin and cannot start a
    /// drag.
    /// </summary>
    bool goldToShift = false;


    private void Start()
    {
        rtTile = this.gameObject.GetComponent<RectTransform>();
    }



    public void ColorOn()
    {
        color = true;
        oldColor = true;
        gold = false;
    }
    public void ColorOff()
    {
        color = false;
        oldColor = false;
        gold = false;
    }


    public void GoldOn()
    {
        gold = true;
    }
    public void GoldOff()
    {
        if (gold)
        {
            gold = false;
            SpriteChange();
            parentPanel.GoldsAdd(rtTile);
            BGSoundScript.Coin();
        }
    }
    /// <summary>
    /// Order of precedence: gold, then coloured, then a pattern cell left empty (dontColorSprite,
    /// or the background tinted with colorSprite when none is set), then the plain background.
    /// </summary>
    public void SpriteChange()
    {
        if (gold)
        {
            TileImage.sprite = goldSprite;
            TileImage.color = Color.white;
        }
        else if (color)
        {
            TileImage.sprite = patternSprite;
            TileImage.color = Color.white;
        }
        else if (oldColor && !color)
        {
            if (dontColorSprite != null)
            {
                TileImage.sprite = dontColorSprite;
            }
            else
            {
                TileImage.sprite = fonSprite;
                TileImage.color = colorSprite;
            }

        }
        else
        {
            TileImage.sprite = fonSprite;
            TileImage.color = Color.white;
        }
    }
    public void ChangeColor()
    {
        // Skipped only in a frame with zero delta time while FirstStart is set.
        if ((Time.deltaTime == 0 && SaveLoad.FirstStart) == false)
        {
            color = !color;
            SpriteChange();
            // The effect fires when a pattern cell gets its colour back.
            if (oldColor)
            {
                if (color == oldColor)
                {
                    parentPanel.GameTileEffect(rtTile);

                }

            }
        }
    }
    public bool YourPosition()
    {
        return color == oldColor;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        eventData.pointerDrag = this.gameObject;
        // Only a coloured tile off its pattern spot keeps the drag. A press on a cell that is
        // empty now and in the pattern goes to MissTile, which may hand the drag to a neighbour.
        // Every other tile gets no drag.
        if (color && !oldColor && !goldToShift)
        {
            Debug.Log(eventData.pointerDrag);

            return;
        }
        else
        if (!color && !goldToShift && !oldColor)
        {
            eventData.pointerDrag = null;

            Vector2 byPos = new Vector2(rtTile.position.x, rtTile.position.y) - ConverScreenToWorldPoint.ScreenToWorldPoint(eventData.position);

            MissTile(byPos, eventData);
        }
        else
        {
            eventData.pointerDrag = null;
        }

    }

    public void OnDrag(PointerEventData eventData)
    {
        eventData.pointerDrag = this.gameObject;
        // The drag ends once the finger has moved more than Screen.width / 800 times the tile size.
        if (Vector2.Distance(eventData.pressPosition, eventData.position) > Screen.width / 800f * mySize)
        {
            // Example: a Screen.width of 1080 gives 1.35 × mySize, so with 216-unit tiles the move
            // fires after about 292 units. OnEndDrag then clears pointerDrag.
            OnEndDrag(eventData);
        }
    }
    void MissTile(Vector2 vect, PointerEventData eventData)
    {
        // Checks the neighbour on the dominant axis: a touch to the right of centre is direction
        // 1, left is 3, above is 0 and below is 2. If that neighbour is not a stray coloured tile,
        // the axis is zeroed and the other one tried; with both zero, the recursion stops. A
        // direction off the grid makes NoColorTile return false, so StartDragTile runs, finds no
        // tile, and the other axis is not tried.
        if (Mathf.Abs(vect.x) >= Mathf.Abs(vect.y))
        {
            if (vect.x < 0)
            {
                if (!parentPanel.NoColorTile(1, this))
                {
                    parentPanel.StartDragTile(this, 1, eventData);
                }
                else
                {
                    vect.x = 0;
                    MissTile(vect, eventData);
                }

            }
            else if (vect.x > 0)
            {
                if (!parentPanel.NoColorTile(3, this))
                {
                    parentPanel.StartDragTile(this, 3, eventData);
                }
                else
                {
                    vect.x = 0;
                    MissTile(vect, eventData);
                }
            }
        }
        else
        {
            if (vect.y < 0)
            {
                if (!parentPanel.NoColorTile(0, this))
                {
                    parentPanel.StartDragTile(this, 0, eventData);
                }
                else
                {
                    vect.y = 0;
                    MissTile(vect, eventData);
                }
            }
            else if (vect.y > 0)
            {
                if (!parentPanel.NoColorTile(2, this))
                {
                    parentPanel.StartDragTile(this, 2, eventData);
                }
                else
                {
                    vect.y = 0;
                    MissTile(vect, eventData);
                }
            }
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (color)
        {
            // Press minus current position is the opposite of the finger's travel, and ChangeTile
            // maps it back to a direction.
            Vector2 deltaPos = eventData.pressPosition - eventData.position;

            ChangeTile(deltaPos);
            BGSoundScript.Click();


            eventData.pointerDrag = null;
        }
    }

    void ChangeTile(Vector2 deltaPos)
    {
        // Uses the same axis fallback as MissTile, but a neighbour that NoColorTile approves gets
        // the swap. Example: a finger that moves right 80 and up 20 gives deltaPos (-80, -20).
        // Direction 1 is tried first, then direction 0 if that neighbour is a stray coloured tile.
        if (Mathf.Abs(deltaPos.x) >= Mathf.Abs(deltaPos.y))
        {
            if (deltaPos.x < 0)
            {
                if (parentPanel.NoColorTile(1, this))
                {
                    parentPanel.ChangeTiles(this, 1);
                }
                else
                {
                    deltaPos.x = 0;
                    ChangeTile(deltaPos);
                }

            }
            else
            if (deltaPos.x > 0)
            {
                if (parentPanel.NoColorTile(3, this))
                {
                    parentPanel.ChangeTiles(this, 3);
                }
                else
                {
                    deltaPos.x = 0;
                    ChangeTile(deltaPos);
                }
            }
        }
        else
        {
            if (deltaPos.y < 0)
            {
                if (parentPanel.NoColorTile(0, this))
                {
                    parentPanel.ChangeTiles(this, 0);
                }
                else
                {
                    deltaPos.y = 0;
                    ChangeTile(deltaPos);
                }
            }
            else
            if (deltaPos.y > 0)
            {
                if (parentPanel.NoColorTile(2, this))
                {
                    parentPanel.ChangeTiles(this, 2);
                }
                else
                {
                    deltaPos.y = 0;
                    ChangeTile(deltaPos);
                }
            }
        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        // Records whether this press hit gold before GoldOff clears it, so OnBeginDrag can refuse
        // the drag.
        if (gold)
        {
            goldToShift = true;
        }
        else
        {
            goldToShift = false;
        }
        GoldOff();
    }

    public void RestoreColor()
    {
        if (oldColor && !color)
        {
            TileImage.color = colorSprite;
        }
        else
        {
            TileImage.color = Color.white;
        }
    }
}
