/*
 * Pillar item built on TopologyItem with a trace line, an inclination, an optional material
 * reference and a required section reference. It shares these members with StiffenerBase but also
 * carries connection configurations, penetrations, CutBy and LimitedBy.
 */
using System.Collections.Generic;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxConceptModel.ConnectionConfigurations;

namespace OcxReader.OcxConceptModel;

public class Pillar : TopologyItem
{
    public OcxCurve TraceLine { get; set; }   // 0..loads
    public Inclination Inclination { get; set; }   // 0..loads
    public EntityRefBase MaterialRef { get; set; }   // 0..1
    public SectionRef SectionRef { get; set; }   // 1..1
    public List<ConnectionConfiguration> ConnectionConfiguration { get; set; }   // 0..loads
    public List<Penetration> Penetrations { get; set; }   // 0..loads
    public CutBy CutBy { get; set; }   // 0..1
    public LimitedBy LimitedBy { get; set; }   // 0..1
}
