// Stand-in for NGUI's UIWidget: a drawn UI element (nothing is drawn here).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}
