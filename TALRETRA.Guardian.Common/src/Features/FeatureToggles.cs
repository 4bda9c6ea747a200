/*
 * Keeps one shared FeatureToggle per feature type, created on first request. Every toggle is
 * backed by the same local-storage store.
 */
using System;
using System.Collections.Concurrent;

namespace TALRETRA.Guardian.Common.Features
{
    public static class FeatureToggles
    {
        private static readonly ConcurrentDictionary<Type, FeatureToggle> _features =  new ConcurrentDictionary<Type, FeatureToggle>();
        private static readonly IFeatureStore _store = new LocalStorageFeatureStore();

        public static FeatureToggle Feature<T>() where T : IFeature, new()
        {
            // Under concurrent first calls GetOrAdd may run the factory more than once, but only
            // one toggle is kept and handed to every caller.
            return _features.GetOrAdd(typeof(T), (type) => new FeatureToggle(new T(), _store));
        }
        
    }
}
