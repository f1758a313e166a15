/*
 * Drives a character-select screen styled as a claw machine. InitPanel records each element's
 * laid-out anchored position as its home, moves everything to hidden offsets and spawns one list
 * item per character. OpenPanelRoutine and ClosePanelRoutine then queue DOTween steps on the
 * shared _seq that move elements between those offsets and homes. Button handlers and the scroll
 * snap event change the chosen character through CharacterManager and redraw the name and image
 * with ShowCharItem. The back, rescue and play handlers return early while _seq is playing, and
 * Update blinks the sirens and rescue button every half second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SC_Plugins;
using UnityEngine.UI.Extensions;
using TMPro;

public class CharacterPanel : UIPanel
{
    public GameObject charItemPrefab;

    [Space]
    public HorizontalScrollSnap scrollRect;
    public SC_ContentRect charListHolder;

    public RectTransform charRect;
    public RectTransform charNameRect;
    public RectTransform playButtonRect;
    public RectTransform backButtonRect;
    public RectTransform unlockCharRect;
    public RectTransform nextCharButtonRect;
    public RectTransform prevCharButtonRect;
    public RectTransform clawRect;
    public RectTransform topShutterRect;
    public RectTransform bottomShutterRect;
    public RectTransform clawHelmetRect;
    public RectTransform charHelmetRect;
    public RectTransform topHolderRect;
    public RectTransform bottomPlatformRect;
    public RectTransform innerCharPanelRect;

    [Space]
    public GameObject lightRay;
    public ParticleSystem lightParticles;
    public ParticleSystem shutterParticles;

    [Header("UI Elements")]
    public Button nextButton;
    public Button prevButton;
    public Button backButton;
    public Button playButton;
    public Image charImage;
    public Image rescueButtonImage;
    public TextMeshProUGUI charName;
    public BetterButton unlockCharButton;
    public TextMeshProUGUI charUnlockAmountText;

    public List<Image> sirenImageList = new List<Image>();

    [Header("Settings")]
    public Vector2 clawEndSize; //dynamic
    public Vector2 clawRestSize;
    public Vector2 clawHideSize;

    [Space]
    public Sprite rescueButtonDimSprite;
    public Sprite rescueButtonDownSprite;
    public Sprite rescueButtonUpSprite;
    public Sprite dimSirenSprite;
    public Sprite lightedSirenSprite;

    /// <summary>
    /// One CharItemPanel per character, in the order of CharacterManager's data list, so
    /// RefreshCharacterItemPanel can update all of them.
    /// </summary>
    private List<CharItemPanel> _itemPanelList = new List<CharItemPanel>();

    /// <summary>
    /// Home anchored positions read from the layout in InitPanel; the hidden offsets and the open
    /// and close tweens are all measured from these.
    /// </summary>
    private float backButtonXPos;
    private float nextCharButtonXPos;
    private float prevCharButtonXPos;
    private float charRectYPos;
    private float playRectXPos;
    private float unlockRectXPos;
    private float topHolderRectYPos;
    private float bottomPlatformRectYPos;

    /// <summary>
    /// True from pointer down on the rescue button until the pointer leaves it; while set, Update
    /// leaves the pressed sprite in place instead of blinking.
    /// </summary>
    private bool _onRescueButton;
    private bool _toggleState;
    /// <summary>
    /// Counts down to the next blink; each time it reaches zero it resets to 0.5 s and flips
    /// _toggleState, giving one full dim and lit cycle per second.
    /// </summary>
    private float _toggleTimer = 0.5f;

    void Update()
    {
        _toggleTimer -= Time.deltaTime;
        if (_toggleTimer <= 0f)
        {
            _toggleTimer = 0.5f;
            _toggleState = !_toggleState;
        }

        SetSirenImage(_toggleState);

        // While the button is held, the down sprite set by OnDownUnlockButton must stay, so only
        // the sirens keep blinking.
        if (_onRescueButton)
            return;
        
        rescueButtonImage.sprite = _toggleState ? rescueButtonUpSprite : rescueButtonDimSprite;
    }

    /// <summary>
    /// Queues the reverse of the open animation on _seq and yields once, so the tweens play after
    /// the coroutine has returned. The static charRect is shown again in place of the scroll list
    /// so the helmet swap and the lift have an image to move.
    /// </summary>
    public override IEnumerator ClosePanelRoutine(Action callback)
    {
        scrollRect.ResetToClosestPage();

        lightRay.SetActive(false);
        lightParticles.Stop();

        charRect.gameObject.SetActive(true);

        charListHolder.ToggleContents(false);

        // Appended first, and each Join below starts with it: back button slides out, claw lowers
        // to clawEndSize over 0.8 s, name fades, arrows slide 1000 units off screen.
        _seq.Append(backButtonRect.DOAnchorPosX(backButtonXPos - 200f, 0.2f));

        _seq.Join(clawRect.DOSizeDelta(clawEndSize, 0.8f).OnPlay(() =>
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.MACHINE_CLAW);
        }));

        _seq.Join(charName.DOFade(0f, 0.2f));

        _seq.Join(nextCharButtonRect.DOAnchorPosX(nextCharButtonXPos + 1000f, 0.2f));
        _seq.Join(prevCharButtonRect.DOAnchorPosX(prevCharButtonXPos - 1000f, 0.2f));

        // Runs once the claw is fully lowered: the helmet passes from the claw back onto the
        // character.
        _seq.AppendCallback(() =>
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.HELMET_ONOFF);
            clawHelmetRect.gameObject.SetActive(false);
            charHelmetRect.gameObject.SetActive(true);
        });

        // A 10-unit dip of claw and character together, then both return over 0.15 s; with
        // charRectYPos 50 the image goes to 40 and back to 50.
        _seq.Append(clawRect.DOSizeDelta(clawEndSize + Vector2.up * 10f, 0.05f).SetDelay(0.1f));
        _seq.Join(charRect.DOAnchorPosY(charRectYPos - 10f, 0.05f));

        _seq.Append(clawRect.DOSizeDelta(clawEndSize, 0.15f));
        _seq.Join(charRect.DOAnchorPosY(charRectYPos, 0.15f));

        // Claw retracts to clawHideSize while, joined to it, the shutters open to 800 and -800,
        // the platform drops 1000 units and the top holder moves to the mirror of its home Y, the
        // same hidden layout InitPanel sets.
        _seq.Append(clawRect.DOSizeDelta(clawHideSize, 1f).SetDelay(0.2f));

        _seq.Join(topShutterRect.DOAnchorPosY(800f, 0.7f).SetEase(Ease.InExpo).SetDelay(0.1f).OnPlay(() =>
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.SHUTTLE_DOOR_OPEN);
            shutterParticles.Play();
        }));
        _seq.Join(bottomShutterRect.DOAnchorPosY(-800f, 0.7f).SetEase(Ease.InExpo));

        _seq.Join(bottomPlatformRect.DOAnchorPosY(bottomPlatformRectYPos - 1000f, 0.7f));

        _seq.Join(topHolderRect.DOAnchorPosY(-topHolderRectYPos, 0.6f));

        // The character ends at the main menu's character image height so the hand-off to the main
        // menu lines up.
        _seq.Append(charRect.DOAnchorPosY(UIManager.instance.mainMenuPanel.charImageRect.anchoredPosition.y, 0.2f));

        // callback runs before the panel is deactivated, so it is invoked while this GameObject is
        // still active.
        _seq.AppendCallback(() =>
        {
            if (callback != null)
                callback();

            gameObject.SetActive(false);
        });

        yield return null;
    }

    /// <summary>
    /// ResetPanel first places the character at the main menu image's height, so the first step
    /// lifts it from there to its home Y while the shutters close to 30 and 100, the platform rises
    /// and the top holder returns home.
    /// </summary>
    public override IEnumerator OpenPanelRoutine(Action callback)
    {
        ResetPanel();

        _seq.Append(charRect.DOAnchorPosY(charRectYPos, 0.3f));

        _seq.Join(topShutterRect.DOAnchorPosY(30f, 0.7f).SetEase(Ease.InExpo));
        _seq.Join(bottomShutterRect.DOAnchorPosY(100f, 0.7f).SetEase(Ease.InExpo));

        _seq.Join(bottomPlatformRect.DOAnchorPosY(bottomPlatformRectYPos, 0.7f));

        _seq.Join(topHolderRect.DOAnchorPosY(topHolderRectYPos, 0.4f));

        // When the shutters meet: door sound, sparks and a brief shake of the inner panel.
        _seq.AppendCallback(() =>
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.SHUTTLE_DOOR_CLOSE);
            shutterParticles.Play();
            innerCharPanelRect.DOShakeAnchorPos(0.15f, 100f, 100, 90f);
        });

        // Claw lowers, then jolts 10 units with the character before the helmet callback.
        _seq.Append(clawRect.DOSizeDelta(clawEndSize, 0.8f).SetDelay(0.1f).OnPlay(() =>
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.MACHINE_CLAW);
        }));

        _seq.Append(clawRect.DOSizeDelta(clawEndSize + Vector2.up * 10f, 0.05f).SetDelay(0.1f));
        _seq.Join(charRect.DOAnchorPosY(charRectYPos - 10f, 0.05f));

        _seq.Append(clawRect.DOSizeDelta(clawEndSize, 0.15f));
        _seq.Join(charRect.DOAnchorPosY(charRectYPos, 0.15f));

        // The helmet moves onto the claw and the static image is swapped for the scroll list with
        // its light effects.
        _seq.AppendCallback(() =>
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.HELMET_ONOFF);
            clawHelmetRect.gameObject.SetActive(true);
            charHelmetRect.gameObject.SetActive(false);
            charRect.gameObject.SetActive(false);

            charListHolder.ToggleContents(true);

            lightRay.SetActive(true);
            lightParticles.Play();
        });

        // Claw withdraws to clawRestSize while arrows, name and back button return to the homes
        // cached in InitPanel.
        _seq.Append(clawRect.DOSizeDelta(clawRestSize, 0.8f).SetDelay(0.3f));

        _seq.Join(nextCharButtonRect.DOAnchorPosX(nextCharButtonXPos, 0.2f).SetDelay(0.1f));
        _seq.Join(prevCharButtonRect.DOAnchorPosX(prevCharButtonXPos, 0.2f));

        _seq.Join(charName.DOFade(1f, 0.2f));

        _seq.Join(backButtonRect.DOAnchorPosX(backButtonXPos, 0.2f).SetDelay(0.1f));

        _seq.AppendCallback(() =>
        {
            if (callback != null)
                callback();
        });

        yield return null;
    }

    /// <summary>
    /// Home positions must be cached before the Set calls below move the rects; reading them
    /// afterwards would turn the hidden offsets into the homes. The result is the closed layout
    /// that OpenPanelRoutine animates out of.
    /// </summary>
    protected override void InitPanel()
    {
        rescueButtonImage.sprite = rescueButtonUpSprite;

        backButtonXPos = backButtonRect.anchoredPosition.x;
        nextCharButtonXPos = nextCharButtonRect.anchoredPosition.x;
        prevCharButtonXPos = prevCharButtonRect.anchoredPosition.x;
        charRectYPos = charRect.anchoredPosition.y;
        playRectXPos = playButtonRect.anchoredPosition.x;
        unlockRectXPos = unlockCharRect.anchoredPosition.x;
        topHolderRectYPos = topHolderRect.anchoredPosition.y;
        bottomPlatformRectYPos = bottomPlatformRect.anchoredPosition.y;

        // Half the canvas height minus 170; a canvas 1920 tall gives 790.
        clawEndSize.y = UIManager.instance.mainCanvas.sizeDelta.y / 2f - 170f;

        // The hidden top holder sits at the negative of its home Y, so home 300 gives -300.
        topHolderRect.SetAnchorPosY(-topHolderRectYPos);
        charName.SetTextAlpha(0f);
        clawRect.sizeDelta = clawHideSize;
        backButtonRect.SetAnchorPosX(backButtonXPos - 200f);
        bottomPlatformRect.SetAnchorPosY(bottomPlatformRectYPos - 1000f);

        nextCharButtonRect.SetAnchorPosX(nextCharButtonXPos + 1000f);
        prevCharButtonRect.SetAnchorPosX(prevCharButtonXPos - 1000f);

        bottomShutterRect.SetAnchorPosY(-800f);
        topShutterRect.SetAnchorPosY(800f);

        clawHelmetRect.gameObject.SetActive(false);
        charHelmetRect.gameObject.SetActive(true);

        // These listeners drive the rescue button's sprites: down on press, up on exit or click.
        unlockCharButton.AddPointerClickListener(OnClickUnlockChar);
        unlockCharButton.AddPointerDownListener(OnDownUnlockButton);
        unlockCharButton.AddPointerExitListener(OnPointerExitUnlockButton);

        backButton.onClick.AddListener(OnClickBackButton);
        prevButton.onClick.AddListener(OnClickPrevCharButton);
        nextButton.onClick.AddListener(OnClickNextCharButton);
        playButton.onClick.AddListener(OnClickPlayButton);

        // Page changes from swiping the list come back through HandleSnapToIndex.
        scrollRect.OnSelectionPageChangedEvent.AddListener(HandleSnapToIndex);
        scrollRect.InitScrollRect();
        scrollRect.StartScrollRect();

        SpawnItemPanels();
    }

    /// <summary>
    /// Runs at the start of each open to bring the label, image and list back to the last chosen
    /// character. The list is centred but hidden until the open sequence's helmet callback shows
    /// it.
    /// </summary>
    void ResetPanel()
    {
        lightRay.SetActive(false);
        lightParticles.Stop();

        // With 3 of 10 characters unlocked the label reads RESCUED: 3 / 10.
        charUnlockAmountText.text = "RESCUED: " + CharacterManager.instance.GetCharacterUnlockedCount() + " / " + CharacterManager.instance.GetCharacterDataList().Count;

        charRect.SetAnchorPosY(UIManager.instance.mainMenuPanel.charImageRect.anchoredPosition.y);
        ShowCharItem(CharacterManager.instance.LastChosenCharData(), false);
        charListHolder.CenterOnIndex(CharacterManager.instance.GetLastChosenCharIndex());
        charListHolder.ToggleContents(false);

        RefreshCharacterItemPanel();
        rescueButtonImage.sprite = rescueButtonUpSprite;
    }

    /// <summary>
    /// The cancel sound plays even when a running _seq makes the press ignored. The image is
    /// redrawn from LastChosenCharData after ResetChosenCharIndex, so the close animation carries
    /// that character.
    /// </summary>
    void OnClickBackButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.CANCEL_BUTTON);
        if (_seq.IsPlaying()) return;
        CharacterManager.instance.ResetChosenCharIndex();
        ShowCharItem(CharacterManager.instance.LastChosenCharData(), true);
        ClosePanel(() =>
        {
            UIManager.instance.ShowMainMenu();
        });
    }

    void OnClickCharButton()
    {
        if (_seq.IsPlaying()) return;

        // Finishing any running tween on charRect first makes the new shake start from the
        // completed state rather than on top of an unfinished one.
        charRect.DOComplete();
        charRect.DOShakeRotation(0.15f, 30f, 90, 90f, true);
    }

    /// <summary>
    /// Sound and sprite reset happen before the _seq check, so feedback is given even for an
    /// ignored click. The UI state becomes GACHA before the close sequence starts; the gacha page
    /// appears only when it ends.
    /// </summary>
    void OnClickUnlockChar()
    {
        rescueButtonImage.sprite = rescueButtonUpSprite;
        SoundManager.instance.PlayOneShotAudio(AudioID.RESCUE_BUTTON);
        if (_seq.IsPlaying()) return;
        UIManager.instance.curUIState = UIState.GACHA;
        CharacterManager.instance.ResetChosenCharIndex();
        ShowCharItem(CharacterManager.instance.LastChosenCharData(), true);
        ClosePanel(() =>
        {
            UIManager.instance.ShowGachaPage();
        });
    }

    void OnDownUnlockButton()
    {
        _onRescueButton = true;
        rescueButtonImage.sprite = rescueButtonDownSprite;
    }

    void OnPointerExitUnlockButton()
    {
        _onRescueButton = false;
        rescueButtonImage.sprite = rescueButtonUpSprite;
    }

    /// <summary>
    /// Arrow buttons ask CharacterManager for the neighbouring owned character and redraw it; they
    /// do not check _seq or move the scroll list.
    /// </summary>
    void OnClickPrevCharButton()
    {
        prevCharButtonRect.DOPunchAnchorPos(Vector2.left * 15f, 0.15f, 1, 1f);
        CharacterData charData = CharacterManager.instance.GetPrevOwnedCharData();
        ShowCharItem(charData);
    }

    void OnClickNextCharButton()
    {
        nextCharButtonRect.DOPunchAnchorPos(Vector2.right * 15f, 0.15f, 1, 1f);
        CharacterData charData = CharacterManager.instance.GetNextOwnedCharData();
        ShowCharItem(charData);
    }

    /// <summary>
    /// Only an owned character can be confirmed: UpdateChosenChar, then the close sequence to the
    /// main menu; otherwise an info panel appears and this panel stays open.
    /// </summary>
    void OnClickPlayButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (_seq.IsPlaying()) return;

        if (CharacterManager.instance.HaveCharacter(CharacterManager.instance.GetCurrentCharDataIndex().charUniqueID))
        {
            CharacterManager.instance.UpdateChosenChar();
            ClosePanel(() =>
            {
                UIManager.instance.ShowMainMenu();
            });
        }
        else
        {
            UIManager.instance.ShowInfoPanel("Havent Unlocked Character", null);
            return;
        }
    }

    /// <summary>
    /// For a character not owned only the name changes, to "?"; charImage keeps whatever sprite was
    /// shown before.
    /// </summary>
    public void ShowCharItem(CharacterData data, bool shake = true)
    {
        if (shake)
        {
            charRect.DOComplete();
            charRect.DOShakeRotation(0.15f, 30f, 90, 90f, true);
        }

        if (CharacterManager.instance.HaveCharacter(data.charUniqueID))
        {
            charName.text = data.charName;
            charImage.sprite = data.charSprite;
        }
        else
        {
            charName.text = "?";
        }
    }

    public void RefreshCharacterItemPanel()
    {
        for (int i = 0; i < _itemPanelList.Count; i++)
        {
            _itemPanelList[i].RefreshCharItem();
        }
    }

    void SpawnItemPanels()
    {
        // Iterates over a copy of the data list, creating items in its order, so scroll page i
        // matches character i.
        List<CharacterData> cdList = new List<CharacterData>(CharacterManager.instance.GetCharacterDataList());
        for (int i = 0; i < cdList.Count; i++)
        {
            GameObject itemGO = Instantiate(charItemPrefab);
            itemGO.transform.SetParent(charListHolder.rectTransform);
            // SetParent keeps the world scale, so the local scale is reset to one.
            itemGO.transform.localScale = Vector3.one;
            CharItemPanel itemPanel = itemGO.GetComponent<CharItemPanel>();
            itemPanel.InitItem(this, cdList[i]);
            _itemPanelList.Add(itemPanel);
            charListHolder.AddChildren(itemGO.GetComponent<RectTransform>());
        }
        // Layout and content size are recalculated once, after every child is added.
        charListHolder.ReadjustContentItems();
        charListHolder.RecalculateContentSize(false);
    }

    /// <summary>
    /// The page index is passed to CharacterManager as a character index, which holds because of
    /// the item order from SpawnItemPanels.
    /// </summary>
    void HandleSnapToIndex(int index)
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_SHUFFLE);
        CharacterManager.instance.UpdateChosenCharIndex(index);
        ShowCharItem(CharacterManager.instance.GetCurrentCharDataIndex());
    }

    public void SetSirenImage(bool state)
    {
        for (int i = 0; i < sirenImageList.Count; i++)
        {
            sirenImageList[i].sprite = state ? lightedSirenSprite : dimSirenSprite;
        }
    }

    /// <summary>
    /// Hardware back behaves exactly like the on-screen back button, including its _seq guard.
    /// </summary>
    public override void OnAndroidBack()
    {
        OnClickBackButton();
    }
}
