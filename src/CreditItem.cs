using TMPro;
using UnityEngine;

/// <summary>
/// One credits entry: the title line, then one line per name.
/// </summary>
public class CreditItem : MonoBehaviour
{
    [Header("UI Elements")]
    public TextMeshProUGUI creditText;

    public RectTransform rectTransform => (RectTransform)transform;

    public float GetPreferredHeight
    {
        get { return creditText.preferredHeight; }
    }

    public void InitCredits(CreditData data)
    {
        creditText.text = "<color=yellow>" + data.creditTitle + "</color>\n" + string.Join("\n", data.creditNames);
    }
}
