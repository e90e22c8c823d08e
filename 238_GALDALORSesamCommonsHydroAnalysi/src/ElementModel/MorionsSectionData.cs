/*
 * Holds a superelement number, a section number and a section name.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.ElementModel
{
  public class MorionsSectionData
  {
    public int SuperelementNumber { get; set; }

    public int SectionNumber { get; set; }

    public string SectionName { get; set; }
  }
}
