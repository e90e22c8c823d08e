/*
 * Reads compartment cells and cross flows into the concept model. Each reader maps one OCX
 * element: the cell's CellBoundary list and the cross flow's CellRef list go through reading
 * actions inherited from the base reader. ReadAttributes then copies the element's attributes onto
 * the new object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader.CompartmentReaders
{
    /// <summary>
    /// Reads a compartment cell with the references to its boundaries.
    /// </summary>
    public class CellReader : DexEntityReaderBase<Cell_T, OcxConceptModel.Compartments.Cell>
    {
        protected override OcxConceptModel.Compartments.Cell ReadData(Cell_T ocxCell)
        {
            // Boundaries go through the inherited ReadCellBoundaryAction; the cell is complete
            // before its attributes are copied.
            var cell = new OcxConceptModel.Compartments.Cell { CellBoundary = ReadCollection(ocxCell.CellBoundary, ReadCellBoundaryAction) };
            ReadAttributes(ocxCell, cell);
            return cell;
        }

        public CellReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }

    /// <summary>
    /// Reads a cross flow with the references to the cells it connects.
    /// </summary>
    public class CrossFlowReader : DexEntityReaderBase<CrossFlow_T, OcxConceptModel.Compartments.CrossFlow>
    {
        protected override OcxConceptModel.Compartments.CrossFlow ReadData(CrossFlow_T ocxCrossFlow)
        {
            // The CellRef elements become the CellConnection list, read with the inherited
            // ReadCellRefAction.
            var crossFlow = new OcxConceptModel.Compartments.CrossFlow { CellConnection = ReadCollection(ocxCrossFlow.CellRef, ReadCellRefAction) };
            ReadAttributes(ocxCrossFlow, crossFlow);
            return crossFlow;
        }

        public CrossFlowReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
