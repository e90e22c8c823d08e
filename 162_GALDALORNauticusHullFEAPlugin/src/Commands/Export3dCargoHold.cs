/*
 * Builds a cargo-hold finite element model as a JS script and then calls OpenGeniE with it.
 * Execute checks CanExecute and Validate3dExporting, then runs WriteJsFile on a background task
 * and calls OpenGeniE only if writing succeeded. WriteJsFile gathers reference faces, drops
 * negative-Y faces when scantlings lie only on the other side, loads the hull form surfaces,
 * decides mirroring and passes all of this to GetFeaModel before writing the model. Shared fields
 * such as _hullFormSurfaces and _isModelMirrored are set early in that sequence and read by later
 * steps, so the order matters.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;

using InitializationScope = GALDALOR.Commons.Plugin.Service.Model.InitializationScope;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    /// <summary>
    /// Export cargo hold for FE model
    /// </summary>
    public class Export3dCargoHold : ExportMain
    {
        public Export3dCargoHold(FEAnalysis feAnalysis, System.Windows.Threading.Dispatcher dispatcher = null) : base(feAnalysis, dispatcher) { }

        public override bool CanExecute()
        {
            return CheckNullInputAndSetBHDX();
        }

        /// <summary>
        /// Validation runs on the caller's thread and the script writing runs on a thread-pool
        /// task, so the caller is not blocked while the model is generated.
        /// </summary>
        public override async void Execute()
        {
            if (CanExecute() && Validate3dExporting())
            {
                await System.Threading.Tasks.Task.Run(() =>
                {
                    if (WriteJsFile())
                    {
                        OpenGeniE();
                    }
                });
            }
        }

        public override bool WriteJsFile()
        {
            // The stream field is disposed when this block exits, whether the write succeeded or
            // failed.
            using (_jsFileStream)
            using (new InitializationScope(true, false))
            {
                var statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
                string strProgProgressBarJSFile = "Writing JS codes";
                statusBarService.ShowProgressBar(strProgProgressBarJSFile, 5);
                try
                {
                    List<RefFace> refFaces = GetRefFacesFromStructuralPart();
                    RemoveSbFacesIfScantlingOnlyOnPs(refFaces);
                    SetGeoModel_HullformSurfaces();

                    // Mirroring is off for a local model or when the hull surfaces are port-side
                    // only, for example a half-breadth hull form.
                    _isModelMirrored = !IsSurfacesPsOnly(_hullFormSurfaces) && !_isLocalModel;
                    // This must run after SetGeoModel_HullformSurfaces, because the limits are
                    // read from _hullFormSurfaces.
                    GetMidHullLimits(out double aftMidHullLimit, out double fwdMidHullLimit);

                    WriteJsGeneralGenieInformation(_aftModelExtInM, _fwdModelExtInM, true);

                    FeaFace middleHullFormFeaFace = GetMiddleHullFormFeaFace(aftMidHullLimit, fwdMidHullLimit, true);
                    GeoModel =
                        GetFeaModel(
                            refFaces,
                            _aftModelExtInM,
                            _fwdModelExtInM,
                            middleHullFormFeaFace,
                            _hullFormSurfaces,
                            -1e9,
                            1e9,
                            -1e9,
                            1e9);
                    // This uses the mirroring flag decided above, so that flag must be set before
                    // the model is built.
                    GeoModel.SetupMiddleInnerFaces(_isModelMirrored);

                    WriteJs_3dModel();

                    statusBarService.HideProgressBar(strProgProgressBarJSFile);
                    return true;
                }
                catch (System.Exception ex)
                {
                    // Returning false makes Execute skip OpenGeniE.
                    statusBarService.HideProgressBar(strProgProgressBarJSFile);
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, ex, true, null);
                    return false;
                }
            }
        }

        /// <summary>
        /// This edits the list in place. If every panel that has plate groups has a minimum Y above
        /// -Tolerance.Snap, each face lying wholly at negative Y is removed. For example, a face
        /// from Y -12 to -2 is dropped and a face from -5 to 5 is kept. Nothing is removed when
        /// plate segment properties are unsupported or either list is empty.
        /// </summary>
        private void RemoveSbFacesIfScantlingOnlyOnPs(List<RefFace> refFaces)
        {
            if(!IsPlateSegmentPropertiesSupported(false)) return;

            List <Panel> panels = GetPanels().Where<Panel>(x => x.PlateGroups.Count > 0).ToList();
            if (panels.Count > 0 && refFaces.Count > 0)
            {
                if(panels.All(x => x.BoundingBox.MinPoint.Y > -Tolerance.Snap))
                {
                    refFaces.RemoveAll(x => x.GetBoundingBox().MaxPoint.Y< -Tolerance.Snap);
                }
            }
        }

        /// <summary>
        /// The limits default to the full model extent and are narrowed from the hull surfaces only
        /// for a non-local model that has surfaces.
        /// </summary>
        private void GetMidHullLimits(out double aftMidHullLimit, out double fwdMidHullLimit)
        {
            aftMidHullLimit = _aftModelExtInM;
            fwdMidHullLimit = _fwdModelExtInM;

            if (_hullFormSurfaces.Count == 0 || _isLocalModel)
                return;

            GetMidHullLimitsBySurfaces(out aftMidHullLimit, out fwdMidHullLimit, _hullFormSurfaces);
        }

        /// <summary>
        /// Fails when the cargo hold region still has its default enum value or ValidateModelExtent
        /// fails; each error message is logged.
        /// </summary>
        private bool CheckNullInputAndSetBHDX()
        {
            bool status = true;

            List<string> errorMessages = new List<string>();
            if (_feAnalysis.GeneralSettings.CargoHoldRegion == default(CargoRegionEnum))
                errorMessages.Add("Cargo hold region not defined.");

            status = status && ValidateModelExtent();

            if (errorMessages.Count > 0)
            {
                status = false;

                foreach (var messag in errorMessages)
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, messag, true);
            }

            return status;
        }
    }
}
