/*
 * Formats a number of seconds as minutes, seconds and milliseconds in a TMP text.
 */
using UnityEngine;
using TMPro;

public class TextTimerView : MonoBehaviour
{
    private TMP_Text timerText;

    private void Awake()
    {
        timerText = GetComponent<TMP_Text>();
    }

    public void UpdateTimerText(float timeRemaining)
    {
        // Example: 75.5 gives 1, 15 and 500, shown as 01:15:500.
        int minutes = Mathf.FloorToInt(timeRemaining / 60);
        int seconds = Mathf.FloorToInt(timeRemaining % 60);
        int milliseconds = Mathf.FloorToInt((timeRemaining * 1000) % 1000);
        timerText.text = string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);
    }
}
