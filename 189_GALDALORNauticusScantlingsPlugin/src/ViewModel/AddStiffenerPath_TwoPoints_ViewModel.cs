/*
 * Sets up a single stiffener placed between two points on the current panel. The inherited end
 * pairs End11/End12 and End21/End22 are read as StiffenerLimitObject values. They are passed, with
 * the parent's first id number, to the creation helper, whose one result is returned in a list.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class AddStiffenerPath_TwoPoints_ViewModel : AddScantlingsPath_TwoPoints_ViewModel, IAddStiffenerPathViewModel
    {
        private readonly AddStiffenersViewModel _parentStiffenerViewModel;

        /// <summary>
        /// _parentViewModel is set by the base constructor, so the panel view model read here is
        /// the parent's own.
        /// </summary>
        public AddStiffenerPath_TwoPoints_ViewModel(AddStiffenersViewModel parentViewModel, Commands commands) : base(parentViewModel, commands)
        {
            _parentStiffenerViewModel = parentViewModel;
            SetPanelViewModel = _parentViewModel.SetPanelViewModel;
        }

        protected override void CreateNewObject() { _commands.NewStiffenerCommand.Execute(); }

        /// <summary>
        /// Unlike the evenly distributed path, this uses no count, spacing or numbering direction,
        /// and sends no spacing figures back to the parent.
        /// </summary>
        public List<ResultItem> CreateModelObjects(StructuralPartModel structuralPart, Stiffener inputProperties)
        {
            //// Get limits.
            StiffenerLimitObject end11Limit = GetEnd11Limit<StiffenerLimitObject>();
            StiffenerLimitObject end12Limit = GetEnd12Limit<StiffenerLimitObject>();

            StiffenerLimitObject end21Limit = GetEnd21Limit<StiffenerLimitObject>();
            StiffenerLimitObject end22Limit = GetEnd22Limit<StiffenerLimitObject>();

            // Create object.
            ResultItem resultItem = CreateStiffenerHelper.AddStiffener_BetweenTwoPoints(_panel, inputProperties, _parentStiffenerViewModel.FirstIdNumber, end11Limit, end12Limit, end21Limit, end22Limit);
            return new List<ResultItem> { resultItem };
        }

        /// <summary>
        /// Returns true without reading or changing the stiffener.
        /// </summary>
        public bool TrySetStiffenerPathProperties(Stiffener stiffener)
        {
            return true;
        }

        /// <summary>
        /// Surfaces and stiffeners may be picked as references, but seams may not.
        /// </summary>
        protected override bool CanPickSurfaceByReference { get { return true; } }
        protected override bool CanPickStiffenerByReference { get { return true; } }
        protected override bool CanPickSeamByReference { get { return false; } }
    }
}
