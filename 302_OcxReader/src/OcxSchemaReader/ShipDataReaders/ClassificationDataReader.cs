/*
 * Reads ClassData_T into ClassificationData by handing the principal particulars and class
 * notation children to their own readers, which are created once in the constructor. It plugs into
 * DexEntityReaderBase by overriding ReadData, which builds the model. Two further overrides supply
 * type names for error messages.
 */
using OCX_Schema.ocx;

using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ShipData;
using OcxReader.OcxSchemaReader.Tools;

namespace OcxReader.OcxSchemaReader.ShipDataReaders
{
  public class ClassificationDataReader : DexEntityReaderBase<ClassData_T, ClassificationData>
  {
    private PrincipalParticularsReader PrincipalParticularsReader { get; }

    private ClassNotationReader ClassNotationReader { get; }

    protected override ClassificationData ReadData(ClassData_T ocxClassificationData)
    {
      return new ClassificationData
      {
        PrincipalParticulars = ReadFirstItem(ocxClassificationData.PrincipalParticulars, PrincipalParticularsReader.ReadAction, null),
        ClassNotation = ReadFirstItem(ocxClassificationData.ClassNotation, ClassNotationReader.ReadAction, null)
      };
    }

    protected override string ErrorMessageObjectType() => nameof(ClassificationData);

    /// <summary>
    /// typeof(...).ToString() gives the namespace-qualified schema type name, for example
    /// OCX_Schema.ocx.ClassData_T, while nameof gives only the bare model name.
    /// </summary>
    protected override string ErrorMessageOcxSchemaObjectType() => typeof(ClassData_T).ToString();

    public ClassificationDataReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
    {
      PrincipalParticularsReader = ReaderFactory.Create<PrincipalParticularsReader>();
      ClassNotationReader = ReaderFactory.Create<ClassNotationReader>();
    }
  }
}
