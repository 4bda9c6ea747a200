/*
 * Builds the flight duration choices: 15, 30, 45 and 60 minutes, then 90, then every whole hour
 * from 2 to 24, for 28 items in all. Each item is titled with Humanizer in the current UI culture.
 * The list is cached and rebuilt when the UI culture differs from the one it was built in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Humanizer;

namespace TALRETRA.Guardian.Common.Models
{
    public class FlightTimePickerItem : PickerItem<int>
    {
        private static CultureInfo _listCulture = CultureInfo.CurrentUICulture;

        private static List<FlightTimePickerItem> _durationMinutes = GenerateDurationMinutes().ToList();

        public static List<FlightTimePickerItem> DurationMinutes
        {
            get
            {
                if (CultureInfo.CurrentUICulture.Equals(_listCulture))
                {
                    return _durationMinutes;
                }

                // The iterator runs inside ToList, which also restamps _listCulture with the new
                // culture.
                return _durationMinutes = GenerateDurationMinutes().ToList();
            }
        }

        private static IEnumerable<FlightTimePickerItem> GenerateDurationMinutes()
        {
            _listCulture = CultureInfo.CurrentUICulture;
            for (var x = 15; x <= 60; x += 15)
            {
                yield return new FlightTimePickerItem()
                {
                    Title = TimeSpan.FromMinutes(x).Humanize(maxUnit: Humanizer.TimeUnit.Hour),
                    Value = x
                };
            }
            yield return new FlightTimePickerItem()
            {
                Title = TimeSpan.FromMinutes(90).Humanize(1, maxUnit: Humanizer.TimeUnit.Minute),
                Value = 90
            };
            for (var i = 2; i <= 24; i++)
            {
                yield return new FlightTimePickerItem()
                {
                    Title = TimeSpan.FromHours(i).Humanize(maxUnit: Humanizer.TimeUnit.Hour),
                    Value = i * 60
                };
            }
        }
    }
}
