/*
 * Shows a short floating text at a world position and hands itself back to PlayerManager's pool
 * when its timer runs out. The text is either a random praise line with a +10 suffix or the name
 * of a power-up. Each Show method turns off the countdown, plays an entry tween and turns the
 * countdown back on only in the tween's OnComplete, so the display time is counted after the
 * animation.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class FlavorTextScript : MonoBehaviour
{
    public TextMeshPro displayText;
    private float _timer;
    private bool _isActive;

    [Header("Settings")]
    public float displayTime = 2;
    public float powerDisplayTime = 5;
    public List<string> flavorString = new List<string>();

    void Update()
    {
        if (_isActive)
        {
            _timer -= Time.deltaTime;

            if (_timer <= 0)
            {
                // Neither _isActive nor the timer is reset here, so this call repeats every frame
                // until _isActive is cleared or the object is disabled.
                PlayerManager.instance.PoolFlavorText(this);
            }
        }
    }

    public void ShowFlavorText(Vector3 spawnPos)
    {
        _isActive = false;
        _timer = displayTime;

        gameObject.SetActive(true);
        transform.position = spawnPos;
        // Random.Range with int bounds excludes the upper bound, so any index in the list can be
        // picked. An empty list makes the indexer throw.
        displayText.text = flavorString[Random.Range(0, flavorString.Count)];
        displayText.text += "<color=yellow>\n+10</color>";
        displayText.transform.DOComplete();
        displayText.transform.DOJump(transform.position, 0.5f, 1, 0.2f).OnComplete(() => { _isActive = true; });
    }

    public void ShowPowerUpText(PowerUpType type, Vector3 spawnPos)
    {
        _isActive = false;
        _timer = powerDisplayTime;

        gameObject.SetActive(true);
        transform.position = spawnPos;

        // A type not matched below leaves the text empty.
        string flavorString = string.Empty;

        if (type == PowerUpType.ChainLightning)
        {
            flavorString = "CHAIN LIGHTNING!";
        }
        else if (type == PowerUpType.ShatterRock)
        {
            flavorString = "SHATTER FIRE!";
        }
        else if (type == PowerUpType.Shield)
        {
            flavorString = "SHIELD!";
        }
        else if (type == PowerUpType.SuperNova)
        {
            flavorString = "SUPER NOVA!";
        }

        displayText.text = flavorString;
        displayText.transform.DOComplete();
        displayText.transform.localScale = Vector3.one * 3;
        displayText.transform.DOScale(1, 0.8f).SetEase(Ease.OutExpo).OnComplete(() => { _isActive = true; });
    }

    public void DisableText()
    {
        displayText.transform.DOComplete();
        _isActive = false;
    }
}
