using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using DynamicGeometry;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands;

/// <summary>
/// Class to call export 3d model.
/// </summary>
/// <seealso cref="GALDALOR.Nauticus.Hull.FEAPlugin.Commands.ExportMain" />
public class Export3dGlobalModel : ExportMain
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Export3dGlobalModel" /> class.
    /// </summary>
    /// <param name="feAnalysis">The fe analysis.</param>
    /// <param name="dispatcher">The dispatcher.</param>
    public Export3dGlobalModel(FEAnalysis feAnalysis, Dispatcher dispatcher = null)
        : base(feAnalysis, dispatcher)
    {
    }

    /// <summary>
    /// Executes the export of the global 3d model.
    /// </summary>
    public override async void Execute()
    {
        // Checks run on the calling thread before the background task starts; a failed check ends
        // the command with nothing written and GeniE not launched.
        if (CanExecute() && Validate3dExporting())
        {
            // Script writing runs off the calling thread. Because Execute is async void, an
            // exception thrown inside this task is not returned to any caller.
            await Task.Run(() =>
            {
                // GeniE is opened only after the script has been written in full; a false result,
                // from a failed extent check or a caught exception, leaves it closed.
                if (WriteJsFile())
                {
                    OpenGeniE();
                }
            });
        }
    }

    /// <summary>
    /// Determines whether this instance can execute.
    /// </summary>
    /// <returns><c>true</c> if this instance can execute; otherwise, <c>false</c>.</returns>
    public override bool CanExecute()
    {
        // The global export has no precondition of its own; all checks are in Validate3dExporting
        // and in the extension check during writing.
        return true;
    }

    /// <summary>
    /// Writes the js file.
    /// </summary>
    /// <returns></returns>
    public override bool WriteJsFile()
    {
        // The stream is disposed when this method exits, on success, early return or exception, so
        // each command instance can write only once.
        using (_jsFileStream)
        {
            using (new InitializationScope(true, false))
            {
                var statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
                string statusMessage = "Writing JS codes";
                statusBarService.ShowProgressBar(statusMessage, 5);

                try
                {

                    // JS-2: Get geniE codes for surface, curve or point related input
                    // e.g. model extensions, reference faces, rigid lines, coupling lines, etc.)
                    List<RefFace> refFacesFromStructuralPartsOnSelected = GetRefFacesFromStructuralPart();

                    //Set hull form surfaces.
                    SetGeoModel_HullformSurfaces();

                    // JS-5: Determine whether the model is mirrored path in Y-direction (true by default).
                    // Note: 1) Mirror is not allowed if JS-4 is TRUE, and 2) this flag is passed to Emit method that writes out mirrors.
                    _isModelMirrored = !IsSurfacesPsOnly(_hullFormSurfaces) && !_isLocalModel;

                    // JS-6: Determine bounding box of the export model extension
                    double aftEnd, fwdEnd;
                    // A hull that is open at either end stops the export here, after the hull form
                    // surfaces are set and before any geometry script is written.
                    if (!GetGlobalModelExtension(out aftEnd, out fwdEnd))
                    {
                        return false;
                    }

                    // JS-7: Geometry - Write JS codes related to general genie geometry (model extension, tolerance...)
                    WriteJsGeneralGenieInformation(aftEnd, fwdEnd, false);

                    // The global model passes true here, where the local export passes false.
                    FeaFace middleHullFormFeaFace = GetMiddleHullFormFeaFace(_aftModelExtInM, _fwdModelExtInM, true);
                    // JS-8: Convert Nauticus geo model into FE model
                    GeoModel = GetFeaModel(refFacesFromStructuralPartsOnSelected, _aftModelExtInM, _fwdModelExtInM, middleHullFormFeaFace, _hullFormSurfaces,
                        -1e9, 1e9,
                        -1e9, 1e9);

                    // JS-10: Extrude outer shell into geo model.
                    GeoModel.SetupGlobalInnerFaces(_isModelMirrored, _isTryCatchSupportedInGeniE);
                    

                    // JS-16: WriteJS_3dModel.
                    WriteJs_3dModel();

                    // The progress bar is hidden on every exit path except the early return above.
                    statusBarService.HideProgressBar(statusMessage);
                    return true;
                }
                catch (Exception ex)
                {
                    statusBarService.HideProgressBar(statusMessage);
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message);
                    return false;
                }
            }

        }
    }

    /// <summary>
    /// Gets the flag whether exporting global model.
    /// </summary>
    /// <param name="aftEnd">The aft end model extension.</param>
    /// <param name="fwdEnd">The fwd end model extension.</param>
    /// <returns>Flag whether exporting global model.</returns>
    private bool GetGlobalModelExtension(out double aftEnd, out double fwdEnd)
    {
        // Both end checks always run, so an open stern and an open bow are each logged before
        // false is returned.
        bool doGlobalModel = true;

        Curve centerLineCurve = NeoGeometryHelper.GetCenterLineCurve(_hullFormSurfaces);
        // First() throws on an empty hull form list, and so does the center line lookup above. The
        // global export therefore assumes at least one surface.
        BoundingBox overallBoundingBox = _hullFormSurfaces.First().BoundingBox;
        _hullFormSurfaces.ForEach(x => overallBoundingBox.Update(x.BoundingBox));
        // This is the Z of the box centre, which is mid-height, not the overall height. A hull
        // spanning Z 0 to 30 gives 15.
        double hullOverallHeight = overallBoundingBox.GetCentre().Z;

        #region Validate that ALL _hullformSurfaces will form a closed surface.
        // Validate that both ends of the center line curve are not below the middle height of the hullform
        if (centerLineCurve.CurvePoints.First().Z < hullOverallHeight)
        {
            doGlobalModel = false;
            LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "Aft end of hullform is found not forming a closed surface. Global model is not exported.");
        }
        if (centerLineCurve.CurvePoints.Last().Z < hullOverallHeight)
        {
            doGlobalModel = false;
            LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "Forward end of hullform is found not forming a closed surface. Global model is not exported.");
        }
        #endregion

        // The returned ends come from the center line span, not from the model extension fields.
        // They are assigned even when the closure check fails.
        aftEnd = centerLineCurve.BoundingBox.MinPoint.X;
        fwdEnd = centerLineCurve.BoundingBox.MaxPoint.X;
        // Quarter of the center line length. For a center line from X 0 to 200 this is 50, so
        // warnings fire past X 50 aft or before X 150 forward.
        double dist = (fwdEnd - aftEnd) / 4.0;

        if (_aftModelExtInM > aftEnd + dist)
        {
            LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "The aft peak bulkhead is positioned beyond 1/4 L from stern. This could potentially result in errors in the exported model.");
        }
        if (_fwdModelExtInM < fwdEnd - dist)
        {
            LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "The fwd peak bulkhead is positioned beyond 1/4 L from bow. This could potentially result in errors in the exported model.");
        }
        return doGlobalModel;
    }
}
