/*
 * Sets a Slider's value to 1 minus a time divided by the maximum given to SetMaxTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarTimerView : MonoBehaviour
{
    private Slider progressBar;
    private float maxTime;

    void Awake()
    {
        progressBar = GetComponent<Slider>();
    }

    public void SetMaxTime(float time)
    {
        maxTime = time;
    }

    public void UpdateTimerProgress(float timeRemaining)
    {
        // With maxTime 30 and 12 passed in, the value is 0.6.
        float progressNormalized = 1 - timeRemaining / maxTime;
        progressBar.value = progressNormalized;
    }
}
