using System;

namespace SelveDor
{
    /// <summary>
    /// Validates and converts the values of a database field. Its work is not written yet.
    /// </summary>
    public struct DatabaseValueParser
    {
        public bool isRef;

        public DatabaseValueParser(int min, int max, string prefix) : this() { }
        public DatabaseValueParser(int min, int max, int nullValue, string prefix) : this() { }
        public DatabaseValueParser(string[] values) : this() { }
        public DatabaseValueParser(int maxLength) : this() { }
        public DatabaseValueParser(string regex) : this() { }
        public DatabaseValueParser(string sign, int decimals) : this() { }

        public DatabaseCompatabilityState Compatability { get { throw new NotImplementedException(); } }
        public bool isEnum { get { throw new NotImplementedException(); } }
        public DatabaseValueParser setComp(DatabaseCompatabilityState state) { throw new NotImplementedException(); }
        public string[] Validate(string[] values) { throw new NotImplementedException(); }
        public int toInt(string value) { throw new NotImplementedException(); }
        public float toFloat(string value) { throw new NotImplementedException(); }
        public char toChar(string value) { throw new NotImplementedException(); }
    }
}
