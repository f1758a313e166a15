using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One game over offer. Timer coins pay out and restart the 15-minute wait; ad coins pay out after a
/// rewarded ad and restart the ad wait; free coins pay out; the locked kinds only show the time
/// left. The extra item sends the player to the social page or store rating not yet visited.
/// </summary>
public class GameOverItemPanel : MonoBehaviour
{
    [Header("UI Elements")]
    public Button itemButton;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI infoText;

    [Header("Settings")]
    public int coinReward = 20;

    private GameOverItemType _itemType;
    private bool _isExtraItem;

    public RectTransform rectTransform => (RectTransform)transform;

    void Update()
    {
        if (_isExtraItem)
        {
            return;
        }

        // Locked offers count down to the moment they open again.
        if (_itemType == GameOverItemType.LOCKED_ADS)
        {
            infoText.text = Utility.FormatStringForTimeSpan(PlayerManager.instance.NextAdsTime - DateTime.Now);
        }
        else if (_itemType == GameOverItemType.LOCKED_TIMER_COIN)
        {
            infoText.text = Utility.FormatStringForTimeSpan(PlayerManager.instance.NextFreeCoinTime - DateTime.Now);
        }
    }

    public void InitItemPanel()
    {
        itemButton.onClick.AddListener(OnClickItem);
    }

    public void SetUpItemPanel(GameOverItemType type)
    {
        _isExtraItem = false;
        _itemType = type;
        gameObject.SetActive(true);

        if (type == GameOverItemType.TIMER_COIN || type == GameOverItemType.FREE_COIN)
        {
            titleText.text = "FREE COINS";
            infoText.text = StringHelper.coinSpriteRichText + " " + coinReward;
        }
        else if (type == GameOverItemType.ADS)
        {
            titleText.text = "WATCH AD";
            infoText.text = StringHelper.coinSpriteRichText + " " + coinReward;
        }
        else if (type == GameOverItemType.LOCKED_ADS)
        {
            titleText.text = "NEXT AD IN";
        }
        else if (type == GameOverItemType.LOCKED_TIMER_COIN)
        {
            titleText.text = "FREE COINS IN";
        }
        Update();
    }

    public void SetUpExtraItemPanel()
    {
        _isExtraItem = true;
        gameObject.SetActive(true);

        titleText.text = SocialManager.instance.visitedFB ? "RATE US" : "LIKE US";
        infoText.text = SocialManager.instance.visitedFB ? "on the store" : "on Facebook";
    }

    private void OnClickItem()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);

        if (_isExtraItem)
        {
            if (!SocialManager.instance.visitedFB)
            {
                SocialManager.instance.visitedFB = true;
                SocialManager.instance.VisitFacebookPage();
            }
            else
            {
                SocialManager.instance.ratedGoogle = true;
                SocialManager.instance.VisitPlayStore();
            }
            SaveGameManager.instance.SaveGame();
            gameObject.SetActive(false);
            return;
        }

        if (_itemType == GameOverItemType.TIMER_COIN)
        {
            PlayerManager.instance.RefreshFreeCoinTime();
            ClaimCoins();
        }
        else if (_itemType == GameOverItemType.FREE_COIN)
        {
            ClaimCoins();
        }
        else if (_itemType == GameOverItemType.ADS)
        {
            AdManager.instance.ShowAds(AdType.RewardAds, (success) =>
            {
                if (success)
                {
                    PlayerManager.instance.RefreshAdsTime();
                    ClaimCoins();
                }
            });
        }
    }

    private void ClaimCoins()
    {
        // AddCoins saves, so the restarted timer is saved with the coins.
        PlayerManager.instance.AddCoins(coinReward, true);
        gameObject.SetActive(false);
    }
}
