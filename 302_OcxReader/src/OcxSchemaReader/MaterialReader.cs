/*
 * Converts a schema material element into a Material model. Density and the stress values come
 * from its quantity lists, converted through the shared QuantityReader to SI density and to MPa.
 * Poisson ratio and thermal expansion keep the read quantity. Grade and the GUID reference are
 * copied only when present.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using System.Collections;
using System.Collections.Generic;
namespace OcxReader.OcxSchemaReader
{
  public class MaterialReader : DexEntityReaderBase<Material_T, Material>
  {
    /// <summary>
    /// Created once in the constructor and shared by every quantity conversion in ReadData, so all
    /// density and stress values go through the same reader.
    /// </summary>
    private QuantityReader QuantityReader { get; }

    public MaterialReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
    {
      QuantityReader = ReaderFactory.Create<QuantityReader>();
    }

    protected override Material ReadData(Material_T dexMaterial)
    {
      var material = new Material()
      {
        DensityInSI = ReadFirstItem<Quantity_T, double>(dexMaterial.Density, QuantityReader.ReadDensityInSIAction),
        PoissonRatio = ReadFirstQuantity(dexMaterial.PoissonRatio)?.NumericValue ?? 0,

        ThermalExpansionCoefficient = ReadFirstQuantity(dexMaterial.ThermalExpansionCoefficient),
        UltimateStressInMPa = ReadFirstItem<Quantity_T, double>(dexMaterial.UltimateStress, QuantityReader.ReadPressureInMPaAction),
        YieldStressInMPa = ReadFirstItem<Quantity_T, double>(dexMaterial.YieldStress, QuantityReader.ReadPressureInMPaAction),
        YoungsModulusInMPa = ReadFirstItem<Quantity_T, double>(dexMaterial.YoungsModulus, QuantityReader.ReadPressureInMPaAction),
        Grade = dexMaterial.grade != null && dexMaterial.grade.Exists() ? dexMaterial.grade.Value : null,
        GuidRef = dexMaterial.GUIDRef.Exists() ? dexMaterial.GUIDRef.Value : null
      };

      // Attributes are read onto the finished object, after every field above is set.
      ReadAttributes(dexMaterial, material);

      return material;
    }

    /// <summary>
    /// Returns the whole Quantity rather than a converted number. Poisson ratio later reads only
    /// its NumericValue, while the thermal expansion coefficient stores it as is.
    /// </summary>
    private Quantity ReadFirstQuantity(IEnumerable collection)
    {
      return ReadFirstItem<Quantity_T, Quantity>(collection, QuantityReader.ReadQuantityAction);
    }
  }
}
