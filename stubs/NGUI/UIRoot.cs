// Stand-in for NGUI's UIRoot.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public bool fitWidth;
    public bool fitHeight = true;
    public int manualWidth = 1280;
}
