/*
 * Pairs an optional horizontal position of any IPositionValue struct with an optional Altitude,
 * and either may be null. Equality and hashing lean on Nullable<T>, so two nulls match and a null
 * never matches a value.
 */
using System;
using Newtonsoft.Json;

namespace TALRETRA.Lib.Geo.Types
{
    public struct Position<T> where T : struct, IPositionValue
    {
        public readonly T? Pos;
        public readonly Altitude? Altitude;

        [JsonConstructor]
        public Position(T? pos, Altitude? altitude)
        {
            Pos = pos;
            Altitude = altitude;
        }

        public Position<T> ChangePosition(T pos)
        {
            return new Position<T>(pos, Altitude);
        }

        public Position<T> ChangeAltitude(Altitude newAltitude)
        {
            return new Position<T>(Pos, newAltitude);
        }

        #region Equatability

        public bool Equals(Position<T> other)
        {
            // Each side uses the value's Equals(object). For Altitude that is its
            // datum-converting, tolerant comparison; for LatLng, which defines none, it is the
            // runtime's field-by-field check.
            return Pos.Equals(other.Pos) && Altitude.Equals(other.Altitude);
        }

        public override bool Equals(object obj)
        {
            if (obj is Position<T> position)
            {
                return Equals(position);
            }

            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Altitude always hashes to 0, so the result varies only with Pos.
                return (Pos.GetHashCode() * 397) ^ Altitude.GetHashCode();
            }
        }

        public static bool operator ==(Position<T> left, Position<T> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Position<T> left, Position<T> right)
        {
            return !left.Equals(right);
        }

        #endregion

        public override string ToString()
        {
            return $"{Pos}, {Altitude}";
        }
    }
}
