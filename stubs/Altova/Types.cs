// Stand-in for the Altova runtime value types (Altova.Types).
namespace Altova.Types
{
    /// <summary>An xs:dateTime / xs:date value.</summary>
    public class DateTime
    {
        public DateTime(System.DateTime value) { Value = value; }

        public System.DateTime Value { get; }

        public static DateTime Parse(string text) => new DateTime(System.Xml.XmlConvert.ToDateTime(text, System.Xml.XmlDateTimeSerializationMode.RoundtripKind));
    }
}
