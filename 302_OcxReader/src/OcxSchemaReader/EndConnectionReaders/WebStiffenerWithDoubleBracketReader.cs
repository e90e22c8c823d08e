/*
 * Maps a schema web stiffener with double bracket configuration into the concept model. Each part
 * goes to the matching sub-reader's ReadAction: the bracket references are read as a collection
 * and the web stiffener reference as a single item. ReadAction exposes Read as a delegate for
 * readers further up.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using OCX_Schema.ocx;
using System;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
    public class WebStiffenerWithDoubleBracketReader : ConnectionConfigurationReaderBase
    {
        public WebStiffenerWithDoubleBracket Read(WebStiffenerWithDoubleBracket_T ocxWebStiffenerWithDoubleBracket)
        {
            // The bracket references go through ReadCollection, so DoubleBracket holds as many
            // entries as the element carries. Nothing here limits that count to two.
            return new WebStiffenerWithDoubleBracket()
            {
                DoubleBracket = ReadCollection(ocxWebStiffenerWithDoubleBracket.ConnectedBracketRef, ConnectedBracketRefReader.ReadAction),
                WebStiffener = ReadFirstItem(ocxWebStiffenerWithDoubleBracket.WebStiffenerRef, WebStiffenerRefReader.ReadAction)
            };
        }

        public Func<WebStiffenerWithDoubleBracket_T, WebStiffenerWithDoubleBracket> ReadAction
        {
            get { return Read; }
        }

        public WebStiffenerWithDoubleBracketReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory)
            : base(ocxDocumentContainer, factory)
        {
        }
    }
}
