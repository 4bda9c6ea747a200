/*
 * Filters a sequence lazily, keeping the first element seen for each key.
 */
using System;
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class LinqExtensions
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>
            (this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var knownKeys = new HashSet<TKey>();

            foreach (var element in source)
            {
                // HashSet.Add returns false for a repeated key, so keys 1, 2, 1 yield only the
                // first two elements, in source order.
                if (knownKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }
    }
}
