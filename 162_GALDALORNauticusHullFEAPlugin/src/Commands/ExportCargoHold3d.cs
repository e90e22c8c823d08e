/*
 * Exports a 3D cargo hold finite element model as a GeniE JavaScript file and then opens GeniE.
 * Execute first checks the general settings: hold region, model ends and the order of the bulkhead
 * positions. It then runs the data, 3D model and HGLA checks and stops at the first failure.
 * WriteJsFile runs on a worker thread. It fixes the aft and fwd hull-form limits for the chosen
 * hold region, builds the FEA model from the structural reference faces and the hull form
 * surfaces, and appends its script blocks in a fixed order. Positions are read from base-class
 * fields in metres (InM) and millimetres (Inmm).
 */
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaPart;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaProperties;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.Transverse.Plugin.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using Constants = GALDALOR.Commons.Plugin.Service.Model.Constants;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public class ExportCargoHold3d : ExportFeaModelBase
    {
        public ExportCargoHold3d(FEAnalysis feAnalysis, Dispatcher dispatcher = null) : base(feAnalysis, dispatcher)
        {
        }

        /// <summary>
        /// Only the settings are checked here; the checks that need model data run later, inside
        /// Execute.
        /// </summary>
        public override bool CanExecute()
        {
            return CheckNullInputAndSetBHDX();
        }

        /// <summary>
        /// Being async void, the caller gets control back at the await and cannot observe
        /// completion; WriteJsFile catches its own exceptions and reports failure through its
        /// return value.
        /// </summary>
        public override async void Execute()
        {
            if (CanExecute())
            {
                SetGenieWorkspacePath(_feAnalysis.Extrude.GeniEWorkspaceName);

                // The three checks run in this order, and the first false result ends the command
                // before any file is written.
                if (!ValidateData())
                {
                    return;
                }

                if (!Validate3dModel())
                {
                    return;
                }

                if (!ValidateHglaPositions())
                {
                    return;
                }

                // Script writing runs on a thread-pool thread, so the calling thread is not
                // blocked, and GeniE is opened only when the whole script was written.
                await Task.Run(() =>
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
            // The using block disposes the JS file stream on every exit, including the false
            // return from the catch block.
            using (_jsFileStream)
            {
                using (new InitializationScope(true))
                {
                    IStatusBarService statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
                    string progressBarMessage = "Write JS codes";
                    statusBarService.ShowProgressBar(progressBarMessage, 5);

                    try
                    {
                        List<RefFace> refFaces = GetRefFacesFromStructuralPart();
                        List<Surface> hullFormSurfaces = GetHullFormSurfaces();
                        
                        // The limits must be settled first, because both values go into the
                        // general information block and into the middle hull-form face.
                        TuneModelLimits(hullFormSurfaces, out double aftLimit, out double fwdLimit);
                        WriteJsGeneralGenieInformation(aftLimit, fwdLimit, isLbQuad: false);

                        FeaFace middleFeaFaceOnHullForm = GetMiddleHullFormFeaFace(aftLimit, fwdLimit, hullFormSurfaces);

                        GenieModel.GeoModel = GetFeaModel(refFaces, middleFeaFaceOnHullForm, hullFormSurfaces);
                        // Runs right after the model is assigned and before MiddleInnerFacesJsCode
                        // is read two steps later.
                        GenieModel.GeoModel.SetupMiddleInnerFaces();

                        // Hull form faces are cut at the model extents in metres, not at the tuned
                        // limits, with userFacesOnly set.
                        WriteJsGeneral(GenieModel.GeoModel.GetHullFormFacesCode(_aftModelExtInM, _fwdModelExtInM, userFacesOnly: true));

                        WriteJsGeneral(GenieModel.GeoModel.MiddleInnerFacesJsCode);

                        // Boundary conditions and wet surface are optional blocks switched by the
                        // extrude settings, and both use the model built above.
                        if (_feAnalysis.Extrude.IncludeBoundaryCondition)
                        {
                            WriteJsBoundaryConditions_3d(GenieModel.GeoModel, middleFeaFaceOnHullForm);
                        }
                        if (_feAnalysis.Extrude.IncludeWetSurface)
                        {
                            WriteJsWetSurface_3d(GenieModel.GeoModel);
                        }

                        WriteJsHgla(); ;
                        
                        // Face joining code is written after every face, boundary, wet surface and
                        // HGLA block, so in the script it follows all of them.
                        WriteJsGeneral(GenieModel.GeoModel.GetFaceJoiningCode());

                        WriteJsCleanDummyMembers();

                        WriteJsFeaModelExportingSummary(GenieModel.GeoModel);

                        statusBarService.HideProgressBar(progressBarMessage);
                        // The text stream is flushed and disposed here, on the success path.
                        _txtStream.Flush();
                        _txtStream.Dispose();
                        return true;
                    }
                    catch (Exception e)
                    {
                        // Any exception from the steps above ends here: the progress bar is
                        // hidden, the message is logged, and false tells Execute not to open
                        // GeniE.
                        statusBarService.HideProgressBar(progressBarMessage);
                        LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, e.Message, e);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Aftmost and foremost holds each use their own limit rules; every other region goes
        /// through ValidateModelExtension.
        /// </summary>
        private void TuneModelLimits(List<Surface> hullformSurfaces, out double aftLimit, out double fwdLimit)
        {
            switch (_feAnalysis.GeneralSettings.CargoHoldRegion)
            {
                case CargoRegionEnum.Aftmost:
                    Get3dHullFormExtensionAftmost(out aftLimit, out fwdLimit, hullformSurfaces);
                    break;
                case CargoRegionEnum.Foremost:
                    Get3dHullFormExtensionForemost(out aftLimit, out fwdLimit, hullformSurfaces);
                    break;
                default:
                    ValidateModelExtension(out aftLimit, out fwdLimit, hullformSurfaces);
                    break;
            }
        }

        /// <summary>
        /// fwd length is fixed, and aft length is compared to the aft frame targets.
        /// </summary>
        /// <param name="aftLimit"></param>
        /// <param name="fwdLimit"></param>
        /// <param name="surfaces"></param>
        private void Get3dHullFormExtensionForemost(out double aftLimit, out double fwdLimit, List<Surface> surfaces)
        {
            // Both limits start at zero and are then overwritten with the aft and fwd ends of the
            // hull form surfaces.
            aftLimit = 0;
            fwdLimit = 0;
            GetHullFormOneSurfaceLimits(ref aftLimit, ref fwdLimit, surfaces);

            if (fwdLimit < _fwdModelExtInM)
            {
                double firstGirderTowardsCL = GetFirstWebFrameTowardsCL(_aftMostBhdXInM, fwdLimit, aftLimit);
                if (firstGirderTowardsCL > _aftMostBhdXInM) //Fixing aft part so that fwd part doesn't change, but aft changes
                {
                    //It shouldn't be too close to fwd limit, otherwise we don't get good panel proportions
                    if ((fwdLimit - firstGirderTowardsCL) > 9)
                    {
                        aftLimit = aftLimit - 6;
                    }
                    else //too close, let's extend to web frames
                    {
                        aftLimit = firstGirderTowardsCL;
                    }
                }
                throw new Exception("Model cannot be modelled with given aft end position. Please contact Nauticus Hull customer service.");
            }
            else
            {
                // Surfaces that reach the model's fwd end let the fwd limit be clamped to that
                // end.
                fwdLimit = _fwdModelExtInM;
            }

            // On success both limits equal the model extents, e.g. surfaces from 10 to 200 m with
            // model ends at 20 and 180 m give 20 and 180.
            if (aftLimit > _aftModelExtInM)
            {               
                throw new Exception("Model cannot be modelled with given fwd most position. Please contact Nauticus Hull customer service.");
            }

            aftLimit = _aftModelExtInM;
        }

        /// <summary>
        /// aft length is compared to fwd frame targets, fwd is fixed
        /// </summary>
        /// <param name="aftLimit"></param>
        /// <param name="fwdLimit"></param>
        /// <param name="surfaces"></param>
        private void Get3dHullFormExtensionAftmost(out double aftLimit, out double fwdLimit, List<Surface> surfaces)
        {
            aftLimit = 0;
            fwdLimit = 0;
            GetHullFormOneSurfaceLimits(ref aftLimit, ref fwdLimit, surfaces);

            // Surfaces that start forward of the model's aft end cannot cover it. The aft limit is
            // then moved using a web frame between the surface start and the fwd-most bulkhead,
            // chosen as the one closest to the surface fwd end.
            if (aftLimit > _aftModelExtInM)
            {
                // Example: surfaces 12 to 60 m, fwd-most bulkhead 40 m, webs at 15, 20 and 25 m.
                // The nearest web to 60 is 25, and 25 - 12 = 13 > 9, so the aft limit becomes 18.
                // With only a web at 15, 15 - 12 = 3 and the limit becomes 15.
                double firstGirderTowardsCL = GetFirstWebFrameTowardsCL(aftLimit, _fwdMostBhdXInM, fwdLimit);
                if (firstGirderTowardsCL < _fwdMostBhdXInM) //Fixing fwd part so that aft part doesn't change, but fwd changes
                {
                    //It shouldn't be too close to aft limit, otherwise we don't get good panel proportions
                    if ((firstGirderTowardsCL - aftLimit) > 9)
                    {
                        aftLimit = aftLimit + 6;
                    }
                    else //too close, let's extend to web frames
                    {
                        aftLimit = firstGirderTowardsCL;
                    }
                }
                else //something wrong!
                {
                    // Reached only when no web lies strictly between the bounds and the fwd-most
                    // bulkhead is closer to the surface fwd end than the surface start is.
                    throw new Exception("Model cannot be modelled with given aft end position. Please contact Nauticus Hull customer service.");
                }
            }
            else
            {
                // The surfaces already reach the model's aft end, so the aft limit is clamped to
                // it.
                aftLimit = _aftModelExtInM;
            }
            // The fwd end is never adjusted: the surfaces must reach the model's fwd end, and the
            // limit is then clamped to it.
            if (fwdLimit < _fwdModelExtInM)
            {
                throw new Exception("Model cannot be modelled with given fwd most position. Please contact Nauticus Hull customer service.");
            }

            fwdLimit = _fwdModelExtInM;
        }

        /// <summary>
        /// Collects every problem before returning, so a single run logs each issue as its own
        /// error instead of stopping at the first.
        /// </summary>
        private bool CheckNullInputAndSetBHDX()
        {
            bool isInputOK = true;
            var issues = new List<string>();

            var settings = _feAnalysis.GeneralSettings;
            if (settings.CargoHoldRegion == CargoRegionEnum.None)
            {
                issues.Add("Cargo hold region not defined.");
            }
            if (string.IsNullOrEmpty(settings.ModelExtent.aft) || string.IsNullOrEmpty(settings.ModelExtent.fwd))
            {
                issues.Add("Model end not defined properly.");
            }
            // Compares the millimetre fields of the model ends; equal ends also count as an issue.
            if (_aftModelExtInmm >= _fwdModelExtInmm)
            {
                issues.Add("Model aft end x position value is larger than fwd end.");
            }

            if (string.IsNullOrEmpty(settings.BHDPosition.aftMost) || string.IsNullOrEmpty(settings.BHDPosition.aftTarget)
                || string.IsNullOrEmpty(settings.BHDPosition.fwdTarget) || string.IsNullOrEmpty(settings.BHDPosition.fwdMost))
            {
                issues.Add("Bulkhead positions shall be defined.");
            }
            // Requires the strict order aftMost < aftTarget < fwdTarget < fwdMost in metres, so
            // equal neighbouring positions fail.
            if (!(_aftMostBhdXInM < _aftTargetBhdXInM && _aftTargetBhdXInM < _fwdTargetBhdXInM && _fwdTargetBhdXInM < _fwdMostBhdXInM))
            {
                issues.Add("Bulkhead positions are not set in proper order.");
            }
            if (issues.Count > 0)
            {
                isInputOK = false;
                foreach (var issue in issues)
                {
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, issue);
                }
            }

            return isInputOK;
        }

        /// <summary>
        /// Returns the girder position closest to refx among those strictly between aftBound and
        /// fwdBound, in metres rounded to 3 decimals.
        /// </summary>
        private double GetFirstWebFrameTowardsCL(double aftBound, double fwdBound, double refx)
        {
            List<double> websX = _girdersAndBulkheads?.GirderPositions?.Locations?.Select(x => 
                Math.Round(x.Meter, 3))?.ToList()?.Where(x => x > aftBound && x < fwdBound)?.ToList();

            // With no girder inside the bounds, the two bounds themselves become the candidates,
            // so the result is one of them.
            if (websX.Count == 0)
            {
                websX.Add(aftBound);
                websX.Add(fwdBound);
            }

            // OrderBy keeps list order for equal distances, so on a tie the earlier candidate
            // wins, e.g. aftBound when falling back to the bounds.
            return websX.OrderBy(x => Math.Abs(x - refx)).First();
        }

        private void LogExtrudeMessage(double startInmm, double endInmm)
        {
            // Both positions are turned into frame-number text with XPositionStringHelper and
            // logged as one info message.
            var converter = new XPositionStringHelper();
            var start = converter.ConvertFromDoubleToFrameNumber(startInmm);
            var end = converter.ConvertFromDoubleToFrameNumber(endInmm);

            LogService.InfoMessage(Constants.LogServiceFEManagerCategory,
                "The extrution part of hull form is: " + start + " to " + end);
        }
    }

}
