/*
 * Reads TonnageData_T into TonnageData through the ReadData override of DexEntityReaderBase. Two
 * further overrides supply type names for error messages.
 */
using OCX_Schema.ocx;

using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ShipData;
using OcxReader.OcxSchemaReader.Tools;

namespace OcxReader.OcxSchemaReader.ShipDataReaders
{
  public class TonnageDataReader : DexEntityReaderBase<TonnageData_T, TonnageData>
  {
    private QuantityReader QuantityReader { get; }
    
    protected override TonnageData ReadData(TonnageData_T ocxTonnageData)
    {
      return new TonnageData
      {
        TonnageInT = ReadFirstItem(ocxTonnageData.Tonnage, QuantityReader.ReadMassInTAction, 0.0),
        DeadWeightInT = ReadFirstItem(ocxTonnageData.DeadWeight, QuantityReader.ReadMassInTAction, 0.0),
      };
    }

    protected override string ErrorMessageObjectType() => nameof(TonnageData);

    protected override string ErrorMessageOcxSchemaObjectType() => typeof(TonnageData_T).ToString();

    public TonnageDataReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
    {
      QuantityReader = ReaderFactory.Create<QuantityReader>();
    }
  }
}
