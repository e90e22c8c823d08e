/*
 * Contracts for girder positions and their container. IGirderPosition extends IAxisElement, so
 * each position can be placed on a profile-picture axis. Its validity, frame number, distance and
 * direction members are read-only and left out of XML serialization. IGirderPositions holds the
 * concrete GirderPosition list and a frame table reference. It offers GetValue for a position
 * object or a position string, and raises PositionChanged through NotifyPositionChanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Commons.ModelCore;
using GirderPositionList = System.Collections.Generic.IList<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirderPosition>;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces
{
    public interface IGirderPosition : IAxisElement, INotifyPropertyChanged
    {
        string XPosition { get; set; }
        bool HasWebframe { get; set; }
        bool HasBulkhead { get; set; }
        bool HasSupportBulkhead { get; set; }
        [XmlIgnore]
        bool IsValid { get; }

        [XmlIgnore]
        int FrameNo { get; }

        [XmlIgnore]
        double Distance { get; }

        [XmlIgnore]
        bool IsForward { get; }

        void RefreshValue();
    }

    public interface IGirderPositions
    {
        RelationalList<GirderPosition> LocationList { get; }

        [XmlIgnore]
        IFrameTableModel FrameTable { get; set; }
        bool ImportedFromShipData { get; set; }
        double GetValue(IGirderPosition girderPosition);
        double GetValue(string position);

        void NotifyPositionChanged(GirderPosition girderPosition);

        event EventHandler PositionChanged;
        void SetLocations(GirderPositionList girderPositions);
    }
}
