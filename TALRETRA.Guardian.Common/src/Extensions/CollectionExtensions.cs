using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class CollectionExtensions
    {
        /// <c>true</c> Will overwrite present key in source with key from range,
        /// <c>false</c> Will preserver key in source if present.
        public static IDictionary<TKey, TValue> AddRange<TKey, TValue>(this IDictionary<TKey, TValue> source, IDictionary<TKey, TValue> range, bool overwrite = true)
        {
            // Mutates and returns source; range must not be null. Duplicate handling follows the
            // overwrite flag.
            foreach (var (key, value) in range)
            {
                // With overwrite false, existing keys keep their value; new keys are always added.
                if (overwrite || !source.ContainsKey(key))
                {
                    source[key] = value;
                }
            }

            return source;
        }
    }
}
