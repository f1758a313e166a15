/*
 * Stateless helpers, mostly extension methods. They set one component of a UI or LineRenderer
 * value, map a position from one RectTransform into another, and format TimeSpans as text.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Utility
{
    public static void SetAnchorPosX(this RectTransform rect, float newX)
    {
        // anchoredPosition returns a copy of the Vector2, so the field is changed on a local copy
        // and assigned back. Writing to .x on the property directly does not compile.
        Vector2 currentPos = rect.anchoredPosition;
        currentPos.x = newX;
        rect.anchoredPosition = currentPos;
    }

    public static void SetAnchorPosY(this RectTransform rect, float newY)
    {
        Vector2 currentPos = rect.anchoredPosition;
        currentPos.y = newY;
        rect.anchoredPosition = currentPos;
    }

    public static void SetImageAlpha(this Image image, float newAlpha)
    {
        Color startColor = image.color;
        startColor.a = newAlpha;
        image.color = startColor;
    }

    public static void SetXDeltaSize(this Image image, float newX)
    {
        Vector2 startSize = image.rectTransform.sizeDelta;
        startSize.x = newX;
        image.rectTransform.sizeDelta = startSize;
    }

    public static void SetYDeltaSize(this RectTransform rect, float newY)
    {
        Vector2 startSize = rect.sizeDelta;
        startSize.y = newY;
        rect.sizeDelta = startSize;
    }

    public static void SetTextAlpha(this TextMeshProUGUI text, float newAlpha)
    {
        Color startColor = text.color;
        startColor.a = newAlpha;
        text.color = startColor;
    }

    public static Vector2 SwitchToRectTransform(RectTransform from, RectTransform to)
    {
        Vector2 localPoint;
        Vector2 screenP = RectTransformUtility.WorldToScreenPoint(null, from.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenP, null, out localPoint);
        // This is the offset from the pivot to the rect centre. xMin equals minus pivot.x times
        // width, so a width of 200 gives 100 with pivot 0 and 0 with pivot 0.5.
        Vector2 pivotDerivedOffset = new Vector2(to.rect.width * 0.5f + to.rect.xMin, to.rect.height * 0.5f + to.rect.yMin);
        // The scaled local point is added to the target's anchoredPosition, and the centre offset
        // is subtracted.
        localPoint = new Vector2(localPoint.x * to.localScale.x, localPoint.y * to.localScale.y);

        // Calc with derived offsets
        return to.anchoredPosition + localPoint - pivotDerivedOffset;
    }

    public static float GetOffScreenXPos(RectTransform rect, float screenWidth)
    {
        float finalPos = rect.anchoredPosition.x;
        // The rect moves one screen width right plus half its width. With x 50, screen width 1080
        // and width 200, the result is 1230.
        finalPos += screenWidth + (rect.sizeDelta.x / 2);
        return finalPos;
    }

    public static string FormatStringForTimeSpan(TimeSpan time)
    {
        // Only the Hours, Minutes and Seconds components are used, so days are dropped: 25 hours
        // formats as 01:00:00.
        return string.Format("{0}:{1}:{2}", time.Hours.ToString("00"), time.Minutes.ToString("00"), time.Seconds.ToString("00"));
    }

    public static string FormatStringForTimeSpanWithLetters(TimeSpan time)
    {
        // The largest non-zero unit is shown with the next unit down, so 1 h 5 min 30 s gives "1 h
        // 5 m". A zero span falls through to the 00:00:00 form.
        if (time.Hours > 0)
        {
            return string.Format("{0} h {1} m", time.Hours.ToString("0"), time.Minutes.ToString("0"));
        }
        else if (time.Minutes > 0)
        {
            return string.Format("{0} m, {1} s", time.Minutes.ToString("0"), time.Seconds.ToString("0"));
        }
        else if (time.Seconds > 0)
        {
            return string.Format("{0} s", time.Seconds.ToString("0"));
        }
        else
        {
            return FormatStringForTimeSpan(time);
        }
    }

    public static void SetStartAndEndColor(this LineRenderer line, Color tColor)
    {
        line.startColor = tColor;
        line.endColor = tColor;
    }

    public static void SetStartAndEndWidth(this LineRenderer line, float tWidth)
    {
        line.startWidth = tWidth;
        line.endWidth = tWidth;
    }

    public static void LogMessage(UnityEngine.Object obj, string message, LogType logType = LogType.Log)
    {
    }
}
