/*
 * Holds the on/off state of one feature in memory and writes every change back to the store. The
 * state is seeded at construction from the store or, when the store returns null, from the
 * feature's default.
 */
namespace TALRETRA.Guardian.Common.Features
{
    public class FeatureToggle
    {
        private bool _enabled;
        private readonly IFeatureStore _store;
        private readonly IFeature _feature;

        public FeatureToggle(IFeature feature, IFeatureStore store)
        {
            _feature = feature;
            _store = store;
            _enabled = _store.Load(_feature) ?? _feature.DefaultValue;
        }
        
        public string Name => _feature.Name;

        public string DisplayName => _feature.DisplayName;
        
        public bool IsEnabled
        {
            get => _enabled;
            set
            {
                // Assigning the current value again returns early, so the store is written only
                // when the value actually changes.
                if (IsEnabled == value) { return; }

                _enabled = value;
                _store.Save(_feature, value);
            }
        }
    }
}
