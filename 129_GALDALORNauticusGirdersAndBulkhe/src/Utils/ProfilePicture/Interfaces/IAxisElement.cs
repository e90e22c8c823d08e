using System.ComponentModel;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces
{
    public enum AxisType
    {
        Horizontal, Vertical
    }

    /// <summary>
    /// An element that can be placed on a profile axis. None of its members are serialized.
    /// </summary>
    public interface IAxisElement : INotifyPropertyChanged
    {
        [XmlIgnore]
        string Label { get; }

        [XmlIgnore]
        /// <summary>
        /// Distance from aft to the location its wanted placed within the left to right
        /// boundaries of a vertical axis.
        /// </summary>
        double AxisValue { get; }

        [XmlIgnore]
        AxisType AxisType { get; }
    }
}
