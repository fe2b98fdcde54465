// Stand-in for the BreakInfinity package's BigDouble (not the package's code): only what the game's scripts call.
using System;
using System.Globalization;

namespace BreakInfinity
{
    /// <summary>
    /// A number kept as mantissa * 10^exponent, the mantissa normalised to [1, 10) in size
    /// (or 0 for zero). Values that fit a double are computed as doubles, so whole numbers stay exact.
    /// </summary>
    [Serializable]
    public struct BigDouble : IComparable<BigDouble>, IEquatable<BigDouble>
    {
        public double mantissa;
        public long exponent;

        // Exponents whose values a double holds comfortably (its range ends near 1e308).
        private const long DoubleSafe = 300;
        // Digits a double carries; a smaller addend further away than this is lost.
        private const long MaxDigits = 17;

        public double Mantissa { get { return mantissa; } }
        public long Exponent { get { return exponent; } }

        public BigDouble(double value)
        {
            mantissa = value;
            exponent = 0;
            Normalise();
            KeepExact(value);
        }

        public BigDouble(double mantissa, long exponent)
        {
            this.mantissa = mantissa;
            this.exponent = exponent;
            Normalise();
        }

        private bool FitsDouble { get { return exponent > -DoubleSafe && exponent < DoubleSafe; } }

        private static double Pow10(long e)
        {
            return Math.Pow(10, e);
        }

        // Moves powers of ten between mantissa and exponent until 1 <= |mantissa| < 10.
        private void Normalise()
        {
            if (mantissa == 0)
            {
                mantissa = 0;
                exponent = 0;
                return;
            }
            if (double.IsNaN(mantissa) || double.IsInfinity(mantissa))
            {
                exponent = 0;
                return;
            }
            long k = (long)Math.Floor(Math.Log10(Math.Abs(mantissa)));
            if (k != 0)
            {
                // Dividing by 10^k (or multiplying by 10^-k) keeps one rounding step when the power is exact.
                mantissa = k > 0 ? mantissa / Pow10(k) : mantissa * Pow10(-k);
                exponent += k;
            }
            if (Math.Abs(mantissa) >= 10)
            {
                mantissa /= 10;
                exponent++;
            }
            else if (Math.Abs(mantissa) < 1)
            {
                mantissa *= 10;
                exponent--;
            }
        }

        // After normalising a double, nudges the mantissa by one step if that makes ToDouble give the value back exactly.
        private void KeepExact(double value)
        {
            if (mantissa == 0 || !FitsDouble || double.IsNaN(mantissa) || double.IsInfinity(mantissa))
            {
                return;
            }
            if (ToDouble() == value)
            {
                return;
            }
            double keep = mantissa;
            double[] tries = { Math.BitIncrement(keep), Math.BitDecrement(keep) };
            foreach (double m in tries)
            {
                mantissa = m;
                if (Math.Abs(m) >= 1 && Math.Abs(m) < 10 && ToDouble() == value)
                {
                    return;
                }
            }
            mantissa = keep;
        }

        /// <summary>
        /// The value as a double: the mantissa's shortest digits scaled by the exponent in decimal, then
        /// rounded once, so 9.9996 with exponent 4 gives exactly 99996.
        /// </summary>
        public double ToDouble()
        {
            if (mantissa == 0 || double.IsNaN(mantissa) || double.IsInfinity(mantissa))
            {
                return mantissa;
            }
            if (exponent > 308)
            {
                return mantissa > 0 ? double.PositiveInfinity : double.NegativeInfinity;
            }
            if (exponent < -324)
            {
                return 0;
            }
            string text = mantissa.ToString("R", CultureInfo.InvariantCulture) + "E" + exponent.ToString(CultureInfo.InvariantCulture);
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static BigDouble Abs(BigDouble value)
        {
            return new BigDouble(Math.Abs(value.mantissa), value.exponent);
        }

        public static BigDouble operator -(BigDouble value)
        {
            return new BigDouble(-value.mantissa, value.exponent);
        }

        public static BigDouble operator +(BigDouble a, BigDouble b)
        {
            if (a.FitsDouble && b.FitsDouble)
            {
                return new BigDouble(a.ToDouble() + b.ToDouble());
            }
            if (a.mantissa == 0) return b;
            if (b.mantissa == 0) return a;
            BigDouble big = a.exponent >= b.exponent ? a : b;
            BigDouble small = a.exponent >= b.exponent ? b : a;
            long gap = big.exponent - small.exponent;
            if (gap > MaxDigits)
            {
                return big;
            }
            return new BigDouble(big.mantissa + small.mantissa / Pow10(gap), big.exponent);
        }

        public static BigDouble operator -(BigDouble a, BigDouble b)
        {
            return a + (-b);
        }

        public static BigDouble operator *(BigDouble a, BigDouble b)
        {
            if (a.FitsDouble && b.FitsDouble && Math.Abs(a.exponent + b.exponent) < DoubleSafe)
            {
                return new BigDouble(a.ToDouble() * b.ToDouble());
            }
            return new BigDouble(a.mantissa * b.mantissa, a.exponent + b.exponent);
        }

        public static BigDouble operator /(BigDouble a, BigDouble b)
        {
            if (a.FitsDouble && b.FitsDouble && Math.Abs(a.exponent - b.exponent) < DoubleSafe)
            {
                return new BigDouble(a.ToDouble() / b.ToDouble());
            }
            return new BigDouble(a.mantissa / b.mantissa, a.exponent - b.exponent);
        }

        public static BigDouble operator ++(BigDouble value)
        {
            return value + 1;
        }

        public static BigDouble operator --(BigDouble value)
        {
            return value - 1;
        }

        public int CompareTo(BigDouble other)
        {
            if (mantissa == 0 || other.mantissa == 0 || exponent == other.exponent
                || double.IsNaN(mantissa) || double.IsNaN(other.mantissa)
                || double.IsInfinity(mantissa) || double.IsInfinity(other.mantissa))
            {
                return mantissa.CompareTo(other.mantissa);
            }
            // Both non-zero: the signs decide first, then the exponents (reversed for negatives).
            int sign = Math.Sign(mantissa);
            if (sign != Math.Sign(other.mantissa))
            {
                return sign;
            }
            return exponent > other.exponent ? sign : -sign;
        }

        public bool Equals(BigDouble other)
        {
            return mantissa == other.mantissa && exponent == other.exponent;
        }

        public override bool Equals(object obj)
        {
            return obj is BigDouble other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(mantissa, exponent);
        }

        public static bool operator ==(BigDouble a, BigDouble b) { return a.Equals(b); }
        public static bool operator !=(BigDouble a, BigDouble b) { return !a.Equals(b); }
        public static bool operator <(BigDouble a, BigDouble b) { return a.CompareTo(b) < 0; }
        public static bool operator >(BigDouble a, BigDouble b) { return a.CompareTo(b) > 0; }
        public static bool operator <=(BigDouble a, BigDouble b) { return a.CompareTo(b) <= 0; }
        public static bool operator >=(BigDouble a, BigDouble b) { return a.CompareTo(b) >= 0; }

        public static implicit operator BigDouble(double value) { return new BigDouble(value); }
        public static implicit operator BigDouble(long value) { return new BigDouble(value); }
        public static explicit operator double(BigDouble value) { return value.ToDouble(); }

        /// <summary>
        /// Plain digits for values a double holds (1500 gives "1500"), otherwise mantissa "e" exponent.
        /// </summary>
        public override string ToString()
        {
            if (FitsDouble)
            {
                return ToDouble().ToString(CultureInfo.InvariantCulture);
            }
            return mantissa.ToString(CultureInfo.InvariantCulture) + "e" + exponent.ToString(CultureInfo.InvariantCulture);
        }
    }
}
