// A plain stand-in for Unity's UI (namespace UnityEngine.UI), which is not on these machines: only
// the members that the game scene's scripts, the example and the tests call.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
    }

    /// <summary>
    /// In the layout pass it places and sizes its active children in rows from the lower-left corner
    /// of its rect, as many to a row as its width holds.
    /// </summary>
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize;

        internal override void Layout()
        {
            RectTransform rt = (RectTransform)transform;
            int perRow = Math.Max(1, (int)(rt.sizeDelta.x / cellSize.x));
            int n = 0;
            foreach (Transform child in rt.children)
            {
                if (!child.gameObject.activeSelf) continue;
                RectTransform cell = (RectTransform)child;
                cell.anchorMin = cell.anchorMax = new Vector2(0, 0);
                cell.pivot = new Vector2(0.5f, 0.5f);
                cell.sizeDelta = cellSize;
                cell.anchoredPosition = new Vector2((n % perRow + 0.5f) * cellSize.x, (n / perRow + 0.5f) * cellSize.y);
                n++;
            }
        }
    }
}
