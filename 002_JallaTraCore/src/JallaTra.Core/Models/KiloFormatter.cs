/*
 * Supplies a custom formatter that divides a number by a thousand when a composite format asks for
 * "K". For example, string.Format(new KiloFormatter("0.#"), "{0:K}", 2500) gives "2.5"; any other
 * format goes to the value's own ToString.
 */
using System;

namespace JallaTra.Core.Models
{
    public class KiloFormatter : IFormatProvider, ICustomFormatter
    {
        private readonly string _format;

        public KiloFormatter(string format)
        {
            _format = format;
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (format == "K" && arg is IConvertible)
                return (Convert.ToDouble(arg) / 1000).ToString(_format);
            return arg is IFormattable f ? f.ToString(format, null) : arg?.ToString();
        }
    }
}
