/*
 * Builds picker entries for the emergency reasons listed in settings. Each entry's title comes
 * from a localized resource string keyed by the reason's EnumMember value, and reasons without
 * such a string are left out of the list.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Settings;

namespace TALRETRA.Guardian.Common.Models.Emergency
{
    public class EmergencyReasonPickerItem : PickerItem<EmergencyReason>
    {
        /// <summary>
        /// Captured once, when the class is first used, so a later change of UI culture does not
        /// change the language of the titles.
        /// </summary>
        private static CultureInfo _listCulture = CultureInfo.CurrentUICulture;
        private static readonly string _resourceStringNamePrefix = $"{nameof(EmergencyReason)}";

        /// <summary>
        /// Rebuilt on every read, so each access returns a new list.
        /// </summary>
        public static List<EmergencyReasonPickerItem> EmergencyReasons => GenerateEmergencyReasons();

        private static List<EmergencyReasonPickerItem> GenerateEmergencyReasons()
        {
            var items = Settings.Settings.EmergencyReasons
                .Select(e =>
                    {
                        var emergencyReasonName = e.GetEnumMemberValue();
                        // For an EnumMember value X the key is "EmergencyReason_X"; a reason with
                        // no EnumMember attribute gives the key "EmergencyReason_".
                        var stringKeyName = $"{_resourceStringNamePrefix}_{emergencyReasonName}";
                        var titleText = TextResources.ResourceManager.GetString(stringKeyName, _listCulture);
                        return new EmergencyReasonPickerItem
                        {
                            Title = titleText,
                            Value = e
                        };
                    }
                );

            // Drops reasons whose key is missing or maps to an empty string, since those titles
            // come back null or empty.
            return items.Where(x=>!string.IsNullOrEmpty(x.Title)).ToList();
        }
    }
}
