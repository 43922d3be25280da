/*
 * Drives a Slider view with an MEC countdown. StartTimer stops any running countdown and sets the
 * view's maximum. The countdown then passes the elapsed time each frame and the full duration at
 * the end. It never raises TimerCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class ProgressBarTimerController : TimerControllerBase
{
    private ProgressBarTimerView progressBarTimerView;
    protected override void Awake()
    {
        progressBarTimerView = GetComponentInChildren<ProgressBarTimerView>();
    }

    /// <summary>
    /// Calling again stops the previous countdown first.
    /// </summary>
    public override void StartTimer(float chosenTime)
    {
        StopTimer();
        timerDuration = chosenTime;
        progressBarTimerView.SetMaxTime(timerDuration);
        timerCoroutine = Timing.RunCoroutine(TimerCountdown());
    }

    //Corrutina Progress Bar
    private IEnumerator<float> TimerCountdown()
    {
        // Elapsed time counts up from 0, so the view's 1 - t/max drains the bar from full to
        // empty.
        for (float currentTime = 0; currentTime < timerDuration; currentTime += Time.deltaTime)
        {
            progressBarTimerView.UpdateTimerProgress(currentTime);
            yield return Timing.WaitForOneFrame;
        }
        
        progressBarTimerView.UpdateTimerProgress(timerDuration);

        StopTimer();
    }

    public override void StopTimer()
    {
        Timing.KillCoroutines(timerCoroutine);
    }
}
