/*
 * Ship main dimensions. Lengths, breadths, drafts and depths are read-only LengthParameter
 * objects, while the block and waterplane coefficients and the displacements are plain settable
 * doubles. Each of the coefficient and displacement values has an HSLC counterpart.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model.Interfaces
{
  public interface IMainDimensions
  {
    LengthParameter L { get; }
    LengthParameter Lbp { get; }
    LengthParameter Lll { get; }
    LengthParameter FwdXofLll { get; }
    LengthParameter B { get; }
    LengthParameter Bwl { get; }
    LengthParameter Bwl2 { get; }
    LengthParameter BUW { get; }
    LengthParameter LCG { get; }
    LengthParameter D { get; }
    LengthParameter T { get; }
    LengthParameter Dll { get; }
    double Cb { get; set; }
    double CbHSLC { get; set; }
    double Displacement { get; set; }
    double DisplacementHSLC { get; set; }
    double Cwp { get; set; }
  }
}
