/*
 * SetGrab passes in a numeric grab value, and IsGrabSelected queries whether a grab is selected.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IGrabViewModel
  {
    void SetGrab(double grab);
    bool IsGrabSelected();
  }
}
