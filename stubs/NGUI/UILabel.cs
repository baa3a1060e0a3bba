// Stand-in for NGUI's UILabel.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
}
