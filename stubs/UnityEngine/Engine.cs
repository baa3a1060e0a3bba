// Stand-in for the Unity engine's player loop, for the host: a frame runs Start, FixedUpdate at
// 0.02 s of scaled time, Update, then the coroutines; a scene load allowed during the frame
// destroys the current objects and tells the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        const float FixedTime = 0.02f;

        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        internal static AsyncOperation pendingLoad;
        static float fixedTimeLeft;

        public static Action<string> onSceneLoaded;

        public static IEnumerable<GameObject> sceneObjects
        {
            get { return liveObjects.ToArray(); }
        }

        public static void RunFrame()
        {
            frameCount++;
            // Every frame is exactly 1/60 s of unscaled time here, whatever the real time; Unity
            // measures it.
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            SendToAll("Start");

            fixedTimeLeft += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            Time.deltaTime = FixedTime;
            while (fixedTimeLeft >= FixedTime)
            {
                fixedTimeLeft -= FixedTime;
                SendToAll("FixedUpdate");
            }
            Time.deltaTime = frameDelta;

            SendToAll("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && !coroutine.isWaiting && coroutine.stepFrame != frameCount)
                {
                    coroutine.Step();
                }
            }
            Input.keysDown.Clear();

            if (pendingLoad != null && pendingLoad.allowSceneActivation)
            {
                // Every live object is destroyed on load, with none kept, whereas Unity keeps
                // objects marked DontDestroyOnLoad.
                AsyncOperation load = pendingLoad;
                pendingLoad = null;
                Clear();
                load.isDone = true;
                onSceneLoaded?.Invoke(load.sceneName);
            }
        }

        // Sends an engine message to every enabled behaviour on an active object.
        public static void SendToAll(string message, params object[] args)
        {
            foreach (GameObject gameObject in liveObjects.ToArray())
            {
                foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
                {
                    if (gameObject.activeInHierarchy && behaviour.enabled && !gameObject.isDestroyed)
                    {
                        if (message == "Start")
                        {
                            if (behaviour.isStarted)
                            {
                                continue;
                            }
                            behaviour.isStarted = true;
                        }
                        behaviour.Call(message, args);
                    }
                }
            }
        }

        // Destroys every object of the current scene.
        public static void Clear()
        {
            foreach (GameObject gameObject in liveObjects.ToArray())
            {
                Object.Destroy(gameObject);
            }
            coroutines.Clear();
            pendingLoad = null;
        }

        internal static void StopCoroutines(GameObject gameObject)
        {
            coroutines.RemoveAll(coroutine => ReferenceEquals(coroutine.owner.gameObject, gameObject));
        }
    }
}
