// Stand-in for NGUI's UISlider: a change of its value (0 to 1) fires its onChange handlers while
// the slider is active; a change made by a handler fires them again once they have returned.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public List<Action> onChange = new List<Action>();
    float value;
    bool isNotifying, isChangedAgain;

    public float sliderValue
    {
        get { return value; }
        set
        {
            float clamped = Math.Clamp(value, 0f, 1f);
            if (clamped == this.value)
            {
                return;
            }
            this.value = clamped;
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            if (isNotifying)
            {
                isChangedAgain = true;
                return;
            }
            isNotifying = true;
            do
            {
                isChangedAgain = false;
                foreach (Action handler in onChange)
                {
                    handler();
                }
            }
            while (isChangedAgain);
            isNotifying = false;
        }
    }
}
