/*
 * Plain data holder for an arrangement: an optional header plus lists of compartments and physical
 * spaces, either of which may be empty or null.
 */
using System.Collections.Generic;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxConceptModel.Compartments;

namespace OcxReader.OcxConceptModel;

public class Arrangement : DescriptionBase
{
    public string Header { get; set; }         // 0..1
    public List<Compartment> Compartment { get; set; }   // 0..loads
    public List<PhysicalSpace> PhysicalSpace { get; set; } // 0..loads
}
