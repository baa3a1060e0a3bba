/*
 * Counts down by frame time once StartTimmer is called, showing whole seconds. It stops itself
 * before calling OnTimeOver, so the end fires once. ResetTimer sets a new time and leaves the
 * timer stopped.
 */
using UnityEngine;

// A top view's countdown, shown in timeLabel; at 0 it calls OnTimeOver.
public abstract class TopViewTimer : MonoBehaviour
{
    public UILabel timeLabel;
    protected bool isTimer;
    float remainTime;

    protected void ResetTimer(float playTime)
    {
        remainTime = playTime;
        isTimer = false;
        timeLabel.text = remainTime.ToString("0");
    }

    public void StartTimmer()
    {
        isTimer = true;
    }

    void Update()
    {
        if (!isTimer)
        {
            return;
        }

        remainTime -= Time.deltaTime;
        // Rounded up and floored at 0: 4.2 seconds left shows 5, and an overshoot to -0.01 shows
        // 0.
        timeLabel.text = Mathf.CeilToInt(Mathf.Max(remainTime, 0)).ToString();
        if (remainTime <= 0)
        {
            isTimer = false;
            OnTimeOver();
        }
    }

    protected abstract void OnTimeOver();
}
