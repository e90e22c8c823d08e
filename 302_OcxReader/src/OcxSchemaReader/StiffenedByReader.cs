/*
 * Reads a StiffenedBy element. Stiffeners first pass through the inherited
 * FilterStiffenersByFunctionType, and only those kept are read by the stiffener reader; every edge
 * reinforcement goes through its own reader. Both readers come from the factory, and the element's
 * own attributes are not copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads the stiffeners (filtered by function type) and edge reinforcements of a panel or bracket.
    /// </summary>
    public class StiffenedByReader : DexEntityReaderBase<StiffenedBy_T, StiffenedBy>
    {
        private readonly StiffenerReader _stiffenerReader;
        private readonly EdgeReinforcementReader _edgeReinforcementReader;

        protected override StiffenedBy ReadData(StiffenedBy_T ocxStiffenedBy)
        {
            // Only stiffeners are filtered; edge reinforcements are never filtered.
            return new StiffenedBy
            {
                Stiffeners = ReadCollection(FilterStiffenersByFunctionType(ocxStiffenedBy.Stiffener), _stiffenerReader.ReadAction),
                EdgeReinforcements = ReadCollection(ocxStiffenedBy.EdgeReinforcement, _edgeReinforcementReader.ReadAction)
            };
        }

        public StiffenedByReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _stiffenerReader = ReaderFactory.Create<StiffenerReader>();
            _edgeReinforcementReader = ReaderFactory.Create<EdgeReinforcementReader>();
        }
    }
}
