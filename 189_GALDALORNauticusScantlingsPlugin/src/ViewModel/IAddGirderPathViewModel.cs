/*
 * Girder-path dialog contract: on top of the preview, panel-lifecycle and picking members it
 * inherits, it builds single-skin girder input data and offers web orientations as key and
 * display-text pairs.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public interface IAddGirderPathViewModel : IAddScantlingsPathViewModel, ILoadableViewModelWithPanel, IViewModelWithPicking
   {
      SingleSkinGirderInputData_Definition CreateInputData();

      List<KeyValuePair<WebOrientations, string>> WebOrientationsList { get; }

      string WebOrientations_ReadOnly { get; }
   }
}
