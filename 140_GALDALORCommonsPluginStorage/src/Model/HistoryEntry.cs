/*
 * History entry that keeps its time as text of UTC ticks and derives a local DateTime from it on
 * demand.
 */
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using System;
using System.Xml.Serialization;

namespace GALDALOR.Commons.Plugin.Storage.Model
{
    public class HistoryEntry : IHistoryEntry
    {
        private DateTime? _dateTime;

        public string Signature { get; set; }
        public string DateTimeString { get; set; }

        /// <summary>
        /// Excluded from XML serialization; only DateTimeString is written and read.
        /// </summary>
        [XmlIgnore]
        public DateTime DateTime
        {
            get
            {
                // Parses the text as invariant-culture ticks, treats them as UTC, converts to
                // local time and caches the result. Later changes to DateTimeString don't refresh
                // the cached value. Non-numeric text makes long.Parse throw FormatException.
                _dateTime ??= new DateTime(
                 long.Parse(DateTimeString, System.Globalization.CultureInfo.InvariantCulture),
                 DateTimeKind.Utc).ToLocalTime();
                return _dateTime.Value;
            }
        }
        public string Description { get; set; }

        public EnumHistoryType HistoryType { get; set; }
    }
}
