/*
 * Supplies View3D's nested colour-coding command with plot settings for the selected verification
 * case, and with rule checks read from the workspace's ShipData. It also defines small helpers for
 * the 3D view. The rule checks return false when no plugin workspace is open.
 * Build3DPreviewSession brackets a preview build: construction begins the build and clears old
 * preview content, and disposal ends it.
 */
namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;

    using OBBEBEX.One.Graphics;

    using GALDALOR.Commons.DataFlow;

    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
    using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
    using GALDALOR.Obrezo.Commons.PresentationCore.Utils;

    using GALDALOR.Nauticus.ShipData.Plugin.Model;

    using OBBEBEX.Sigma.ApplicationCore;

    using GALDALOR.Nauticus.FrameTable.Plugin.Model;

    using Point = OBBEBEX.One.Geometry.Point;

    /// <summary>
    /// The 3D-layer viewModel.
    /// </summary>
    public partial class View3D : Observable, IDataFlowTarget, IMultiSelectViewModel
    {
        private partial class ColorCodeCommand3d
        {
            /// <summary>
            /// Builds a fresh settings object on each call from _selectedCase and DisplayTitle,
            /// with element colouring switched off. The structural part mode is
            /// TransverseBulkheadOnly only when the current workspace item's category is exactly
            /// "TransverseBulkheads"; otherwise it is GlobalModel.
            /// </summary>
            private ColorPlotDataChanged GetColorPlotData()
            {
                return new ColorPlotDataChanged(null)
                {
                    ElementColorCase = ElementColorCase.None,
                    VerificationColorCase = _selectedCase,
                    TableHeader = _selectedCase.GetLegendHeader(),
                    PlottedPropertyName = _selectedCase.GetPlottedPropertyName(DisplayTitle),
                    Unit = _selectedCase.GetUnit(),
                    Description = _selectedCase.GetDescription(DisplayTitle),
                    LegendNumberOfDecimals = _selectedCase.GetNumberNumberOfDecimals(),
                    StructuralPartMode = _view.Workspace.CurrentItem?.Category == "TransverseBulkheads" ? ColorCodeStructuralPartMode.TransverseBulkheadOnly : ColorCodeStructuralPartMode.GlobalModel,
                    Is3d = true,
                };
            }

            /// <summary>
            /// Resolves the workspace on every access. It is null when the current workspace is not
            /// a PluginWorkspace. Single throws when the workspace holds no ShipData child, or more
            /// than one.
            /// </summary>
            private ShipData ShipData
            {
                get
                {
                    var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                    if (!(workspaceService.CurrentWorkspace is PluginWorkspace workspace))
                        return null;

                    return workspace.Children.OfType<ShipData>().Single();
                }
            }

            public bool IsCsrh()
            {
                // The null check and the rule lookup each read ShipData, so the workspace is
                // resolved twice per call.
                return ShipData != null && ShipData.ApplicableRules.CsisShipData.IsCSR_H();
            }
            
            public bool IsHSLC()
            {
                return ShipData != null && ShipData.ApplicableRules.IsObbeBexHSLC;
            }
        }

        private class View3DSettingsForViewCase
        {
            public IColorPlotDataChanged AppliedColorCoding;
        }
    }

    /// <summary>
    /// Objects to be added to the multi selection control
    /// </summary>
    /// <see cref="MultiSelectionControl"/>
    public class View3DDrawingItem : IMultiSelectItem
    {
        /// <summary>
        /// The Model of this Drawing Item.
        /// </summary>
        /// <see cref="Model"/>
        public Model Model { get; set; }
    }

    /// <summary>
    /// Lightweight scope helper for preview-time 3D builds.
    /// Constructing commits stale preview overlays; disposing finalizes the temporary
    /// preview state after the builders have finished replacing the feature with fresh
    /// preview geometry.
    /// </summary>
    public class Build3DPreviewSession : IDisposable
    {
        private readonly View3D _view3D;

        /// <summary>
        /// A null view is accepted and makes both the constructor and Dispose do nothing.
        /// BeginPreviewBuild runs before ClearPreview, so the clear happens inside the preview
        /// build. Use the session in a using block so EndPreviewBuild runs even when a builder
        /// throws.
        /// </summary>
        public Build3DPreviewSession(View3D view3D)
        {
            _view3D = view3D;
            _view3D?.BeginPreviewBuild();
            _view3D?.ClearPreview();
        }

        public void Dispose()
        {
            _view3D?.EndPreviewBuild();
        }
    }
}
