// Stand-in for the Unity engine's MonoBehaviour: coroutines, and the messages the engine sends by
// name (Awake when first active, Start, Update, FixedUpdate, OnApplicationPause).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        bool isAwake;
        internal bool isStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(coroutine => coroutine.owner == this);
        }

        internal void CallAwake()
        {
            if (isAwake)
            {
                return;
            }
            isAwake = true;
            Call("Awake");
        }

        internal void Call(string message, params object[] args)
        {
            Type[] types = Array.ConvertAll(args, arg => arg.GetType());
            MethodInfo method = null;
            for (Type type = GetType(); type != null && method == null; type = type.BaseType)
            {
                method = type.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, types, null);
            }
            method?.Invoke(this, args);
        }
    }
}
