using UnityEngine;

/// <summary>
/// The "Best result" marker: stays level with the record's tile as it scrolls.
/// </summary>
public class GameRecordText : MonoBehaviour
{
    public RectTransform tileRt;
    RectTransform rt;

    void Start()
    {
        rt = gameObject.GetComponent<RectTransform>();
    }

    void Update()
    {
        rt.position = new Vector2(rt.position.x, tileRt.position.y);
    }
}
