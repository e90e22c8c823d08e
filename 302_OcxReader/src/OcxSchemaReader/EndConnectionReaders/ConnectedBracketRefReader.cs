/*
 * Reads a connected bracket reference: the shared bracket-reference reader yields a plain item
 * pointer, which is copied into a ConnectedBracketRef and given its position.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using OcxReader.OcxSchemaReader.Tools;
using System;
namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
    public class ConnectedBracketRefReader : OcxSchemaReaderBase
    {
        public ConnectedBracketRef Read(ConnectedBracketRef_T ocxConnectedBracketRef)
        {
            var connectedDeviceRef  = CopyToDerived.ToDerived<OcxItemPtr, ConnectedBracketRef>(ReadBracketRefAction(ocxConnectedBracketRef), true);
            // An absent position is stored as -1 cast to positionType's enum.
            connectedDeviceRef.Position = (positionType.EnumValues)(ocxConnectedBracketRef.position.Exists() ? (int)ocxConnectedBracketRef.position.EnumerationValue : -1);
            return connectedDeviceRef;
        }
        /// <summary>
        /// Exposes Read as a delegate for callers that take a reader function.
        /// </summary>
        public Func<ConnectedBracketRef_T, ConnectedBracketRef> ReadAction => Read;
        public ConnectedBracketRefReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
        {
        }
    }
}
