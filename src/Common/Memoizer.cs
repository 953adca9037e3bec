/*
 * Wraps a two-argument function in a cache owned by the returned delegate and keyed by a Tuple of
 * the arguments. Tuples compare by value, so an equal pair reuses the first result, and entries
 * are never removed.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Common
{
    public static class Memoizer
    {
        /// <summary>
        /// The same function, computing each pair of arguments once.
        /// </summary>
        public static Func<T1, T2, TResult> MemoizeFast<T1, T2, TResult>(Func<T1, T2, TResult> func)
        {
            var cache = new Dictionary<Tuple<T1, T2>, TResult>();
            return (a, b) =>
            {
                var key = Tuple.Create(a, b);
                TResult result;
                if (!cache.TryGetValue(key, out result))
                {
                    result = func(a, b);
                    cache[key] = result;
                }
                return result;
            };
        }
    }
}
