/*
 * Shared base for add-path dialogs: panel lifecycle and picking, plus showing and clearing a
 * preview.
 */
using GALDALOR.Commons.Plugin.Commands;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public interface IAddScantlingsPathViewModel : ILoadableViewModelWithPanel, IViewModelWithPicking
   {
      void DoPreview();
      void ClearPreview();
   }
}
