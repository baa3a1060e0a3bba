/*
 * Counts down from miniGamePlayTime and calls the action given to Init at zero; Init must come
 * before StartTimmer.
 */
using System;

// The mini game's timer.
public class MiniGameTopViewContainer : TopViewTimer
{
    Action onEnd;

    public void Init(Action onEnd)
    {
        this.onEnd = onEnd;
        ResetTimer(GameDataBase.GetInstance().miniGamePlayTime);
    }

    protected override void OnTimeOver()
    {
        onEnd();
    }
}
