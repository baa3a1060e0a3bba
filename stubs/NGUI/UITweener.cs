// Stand-in for NGUI's UITweener: plays nothing, keeps its direction.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public bool isForward;

    public void PlayForward()
    {
        enabled = true;
        isForward = true;
    }

    public void PlayReverse()
    {
        enabled = true;
        isForward = false;
    }

    public void ResetToBeginning()
    {
    }
}
