/*
 * Spawns effect objects as children of its own object from two prefabs. A coin effect gets a
 * square size and a start point, taken either from a tile or from the coins-for-video button, and
 * is given the coin icon's RectTransform. A tile effect is placed on a tile's position with the
 * given sprite and is destroyed after tileEffectTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's effects: coins flying to the coin counter, and a short flash on a tile put back.
/// </summary>
public class EffectsGame : MonoBehaviour
{
    public GameObject coinEffectPref;
    public GameObject tileEffectPref;
    public RectTransform coinRt;
    public RectTransform coinsForVideoRt;
    public float tileEffectTime;

    public void ShowCoinsEffect(RectTransform rtTile, float tileSize)
    {
        CoinsEffect(rtTile.position, tileSize);
    }

    public void ShowCoinsEffectForVideo()
    {
        // The video's coin uses the coin icon's width as its size and starts from the
        // coins-for-video button.
        CoinsEffect(coinsForVideoRt.position, coinRt.sizeDelta.x);
    }

    void CoinsEffect(Vector2 from, float size)
    {
        GameObject effect = Instantiate(coinEffectPref, transform);
        effect.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
        CoinEffect coinEffect = effect.GetComponent<CoinEffect>();
        coinEffect.parentTileGetSet = from;
        coinEffect.coinGetSet = coinRt;
    }

    public void ShowEffect(RectTransform rtTile, float tileSize, Sprite sprite)
    {
        GameObject effect = Instantiate(tileEffectPref, transform);
        RectTransform rt = effect.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(tileSize, tileSize);
        rt.position = rtTile.position;
        effect.GetComponent<Image>().sprite = sprite;
        // The flash removes itself after tileEffectTime, which the scene sets to 0.3 seconds.
        Destroy(effect, tileEffectTime);
    }
}
