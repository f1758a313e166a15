/*
 * Extends the UI Button so other code can attach one plain callback each for pointer down, exit
 * and click. Every override runs the base Button behaviour first, then the stored callback if one
 * is set.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BetterButton : Button
{
    private Action _pointerDown;
    private Action _pointerExit;
    private Action _pointerClick;

    public void AddPointerDownListener(Action callback)
    {
        // Assigning replaces any earlier callback, so only the last one registered for each event
        // runs.
        _pointerDown = callback;
    }

    public void AddPointerExitListener(Action callback)
    {
        _pointerExit = callback;
    }

    public void AddPointerClickListener(Action callback)
    {
        _pointerClick = callback;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        if (_pointerDown != null)
            _pointerDown();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        if (_pointerExit != null)
            _pointerExit();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        if (_pointerClick != null)
            _pointerClick();
    }
}
