using UnityEngine;

/// <summary>
/// The tile themes, one entry per theme in each array, set in the scene. Theme 0 is always open;
/// another is open once the loot box has set "Thems" and its id to 1 in PlayerPrefs.
/// </summary>
public class Thems : MonoBehaviour
{
    public Sprite[] fonSprites;
    public Sprite[] patternSprites;
    public Sprite[] goldSprites;
    /// <summary>
    /// May hold null: that theme tints the fon for an empty slot instead.
    /// </summary>
    public Sprite[] dontColorSprites;
    public Color[] colorSprites;

    public void ThemsSprites(int id, out Sprite fonSprite, out Sprite patternSprite, out Sprite goldSprite, out Sprite dontColorSprite, out Color colorSprite)
    {
        fonSprite = fonSprites[id];
        patternSprite = patternSprites[id];
        goldSprite = goldSprites[id];
        dontColorSprite = dontColorSprites[id];
        colorSprite = colorSprites[id];
    }

    /// <summary>
    /// The number of themes still locked.
    /// </summary>
    public int ThemsCloseCount()
    {
        int count = 0;
        for (int i = 1; i < fonSprites.Length; i++)
        {
            if (PlayerPrefs.GetInt("Thems" + i) != 1)
            {
                count++;
            }
        }
        return count;
    }
}
