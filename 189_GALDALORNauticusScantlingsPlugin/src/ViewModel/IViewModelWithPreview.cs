/*
 * Minimal contract for view models that show and clear previews.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public interface IViewModelWithPreview
   {
      void DoPreview();
      void ClearPreview();
   }
}
