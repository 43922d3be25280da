/*
 * Counts a duration down on an MEC coroutine and shows the remaining time each frame through
 * TextTimerView. At the end it raises TimerCompleted and shows zero.
 */
using System.Collections;
using MEC;
using UnityEngine;
using System.Collections.Generic;

public class TextTimerController : TimerControllerBase
{
    private TextTimerView timerView;

    protected override void Awake()
    {
        timerView = GetComponentInChildren<TextTimerView>();
    }

    public override void StartTimer(float chosenTime)
    {
        // Restarting kills the old countdown, so only one of them updates the text.
        StopTimer();
        timerDuration = chosenTime;
        timerCoroutine = Timing.RunCoroutine(TimerCountdown());
    }

    //Corrutina TextTimer
    private IEnumerator<float> TimerCountdown()
    {
        for (float currentTime = timerDuration; currentTime > 0; currentTime -= Time.deltaTime)
        {
            timerView.UpdateTimerText(currentTime);
            yield return Timing.WaitForOneFrame;
        }

        // Listeners run before the display is set to zero.
        TimerCompleted?.Invoke();

        timerView.UpdateTimerText(0);
        
        StopTimer();
    }

    public override void StopTimer()
    {
        Timing.KillCoroutines(timerCoroutine);
    }
}
