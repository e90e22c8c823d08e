/*
 * Exposes the ship's flare-related values to the rule interface, reading each from the ship data's
 * CVesselFlareAttr record the first time it is asked for. Each nullable field doubles as a cache
 * flag: null means not yet read. Once filled, the value is kept for the life of the object, so
 * later changes to the underlying record are not seen. The ship's data only needs to be available
 * at the first property read, because the constructor just stores the reference.
 */
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Container for flare area for Hull
    /// </summary>
    [RuleInterfaceVisible("FlareArea", "FlareArea", false, "Inforamtion about flare area.")]
    public class FlareArea : ObservableBase
    {
        private readonly Ship _ship;
        /// <summary>
        /// Null until HasLargeFlare is first read. The other double? fields follow the same pattern
        /// for their own properties.
        /// </summary>
        private bool? _hasLargeFlare;
        private double? _projectedDeckArea;
        private double? _areaOfWaterplane;
        private double? _areaOfWaterplaneAtTSC_Aw;
        private double? _vertDistBaseToDeck;

        public FlareArea(Ship ship)
        {
            _ship = ship;
        }

        [RuleInterfaceVisible("HasLargeFlare", "bool", false, "Has large flare or high speed")]
        public bool HasLargeFlare
        {
            get
            {
                if (!_hasLargeFlare.HasValue)
                {
                    _hasLargeFlare = _ship.CsisShip.ShipData.CVesselFlareAttr.mHasLargeFlare;
                }

                return _hasLargeFlare.Value;
            }
        }

        [RuleInterfaceVisible("HasLargeFlareAsString", "string", false, "Has large flare or high speed")]
        public string HasLargeFlareAsString
        {
            get
            {
                // Formats the cached flag as "yes" for true and "no" for false. Reading this also
                // fills the cache if it is still empty.
                return (HasLargeFlare ? "yes" : "no");
            }
        }

        [RuleInterfaceVisible("ProjectedDeckArea", "double", false, "Projected deck area")]
        public double ProjectedDeckArea
        {
            get
            {
                if (!_projectedDeckArea.HasValue)
                {
                    _projectedDeckArea = _ship.CsisShip.ShipData.CVesselFlareAttr.mDeckArea;
                }

                return _projectedDeckArea.Value;
            }
        }
            
        [RuleInterfaceVisible("AreaOfWaterplane", "double", false, "Area Of water plane")]
        public double AreaOfWaterplane
        {
            get
            {
                if (!_areaOfWaterplane.HasValue)
                {
                    _areaOfWaterplane =  _ship.CsisShip.ShipData.CVesselFlareAttr.mWLArea;
                }

                return _areaOfWaterplane.Value;
            }
        }

        [RuleInterfaceVisible("AreaOfWaterplaneAtTSC_Aw", "double", false, "Area of water plane at TSC for containers, Aw")]
        public double AreaOfWaterplaneAtTSC_Aw
        {
            get
            {
                if (!_areaOfWaterplaneAtTSC_Aw.HasValue)
                {
                    // Reads mWaterplaneAreaAtTSC, a different source field from AreaOfWaterplane's
                    // mWLArea, so the two values are cached independently.
                    _areaOfWaterplaneAtTSC_Aw = _ship.CsisShip.ShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC;
                }

                return _areaOfWaterplaneAtTSC_Aw.Value;
            }
        }

        [RuleInterfaceVisible("VertDistBaseToDeck", "double", false, "Vertical distance base to deck")]
        public double VertDistBaseToDeck
        {
            get
            {
                if (!_vertDistBaseToDeck.HasValue)
                {
                    // Source field is mZDeckFP, passed through with no unit conversion.
                    _vertDistBaseToDeck = _ship.CsisShip.ShipData.CVesselFlareAttr.mZDeckFP;
                }

                return _vertDistBaseToDeck.Value;
            }
        }
    }
}
