/*
 * Extends CompartmentBase with a list of Cell entries and a list of CrossFlow entries.
 */
using System.Collections.Generic;

namespace OcxReader.OcxConceptModel.Compartments
{
    public class PhysicalSpace : CompartmentBase
    {
        public List<Cell> Cell { get; set; }
        public List<CrossFlow> CrossFlow { get; set; }    
    }
}
