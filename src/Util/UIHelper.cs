/*
 * Acts on every UITweener on the given object itself: the first helper rewinds each one and plays
 * it forward again, and the second rewinds each one and disables it.
 */
using UnityEngine;

namespace Assets.Scripts.Util
{
    public static class UIHelper
    {
        public static void ResetForwardTweener(GameObject target)
        {
            foreach (UITweener tweener in target.GetComponents<UITweener>())
            {
                tweener.ResetToBeginning();
                tweener.PlayForward();
            }
        }

        public static void ResetStopTweener(GameObject target)
        {
            foreach (UITweener tweener in target.GetComponents<UITweener>())
            {
                tweener.ResetToBeginning();
                tweener.enabled = false;
            }
        }
    }
}
