using System;
using System.Globalization;
using BreakInfinity;

namespace Dalsaza.system.Currency
{
    /// <summary>
    /// Short forms of a currency amount for the counters and the shop: one suffix of
    /// GameManager.format per thousands step, e.g. 1500 gives "1.5K".
    /// </summary>
    public static class CurrencyFormat
    {
        public static string FormatCash(this BigDouble _value)
        {
            return Format(_value, false);
        }

        /// <summary>
        /// As FormatCash, but amounts under a thousand are shown as whole numbers.
        /// </summary>
        public static string FormatCashInt(this BigDouble _value)
        {
            return Format(_value, true);
        }

        public static int ToInt(this BigDouble _value)
        {
            return (int)Math.Clamp(_value.ToDouble(), int.MinValue, int.MaxValue);
        }

        static string Format(BigDouble _value, bool _whole)
        {
            string sign = _value < 0 ? "-" : "";
            BigDouble abs = BigDouble.Abs(_value);
            long step = abs < 1000 ? 0 : Math.Min(abs.exponent / 3, GameManager.format.Length - 1);
            double shown = abs.mantissa * Math.Pow(10, abs.exponent - step * 3);
            shown = step == 0 && _whole ? Math.Floor(shown + 1e-9) : Math.Floor(shown * 100 + 1e-9) / 100;
            return sign + shown.ToString("0.##", CultureInfo.InvariantCulture) + GameManager.format[step];
        }
    }
}
