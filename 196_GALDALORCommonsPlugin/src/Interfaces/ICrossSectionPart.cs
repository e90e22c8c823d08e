/*
 * Describes a cross-section part: a geometry part placed at an x position in metres that joins
 * relations, scripting, data flow and local caching. It can also read a frame from a tooltip, drop
 * its content from memory, autosave to a stream, set defaults and set default stiffener
 * connections and spans on a panel.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Xml.Serialization;

    using GALDALOR.Commons.DataFlow;
    using GALDALOR.Commons.ModelCore;
    using System.IO;

    public interface ICrossSectionPart : IGeometryPart, IRelationalObject, IScriptableObject, 
        IDataFlowObject, ISupportLocalCacheJson, ISupportLocalCache
    {

        double XPositionInMeter { get; }

        bool FrameFromTooltip(string tooltip, out string frame);

        void CallOnDeserializedIfNotDone();

        void ClearContentFromMemory();

        bool AreRoomsUpToDate();

        string Category { get; }

        IBrowserNode BrowserNode { get; set; }

        void AutoSave(Stream stream);

        void SetDefault();

        /// <summary>
        ///     Only applicable to GeneralCrossSection (ABS). Determines whether gen2 is used for PillarsOnLongitudinalStiffeners
        ///     and GeneralLongitudinalStiffeners.
        /// </summary>
        bool UseGen2ConnectionsOnLongitudinalStiffeners { get; }

        void SetDefaultLongitudinalStiffenerConnectionsAndSpans(IPanel panel);

        bool IsGeneralCrossSection { get; }

        double? CorrAddUserSpecified { get; }
    }
}
