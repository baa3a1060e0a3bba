// Stand-in for NGUI's NGUIMath.
using UnityEngine;

public static class NGUIMath
{
    // 0xRRGGBBAA to a color.
    public static Color HexToColor(uint value)
    {
        return new Color((value >> 24 & 0xFF) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
    }
}
