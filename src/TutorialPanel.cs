/*
 * Displays tutorial step text in a panel whose height fits the text, with hand and tap hints
 * chosen by step index. A tap on the panel advances the tutorial only on the steps that show the
 * tap-here hint. InitializePanel must run first to register the click handler and record the panel
 * width.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0618
public class TutorialPanel : MonoBehaviour
{
    #pragma warning disable 0649 // Disabled so that it can be ignore warning for unused private fields

    public GameObject leftPanel;
    public GameObject rightPanel;
    public GameObject tapHereText;
    public RectTransform textPanel;
    public TextMeshProUGUI tutorialText;

    public RectTransform tapIconRect;
    public Button panelButton;

    /// <summary>
    /// Keeps the text panel's designed width; only its y is rewritten, to 200 at setup and to the
    /// text height plus 175 at each step.
    /// </summary>
    private Vector2 _fixedWidthSize = Vector2.zero;

    public void InitializePanel()
    {
        panelButton.onClick.AddListener(OnClickTutorialPanel);

        gameObject.SetActive(false);
        tapHereText.SetActive(false);
        leftPanel.gameObject.SetActive(false);
        rightPanel.gameObject.SetActive(false);

        _fixedWidthSize = textPanel.sizeDelta;
        _fixedWidthSize.y = 200f;
        textPanel.sizeDelta = _fixedWidthSize;

        tutorialText.text = string.Empty;
    }

    public void ShowTutorialPanel(int index, string text)
    {
        gameObject.SetActive(true);

        //Change text and Left/Right Hand accordingly
        textPanel.DOComplete();
        tapIconRect.gameObject.SetActive(false);
        tutorialText.text = text;

        // Any unfinished resize was completed just above, so the new tween starts from the
        // previous step's final size. A text 100 units tall gives a target height of 275.
        _fixedWidthSize.y = tutorialText.preferredHeight + 175f;
        textPanel.DOSizeDelta(_fixedWidthSize, 0.2f);

        // Steps 0 and 1 place the tap icon at x 200 or −200 and show the left or right hand. Step
        // 2 hides both hands, steps 3, 5 and 8 show the tap-here text, and steps 4 and 6 hide it.
        // Any other index changes just the text and leaves the tap icon hidden.
        if (index == 0)
        {
            tapHereText.SetActive(false);
            tapIconRect.gameObject.SetActive(true);
            tapIconRect.anchoredPosition = new Vector2(200f, 0f);
            leftPanel.gameObject.SetActive(true);
            rightPanel.gameObject.SetActive(false);
        }
        else if (index == 1)
        {
            tapHereText.SetActive(false);
            tapIconRect.gameObject.SetActive(true);
            tapIconRect.anchoredPosition = new Vector2(-200f, 0f);
            leftPanel.gameObject.SetActive(false);
            rightPanel.gameObject.SetActive(true);
        }
        else if (index == 2)
        {
            tapHereText.SetActive(true);
            leftPanel.gameObject.SetActive(false);
            rightPanel.gameObject.SetActive(false);
        }
        else if (index == 3)
        {
            tapHereText.SetActive(true);
        }
        else if (index == 4)
        {
            tapHereText.SetActive(false);
        }
        else if (index == 5)
        {
            tapHereText.SetActive(true);
        }
        else if (index == 6)
        {
            tapHereText.SetActive(false);
        }
        else if (index == 8)
        {
            tapHereText.SetActive(true);
        }
    }

    #region UI Event Handler
    private void OnClickTutorialPanel()
    {
        int index = TutorialManager.instance.CurTutorial;
        // Only these steps, the ones that turn on the tap-here text, complete on a panel tap; on
        // other steps the tap does nothing.
        if (index == 2 || index == 3 || index == 5 || index == 8)
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
            TutorialManager.instance.CompletedTutorial();
        }
    }
    #endregion
}
