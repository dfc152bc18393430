/*
 * Shares one static pool of List<T> per element type T. The pool gets a null first action and a
 * second action that clears a list.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UiEffect
{
    public static class UiEffectListPool<T>
    {
        static readonly UiEffectObjectPool<List<T>> s_ListPool = new UiEffectObjectPool<List<T>>(null, l => l.Clear());

        /// <summary>
        /// Hands out a list from the shared pool.
        /// </summary>
        public static List<T> Get()
        {
            return s_ListPool.Get();
        }

        public static void Release(List<T> toRelease)
        {
            s_ListPool.Release(toRelease);
        }
    }
}
