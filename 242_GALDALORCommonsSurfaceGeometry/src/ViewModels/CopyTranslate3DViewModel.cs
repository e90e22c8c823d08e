using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using OBBEBEX.One.Geometry;
using IRelationalObject = GALDALOR.Commons.ModelCore.IRelationalObject;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The copy dialog of the 3D view: copies the selected surfaces (or the surfaces of the selected panels) to other
    /// planes parallel to the one they lie in, or, when they lie in different planes, along a vector.
    /// </summary>
    public class CopyTranslate3DViewModel : Observable
    {
        public CopyTranslate3DViewModel()
        {
            CopyCommand = new DelegateCommand(Copy, CanCopy);
        }

        public SurfaceGeometryCommands Commands { get; set; }

        /// <summary>
        /// The target planes of surfaces that lie in one coordinate plane.
        /// </summary>
        public CopyTranslate3DToPlanesViewModel CopyToPlanesDefinition { get; } = new CopyTranslate3DToPlanesViewModel();

        /// <summary>
        /// The translation of surfaces that lie in different planes.
        /// </summary>
        public CopyTranslate3DDeltaXYZViewModel CopyDeltaXYZDefinition { get; } = new CopyTranslate3DDeltaXYZViewModel();

        public ICommand CopyCommand { get; }

        /// <summary>
        /// The selected objects of the workspace as they are now: the dialog floats beside the view while the
        /// selection changes.
        /// </summary>
        public List<object> SelectedList => PluginWorkspace.CurrentInstance()?.SelectionContext?.SelectedObjects ?? new List<object>();

        /// <summary>
        /// Copies the surfaces under the copied panels too.
        /// </summary>
        public bool CopyGeometry { get; set; }

        /// <summary>
        /// Copies all that lies in the plane of the selection, not only the selection.
        /// </summary>
        public bool CopyAllInPlane { get; set; }

        /// <summary>
        /// The coordinate plane the selection lies in (X for a plane of constant X), or Undefined.
        /// </summary>
        public EnumCoordinate PanelOrientation => ReadSelection(out _, out _);

        /// <summary>
        /// The position of that plane.
        /// </summary>
        public double FromValue
        {
            get
            {
                var orientation = PanelOrientation;
                var selected = SelectedSurfaces;
                var box = selected.Count > 0 ? selected.GetBoundingBox() : null;
                return box == null ? 0 : orientation == EnumCoordinate.X ? box.MinPoint.X : orientation == EnumCoordinate.Y ? box.MinPoint.Y : box.MinPoint.Z;
            }
        }

        public bool IsInOnePlane => PanelOrientation != EnumCoordinate.Undefined;

        /// <summary>
        /// Some copy is defined with a target: the dialog can be confirmed.
        /// </summary>
        public bool CanOK => CopyPanelsAlongVectorIsDefined(out _, out _) || CopySelectedMembersAlongVectorIsDefined(out _, out _)
            || CopyPanelsToPlanesIsDefined(out var planes, out _, out _) && planes.Any()
            || CopyPlaneToPlanesIsDefined(out var allInPlaneTo, out _) && allInPlaneTo.Any()
            || CopySelectedScantlingsToPlaneIsDefined(out _, out _, out _, out _);

        /// <summary>
        /// Panels (or surfaces, or plates of panels) in different planes, moved along one axis.
        /// </summary>
        public bool CopyPanelsAlongVectorIsDefined(out EnumCoordinate coordinate, out double distance)
        {
            coordinate = EnumCoordinate.Undefined;
            distance = 0;
            return ReadSelection(out var panels, out _) == EnumCoordinate.Undefined && panels && CopyDeltaXYZDefinition.IsAlongOneAxis(out coordinate, out distance);
        }

        /// <summary>
        /// Stiffeners, plate seams or cut-outs (no panels) in different planes, moved along one axis.
        /// </summary>
        public bool CopySelectedMembersAlongVectorIsDefined(out EnumCoordinate coordinate, out double distance)
        {
            coordinate = EnumCoordinate.Undefined;
            distance = 0;
            return ReadSelection(out var panels, out var scantlings) == EnumCoordinate.Undefined && !panels && scantlings
                && CopyDeltaXYZDefinition.IsAlongOneAxis(out coordinate, out distance);
        }

        /// <summary>
        /// Panels in one plane, copied to the target planes and shifted within them.
        /// </summary>
        public bool CopyPanelsToPlanesIsDefined(out List<LengthParameter> planes, out LengthParameter deltaU, out LengthParameter deltaV)
        {
            ToPlanes(out planes, out deltaU, out deltaV);
            return ReadSelection(out var panels, out _) != EnumCoordinate.Undefined && panels && !CopyAllInPlane;
        }

        /// <summary>
        /// All in the plane of the selection, copied to the target planes.
        /// </summary>
        public bool CopyPlaneToPlanesIsDefined(out List<LengthParameter> planes, out LengthParameter from)
        {
            ToPlanes(out planes, out _, out _);
            from = new LengthParameter(FromValue);
            return IsInOnePlane && CopyAllInPlane;
        }

        /// <summary>
        /// Stiffeners, plate seams or cut-outs (no panels) in one plane, copied to one other plane.
        /// </summary>
        public bool CopySelectedScantlingsToPlaneIsDefined(out LengthParameter plane, out LengthParameter deltaU, out LengthParameter deltaV, out LengthParameter from)
        {
            ToPlanes(out var planes, out deltaU, out deltaV);
            plane = planes.FirstOrDefault();
            from = new LengthParameter(FromValue);
            return ReadSelection(out var panels, out var scantlings) != EnumCoordinate.Undefined && !panels && scantlings && planes.Count == 1;
        }

        /// <summary>
        /// Surfaces without scantlings in one plane, copied to the target planes.
        /// </summary>
        public bool CopySelectedGeometryToPlaneIsDefined(out List<LengthParameter> planes, out LengthParameter deltaU, out LengthParameter deltaV,
            out List<SurfaceConceptBase> geometry, out LengthParameter from)
        {
            ToPlanes(out planes, out deltaU, out deltaV);
            from = new LengthParameter(FromValue);
            return IsOnlyGeometryToBeCopied(out geometry) && IsInOnePlane;
        }

        /// <summary>
        /// The selection holds surfaces only, none of them under a scantlings panel.
        /// </summary>
        public bool IsOnlyGeometryToBeCopied(out List<SurfaceConceptBase> geometry)
        {
            var selected = SelectedList;
            geometry = SelectionHelper.GetObjectsOfTypeInSelection<SurfaceConceptBase>(selected) ?? new List<SurfaceConceptBase>();
            return geometry.Count > 0 && geometry.Count == selected.Count && geometry.All(s => s.ScantlingsPanel == null);
        }

        private EnumCoordinate ReadSelection(out bool panels, out bool scantlings)
        {
            var orientation = CopyTranslate3D_SelectionHandling.GetOrientation(SelectedList, true, out var geometry, out scantlings, out var plates, out _, out _);
            panels = geometry || plates;
            return orientation;
        }

        private void ToPlanes(out List<LengthParameter> planes, out LengthParameter deltaU, out LengthParameter deltaV)
        {
            planes = CopyToPlanesDefinition.Positions.Select(p => new LengthParameter(p)).ToList();
            deltaU = new LengthParameter(CopyToPlanesDefinition.DeltaU);
            deltaV = new LengthParameter(CopyToPlanesDefinition.DeltaV);
        }

        /// <summary>
        /// Reads the selection when the dialog opens.
        /// </summary>
        public void Activate()
        {
            RaisePropertyChanged(nameof(PanelOrientation));
            RaisePropertyChanged(nameof(FromValue));
            RaisePropertyChanged(nameof(IsInOnePlane));
        }

        public void Deactivate()
        {
            CopyToPlanesDefinition.ResetSelected();
        }

        /// <summary>
        /// The selected surfaces, the surfaces of the selected panels and of the panels of the selected
        /// stiffeners, seams, cut-outs and plates.
        /// </summary>
        private List<SurfaceConceptBase> SelectedSurfaces
        {
            get
            {
                var selected = SelectedList;
                var surfaces = SelectionHelper.GetObjectsOfTypeInSelection<SurfaceConceptBase>(selected) ?? new List<SurfaceConceptBase>();
                var panels = selected.OfType<IRelationalObject>().Select(o => GALDALOR.Commons.ModelCore.RelationalObjectExtensions.GetAncestor<IPanel>(o, true)).OfType<ISurfaceConceptProvider>().Distinct();
                surfaces.AddRange(panels.SelectMany(p => p.GetSurfaceConceptsOnPanel()).Except(surfaces).ToList());
                return surfaces;
            }
        }

        private bool CanCopy()
        {
            return SelectedSurfaces.Count > 0 && (IsInOnePlane ? CopyToPlanesDefinition.Positions.Count > 0 : CopyDeltaXYZDefinition.Delta.Length > 0);
        }

        /// <summary>
        /// Copies the selection to each target plane, or along the translation.
        /// </summary>
        public void Copy()
        {
            var surfaces = SelectedSurfaces;
            if (IsInOnePlane)
            {
                var toPlanes = CopyToPlanesDefinition;
                CopySurfaceObjectsIn3DModelCommand.CopySurfacesToPlanesCommand(surfaces, new LengthParameter(FromValue), PanelOrientation,
                    new LengthParameter(toPlanes.DeltaU), new LengthParameter(toPlanes.DeltaV), toPlanes.Positions.Select(p => new LengthParameter(p)).ToList());
            }
            else
            {
                CopySurfaceObjectsIn3DModelCommand.CopySurfacesCommand(surfaces,
                    new CopyTranslateGeometryAlongVectorInput { Copy = true, TranslationVector = CopyDeltaXYZDefinition.Delta });
            }
        }
    }

    /// <summary>
    /// The planes to copy to, as positions along the plane normal ("12 14.5" or "12; 14.5"), and a shift within the
    /// planes.
    /// </summary>
    public class CopyTranslate3DToPlanesViewModel : Observable
    {
        private string to = string.Empty;
        private bool isSelected;

        public string To
        {
            get => to;
            set
            {
                to = value ?? string.Empty;
                RaisePropertyChanged(nameof(To));
            }
        }

        public double DeltaU { get; set; }

        public double DeltaV { get; set; }

        /// <summary>
        /// The positions of <see cref="To"/> that read as numbers.
        /// </summary>
        public List<double> Positions => To.Split(new[] { ' ', ';' }, System.StringSplitOptions.RemoveEmptyEntries)
            .Select(t => double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? (double?)v : null)
            .Where(v => v.HasValue).Select(v => v.Value).ToList();

        /// <summary>
        /// True while the target planes are being edited.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            private set
            {
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public void SetSelected() => IsSelected = true;

        public void ResetSelected() => IsSelected = false;
    }

    /// <summary>
    /// The translation of a copy along X, Y and Z.
    /// </summary>
    public class CopyTranslate3DDeltaXYZViewModel : Observable
    {
        public double DeltaX { get; set; }

        public double DeltaY { get; set; }

        public double DeltaZ { get; set; }

        public Vector3D Delta => new Vector3D(DeltaX, DeltaY, DeltaZ);

        /// <summary>
        /// The translation goes along one axis only: that axis and the distance.
        /// </summary>
        public bool IsAlongOneAxis(out EnumCoordinate axis, out double distance)
        {
            var along = new[] { (EnumCoordinate.X, DeltaX), (EnumCoordinate.Y, DeltaY), (EnumCoordinate.Z, DeltaZ) }.Where(d => d.Item2 != 0).ToList();
            axis = along.Count == 1 ? along[0].Item1 : EnumCoordinate.Undefined;
            distance = along.Count == 1 ? along[0].Item2 : 0;
            return along.Count == 1;
        }
    }
}
