// Stand-in for the Unity engine's Coroutine: a routine stepped once a frame, or once its
// WaitForSeconds has passed in scaled time.
using System.Collections;

namespace UnityEngine
{
    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        float resumeTime;
        internal int stepFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool isWaiting
        {
            get { return Time.time < resumeTime; }
        }

        internal void Step()
        {
            stepFrame = Engine.frameCount;
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeTime = wait == null ? 0f : Time.time + wait.seconds;
        }
    }
}
