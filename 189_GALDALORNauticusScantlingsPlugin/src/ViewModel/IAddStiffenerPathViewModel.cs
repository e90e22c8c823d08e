using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public interface IAddStiffenerPathViewModel : IAddScantlingsPathViewModel, ILoadableViewModelWithPanel, IViewModelWithPicking
   {
      /// <summary> 
      /// Create a ResultItem (hence the base object for Stiffener(s)) containing all StiffenerPaths based on the definition represented by this ViewModel.
      /// </summary> 
      /// <param name="structuralPart"> the structuralPart to create the stiffenerpath(s) for. </param>
      /// <param name="inputProperties"> </param>
      /// <returns> a Part containing the to-be created stiffenerPath </returns>
      List<ResultItem> CreateModelObjects(StructuralPartModel structuralPart, Stiffener inputProperties);

      /// <summary>
      /// Returns false when the stiffener's properties could not be applied to this view model.
      /// </summary>
      bool TrySetStiffenerPathProperties(Stiffener stiffener);
   }
}
