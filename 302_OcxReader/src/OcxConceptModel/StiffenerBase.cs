/*
 * Shared base adding inclination, material reference, section reference and trace line to
 * TopologyItem.
 */
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class StiffenerBase : TopologyItem
{
    public Inclination Inclination { get; set; }
    public EntityRefBase MaterialRef { get; set; }
    public SectionRef SectionRef { get; set; }
    public OcxCurve TraceLine { get; set; }
}
