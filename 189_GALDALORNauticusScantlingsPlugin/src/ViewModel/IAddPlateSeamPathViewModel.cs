/*
 * Plate-seam dialog contract combining preview, panel lifecycle and picking, whose one extra
 * method turns the current input into a list of result items.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public interface IAddPlateSeamPathViewModel : IAddScantlingsPathViewModel, ILoadableViewModelWithPanel, IViewModelWithPicking
   {
      List<ResultItem> CreateModelObjects();
   }
}
