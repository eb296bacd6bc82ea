/*
 * Countdown bar: StartCountDown sets a duration and runs a coroutine that shrinks the bar's clip
 * width from full to empty, then raises evtTimeFinished. Clicks and MakeItHalf shorten the
 * remaining wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ContinueRaceBarTimer : MonoBehaviour
{
    public tk2dClippedSprite bar;
    public tk2dUIItem btn;

    public event System.Action evtTimeFinished;

    float _time;
    float _timePassed;

    private void OnEnable()
    {
        btn.OnClick += OnClick;
    }

    private void OnDisable()
    {
        btn.OnClick -= OnClick;
    }

    void OnClick()
    {
        Debug.Log("aici");
        // Skips half of the remaining time: with 4 of 10 seconds passed, a click moves it to 7.
        _timePassed = _timePassed + (_time- _timePassed)/2f;
    }

    void Start()
    {
        bar.ClipRect = new Rect(0, 0, 1, 1);
    }

    public void StartCountDown(float newTime)
    {
        _time = newTime;
        _timePassed = 0;

        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        while (_timePassed < _time)
        {
            _timePassed += tk2dUITime.deltaTime;
            // The clip width is the fraction of time left, e.g. 1 - 2.5/5 = 0.5 halfway through a
            // 5 second countdown.
            bar.ClipRect = new Rect(0,0, 1 - _timePassed / _time, 1);

            yield return null;
        }

        if (evtTimeFinished!=null)
        {
            evtTimeFinished();
        }
    }

    /// <summary>
    /// Halving the total can drop it below the time already passed, and the loop then ends on its
    /// next check.
    /// </summary>
    public void MakeItHalf()
    {
        _time = _time / 2f;
    }
}
