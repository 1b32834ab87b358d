using System;
using UnityEngine;

// Counts the time to drive down while shouldCount and raises TimeTrialTimeIsOut once at zero.
public class TimeTrialTimer : MonoBehaviour
{
    public UILabel TimerLabel;

    public bool shouldCount;

    public event Action<TimeTrialTimer> TimeTrialTimeIsOut;

    private float timeLeft;

    public void SetTimeToDrive(float seconds)
    {
        timeLeft = seconds;
        shouldCount = true;
        ShowTime();
    }

    void Update()
    {
        if (!shouldCount)
            return;

        timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);
        ShowTime();
        if (timeLeft <= 0)
        {
            shouldCount = false;
            TimeTrialTimeIsOut.CallCallback(this);
        }
    }

    // m:ss, whole seconds rounded up.
    void ShowTime()
    {
        int seconds = (int)Math.Ceiling(timeLeft);
        TimerLabel.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }
}
