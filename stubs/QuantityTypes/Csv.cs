// Stand-in for the QuantityTypes library's CSV writer (namespace QuantityTypes.Csv): writes a sequence of objects
// as comma-separated text, a header line of their public property names and a line of values per item.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace QuantityTypes.Csv
{
    public static class CsvExtensions
    {
        public static void Save<T>(this IEnumerable<T> items, TextWriter writer, IFormatProvider provider)
        {
            Csv.Save(items, writer, provider);
        }
    }

    public static class Csv
    {
        public static void Save<T>(IEnumerable<T> items, TextWriter writer, IFormatProvider provider)
        {
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
            writer.WriteLine(string.Join(",", properties.Select(p => Quote(p.Name))));
            foreach (var item in items)
            {
                writer.WriteLine(string.Join(",", properties.Select(p => Quote(Format(p.GetValue(item), provider)))));
            }
        }

        private static string Format(object value, IFormatProvider provider)
        {
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, provider) : Convert.ToString(value, provider);
        }

        private static string Quote(string text)
        {
            return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
