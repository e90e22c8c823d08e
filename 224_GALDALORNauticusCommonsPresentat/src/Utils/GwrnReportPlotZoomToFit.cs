/*
 * Has no members and an empty constructor, so an instance carries only its type.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnReportPlotZoomToFit
{
    public GwrnReportPlotZoomToFit()
    {

    }
}
