/*
 * Bundles the ship-level data groups with a CsisShipData object. GetDataFromShip assigns a
 * ShipData's rules, main dimensions, general data and flare area to this object. Those four
 * properties are marked XmlIgnore, so XML serialization writes only CsisShipData.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class CombinedShipData : GALDALOR.Commons.Plugin.Service.Model.WorkspaceObject
    {
        public CombinedShipData()
        {
        }

        public void GetDataFromShip(ShipData shipData)
        {
            this.ApplicableRules = shipData.ApplicableRules;
            this.MainDimensions = shipData.MainDimensions;
            this.GeneralShipData = shipData.GeneralShipData;
            this.FlareArea = shipData.FlareArea;
        }

        /// <summary>
        /// Chains to the parameterless constructor, then keeps the given object; the other four
        /// groups stay null until GetDataFromShip is called.
        /// </summary>
        public CombinedShipData(CsisShipData csisShipData) : this()
        {
            CsisShipData = csisShipData;
        }

        [XmlIgnore]
        public MainDimensions MainDimensions { get; set; }

        [XmlIgnore]
        public GeneralShipData GeneralShipData { get; set; }

        [XmlIgnore]
        public FlareArea FlareArea { get; set; }

        [XmlIgnore]
        public ApplicableRules ApplicableRules { get; set; }

        public CsisShipData CsisShipData { get; set; }
    }
}
