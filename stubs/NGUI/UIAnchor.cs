// Stand-in for NGUI's UIAnchor.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
}
