/*
 * Builds and animates a chain of stars joined by line renderers, one line for each adjacent pair.
 * PopulateLines or InitStarPower lays lines between consecutive stars, and LightUpStar brightens
 * the stars one by one in list order. FadeOutStars moves a shared particle system along the chain,
 * flashes the lines, then fades the lines and stars, and calls the stored callback once every
 * line's fade has finished. ResetStar clears the index, counter and callback so the sequence can
 * run again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PowerUpStarHolder : MonoBehaviour
{
    #region Variables
    [Space]
    public List<LineRenderer> lineRendList = new List<LineRenderer>();
    public List<PowerUpStar> starRectList = new List<PowerUpStar>();

    public LineRenderer starLinePrefab;

    [Header("Settings")]
    public Color startColor;
    public Color lightUpColor;
    [Space]
    public float initialWidth;
    public float lightUpWidth = .25f;

    [Space]
    public float fadeOutTimer = .5f;

    private int _curStarIndex = 0;
    private System.Action _storedCallback;
    private int _fadeOutCounter = 0;
    #endregion

    #region Main Methods

    #region Init Star Power
    public void InitStarPower()
    {
        //init line 
        for (int i = 0; i < lineRendList.Count; i++)
        {
            // Positions are in the holder's local space, matching the stars' localPosition values;
            // this loop reads starRectList[i + 1], so it needs at least one more star than lines.
            lineRendList[i].useWorldSpace = false;
            lineRendList[i].positionCount = 2;
            lineRendList[i].SetPosition(0, starRectList[i].transform.localPosition);
            lineRendList[i].SetPosition(1, starRectList[i + 1].transform.localPosition);

            Utility.SetStartAndEndColor(lineRendList[i], startColor);
            Utility.SetStartAndEndWidth(lineRendList[i], initialWidth);
        }


        for (int i = 0; i < starRectList.Count; i++)
        {
            starRectList[i].ResetStar();
        }

        gameObject.SetActive(false);
    }
    #endregion

    #region Reset Star

    public void ResetStar()
    {
        _curStarIndex = 0;
        _fadeOutCounter = 0;

        _storedCallback = null;

        for (int i = 0; i < starRectList.Count; i++)
        {
            starRectList[i].ResetStar();
        }

        for (int i = 0; i < lineRendList.Count; i++)
        {
            Utility.SetStartAndEndWidth(lineRendList[i], initialWidth);
        }
    }
    #endregion

    #region light up star
    public void LightUpStar()
    {
        // _curStarIndex must stay below starRectList.Count; each call advances it by one, and
        // ResetStar returns it to zero.
        starRectList[_curStarIndex].ShineStar();
        _curStarIndex += 1;
    }
    #endregion

    #region fade out star power
    public void FadeOutStars(System.Action callback)
    {
        var ps = PowerUpManager.instance.starDrawerParticle;

        ps.Play();
        Transform trans = ps.transform;

        _storedCallback = callback;
        Sequence seq = DOTween.Sequence();

        // The travel time is split evenly: with 5 stars, each leg takes 0.2 seconds and the four
        // legs take 0.8 seconds.
        float time = 1f / (starRectList.Count);


        // The particle starts on the first star, and each appended move carries it to the next
        // one.
        trans.position = starRectList[0].transform.position;

        for (int i = 0; i < starRectList.Count; i++)
        {
            if (i < starRectList.Count - 1)
            {
                Vector3 vec = starRectList[i+1].transform.position;
                seq.Append(trans.DOMove(vec, time).SetEase(Ease.Linear));
            }
        }

        seq.AppendCallback(() =>
        {
            for(int i = 0; i < lineRendList.Count; i++)
            { 
                Utility.SetStartAndEndColor(lineRendList[i], lightUpColor);
                seq.Join(lineRendList[i].DOColor(new Color2(startColor, startColor),
                    new Color2(lightUpColor, lightUpColor), .25f));
            }
           
        });

        seq.AppendCallback(() =>
        {
            for (int i = 0; i < lineRendList.Count; i++)
            {
                // Each line fades back to startColor after a 0.2 second delay, and its OnComplete
                // feeds FadeOutCounter, which counts finished lines.
                seq.Join(lineRendList[i].DOColor(new Color2(lightUpColor, lightUpColor),
                    new Color2(startColor, startColor), fadeOutTimer).SetDelay(.2f).OnComplete(() => FadeOutCounter()));          
            }

            for (int i = 0; i < starRectList.Count; i++)
            {
                // Stars fade over fadeOutTimer plus the same 0.2 seconds, so they end together
                // with the delayed line fades.
                starRectList[i].FadeOutStars(fadeOutTimer + .2f);
            }
        });
    }

    private void FadeOutCounter()
    {
        _fadeOutCounter += 1;
        // The callback fires only once the count reaches the number of lines, but the particle
        // system is stopped on every call.
        if (_fadeOutCounter >= lineRendList.Count && _storedCallback != null)
        {
            _storedCallback();
        }

        PowerUpManager.instance.starDrawerParticle.Stop();
    }

    #endregion

    #region Populate Star Stats

    public void PopulateLines()
    {
        for(int i = 1; i < starRectList.Count; i++)
        {
            var lineObj = Instantiate(starLinePrefab.gameObject, transform);
            lineObj.transform.localScale = Vector3.one;

            var lineRend = lineObj.GetComponent<LineRenderer>();
            lineRend.useWorldSpace = false;
            lineRend.positionCount = 2;

            lineRend.SetPosition(0, starRectList[i - 1].transform.localPosition);
            lineRend.SetPosition(1, starRectList[i].transform.localPosition);

            Utility.SetStartAndEndColor(lineRend, startColor);
            // New lines get a fixed 0.05 width rather than initialWidth, which InitStarPower and
            // ResetStar apply.
            Utility.SetStartAndEndWidth(lineRend, .05f);

            lineRendList.Add(lineRend);
        }
    }
    #endregion
    #endregion
}
