/*
 * Reads all the brackets of a ComposedOf_T element into a list, one at a time through a shared
 * BracketReader, unless the filter settings exclude brackets.
 */
using System.Collections.Generic;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	public class BracketsReader : DexEntityReaderBase<ComposedOf_T, List<Bracket>>
	{
		private BracketReader BracketReader { get; }

		protected override List<Bracket> ReadData(ComposedOf_T composedOf) {
			// Every Bracket child is read with the same BracketReader.ReadAction delegate.
			return ReadCollection(composedOf.Bracket, BracketReader.ReadAction);
		}

		protected override bool IsExcluded() {
			// Brackets are skipped whenever Filtering.IncludeBrackets is false.
			return !Filtering.IncludeBrackets;
		}

		public BracketsReader(IOcxDocumentContainer dexDocumentContainer,
			IOcxReaderFactory factory) : base(dexDocumentContainer, factory) {
			BracketReader = ReaderFactory.Create<BracketReader>();
		}
	}
}
