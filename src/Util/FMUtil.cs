/*
 * Restarts an object's tweeners through UIHelper and turns 0–255 channels into a Color, e.g. 51
 * gives 0.2f.
 */
using UnityEngine;

namespace Assets.Scripts.Util
{
    public static class FMUtil
    {
        public static void ResetTweener(GameObject target)
        {
            UIHelper.ResetForwardTweener(target);
        }

        public static Color ColorPercentFromBinary(int r, int g, int b, int a)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }
    }
}
