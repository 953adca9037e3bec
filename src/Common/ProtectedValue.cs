/*
 * Holds a number as a long and a double side by side, with a flag saying which one the value came
 * from, and reads it back as an int, long, double, flag or UTC date. Arithmetic and comparisons
 * use the doubles when either side is a double and the longs otherwise. ToString and Parse carry
 * the value to and from text.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// A stored number, flag or date (kept as ticks, UTC), read back as whichever the caller needs.
    /// </summary>
    public struct ProtectedValue
    {
        /// <summary>
        /// Every constructor sets both _long and _double; _isDouble says which of them is the exact
        /// value.
        /// </summary>
        private readonly long _long;
        private readonly double _double;
        private readonly bool _isDouble;

        private ProtectedValue(long value)
        {
            _long = value;
            _double = value;
            _isDouble = false;
        }

        private ProtectedValue(double value)
        {
            // The long copy of a double is truncated toward zero, so 2.7 reads as Int 2 and Bool
            // true, and 0.4 reads as Bool false.
            _long = (long)value;
            _double = value;
            _isDouble = true;
        }

        public int Int
        {
            // The long is narrowed to int without a check, so only values within int's range read
            // back unchanged.
            get { return (int)_long; }
        }

        public long Long
        {
            get { return _long; }
        }

        public double Double
        {
            get { return _double; }
        }

        public bool Bool
        {
            get { return _long != 0; }
        }

        public DateTime DateTime
        {
            // The long is read as UTC ticks, matching the conversion from DateTime below.
            get { return new DateTime(_long, DateTimeKind.Utc); }
        }

        public static implicit operator ProtectedValue(int value)
        {
            return new ProtectedValue(value);
        }

        public static implicit operator ProtectedValue(long value)
        {
            return new ProtectedValue(value);
        }

        public static implicit operator ProtectedValue(double value)
        {
            return new ProtectedValue(value);
        }

        public static implicit operator ProtectedValue(bool value)
        {
            return new ProtectedValue(value ? 1L : 0L);
        }

        public static implicit operator ProtectedValue(DateTime value)
        {
            // Local times are converted to UTC before their ticks are stored, so DateTime always
            // reads back as UTC.
            return new ProtectedValue(value.ToUniversalTime().Ticks);
        }

        public static ProtectedValue operator ++(ProtectedValue value)
        {
            return value + 1;
        }

        public static ProtectedValue operator +(ProtectedValue a, ProtectedValue b)
        {
            // Mixing types falls back to doubles: 2 + 0.5 gives the double 2.5, while 2 + 3 stays
            // the long 5. The ++ operator adds an int 1 by the same rule.
            return a._isDouble || b._isDouble ? new ProtectedValue(a._double + b._double) : new ProtectedValue(a._long + b._long);
        }

        public static ProtectedValue operator *(ProtectedValue a, ProtectedValue b)
        {
            return a._isDouble || b._isDouble ? new ProtectedValue(a._double * b._double) : new ProtectedValue(a._long * b._long);
        }

        public static bool operator ==(ProtectedValue a, ProtectedValue b)
        {
            return Compare(a, b) == 0;
        }

        public static bool operator !=(ProtectedValue a, ProtectedValue b)
        {
            return Compare(a, b) != 0;
        }

        public static bool operator <(ProtectedValue a, ProtectedValue b)
        {
            return Compare(a, b) < 0;
        }

        public static bool operator >(ProtectedValue a, ProtectedValue b)
        {
            return Compare(a, b) > 0;
        }

        public static bool operator <=(ProtectedValue a, ProtectedValue b)
        {
            return Compare(a, b) <= 0;
        }

        public static bool operator >=(ProtectedValue a, ProtectedValue b)
        {
            return Compare(a, b) >= 0;
        }

        /// <summary>
        /// The number as the profile stores it and the screen shows it.
        /// </summary>
        public override string ToString()
        {
            // The "R" format writes a double as text that parses back to the same double.
            return _isDouble ? _double.ToString("R", CultureInfo.InvariantCulture) : _long.ToString(CultureInfo.InvariantCulture);
        }

        public static ProtectedValue Parse(string value)
        {
            long number;
            // Text that parses as a whole number becomes a long and anything else becomes a
            // double, so a double 2.0, written as "2", comes back as a long.
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? (ProtectedValue)number : double.Parse(value, CultureInfo.InvariantCulture);
        }

        private static int Compare(ProtectedValue a, ProtectedValue b)
        {
            // A long compared with a double uses both doubles, so 2 == 2.0 holds.
            return a._isDouble || b._isDouble ? a._double.CompareTo(b._double) : a._long.CompareTo(b._long);
        }
    }
}
