using System;
using UnityEngine;

// The mini game's timer.
public class MiniGameTopViewContainer : MonoBehaviour
{
    public UILabel timeLabel;
    Action onEnd;
    float remainTime;
    bool isTimer;

    public void Init(Action onEnd)
    {
        this.onEnd = onEnd;
        remainTime = GameDataBase.GetInstance().miniGamePlayTime;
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
        timeLabel.text = Mathf.CeilToInt(Mathf.Max(remainTime, 0)).ToString();
        if (remainTime <= 0)
        {
            isTimer = false;
            onEnd();
        }
    }
}
