/*
 * Label display contract for stiffeners, adding a settable default label content and a read-only
 * angle.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public interface IStiffenerLabelDisplay : ILabelDisplay
    {
        string DefaultLabelContent { get; set; }
        double Angle { get; }

    }

}
