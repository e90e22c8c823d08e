/*
 * Input form for a girder defined by two points, each given by a pair of end references with
 * expressions. CreateInputData turns the four ends into a two-points definition, and creation is
 * handed to the parent girder view model. Only surfaces can be picked by reference. No web
 * orientation choice is offered, and the read-only text reads "In plane".
 */
using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Docking;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class AddGirderPath_TwoPoints_ViewModel : AddScantlingsPath_TwoPoints_ViewModel, IAddGirderPathViewModel
    {
        private readonly GirderViewModel _parentGirderViewModel;

        public AddGirderPath_TwoPoints_ViewModel(GirderViewModel parentViewModel, Commands commands) 
            : base(parentViewModel, commands)
        {
            _parentGirderViewModel = parentViewModel;
            // Uses the parent's panel selection view model instead of creating its own.
            SetPanelViewModel = _parentViewModel.SetPanelViewModel;
        }

        protected override void CreateNewObject()
        {
            _parentGirderViewModel.CreateNewObject();
        }

        public SingleSkinGirderInputData_Definition CreateInputData()
        {
            // Each of the four ends is built from its own reference and expression input.
            return new SingleSkinGirderInputData_TwoPointsDefinition
            {
                End11 = this.GetEndLimit<StiffenerLimitObject>(End11Ref, End11Expression.Expression),
                End12 = this.GetEndLimit<StiffenerLimitObject>(End12Ref, End12Expression.Expression),
                End21 = this.GetEndLimit<StiffenerLimitObject>(End21Ref, End21Expression.Expression),
                End22 = this.GetEndLimit<StiffenerLimitObject>(End22Ref, End22Expression.Expression),
            };
        }

        protected override bool CanPickSurfaceByReference => true;

        protected override bool CanPickStiffenerByReference => false;

        protected override bool CanPickSeamByReference => false;

        public List<KeyValuePair<WebOrientations, string>> WebOrientationsList
        {
            // Returns a new empty list on each read, so no orientation options are shown.
            get { return new List<KeyValuePair<WebOrientations, string>>(); }
        }

        public string WebOrientations_ReadOnly
        {
            get { return "In plane"; }
        }
    }
}
