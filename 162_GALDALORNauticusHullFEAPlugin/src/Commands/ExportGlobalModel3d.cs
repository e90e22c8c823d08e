/*
 * Exports a full-length 3D global FE model by writing a script for GeniE and then opening GeniE
 * with it. Execute runs its checks in a fixed order (set the workspace path to "global3d",
 * validate the data, validate the 3D model, check bulkhead node positions) and returns at the
 * first one that fails. Only after all checks pass does it write the script on a background task,
 * and it opens GeniE only if writing succeeded.
 */
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.NumericTypes;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Commands;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Nauticus.Hull.CrossSectionComponent.Commands;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Controllers;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.PluginContainer;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Commons.ProfileGeometry;
using GALDALOR.Nauticus.GirdersAndBulkheadsPlugin.Services;
using GALDALOR.Nauticus.GirdersAndBulkheadsPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public class ExportGlobalModel3d : ExportFeaModelBase
    {
        public ExportGlobalModel3d(FEAnalysis feAnalysis, Dispatcher dispatcher = null) 
            : base (feAnalysis, dispatcher) {}

        /// <summary>
        /// The checks run synchronously on the calling thread; only the script writing and the
        /// GeniE launch run on a thread-pool task.
        /// </summary>
        public override async void Execute()
        {
            if (!CanExecute())
                return;

            SetGenieWorkspacePath("global3d");

            if (!ValidateData())
                return;

            if (!Validate3dModel())
                return;

            //check Nodes on BHD
            if (!ValidatePeakBhdPostions())
                return;

            await Task.Run(() =>
            {
                if (WriteJsFile())
                {
                    OpenGeniE();
                }
            });
        }

        /// <summary>
        /// Always true, so the guard at the start of Execute never stops this export.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        public override bool WriteJsFile()
        {
            try
            {
                // Disposing _jsFileStream at the end of this block also covers the case where an
                // exception leaves early.
                using (_jsFileStream)
                {
                    using (new InitializationScope (true, false))
                    {
                        //Prepare calculation by getting all data to be needed...
                        var refFaces = GetRefFacesFromStructuralPart();
                        var hullformSurfaces = GetHullFormSurfaces();
                        var statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
                        var statusMessage = "Write JS codes";
                        statusBarService.ShowProgressBar(statusMessage, 5);

                        //--------General---------------------
                        double modelAftEnd;
                        double modelFwdEnd;
                        // The model's length comes from the X range of the hull's centre line
                        // bounding box.
                        GetGlobalModelExtension(hullformSurfaces, out modelAftEnd, out modelFwdEnd);
                        WriteJsGeneralGenieInformation(modelAftEnd, modelFwdEnd, false);

                        // This reads the fields _aftModelExtInM and _fwdModelExtInM rather than
                        // the two local ends computed above.
                        var middleHullFormFeaFace = GetMiddleHullFormFeaFace(_aftModelExtInM, _fwdModelExtInM, hullformSurfaces);

                        GenieModel.GeoModel = GetFeaModel(refFaces, middleHullFormFeaFace, hullformSurfaces);
                        GenieModel.GeoModel.SetupGlobalInnerFaces();

                        WriteJsGeneral(GenieModel.GeoModel.GetHullFormFacesCode(-1e+09, 1e+09, true));
                        WriteJsGeneral(GenieModel.GeoModel.GlobalInnerFacesJsCode);

                        WriteJsWetSurface_3d(GenieModel.GeoModel);

                        WriteJsGeneral(GenieModel.GeoModel.GetFaceJoiningCode());

                        WriteJsCleanDummyMembers();

                        WriteJsFeaModelExportingSummary(GenieModel.GeoModel);

                        statusBarService.HideProgressBar(statusMessage);

                        // The text stream is flushed and closed before returning true, so the
                        // script is complete when Execute opens GeniE.
                        _txtStream.Flush();
                        _txtStream.Dispose();

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its message and turned into false, so Execute does
                // not open GeniE.
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, true);
                return false;
            }
        }

        private void GetGlobalModelExtension(List<Surface> hullformSurfaces, out double aftEnd, out double fwdEnd)
        {
            var cl = ExportToGenieCommand.GetCenterLineCurve(hullformSurfaces);

            // For example, a centre line running from X = -5 to X = 250 gives aftEnd -5 and fwdEnd
            // 250.
            aftEnd = cl.BoundingBox.MinPoint.X;
            fwdEnd = cl.BoundingBox.MaxPoint.X;
        }
    }
}
