/*
 * Base for countdown controllers. Each subclass fetches its view in Awake and runs one MEC
 * coroutine held in timerCoroutine.
 */
using System;
using MEC;
using UnityEngine; 

public abstract class TimerControllerBase : MonoBehaviour
{
    public Action TimerCompleted;
    
    protected float timerDuration;
    
    protected CoroutineHandle timerCoroutine;

    protected abstract void Awake();

    public abstract void StartTimer(float chosenTime);

    public abstract void StopTimer();
}
