/*
 * Supplies the picker list of airframe types, with titles taken from localized text resources. The
 * list is cached and rebuilt only when the current UI culture differs from the culture it was last
 * built under.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
namespace TALRETRA.Guardian.Common.Models
{
    public class AirframeTypePickerItem : PickerItem<AirFrameType>
    {
        public static List<AirframeTypePickerItem> AirframeTypes
        {
            get
            {
                // Reuses the cached list while the UI culture is unchanged; otherwise it
                // regenerates the list so the titles follow a language switch.
                if (CultureInfo.CurrentUICulture.Equals(ListCulture)) return GeneratedAirframeTypes;
                return GeneratedAirframeTypes = GenerateAirframeTypes();
            }
        }

        static CultureInfo ListCulture = CultureInfo.CurrentUICulture;
        
        static List<AirframeTypePickerItem> GeneratedAirframeTypes = GenerateAirframeTypes();

        static List<AirframeTypePickerItem> GenerateAirframeTypes()
        {
            // Records the culture before building the list, so the next AirframeTypes read can
            // compare against it.
            ListCulture = CultureInfo.CurrentUICulture;
            return new List<AirframeTypePickerItem>
            {
                new AirframeTypePickerItem{Title = TextResources.AirframeType_FixedWing, Value = AirFrameType.FixedWing}, 
                new AirframeTypePickerItem{Title = TextResources.AirframeType_Rotary, Value = AirFrameType.Rotary},
                new AirframeTypePickerItem{Title = TextResources.AirframeType_VTOL, Value = AirFrameType.VTOL},
                new AirframeTypePickerItem{Title = TextResources.AirframeType_Tethered, Value = AirFrameType.Tethered},

            };
        }
    }
}
