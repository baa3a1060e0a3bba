// Stand-in for the Unity engine's MonoBehaviour: coroutines, and the messages the engine sends by
// name (Awake when first active, Start, Update, FixedUpdate, OnApplicationPause).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messageMethods = new Dictionary<(Type, string), MethodInfo>();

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

        // Each message keeps one argument list, so a type's method is looked up once.
        internal void Call(string message, params object[] args)
        {
            MethodInfo method;
            if (!messageMethods.TryGetValue((GetType(), message), out method))
            {
                Type[] types = Array.ConvertAll(args, arg => arg.GetType());
                for (Type type = GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, types, null);
                }
                messageMethods[(GetType(), message)] = method;
            }
            method?.Invoke(this, args);
        }
    }
}
