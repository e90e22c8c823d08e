/*
 * Gives each entity reader a typed Read that forwards to the subclass's ReadData, plus ReadAction,
 * the same method as a delegate that can be passed to helpers.
 */
using OcxReader.Interfaces;
using System;

namespace OcxReader.OcxSchemaReader
{
    public abstract class DexEntityReaderBase<TIn, TOut> : OcxSchemaReaderBase
    {
        protected DexEntityReaderBase(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory readerFactory) : base(dexDocumentContainer, readerFactory)
        {
        }

        public TOut Read(TIn input)
        {
            return ReadData(input);
        }

        public Func<TIn, TOut> ReadAction => Read;

        protected abstract TOut ReadData(TIn input);
    }
}
