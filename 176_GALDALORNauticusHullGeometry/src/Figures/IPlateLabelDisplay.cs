/*
 * Label display contract for plates, adding a settable default label content string.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public interface IPlateLabelDisplay : ILabelDisplay
    {
        string DefaultLabelContent { get; set; }
    }
}
