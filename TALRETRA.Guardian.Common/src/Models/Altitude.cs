/*
 * Holds an altitude as a value together with its units. Reading Meters or Feet converts on the
 * fly, and ChangeUnits rewrites the stored value and units in place.
 */
using System;

namespace TALRETRA.Guardian.Common.Models
{
    public class Altitude
    {
        const double FeetInMeter = 3.28084;
        
        public Altitude(double value, AltitudeUnits units)
        {
            Value = value;
            Units = units;
        }

        public string Datum { get; set; }
        public double Value { get; set; }
        public AltitudeUnits Units { get; set; }

        public double Meters
        {
            get => ToUnits(AltitudeUnits.Meters);
            // Setting this stores the raw value and switches units to meters; it does not convert
            // the existing value.
            set
            {
                Value = value;
                Units = AltitudeUnits.Meters;
            }
        }

        public double Feet
        {
            get => ToUnits(AltitudeUnits.Feet);
            set
            {
                Value = value;
                Units = AltitudeUnits.Feet;
            }
        }
        
        public void ChangeUnits(AltitudeUnits toUnits)
        {
            if (toUnits == Units) return;
            
            // Example: 100 feet changed to meters stores about 30.48, and the units become Meters.
            Value = ToUnits(toUnits);
            Units = toUnits;
        }

        double ToUnits(AltitudeUnits toUnits)
        {
            if (toUnits == Units) return Value;
            
            switch(Units)
            {
                case AltitudeUnits.Meters when toUnits == AltitudeUnits.Feet:
                    return Value * FeetInMeter;
                case AltitudeUnits.Feet when toUnits == AltitudeUnits.Meters:
                    return Value / FeetInMeter;
                // Only meters-to-feet and feet-to-meters are handled; any other pairing of
                // differing units throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(toUnits), toUnits, null);
            }
        }
    }
}
