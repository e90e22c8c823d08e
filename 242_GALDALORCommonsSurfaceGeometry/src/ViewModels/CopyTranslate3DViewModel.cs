using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Commands;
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
        /// The coordinate plane the selection lies in (X for a plane of constant X), or Undefined.
        /// </summary>
        public EnumCoordinate Orientation { get; private set; }

        /// <summary>
        /// The position of that plane.
        /// </summary>
        public double FromValue { get; private set; }

        public bool IsInOnePlane => Orientation != EnumCoordinate.Undefined;

        /// <summary>
        /// Reads the selection when the dialog opens.
        /// </summary>
        public void Activate()
        {
            var selected = SelectedSurfaces;
            Orientation = CopyTranslate3D_SelectionHandling.GetOrientation(PluginWorkspace.CurrentInstance()?.SelectionContext?.SelectedObjects,
                true, out _, out _, out _, out _, out _);
            var box = selected.Count > 0 ? selected.GetBoundingBox() : null;
            FromValue = box == null ? 0 : Orientation == EnumCoordinate.X ? box.MinPoint.X : Orientation == EnumCoordinate.Y ? box.MinPoint.Y : box.MinPoint.Z;
            RaisePropertyChanged(nameof(Orientation));
            RaisePropertyChanged(nameof(FromValue));
            RaisePropertyChanged(nameof(IsInOnePlane));
        }

        public void Deactivate()
        {
            CopyToPlanesDefinition.ResetSelected();
        }

        private static List<SurfaceConceptBase> SelectedSurfaces
        {
            get
            {
                var selected = PluginWorkspace.CurrentInstance()?.SelectionContext?.SelectedObjects;
                var surfaces = SelectionHelper.GetObjectsOfTypeInSelection<SurfaceConceptBase>(selected) ?? new List<SurfaceConceptBase>();
                var panels = SelectionHelper.GetObjectsOfTypeInSelection<ISurfaceConceptProvider>(selected);
                if (panels != null)
                    surfaces.AddRange(panels.SelectMany(p => p.GetSurfaceConceptsOnPanel()).Except(surfaces));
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
                CopySurfaceObjectsIn3DModelCommand.CopySurfacesToPlanesCommand(surfaces, new LengthParameter(FromValue), Orientation,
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
    }
}
