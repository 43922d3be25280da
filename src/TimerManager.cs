/*
 * Key controls for both timers: releasing S starts the text and progress timers at 30 seconds, and
 * releasing D stops both.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    [SerializeField]
    private TextTimerController textTimer;
    [SerializeField]
    private ProgressBarTimerController progressTimer;


    // Update is called once per frame
    void Update()
    {
          
        if (Input.GetKeyUp(KeyCode.S))
    {
        textTimer.StartTimer(30);
        progressTimer.StartTimer(30);
    }

    if (Input.GetKeyUp(KeyCode.D))
    {
        textTimer.StopTimer();
        progressTimer.StopTimer();
    }

    }

    
}
