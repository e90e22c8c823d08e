/*
 * A CrossFlow is an IdBase holding the OcxItemPtr list of its cell connections.
 */
using System.Collections.Generic;
using OCX_Schema.ocx;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel.Compartments
{
    public class CrossFlow : IdBase
    {
        public List<OcxItemPtr> CellConnection { get; set; }   
    }
}
