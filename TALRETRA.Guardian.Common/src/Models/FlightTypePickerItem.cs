/*
 * Provides the three flight type choices, Commercial, Recreational and Training, with titles from
 * the localized text resources. The list is cached together with the UI culture it was built in
 * and is rebuilt when that culture changes, so titles follow a language switch.
 */
using System.Collections.Generic;
using System.Globalization;

namespace TALRETRA.Guardian.Common.Models
{
    public class FlightTypePickerItem : PickerItem<FlightTypeEnum>
    {
        private static CultureInfo _listCulture = CultureInfo.CurrentUICulture;

        private static List<FlightTypePickerItem> _types = GenerateTypes();

        public static List<FlightTypePickerItem> Types
        {
            get
            {
                // CultureInfo equality compares name and CompareInfo, so reapplying the same
                // culture keeps the cached list.
                if (CultureInfo.CurrentUICulture.Equals(_listCulture))
                {
                    return _types;
                }

                return _types = GenerateTypes();
            }
        }

        /// <summary>
        /// Public, so a caller can force a rebuild. Doing so also updates the cached culture stamp
        /// and the cached list.
        /// </summary>
        public static List<FlightTypePickerItem> GenerateTypes()
        {
            _listCulture = CultureInfo.CurrentUICulture;
            // Each call makes new item instances, so items held from an earlier list are not the
            // same references as the new ones.
            return _types = new List<FlightTypePickerItem>()
            {
                new FlightTypePickerItem()
                {
                    Title = TextResources.FlightType_Commercial, Value = FlightTypeEnum.Commercial
                },
                new FlightTypePickerItem()
                {
                    Title = TextResources.FlightType_Recreational, Value = FlightTypeEnum.Recreational
                },
                new FlightTypePickerItem()
                {
                    Title = TextResources.FlightType_Training, Value = FlightTypeEnum.Training
                }
            };
        }
    }
}
