/*
 * Panel-based bracket that adds optional plate material, an offset in millimetres and bracket
 * parameters to what PanelBase supplies.
 */
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxConceptModel.ConnectionConfigurations;

namespace OcxReader.OcxConceptModel;

public class Bracket : PanelBase
{
    public PlateMaterial PlateMaterial { get; set; }   // 0..1
    public double OffsetInMm { get; set; }   // 0..1
    public BracketParameters BracketParameters { get; set; }   // 0..1
}
