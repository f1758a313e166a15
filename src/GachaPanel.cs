/*
 * Runs a character gacha screen where a cannon fires the current character at a UFO and the UFO
 * reveals a random character. InitPanel records each element's resting position and parks the
 * elements off-screen; OpenPanelRoutine and ClosePanelRoutine slide them in and out on the shared
 * _seq tween sequence. The launch button either spends coins on a draw through UnlockNewCharacter
 * and GachaRoutine, or, when coins are short, plays a rewarded ad that grants coins. The flags
 * _isGacha and _completedGacha gate the buttons while a draw is running. ResetPanelForRescue puts
 * the panel back into its ready state after the player confirms a result or takes a refund.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class GachaPanel : UIPanel
{
    #region Panel Anim
    public RectTransform canonRect;
    public RectTransform ufoRect;

    public RectTransform charRect;
    public RectTransform backButtonRect;
    public RectTransform comfirmButtonRect;
    public RectTransform rayImageRect;
    public RectTransform spaceshipRect;
    public RectTransform lightRayRect;
    public RectTransform unlockCharRect;
    public RectTransform refundButtonRect;
    public RectTransform launchUIHolderRect;

    [Space]
    public ParticleSystem rocketParticle;
    [Space]
    public Sprite adButtonSprite;
    public Sprite launchButtonSprite;
    [Space]
    public GameObject refundTextObj;
    public GameObject unlockCharPanel;
    public ParticleSystem lightParticle;
    [Space]
    public GameObject adsLaunchImage;
    #endregion

    #region UI
    [Header("UI Elements")]
    public BetterButton gachaCharButton;
    public Button backButton;
    public Button comfirmButton;
    public Button refundButton;
    public Image gachaButtonImage;
    public Image whiteOverlay;
    public Image charImage;
    public Image rayImage;
    public Image glowImage;
    public Image unlockCharImage;
    public Image unlockCharLightRay;
    public Image UFO;

    public TextMeshProUGUI unlockText;
    public TextMeshProUGUI charNameText;
    public TextMeshProUGUI charInfoText;
    public TextMeshProUGUI charUnlockCostText;
    #endregion

    #region Anchor Pos
    [Space]
    public Sprite launchButtonDownSprite;
    public Sprite launchButtonUpSprite;

    /// <summary>
    /// Resting positions captured once in InitPanel; every show and hide animation tweens toward
    /// these values or toward fixed offsets from them.
    /// </summary>
    private float canonYPos;
    private Vector2 ufoEndPos;
    private float charEndYPos;
    private float unlockButtonEndYPos;
    private float backButtonXPos;
    private float comfirmButtonEndYPos;
    /// <summary>
    /// Main-menu character position expressed in this panel's space; the character starts here,
    /// flies from here, and snaps back here.
    /// </summary>
    private Vector2 charResetPos;
    private Vector2 spaceshipPos;
    /// <summary>
    /// Original sizes, restored by ResetPanel after GachaRoutine shrinks the ray width to 0.
    /// </summary>
    private Vector2 oriRaySize;
    private Vector2 charOriSize;

    /// <summary>
    /// Set true by UnlockNewCharacter and cleared only in ResetPanel, so it blocks the launch and
    /// back buttons from the purchase until the panel is reset.
    /// </summary>
    private bool _isGacha;
    /// <summary>
    /// False only while GachaRoutine is running; the confirm button is ignored until it turns true
    /// again at the routine's end.
    /// </summary>
    private bool _completedGacha;
    /// <summary>
    /// Whether the drawn character was already owned when it was drawn; decides the clone branch
    /// and the 20% partial refund.
    /// </summary>
    private bool isCloned;

    private CharacterData _gachaChar;
    #endregion

    /// <summary>
    /// The UFO sprite is picked at random from this list in InitPanel and in each ResetPanel; an
    /// empty list leaves the current sprite.
    /// </summary>
    public List<Sprite> mUFO_Images = new List<Sprite>();

    public override IEnumerator ClosePanelRoutine(System.Action callback)
    {
        // Anim.
        ufoRect.DOKill();

        _seq.Join(refundButtonRect.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutQuad));
        _seq.Join(unlockCharImage.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.Linear));

        _seq.Join(backButtonRect.DOAnchorPosX(backButtonXPos - 200f, 0.6f));
        // Append waits for everything joined so far; the joins that follow run alongside the UFO's
        // exit.
        _seq.Append(ufoRect.DOAnchorPosY(ufoEndPos.y + 1000f, 0.8f));

        _seq.Join(spaceshipRect.DOAnchorPosY(-1000f, 0.25f).SetEase(Ease.InOutCirc));
        _seq.Join(comfirmButtonRect.DOAnchorPosY(-1000f, 0.25f).SetEase(Ease.InOutCirc));

        _seq.Join(unlockText.DOFade(0f, 0.2f));
        _seq.Join(charNameText.DOFade(0f, 0.2f));
        _seq.Join(charInfoText.DOFade(0f, 0.2f));

        _seq.Join(canonRect.DOAnchorPosY(canonYPos - 1000f, 1.2f).SetDelay(0.4f));
        _seq.Join(charRect.DOAnchorPos(charResetPos, 0.8f).SetDelay(0.4f).SetEase(Ease.OutBack));
        _seq.Join(charRect.DOScale(1f, 0.6f));

        // The callback runs before the object is deactivated, at the end of the sequence rather
        // than when the coroutine returns.
        _seq.AppendCallback(() =>
        {
            callback?.Invoke();
            gameObject.SetActive(false);
        });

        // The coroutine ends after one frame while the queued tweens keep playing on _seq.
        yield return null;
    }

    public override IEnumerator OpenPanelRoutine(System.Action callback)
    {
        // Reset.
        ResetPanel();
        // Runs after ResetPanel so the ad icon or cost text matches the current coin balance.
        CheckForUnlockable();

        // Anim.
        _seq.Append(canonRect.DOAnchorPosY(canonYPos, 1.2f));
        _seq.Join(backButtonRect.DOAnchorPosX(backButtonXPos, 1.2f));
        _seq.Join(charRect.DOAnchorPosY(charEndYPos, 0.8f).SetDelay(0.4f).SetEase(Ease.InBack));
        _seq.Join(charRect.DOScale(0.7f, 0.8f));
        _seq.Join(ufoRect.DOAnchorPosY(ufoEndPos.y, 1.2f));

        _seq.AppendCallback(() =>
        {
            // A 10-second shake looped int.MaxValue times acts as an endless idle wobble; DOKill
            // on ufoRect in ClosePanelRoutine, ResetPanelForRescue and GachaRoutine stops it.
            ufoRect.DOShakePosition(10f, 5f, vibrato: 2, randomness: 30f).SetEase(Ease.Linear).SetLoops(int.MaxValue);
            callback?.Invoke();
        });

        yield return null;
    }

    protected override void InitPanel()
    {
        if (mUFO_Images.Count > 0)
        {
            // Choose one ufo.
            UFO.sprite = mUFO_Images[UnityEngine.Random.Range(0, mUFO_Images.Count)];
        }


        gachaButtonImage.sprite = launchButtonUpSprite;
        charUnlockCostText.text = $"{StringHelper.coinSpriteRichText} {CharacterManager.instance.charUnlockCost}";

        // Anchor pos
        canonYPos = canonRect.anchoredPosition.y;
        ufoEndPos = ufoRect.anchoredPosition;
        charEndYPos = charRect.anchoredPosition.y;
        backButtonXPos = backButtonRect.anchoredPosition.x;
        comfirmButtonEndYPos = comfirmButtonRect.anchoredPosition.y;
        spaceshipPos = spaceshipRect.anchoredPosition;

        charResetPos = Utility.SwitchToRectTransform(UIManager.instance.mainMenuPanel.charImageRect, charRect);
        oriRaySize = rayImageRect.sizeDelta;

        // Parks elements off-screen: confirm 1000 down, back button 200 left, cannon 1000 down,
        // UFO 1000 up; OpenPanelRoutine animates them back.
        Utility.SetAnchorPosY(comfirmButtonRect, -1000f);
        Utility.SetAnchorPosX(backButtonRect, backButtonXPos - 200f);
        charRect.anchoredPosition = UIManager.instance.mainMenuPanel.charImageRect.anchoredPosition;
        Utility.SetAnchorPosY(canonRect, canonYPos - 1000f);
        Utility.SetAnchorPosY(ufoRect, ufoEndPos.y + 1000f);

        Utility.SetTextAlpha(charInfoText, 0f);
        Utility.SetTextAlpha(charNameText, 0f);
        Utility.SetTextAlpha(unlockText, 0f);

        refundButtonRect.localScale = Vector3.zero;
        charRect.transform.localScale = Vector3.one;

        // Ori Sizes
        charOriSize = charImage.rectTransform.sizeDelta;

        refundButtonRect.gameObject.SetActive(false);
        refundTextObj.gameObject.SetActive(false);


        // Button Listeners
        gachaCharButton.AddPointerClickListener(OnClickLaunchButton);
        gachaCharButton.AddPointerDownListener(OnDownLaunchButton);
        gachaCharButton.AddPointerExitListener(OnExitLaunchButton);

        backButton.onClick.AddListener(OnClickBackButton);
        comfirmButton.onClick.AddListener(OnClickComfirmButton);
        refundButton.onClick.AddListener(OnClickRefundButton);
    }

    private void ResetPanel()
    {
        // Random ufo
        if (mUFO_Images.Count > 0)
        {
            UFO.sprite = mUFO_Images[UnityEngine.Random.Range(0, mUFO_Images.Count)];
        }


        // Management
        SetLaunchButtonUp();
        _isGacha = false;
        _completedGacha = true;

        // Refund
        refundTextObj.gameObject.SetActive(false);

        // Objs
        ufoRect.gameObject.SetActive(true);
        unlockCharPanel.SetActive(false);
        rocketParticle.gameObject.SetActive(false);
        refundButtonRect.gameObject.SetActive(false);

        // Imgs
        unlockCharImage.rectTransform.localScale = new Vector3(1, 1, 1);
        whiteOverlay.gameObject.SetActive(false);
        Utility.SetImageAlpha(whiteOverlay, 0f);
        Utility.SetTextAlpha(charInfoText, 0f);
        Utility.SetTextAlpha(charNameText, 0f);
        // Restores the heading text, because the clone branch of GachaRoutine rewrites it.
        unlockText.text = "UNLOCKED!";
        Utility.SetTextAlpha(unlockText, 0f);
        Utility.SetImageAlpha(rayImage, 0f);
        Utility.SetImageAlpha(glowImage, 0f);
        charImage.rectTransform.sizeDelta = charOriSize;
        rayImageRect.sizeDelta = oriRaySize;
        refundButtonRect.localScale = Vector3.zero;

        // Shows the player's current character again, replacing the sprite of the last draw.
        charImage.sprite = CharacterManager.instance.GetCurrentCharSprite();

        // The UFO idles at half scale; GachaRoutine grows it to full scale during the launch.
        ufoRect.localScale = Vector3.one * 0.5f;
        charRect.anchoredPosition = charResetPos;
        charRect.transform.localScale = Vector3.one;
        charRect.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs after a result is confirmed or refunded: it hides the result UI, calls ResetPanel in
    /// the middle of the sequence, then replays the opening slide-in without a callback.
    /// </summary>
    public void ResetPanelForRescue()
    {
        ufoRect.DOKill();

        CheckForUnlockable();

        // Starts a new sequence instead of appending, so _seq.IsPlaying() guards the buttons for
        // the whole rescue animation.
        _seq = DOTween.Sequence();

        _seq.Append(refundButtonRect.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutQuad));
        _seq.Join(unlockCharImage.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.Linear));

        _seq.Append(spaceshipRect.DOAnchorPosY(-1000f, 0.25f).SetEase(Ease.InOutCirc));
        _seq.Join(comfirmButtonRect.DOAnchorPosY(-1000f, 0.25f).SetEase(Ease.InOutCirc));

        _seq.Join(unlockText.DOFade(0f, 0.2f));
        _seq.Join(charNameText.DOFade(0f, 0.2f));
        _seq.Join(charInfoText.DOFade(0f, 0.2f));

        // Resetting happens only after the result UI has animated away; until then _isGacha stays
        // true and blocks another launch.
        _seq.AppendCallback(() =>
        {
            ResetPanel();
            CheckForUnlockable();
            ufoRect.gameObject.SetActive(true);
        });

        // Anim.
        _seq.Append(canonRect.DOAnchorPosY(canonYPos, 1.2f));
        _seq.Join(backButtonRect.DOAnchorPosX(backButtonXPos, 1.2f));
        _seq.Join(charRect.DOAnchorPosY(charEndYPos, 0.8f).SetDelay(0.4f).SetEase(Ease.InBack));
        _seq.Join(charRect.DOScale(0.7f, 0.8f));
        _seq.Join(ufoRect.DOAnchorPosY(ufoEndPos.y, 1.2f));

        _seq.AppendCallback(() =>
        {
            ufoRect.DOShakePosition(10f, 5f, vibrato: 2, randomness: 30f).SetEase(Ease.Linear).SetLoops(int.MaxValue);
        });
    }

    #region Button Actions
    /// <summary>
    /// Coins are checked at click time, e.g. 120 coins against a cost of 100 means a paid draw,
    /// while 80 coins opens a rewarded ad instead.
    /// </summary>
    private void OnClickLaunchButton()
    {
        bool isUnlockable = PlayerManager.instance.playerCoins >= CharacterManager.instance.charUnlockCost;

        // Releases the pressed look before the guards, so the button never stays down after an
        // ignored click.
        SetLaunchButtonUp();

        // The sound is chosen and played even when the guards below then ignore the click.
        if(isUnlockable)
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.RESCUE_BUTTON);
        }
        else
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        }

        if (_isGacha)
        {
            return;
        }

        if (_seq.IsPlaying())
        {
            return;
        }

        if (isUnlockable)
        {
            UnlockNewCharacter();
        }
        else
        {
            WatchAds();
        }
    }

    private void OnDownLaunchButton()
    {
        // Shifts the button holder 20 units down and swaps the sprite to look pressed;
        // SetLaunchButtonUp undoes both.
        SetLaunchButtonDown();
    }

    private void OnExitLaunchButton()
    {
        SetLaunchButtonUp();
    }

    private void OnClickBackButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.CANCEL_BUTTON);

        // Ignored while any panel sequence or a draw is running, so the panel cannot close
        // mid-animation.
        if (_seq.IsPlaying())
        {
            return;
        }

        if (_isGacha)
        {
            return;
        }

        // UI Management
        UIManager.instance.curUIState = UIState.CHARACTER;

        ClosePanel(() =>
        {
            UIManager.instance.OpenCharacterPanel();
        });
    }

    private void OnClickComfirmButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);

        if (!_completedGacha)
        {
            return;
        }

        if (_seq.IsPlaying())
        {
            return;
        }

        lightParticle.Stop();
        lightRayRect.gameObject.SetActive(false);

        // A duplicate returns 20% of the cost, truncated by the int cast: a cost of 250 gives 50,
        // a cost of 99 gives 19.
        if (isCloned)
        {
            // Only 20% refund.
            PlayerManager.instance.AddCoins((int)(CharacterManager.instance.charUnlockCost * 0.2f), true);
        }

        UIManager.instance.characterPanel.RefreshCharacterItemPanel();
        // Selects the drawn character, duplicate or not, as the chosen character.
        CharacterManager.instance.UpdateChosenChar(_gachaChar.charUniqueID);

        ResetPanelForRescue();
    }

    private void OnClickRefundButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);

        // Refund 100% of the coin used.
        if (_seq.IsPlaying())
        {
            return;
        }

        // Full refund of the unlock cost happens only if the rewarded ad reports success; a failed
        // or skipped ad changes nothing.
        AdManager.instance.ShowAds(AdType.RewardAds, (success) =>
        {
            if (success)
            {
                PlayerManager.instance.AddCoins(CharacterManager.instance.charUnlockCost, true);
                lightParticle.Stop();
                lightRayRect.gameObject.SetActive(false);

                UIManager.instance.characterPanel.RefreshCharacterItemPanel();
                CharacterManager.instance.UpdateChosenChar(_gachaChar.charUniqueID);

                ResetPanelForRescue();
            }
        });
    }
    #endregion

    #region Sub Methods
    /// <summary>
    /// Checks the balance again before spending, then rolls a character and starts GachaRoutine.
    /// </summary>
    private void UnlockNewCharacter()
    {
        if (PlayerManager.instance.playerCoins >= CharacterManager.instance.charUnlockCost)
        {
            // Flags go up before the coroutine starts, so clicks during the first frames are
            // already blocked.
            UIManager.instance.IsGachaing = true;
            _isGacha = true;
            _completedGacha = false;
            _gachaChar = CharacterManager.instance.GetRandomChar();
            // Checked before ObtainChar below so it reflects ownership prior to this draw.
            isCloned = CharacterManager.instance.HaveCharacter(_gachaChar.charUniqueID);

            // The coins are taken and the character is granted and saved before any animation
            // plays. The purchase therefore stands even if the panel is interrupted mid-sequence.
            PlayerManager.instance.RemoveCoins(CharacterManager.instance.charUnlockCost);
            CharacterManager.instance.ObtainChar(_gachaChar.charUniqueID);

            StartCoroutine(GachaRoutine());
        }
    }

    /// <summary>
    /// On a successful ad, grants 30 to 39 coins (int Random.Range excludes 40) and animates them
    /// flying to the coin counter.
    /// </summary>
    private void WatchAds()
    {
        AdManager.instance.ShowAds(AdType.RewardAds, (success) =>
        {
            if (success)
            {
                Vector3 targetPos = Utility.SwitchToRectTransform(UIManager.instance.currencyPanel.coinImageRect, launchUIHolderRect);

                // Split into four equal coins plus one remainder coin, e.g. 37 gives 4 coins of 9
                // and a remainder coin of 1, totalling 37.
                int totalCoin = Random.Range(30, 40);
                int remainder = totalCoin % 4;

                int perCoinValue = totalCoin / 4;

                for (int i = 0; i < 4; i++)
                {
                    Vector3 spawnPos = charUnlockCostText.transform.position + (Vector3)Random.insideUnitCircle;
                    CoinUIScript coin = CoinManager.instance.SpawnNewCoinUI(spawnPos);
                    coin.transform.SetParent(launchUIHolderRect);
                    coin.transform.localScale = Vector3.one;

                    coin.InitCoin(perCoinValue, 0.5f, Random.Range(0.1f, 0.2f), targetPos, () =>
                    {
                        // Add at impact.
                        PlayerManager.instance.AddDisplayCoins(perCoinValue);
                    });
                }

                if (remainder > 0)
                {
                    Vector3 spawnPos = charUnlockCostText.transform.position + (Vector3)Random.insideUnitCircle;
                    CoinUIScript remainderCoin = CoinManager.instance.SpawnNewCoinUI(spawnPos);
                    remainderCoin.transform.SetParent(launchUIHolderRect);
                    remainderCoin.transform.localScale = Vector3.one;

                    remainderCoin.InitCoin(remainder, 0.5f, Random.Range(0.1f, 0.2f), targetPos, () =>
                    {
                        // Add at impact.
                        PlayerManager.instance.AddDisplayCoins(remainder);
                    });
                }

                // The balance gets the full amount at once; the displayed count rises piece by
                // piece as each coin lands through AddDisplayCoins.
                PlayerManager.instance.AddCoins(totalCoin, false);

                // Refreshes the launch button, since the new balance may now cover the unlock
                // cost.
                CheckForUnlockable();
            }
        });
    }

    private void SetLaunchButtonUp()
    {
        launchUIHolderRect.anchoredPosition = Vector2.zero;
        gachaButtonImage.sprite = launchButtonUpSprite;
    }

    private void SetLaunchButtonDown()
    {
        // Vector2.zero plus 20 units down, so the pressed offset is always relative to the
        // holder's origin rather than cumulative.
        launchUIHolderRect.anchoredPosition = Vector2.zero + (Vector2.down * 20f);
        gachaButtonImage.sprite = launchButtonDownSprite;
    }

    private void CheckForUnlockable()
    {
        // Shows the ad icon when coins fall short of the cost, otherwise the cost text; the two
        // are never both visible.
        bool isUnlockable = PlayerManager.instance.playerCoins >= CharacterManager.instance.charUnlockCost;

        adsLaunchImage.gameObject.SetActive(!isUnlockable);
        charUnlockCostText.gameObject.SetActive(isUnlockable);
    }

    /// <summary>
    /// Timed by WaitForSeconds: a new character finishes about 4.18 seconds after start and a clone
    /// about 6.28 seconds, and the buttons open again only then.
    /// </summary>
    private IEnumerator GachaRoutine()
    {
        // Kills the idle shake with completion, then moves the UFO straight back to its resting
        // position.
        ufoRect.DOKill(true);

        ufoRect.DOAnchorPos(ufoEndPos, 0.2f);
        backButtonRect.DOAnchorPosX(backButtonXPos - 200f, 0.2f);

        yield return new WaitForSeconds(0.2f);

        SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_CHARGING);

        canonRect.DOShakePosition(0.9f, 5f, 30, 90);
        charImage.rectTransform.DOShakePosition(2.6f, 15f, 40, 20f);
        glowImage.DOFade(1f, 0.9f);

        yield return new WaitForSeconds(0.8f);
        rayImage.DOFade(1f, 0.2f);
        rocketParticle.gameObject.SetActive(true);

        // The character flies from its place at the cannon back to charResetPos over 1.6 seconds
        // while the cannon drops off-screen.
        charRect.DOAnchorPos(charResetPos, 1.6f).SetEase(Ease.InOutExpo);
        ufoRect.DOScale(1f, 0.8f);

        SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_ROCKET);

        yield return new WaitForSeconds(0.2f);

        canonRect.DOAnchorPosY(canonYPos - 1000f, 0.5f).SetEase(Ease.InExpo);

        yield return new WaitForSeconds(0.4f);

        rayImage.DOFade(0f, 0.6f);
        // Narrows the ray to zero width at its current height while it fades out.
        rayImageRect.DOSizeDelta(new Vector2(0, rayImageRect.sizeDelta.y), 0.6f);

        yield return new WaitForSeconds(1.2f);
        // The result is used as charRect's anchored target, so the character moves to wherever the
        // UFO sits.
        Vector2 ufoPos = Utility.SwitchToRectTransform(ufoRect, charRect);

        charRect.DOAnchorPos(ufoPos, 0.2f).SetEase(Ease.InBack);

        yield return new WaitForSeconds(0.18f);

        SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_ALIEN_IMPACT);

        ufoRect.DOAnchorPosY(ufoEndPos.y + 1000f, 0.2f);
        // The white flash hides the swap of sprites and texts done below.
        whiteOverlay.gameObject.SetActive(true);
        whiteOverlay.DOFade(1f, 0.05f);

        yield return new WaitForSeconds(0.1f);

        // Result elements start at zero scale so they can pop in with OutBack tweens later.
        unlockText.rectTransform.localScale = new Vector3(0, 0, 0);
        charNameText.rectTransform.localScale = new Vector3(0, 0, 0);
        charInfoText.rectTransform.localScale = new Vector3(0, 0, 0);
        unlockCharImage.rectTransform.localScale = new Vector3(0, 0, 0);

        unlockCharImage.gameObject.SetActive(true);
        rocketParticle.gameObject.SetActive(false);
        lightRayRect.gameObject.SetActive(false);

        spaceshipRect.anchoredPosition = spaceshipPos;
        comfirmButtonRect.anchoredPosition = new Vector3(0, comfirmButtonEndYPos, 0f);

        comfirmButtonRect.localScale = new Vector3(0, 0, 0);
        // X and Y are zero but Z stays 1, so the later DOScale(1f) brings it back to uniform
        // scale.
        spaceshipRect.localScale = new Vector3(0, 0, 1);

        yield return new WaitForSeconds(0.1f);
        // Finishes the move toward the UFO first, so that tween cannot overwrite the snap back to
        // charResetPos on the next line.
        charRect.DOComplete();

        charRect.anchoredPosition = charResetPos;
        charRect.transform.localScale = Vector3.one;
        // Both the reveal image and the cannon character image take the drawn sprite.
        unlockCharImage.sprite = _gachaChar.charSprite;


        charNameText.text = _gachaChar.charName;
        charImage.sprite = _gachaChar.charSprite;

        charInfoText.text = _gachaChar.charInfo;


        charRect.gameObject.SetActive(false);
        ufoRect.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        whiteOverlay.DOFade(0f, 0.3f);
        unlockCharPanel.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        whiteOverlay.gameObject.SetActive(false);
        Utility.SetTextAlpha(charInfoText, 1f);
        Utility.SetTextAlpha(charNameText, 1f);
        Utility.SetTextAlpha(unlockText, 1f);

        SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_UNLOCK);

        unlockText.rectTransform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
        charNameText.rectTransform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
        spaceshipRect.DOScale(1f, 0.25f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(0.15f);

        charInfoText.rectTransform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
        unlockCharImage.rectTransform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(0.25f);

        lightRayRect.gameObject.SetActive(true);
        lightParticle.Play();

        // A new character gets only the confirm button; a clone swaps the texts to a clone notice,
        // hides the character image, and offers the refund button before confirm.
        if (isCloned == false)
        {
            comfirmButtonRect.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        }
        else
        {
            unlockText.rectTransform.DOScale(Vector3.zero, 0.2f);
            charInfoText.rectTransform.DOScale(Vector3.zero, 0.2f);

            yield return new WaitForSeconds(0.2f);

            SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_OOPS);

            unlockText.text = "Clone Found!";
            charNameText.text = string.Empty;
            charInfoText.text = "Watch an ad for 100% coin refund";

            unlockText.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            charInfoText.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);

            yield return new WaitForSeconds(1f);

            unlockCharImage.rectTransform.DOScale(0f, 0.25f).SetEase(Ease.OutQuad);

            yield return new WaitForSeconds(0.3f);

            SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_OOPS_AD);

            refundButtonRect.gameObject.SetActive(true);
            // The refund button pops to three times scale; ResetPanel and ResetPanelForRescue
            // bring it back to zero.
            refundButtonRect.DOScale(3f, 0.25f).SetEase(Ease.OutBack);

            yield return new WaitForSeconds(0.5f);

            comfirmButtonRect.DOScale(1f, 0.3f).SetEase(Ease.OutBack);

            yield return new WaitForSeconds(0.1f);

            refundTextObj.SetActive(true);
        }

        yield return new WaitForSeconds(0.2f);
        // Reopens confirm after a final 0.2 second pause; _isGacha stays true until
        // ResetPanelForRescue calls ResetPanel.
        _completedGacha = true;
        UIManager.instance.IsGachaing = false;
    }
    #endregion

    #region Override Methods
    public override void OnAndroidBack()
    {
        // The device back button follows the same guards as the on-screen back button, so it is
        // ignored during a draw.
        OnClickBackButton();
    }
    #endregion
}
