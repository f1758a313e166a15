using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game charge display: one star holder per power-up type, indexed by PowerUpType, with as
/// many stars as that power-up's trigger condition. Each charge lights a star; when the power fires,
/// its holder fades out and the next power-up's holder shows.
/// </summary>
public class PowerUpPanel : MonoBehaviour
{
    public List<PowerUpStarHolder> starHolderList = new List<PowerUpStarHolder>();

    private PowerUpStarHolder _curHolder;

    public void InitPowerUpPanel()
    {
        for (int i = 0; i < starHolderList.Count; i++)
        {
            starHolderList[i].PopulateLines();
            starHolderList[i].InitStarPower();
        }
    }

    public void ResetPowerUpPanel()
    {
        _curHolder = null;
        for (int i = 0; i < starHolderList.Count; i++)
        {
            starHolderList[i].ResetStar();
            starHolderList[i].gameObject.SetActive(false);
        }
    }

    public void SetUpPowerUpForNewPower(PowerUpType type)
    {
        // The holder still showing belongs to the power that just fired.
        PowerUpStarHolder firedHolder = _curHolder;
        if (firedHolder != null)
        {
            firedHolder.FadeOutStars(() => firedHolder.gameObject.SetActive(false));
        }

        _curHolder = starHolderList[(int)type];
        _curHolder.ResetStar();
        _curHolder.gameObject.SetActive(true);
    }

    public void UpdatePowerUpStars()
    {
        _curHolder.LightUpStar();
    }
}
