// Stand-in for Qarth's BigInteger: a value type over System.Numerics.BigInteger.
using System;
using System.Globalization;
using N = System.Numerics.BigInteger;

namespace Qarth
{
    public struct BigInteger : IComparable<BigInteger>, IEquatable<BigInteger>
    {
        private readonly N m_Value;

        private BigInteger(N value)
        {
            m_Value = value;
        }

        public BigInteger(long value)
        {
            m_Value = value;
        }

        // Integer text; decimal or exponent text is truncated toward zero.
        public BigInteger(string text)
        {
            N v;
            if (string.IsNullOrEmpty(text))
            {
                v = N.Zero;
            }
            else if (!N.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out v))
            {
                v = new N(Math.Truncate(double.Parse(text, CultureInfo.InvariantCulture)));
            }
            m_Value = v;
        }

        public static implicit operator BigInteger(long value) { return new BigInteger(value); }
        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value + b.m_Value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value - b.m_Value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.m_Value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value * b.m_Value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value / b.m_Value); }
        public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value % b.m_Value); }
        public static bool operator ==(BigInteger a, BigInteger b) { return a.m_Value == b.m_Value; }
        public static bool operator !=(BigInteger a, BigInteger b) { return a.m_Value != b.m_Value; }
        public static bool operator <(BigInteger a, BigInteger b) { return a.m_Value < b.m_Value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.m_Value > b.m_Value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.m_Value <= b.m_Value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.m_Value >= b.m_Value; }

        // Throw OverflowException outside the target range.
        public static short ToInt16(BigInteger v) { return (short)v.m_Value; }
        public static long ToInt64(BigInteger v) { return (long)v.m_Value; }

        internal N value => m_Value;

        public int CompareTo(BigInteger other) { return m_Value.CompareTo(other.m_Value); }
        public bool Equals(BigInteger other) { return m_Value == other.m_Value; }
        public override bool Equals(object obj) { return obj is BigInteger b && Equals(b); }
        public override int GetHashCode() { return m_Value.GetHashCode(); }
        public override string ToString() { return m_Value.ToString(CultureInfo.InvariantCulture); }
    }
}
