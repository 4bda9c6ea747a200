/*
 * Mirrors a feature toggle's display name and enabled state for binding, and writes enabled
 * changes back to the toggle.
 */
using TALRETRA.Guardian.Common.Features;
using Xamarin.Forms.Internals;

namespace TALRETRA.Guardian.Common.Models
{
    public class FeatureToggleModel 
    {
        bool _enabled;
        private readonly FeatureToggle _featureToggle;

        public FeatureToggleModel()
        {
        }

        public FeatureToggleModel(FeatureToggle toggle)
        {
            _featureToggle = toggle;
            // Assigning through the property also writes the same value back to the toggle.
            Enabled = toggle.IsEnabled;
            DisplayName = toggle.DisplayName;
        }

        public string DisplayName { get; set; }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                // With the parameterless constructor there is no toggle, so only the local flag
                // changes.
                if(null != _featureToggle)
                {
                    _featureToggle.IsEnabled = value;
                }
                
                _enabled = value;
            }
        }
    }
}
