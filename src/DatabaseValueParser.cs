using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SelveDor
{
    /// <summary>
    /// Validates and converts the values of a database field. The default parser accepts any
    /// value and is marked Used.
    /// </summary>
    public struct DatabaseValueParser
    {
        public bool isRef;

        private DatabaseCompatabilityState comp;
        private string prefix;      // hex values start with it and lie in min..max or equal nullValue
        private long min;
        private long max;
        private long nullValue;
        private string[] values;    // an enumeration: the value must be one of these
        private int maxLength;      // longest text, quotes not counted; 0 or -1 for no limit
        private string pattern;     // the whole value must match it

        public DatabaseValueParser(int min, int max, string prefix) : this(min, max, min, prefix) { }
        public DatabaseValueParser(int min, int max, int nullValue, string prefix) : this()
        {
            this.min = min;
            this.max = max;
            this.nullValue = nullValue;
            this.prefix = prefix;
            this.pattern = "^" + Regex.Escape(prefix) + "[0-9A-Fa-f]+$";
        }
        public DatabaseValueParser(string[] values) : this()
        {
            this.values = values;
        }
        public DatabaseValueParser(int maxLength) : this()
        {
            this.maxLength = maxLength;
        }
        public DatabaseValueParser(string regex) : this()
        {
            this.pattern = "^(?:" + regex + ")$";
        }
        /// <summary>
        /// A decimal number with up to the given decimal places. Its only allowed sign is the one
        /// given, so a null sign takes unsigned numbers.
        /// </summary>
        public DatabaseValueParser(string sign, int decimals) : this()
        {
            this.pattern = "^" + (sign == null ? "" : Regex.Escape(sign) + "?") + "[0-9]+" + (decimals > 0 ? "(\\.[0-9]{1," + decimals + "})?" : "") + "$";
        }

        public DatabaseCompatabilityState Compatability { get { return comp; } }
        public bool isEnum { get { return values != null; } }
        public DatabaseValueParser setComp(DatabaseCompatabilityState state)
        {
            DatabaseValueParser p = this;
            p.comp = state;
            return p;
        }

        /// <summary>
        /// Returns the values when every one of them is valid, null otherwise.
        /// </summary>
        public string[] Validate(string[] values)
        {
            foreach (string v in values)
            {
                long n;
                if ((this.values != null && Array.IndexOf(this.values, v) < 0)
                    || (maxLength > 0 && v.Trim('"').Length > maxLength)
                    || (pattern != null && !Regex.IsMatch(v, pattern))
                    || (prefix != null && (!long.TryParse(v.Substring(prefix.Length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out n) || ((n < min || n > max) && n != nullValue))))
                {
                    return null;
                }
            }
            return values;
        }

        /// <summary>
        /// A "$" value is read as hex, any other as decimal; null or unreadable text gives 0.
        /// </summary>
        public int toInt(string value)
        {
            int n = 0;
            if (value != null && value.StartsWith("$"))
            {
                int.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out n);
            }
            else if (value != null)
            {
                int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
            }
            return n;
        }
        public float toFloat(string value)
        {
            float f = 0;
            if (value != null)
            {
                float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
            }
            return f;
        }
        public char toChar(string value)
        {
            if (value == null || value.Trim('"').Length == 0)
            {
                return '\0';
            }
            return value.Trim('"')[0];
        }
    }
}
