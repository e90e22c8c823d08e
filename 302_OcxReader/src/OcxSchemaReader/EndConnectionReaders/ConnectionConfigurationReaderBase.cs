/*
 * Shared base for connection configuration readers. Its constructor creates the connected-bracket
 * and web-stiffener reference readers from the factory once. It exposes them as protected
 * properties so that derived readers reuse the same instances.
 */
using OCX_Schema.ocx;

using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.ConnectionConfigurations;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
  public class ConnectionConfigurationReaderBase : OcxSchemaReaderBase
  {
    protected ConnectedBracketRefReader ConnectedBracketRefReader { get; }

    protected WebStiffenerRefReader WebStiffenerRefReader { get; }

    public ConnectionConfigurationReaderBase(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) :
      base(dexDocumentContainer, factory)
    {
      ConnectedBracketRefReader = ReaderFactory.Create<ConnectedBracketRefReader>();
      WebStiffenerRefReader = ReaderFactory.Create<WebStiffenerRefReader>();
    }
  }
}
