/*
 * Shared compartment data layered on EntityBase: a schema-defined purpose, physical properties, an
 * external geometry reference, and one property each for bulk, unit and liquid cargo.
 */
using OcxReader.OcxConceptModel.Attributes;
using OCX_Schema.ocx;
using System.Diagnostics.CodeAnalysis;

namespace OcxReader.OcxConceptModel.Compartments
{
    [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
    public class CompartmentBase : EntityBase
    {
        public compartmentPurposeType.EnumValues CompartmentPurpose { get; set; }
        public CompartmentProperties CompartmentProperties { get; set; }

        /// <summary>
        /// Nothing here limits how many of the three cargo properties are set at once.
        /// </summary>
        public BulkCargo BulkCargo { get; set; }
        public UnitCargo UnitCargo { get; set; }
        public LiquidCargo LiquidCargo { get; set; }

        public ExternalGeometryRef ExternalGeometryRef { get; set; }
    }
}
