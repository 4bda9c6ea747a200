/*
 * Persists feature flags in the local storage service under a key built from the feature's name.
 * Load returns null for a key never saved, which lets FeatureToggle fall back to the feature's
 * default.
 */
using TALRETRA.Guardian.Common.Services;

namespace TALRETRA.Guardian.Common.Features
{
    using Extensions;

    public class LocalStorageFeatureStore : IFeatureStore
    {
        private readonly LocalStorageService _localStorage = LocalStorageService.Instance;

        public bool? Load(IFeature feature)
        {
            var name = GetFeatureName(feature);

            if (!_localStorage.HasKey(name)) { return null; }

            return _localStorage.Get<bool>(name);
        }

        public void Save(IFeature feature, bool enabled)
        {
            // The write is started without being awaited, so Save returns before the value is
            // stored.
            _localStorage.InsertOrReplace(GetFeatureName(feature), enabled).FireAndForgetSafeAsync();
        }

        /// <summary>
        /// nameof(feature) is the parameter name, so the key is "feature." plus Name; for example,
        /// multi_language is stored as "feature.multi_language".
        /// </summary>
        private static string GetFeatureName(IFeature feature) => $"{nameof(feature)}.{feature.Name}";
    }
}
