using System.Collections.Generic;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Adding longitudinal stiffeners from the 2D view: the 3D dialog's stiffener properties, and the placing the 2D
    /// clicks give (start at the panel's beginning or at a clicked node, spacing and its reference, count, the UV
    /// segments picked between two points, ice and main-frame data).
    /// </summary>
    public class AddStiffenersViewModel2D : AddStiffenersViewModel
    {
        public AddStiffenersViewModel2D(Commands commands) : base(commands)
        {
        }

        public StartAt StartAtOption { get; set; } = StartAt.NotApplicable;

        public LengthParameter Spacing { get; } = new LengthParameter();

        public EnumDistRef DistanceReference { get; set; }

        /// <summary>The spacing reference of the YZ grid tab.</summary>
        public EnumDistRef DistanceReferenceYZGrid { get; set; }

        public EnumDistRefDirection StiffenerDirection { get; set; }

        public int NumberOfObjectsToCreate { get; set; } = 1;

        public bool CanAdjustIdNumber { get; set; }

        public bool IsYZTabSelected { get; set; }

        public bool IsMainFrame { get; set; }

        public StiffenerMainFrameEndBrackets LoadMainFrameValues { get; set; }

        public bool IceFrame { get; set; }

        public double IceBoundaryCondition { get; set; }

        public UVNode SelectedNode { get; private set; }

        public string SelectedNodeIndex { get; private set; }

        public List<UVSegment> SelectedUVSegments { get; set; }

        /// <summary>A node clicked in the 2D view is where the stiffeners start, when it lies on the dialog's panel.</summary>
        public void SelectNodeAndIndexFromClick(Panel panel, UVNode node, string index)
        {
            bool onPanel = Panel != null && panel != null && Panel.Name == panel.Name;
            SelectedNode = onPanel ? node : null;
            SelectedNodeIndex = onPanel ? index : null;
            RaisePropertyChanged(nameof(SelectedNode));
            RaisePropertyChanged(nameof(SelectedNodeIndex));
        }

        /// <summary>Takes the clicked panel without the set-panel handling, so the dialog's input stays.</summary>
        public void SetPanelSilent(Panel panel)
        {
            var onPanelSet = SetPanelViewModel.OnPanelSet;
            var onPanelSetInactive = SetPanelViewModel.OnPanelSetInactive;
            SetPanelViewModel.OnPanelSet = SetPanelViewModel.OnPanelSetInactive = p => { };
            SetPanelViewModel.DoCanSetPanel();
            SetPanelViewModel.Panel = panel;
            SetPanelViewModel.OnPanelSet = onPanelSet;
            SetPanelViewModel.OnPanelSetInactive = onPanelSetInactive;
        }

        public bool OnViewLoaded()
        {
            OnLoaded();
            return true;
        }

        public void OnViewUnloaded() => OnUnloaded();

        public void DisableAllPickModes() => TwoPointsViewModel.DisableAllPickModes();
    }
}
