using GALDALOR.Nauticus.Hull.Basis;
using OCX_Schema.ocx;
using OcxReader.OcxConceptModel.Compartments;

namespace OcxImport.OcxGeometryConverter.Tools
{
    /// <summary>
    /// The compartment type of the hull model for a compartment's purpose and cargo: a hold for bulk or unit
    /// cargo, a cargo tank for liquid cargo.
    /// </summary>
    public static class CSRCompartmentTypeHelper
    {
        public static CSRCompartmentTypeEnum ConvertFromPurpose(compartmentPurposeType.EnumValues purpose, BulkCargo bulkCargo, LiquidCargo liquidCargo, UnitCargo unitCargo)
        {
            if (bulkCargo != null)
                return CSRCompartmentTypeEnum.DryBulkCargoHold;
            if (unitCargo != null)
                return CSRCompartmentTypeEnum.CellularContainerHold;
            if (liquidCargo != null)
                return CSRCompartmentTypeEnum.OilCargoTank;
            return CSRCompartmentTypeEnum.Undefined;
        }
    }
}
