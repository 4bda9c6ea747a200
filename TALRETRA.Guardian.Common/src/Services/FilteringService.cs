/*
 * Keeps the map's layer switches and decides which features are drawn. UpdateAvailableFilters
 * builds switches from the show filters in the map data. IsVisible reads the switches, or the
 * saved choices for names that have no switch yet. SetFilter and ResetToDefaults change the
 * switches and the saved choices together. A single lock guards the switch list, the colour table
 * and the lazily loaded choices. Changes are saved and announced through FiltersChanged only after
 * that lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// The map's layer switches. Map data names the filters each feature belongs to; every filter
    /// seen becomes a switch that starts at the filter's default and keeps the user's choice
    /// across launches. A feature is shown while all of its filters, and their parents, are on.
    /// </summary>
    public class FilteringService
    {
        /// <summary>
        /// Local storage key under which the user's choices (filter name to on/off) are saved.
        /// </summary>
        private const string ChoicesKey = "MapFilterChoices";

        /// <summary>
        /// Shared instance used by the app, backed by the app's local storage.
        /// </summary>
        public static FilteringService Instance = new FilteringService(LocalStorageService.Instance);

        /// <summary>
        /// Guards _filters, _onColors and _choices; every public member takes it before touching
        /// them.
        /// </summary>
        private readonly object _gate = new object();
        private readonly ILocalStorageService _localStorage;
        /// <summary>
        /// Every switch ever seen, in the order first met; switches are never removed, only marked
        /// absent from the current data.
        /// </summary>
        private readonly List<MenuFilterModel> _filters = new List<MenuFilterModel>();
        /// <summary>
        /// Colour each switch shows while on, keyed by filter name; a null entry means it always
        /// shows the off colour.
        /// </summary>
        private readonly Dictionary<string, string> _onColors = new Dictionary<string, string>();
        /// <summary>
        /// Null until Choices is first read; after that it holds only names the user set
        /// explicitly.
        /// </summary>
        private Dictionary<string, bool> _choices;

        public FilteringService(ILocalStorageService localStorage)
        {
            _localStorage = localStorage;
        }

        public event EventHandler FiltersChanged;

        public List<MenuFilterModel> FilterItems
        {
            get
            {
                lock (_gate)
                {
                    // Returns a copy of the list, so callers can enumerate it without the lock;
                    // the MenuFilterModel objects themselves are still shared with this service.
                    return _filters.ToList();
                }
            }
        }

        /// <summary>
        /// Adds a switch for every filter in the data not seen before and marks which switches
        /// the current data uses.
        /// </summary>
        public void UpdateAvailableFilters(IEnumerable<AAFeature> features)
        {
            // True when any switch is added or any switch's presence flag flips; only then is
            // FiltersChanged raised.
            bool changed = false;
            lock (_gate)
            {
                var present = new HashSet<string>();
                foreach (var filter in features.SelectMany(GetShowFilters))
                {
                    present.Add(filter.Name);
                    // A parent gets its own switch, on by default with no colour and its name as
                    // display name. It is added before its child, so it precedes the child in the
                    // list.
                    if (!string.IsNullOrEmpty(filter.ParentName))
                    {
                        present.Add(filter.ParentName);
                        changed |= AddFilter(filter.ParentName, filter.ParentName, null, null, true);
                    }

                    // Only the first occurrence of a name creates a switch; later features with
                    // the same name cannot change its display name, colour or default.
                    changed |= AddFilter(filter.Name, filter.DisplayName, filter.ParentName, filter.Color, filter.Active);
                }

                // Switches not used by the current data stay in the list with
                // IsPresentInCurrentData false, so their state survives until the data uses them
                // again.
                foreach (var filter in _filters)
                {
                    var isPresent = present.Contains(filter.Title);
                    changed |= filter.IsPresentInCurrentData != isPresent;
                    filter.IsPresentInCurrentData = isPresent;
                }
            }

            if (changed)
            {
                // Raised after the lock is released, so handlers never run while holding it.
                FiltersChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsVisible(AAFeature feature)
        {
            lock (_gate)
            {
                // A feature with no show filters passes All on an empty sequence and is always
                // visible. With filter A under parent P, it shows only when both A and P are on.
                return GetShowFilters(feature).All(f => IsOn(f.Name, f.Active) && (string.IsNullOrEmpty(f.ParentName) || IsOn(f.ParentName, true)));
            }
        }

        public void SetFilter(MenuFilterModel filter, bool value)
        {
            lock (_gate)
            {
                // A switch set to the state it already has (as when its cell is bound) changes nothing.
                if ((Choices.TryGetValue(filter.Title, out var current) ? current : filter.InitialValue) == value)
                {
                    return;
                }

                // The switch and the saved choice are updated under the same lock, so IsVisible
                // never sees one without the other.
                SetValue(filter, value);
                Choices[filter.Title] = value;
            }

            SaveAndNotify();
        }

        public void ResetToDefaults()
        {
            lock (_gate)
            {
                foreach (var filter in _filters)
                {
                    // Choices is cleared after this loop, so the saved store ends up empty and
                    // every switch falls back to InitialValue.
                    SetValue(filter, filter.InitialValue);
                }

                Choices.Clear();
            }

            SaveAndNotify();
        }

        /// <summary>
        /// Loaded from storage on first use and cached; a missing entry starts an empty dictionary.
        /// Callers must hold _gate.
        /// </summary>
        private Dictionary<string, bool> Choices =>
            _choices ??= _localStorage.Get<Dictionary<string, bool>>(ChoicesKey) ?? new Dictionary<string, bool>();

        private static IEnumerable<FeatureFilterModel> GetShowFilters(AAFeature feature)
        {
            // Features without a "filters" property have no show filters; a null Filters array
            // counts as empty too. Only entries with IsShowFilter and a non-empty Name are kept.
            if (!feature.HasProperty("filters"))
            {
                return Enumerable.Empty<FeatureFilterModel>();
            }

            return (feature.Filters ?? new FeatureFilterModel[0]).Where(f => f.IsShowFilter && !string.IsNullOrEmpty(f.Name));
        }

        private bool AddFilter(string name, string displayName, string parentName, string color, bool defaultValue)
        {
            // Returns false for a name that already has a switch; the caller ORs the result into
            // its changed flag.
            if (_filters.Any(f => f.Title == name))
            {
                return false;
            }

            // The colour is recorded before SetValue so the new switch's colour is resolved from
            // it.
            _onColors[name] = color;
            var filter = new MenuFilterModel
            {
                Title = name,
                DisplayName = displayName ?? name,
                ParentName = parentName,
                InitialValue = defaultValue
            };
            // A saved choice overrides the data's default; e.g. a filter defaulting to on that the
            // user turned off starts off.
            SetValue(filter, Choices.TryGetValue(name, out var chosen) ? chosen : defaultValue);
            _filters.Add(filter);
            return true;
        }

        private void SetValue(MenuFilterModel filter, bool value)
        {
            filter.Value = value;
            _onColors.TryGetValue(filter.Title, out var onColor);
            // The on-colour is used only when the switch is on and a colour was given; otherwise
            // the settings' off colour is used.
            filter.FilterColor = value && onColor != null ? onColor : Settings.Settings.Current.FilterOffDefaultColor;
        }

        private bool IsOn(string name, bool defaultValue)
        {
            var filter = _filters.FirstOrDefault(f => f.Title == name);
            // Falls back from the switch's value, to the saved choice, to the given default, so
            // names without a switch still respect what the user chose.
            return filter?.Value ?? (Choices.TryGetValue(name, out var chosen) ? chosen : defaultValue);
        }

        private void SaveAndNotify()
        {
            Dictionary<string, bool> choices;
            lock (_gate)
            {
                // The dictionary is copied under the lock, so the background save does not read it
                // while later changes are being made.
                choices = new Dictionary<string, bool>(Choices);
            }

            // The save is not awaited; the event fires right away, even if the save later fails.
            _localStorage.InsertOrReplace(ChoicesKey, choices).FireAndForgetSafeAsync();
            FiltersChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
