/*
 * Turns a schema web stiffener reference into a concept-model WebStiffenerRef. The shared
 * stiffener reference reading yields an item pointer, which is copied into the derived type, and
 * then the position is added. ReadAction hands Read out as a delegate, which the bracket
 * configuration readers pass to their item readers.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using OcxReader.OcxSchemaReader.Tools;
using OCX_Schema.ocx;
using System;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
    public class WebStiffenerRefReader : OcxSchemaReaderBase
    {
        public WebStiffenerRef Read(WebStiffenerRef_T ocxWebStiffener)
        {
            WebStiffenerRef webStiffener = CopyToDerived.ToDerived<OcxItemPtr, WebStiffenerRef>(ReadStiffenerRefAction.Invoke(ocxWebStiffener), true);
            // A missing position is stored as -1 cast to the enum, so consumers must test for that
            // marker before treating Position as a real value.
            webStiffener.Position = ocxWebStiffener.position.Exists() ? ocxWebStiffener.position.EnumerationValue : (positionType.EnumValues)(-1);
            return webStiffener;
        }

        public Func<WebStiffenerRef_T, WebStiffenerRef> ReadAction
        {
            get { return Read; }
        }

        public WebStiffenerRefReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory)
            : base(ocxDocumentContainer, factory)
        {
        }
    }
}
