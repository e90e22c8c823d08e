using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   /// <summary> 
   /// Interface for a ViewModel containing controls that can turn on Picking Modes
   /// </summary> 
   public interface IViewModelWithPicking
   {
      /// <summary>
      /// EndReference.NA is the default when the pick does not belong to a path end.
      /// </summary>
      void SetCurrentPickingExpression(HullExpression expression, EndReference endRef = EndReference.NA);
      /// <summary>
      /// Turns off every active pick mode, for example when the view unloads.
      /// </summary>
      void DisableAllPickModes();
      HullExpression SelectedExpressionForPicking { get; }
   }
}
