/*
 * Base class for animated panels. OpenPanel and ClosePanel finish any running sequence, create a
 * fresh one in _seq and start the subclass routine that appends to it.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public abstract class UIPanel : MonoBehaviour
{
    protected Sequence _seq;

    public void OpenPanel(Action callback = null)
    {
        gameObject.SetActive(true);

        if (_seq == null)
            _seq = DOTween.Sequence();
        // Complete(true) jumps the previous animation to its end and fires its callbacks, so
        // subclasses always build on an empty sequence.
        _seq.Complete(true);
        _seq = DOTween.Sequence();
        StartCoroutine(OpenPanelRoutine(callback));
    }

    public void ClosePanel(Action callback = null)
    {
        if (_seq == null)
            _seq = DOTween.Sequence();
        _seq.Complete(true);
        _seq = DOTween.Sequence();
        StartCoroutine(ClosePanelRoutine(callback));
    }

    public virtual void InitializePanel()
    {
        gameObject.SetActive(false);
        InitPanel();
    }

    public virtual void TriggerAndroidBack()
    {
        // Back presses reach inactive panels but are ignored there.
        if (!gameObject.activeInHierarchy)
            return;

        OnAndroidBack();
    }

    protected abstract void InitPanel();
    public abstract IEnumerator OpenPanelRoutine(Action callback);
    public abstract IEnumerator ClosePanelRoutine(Action callback);
    public virtual void OnAndroidBack() { }
}
