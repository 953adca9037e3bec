using System;
using System.Globalization;

namespace Assets.Scripts.Data
{
    public class Price
    {
        private static readonly string[] Suffixes = { "", "K", "M", "B", "T", "Q" };
        private readonly double _value;

        public Price(double value)
        {
            _value = value;
        }

        public long Value
        {
            get { return (long)_value; }
        }

        /// <summary>
        /// Past what a long holds.
        /// </summary>
        public bool IsOverflow
        {
            get { return _value >= long.MaxValue; }
        }

        /// <summary>
        /// Thousands as K, millions as M and so on, with one decimal: 1234 gives 1.2K.
        /// </summary>
        public string ShortString
        {
            get
            {
                var value = Math.Floor(_value);
                var index = 0;
                while (value >= 1000 && index < Suffixes.Length - 1)
                {
                    value /= 1000;
                    index++;
                }
                return (Math.Floor(value * 10) / 10).ToString(CultureInfo.InvariantCulture) + Suffixes[index];
            }
        }
    }
}
