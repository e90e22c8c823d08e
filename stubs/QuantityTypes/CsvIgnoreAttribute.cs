// Stand-in for the QuantityTypes library's CsvIgnore attribute (namespace QuantityTypes.Csv): marks a property
// that is kept out of CSV output.
using System;

namespace QuantityTypes.Csv
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CsvIgnoreAttribute : Attribute
    {
    }
}
