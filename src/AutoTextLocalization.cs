/*
 * On start, replaces a sibling Text component's text with the translation of originalText.
 */
using UnityEngine.UI;
using UnityEngine;

public class AutoTextLocalization : MonoBehaviour
{

    public void Start()
    {
        Text txt = gameObject.GetComponent<Text>();
        if (txt)
        {
            txt.text = Localization.Translate(originalText);
        }
    }

    public string originalText;

}
