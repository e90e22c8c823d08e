/*
 * Maps a schema web stiffener with single bracket configuration into the concept model. The
 * stiffener and bracket references are each handed to their own sub-reader's ReadAction through
 * ReadFirstItem. Read is also exposed as a delegate, so it can be passed on in the same way.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using OCX_Schema.ocx;
using System;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
    public class WebStiffenerWithSingleBracketReader : ConnectionConfigurationReaderBase
    {
        public WebStiffenerWithSingleBracket Read(WebStiffenerWithSingleBracket_T ocxWebStiffenerWithSingleBracket)
        {
            // Both parts use ReadFirstItem, while the double-bracket reader uses ReadCollection
            // for brackets. This keeps SingleBracket a single reference rather than a list.
            return new WebStiffenerWithSingleBracket()
            {
                WebStiffener = ReadFirstItem(ocxWebStiffenerWithSingleBracket.WebStiffenerRef, WebStiffenerRefReader.ReadAction),
                SingleBracket = ReadFirstItem(ocxWebStiffenerWithSingleBracket.ConnectedBracketRef, ConnectedBracketRefReader.ReadAction)
            };
        }

        public Func<WebStiffenerWithSingleBracket_T, WebStiffenerWithSingleBracket> ReadAction
        {
            get { return Read; }
        }

        public WebStiffenerWithSingleBracketReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory)
            : base(ocxDocumentContainer, factory)
        {
        }
    }
}
