/*
 * Liquid cargo data: density as a Quantity, carriage pressure in MPa, and a schema-defined cargo
 * type.
 */
using OCX_Schema.ocx;

namespace OcxReader.OcxConceptModel.Compartments
{
    public class LiquidCargo
    {
        public Quantity Density { get; set; }
        public double CarriagePressureInMPa { get; set; }
        public liquidCargoTypeType.EnumValues LiquidCargoType { get; set; }
    }
}
