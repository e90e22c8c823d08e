using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands;

/// <summary>
/// Class to call export 3d model.
/// </summary>
/// <seealso cref="GALDALOR.Nauticus.Hull.FEAPlugin.Commands.ExportMain" />
public class Export3dLocalModel : ExportMain
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Export3dLocalModel" /> class.
    /// </summary>
    /// <param name="feAnalysis">The fe analysis.</param>
    /// <param name="dispatcher">The dispatcher.</param>
    public Export3dLocalModel(FEAnalysis feAnalysis, Dispatcher dispatcher = null)
        : base(feAnalysis, dispatcher)
    {
    }

    /// <summary>
    /// Determines whether this instance can execute.
    /// </summary>
    /// <returns><c>true</c> if this instance can execute; otherwise, <c>false</c>.</returns>
    public override bool CanExecute()
    {
        // The local export is available only while the model extent is valid. Execute adds the
        // size checks on top of this.
        return ValidateModelExtent();
    }

    /// <summary>
    /// Executes the export of the local 3d model.
    /// </summary>
    public override async void Execute()
    {
        // The bounding box check runs last, so its size errors are logged only after both earlier
        // checks pass.
        if (CanExecute() && Validate3dExporting() && ValidateLocalModelBoundingBox())
        {
            await Task.Run(() =>
            {
                if (WriteJsFile())
                {
                    OpenGeniE();
                }
            });
        }
    }

    /// <summary>
    /// Writes the js file.
    /// </summary>
    /// <returns></returns>
    public override bool WriteJsFile()
    {
        // The stream is disposed when this method exits on any path, so the same instance cannot
        // write a second time.
        using (_jsFileStream)
        {
            using (new InitializationScope(true, false))
            {
                var statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
                string statusMessage = "Writing JS codes";
                statusBarService.ShowProgressBar(statusMessage, 5);

                // The X limits are clamped before faces are filtered and before the extension is
                // written, so both steps see the reduced range.
                try
                {
                    // JS-2: Determine whether data for geometry creation is available
                    // Save all hullform surfaces
                    SetGeoModel_HullformSurfaces();

                    // JS-3: Confirm that exporting the geometrical model constructed.
                    // Check x-limit of model extension < bounding box of hullformSurfaces
                    // If so, reset model extension.
                    CheckLocalModelXLimits();

                    // JS-6: Get geniE codes for surface, curve or point related input
                    // e.g. model extensions, reference faces, rigid lines, coupling lines, etc.

                    // Get structural parts from the list of all reference faces 
                    List<RefFace> refFacesFromStructuralPartsOnSelected = GetRefFacesFromStructuralPart();

                    // Do not export plates turned on but outside of 3d export limits.
                    refFacesFromStructuralPartsOnSelected = RemoveFacesOutsideSpecifiedLimits(refFacesFromStructuralPartsOnSelected);

                    // JS-7: Geometry - Write JS codes related to general genie geometry (model extension, tolerance...)
                    WriteJsGeneralGenieInformation(_aftModelExtInM, _fwdModelExtInM, false);

                    // JS-8: Create FE model                    
                    FeaFace middleHullFormFeaFace = GetMiddleHullFormFeaFace(_aftModelExtInM, _fwdModelExtInM, false);
                    // Unlike the global export, the local model is cut to the user's Y and Z
                    // extents rather than left effectively unbounded.
                    GeoModel = GetFeaModel(refFacesFromStructuralPartsOnSelected,
                        _aftModelExtInM, _fwdModelExtInM, middleHullFormFeaFace, _hullFormSurfaces,
                        _modelExtMinY_InM, _modelExtMaxY_InM,
                        _modelExtMinZ_InM, _modelExtMaxZ_InM);

                    // JS-14: Generate inner shell for middle
                    GeoModel.SetupMiddleInnerFaces(true);

                    // JS-16: Write 3D model
                    WriteJs_3dModel();

                    statusBarService.HideProgressBar(statusMessage);
                    return true;
                }
                catch (Exception e)
                {
                    statusBarService.HideProgressBar(statusMessage);
                    // The exception object is passed on with the message, which the global export
                    // does not do.
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, e.Message, e);
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Removes exporting faces outside specified limits.
    /// </summary>
    /// <param name="refFaces">The reference faces.</param>
    /// <returns>The faces overlapping with the specified limits.</returns>
    private List<RefFace> RemoveFacesOutsideSpecifiedLimits(List<RefFace> refFaces)
    {
        List<RefFace> outputFaces = new List<RefFace>();
        double tol = Tolerance.SnapTolerant;
        // The hull counts as port-side only when every surface lies at Y at or above about zero,
        // within the snap tolerance.
        bool isPsOnlyHullform = _hullFormSurfaces.All(x => x.GetBoundingBox().MinPoint.Y > -tol);

        foreach (var refFace in refFaces)
        {
            // Outer shell faces skip every test below and are always added to the output.
            if (FeaGeometryHelper.IsFaceOnOuterShell(refFace)) // Never prune plates from outer shell
            {
                outputFaces.Add(refFace);
                continue;
            }

            var boundingBox = refFace.GetBoundingBox();

            // Check if overlapping with model whilst allowing tolerance overlap
            if (!boundingBox.IsOverlapping(_modelExtent, -tol))
                continue;

            // If port only model, exclude faces lying entirely on starboard side
            if (isPsOnlyHullform)
            {
                // If not overlapping hull form at all
                if (boundingBox.MaxPoint.Y < tol)
                {
                    // If not on port side, exclude from extraction
                    if (boundingBox.GetCentre().Y < -tol)
                        continue;
                }
            }

            // A face is kept when it overlaps the extent, or when it reaches across to port or
            // sits near the centreline of a port-only hull.
            outputFaces.Add(refFace);
        }

        return outputFaces;
    }

    private bool ValidateLocalModelBoundingBox()
    {
        // Values are in metres, so 0.5 here is the 500 mm named in the message. An aft end at 10.0
        // needs a forward end of at least 10.5.
        if (_fwdModelExtInM < _aftModelExtInM + 0.5)
        {
            LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "Length of the model is less than the minimum length of exporting (500 mm).");
            return false;

        }
        if (_modelExtMaxY_InM < _modelExtMinY_InM + 0.5)
        {
            LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "Width of the model is less than the minimum width of exporting (500 mm).");
            return false;
        }
        if (_modelExtMaxZ_InM < _modelExtMinZ_InM + 0.5)
        {
            LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "Height of the model is less than the minimum height of exporting (500 mm).");
            return false;
        }
        // A bound of exactly zero, to within 1e-6, is exempt. Only values near zero but not on it
        // trigger the warning; warnings never block the export.
        if (Math.Abs(_modelExtMinZ_InM) > 1e-6 && Math.Abs(_modelExtMinZ_InM) < 0.1)
        {
            LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Min z of the model extent is less than 100 mm. Errors due to geometry tolerance may be caused during export.");
        }
        if (Math.Abs(_modelExtMinY_InM) > 1e-6 && Math.Abs(_modelExtMinY_InM) < 0.1)
        {
            LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Min y of the model extent is less than 100 mm. Errors due to geometry tolerance may be caused during export.");
        }
        if (Math.Abs(_modelExtMaxZ_InM) > 1e-6 && Math.Abs(_modelExtMaxZ_InM) < 0.1)
        {
            LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Max z of the model extent is less than 100 mm. Errors due to geometry tolerance may be caused during export.");
        }
        if (Math.Abs(_modelExtMaxY_InM) > 1e-6 && Math.Abs(_modelExtMaxY_InM) < 0.1)
        {
            LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Max y of the model extent is less than 100 mm. Errors due to geometry tolerance may be caused during export.");
        }

        return true;
    }
    private void CheckLocalModelXLimits()
    {
        // An empty hull form list leaves the extents unchanged, where First() would otherwise
        // throw.
        if (_hullFormSurfaces.Count == 0)
        {
            return; // no hull form surface
        }
        var hullformBoundingBox = _hullFormSurfaces.First().BoundingBox;

        // Get bounding box of hullform
        foreach (var hullform in _hullFormSurfaces)
        {
            hullformBoundingBox.Update(hullform.BoundingBox);
        }
        // Limits are only ever narrowed to the hull's X span, never widened, so an extent wholly
        // outside the hull can still end up with aft greater than forward.
        if (hullformBoundingBox.MinPoint.X > _aftModelExtInM)
        {
            _aftModelExtInM = hullformBoundingBox.MinPoint.X;
            LogService.WarningMessage(Constants.LogServiceFEManagerCategory, $"Min X is reset to the aft end of outershell: {hullformBoundingBox.MinPoint.X} m");
        }
        if (hullformBoundingBox.MaxPoint.X < _fwdModelExtInM)
        {
            _fwdModelExtInM = hullformBoundingBox.MaxPoint.X;
            LogService.WarningMessage(Constants.LogServiceFEManagerCategory, $"Max X is reset to the fwd end of outershell: {hullformBoundingBox.MaxPoint.X} m");
        }
    }
}
