// Stand-in for NGUI's TweenColor.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color to = Color.white;
}
