// Stand-in for NGUI's UIEventListener: the host's press and release of a button.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    public BoolDelegate onPress;
}
