/*
 * Builds 3D cross-section parts from classic 2D cross-section models. For each extent of each
 * cross section it picks frame positions and creates a cross-section part whose geometry panels
 * replay the 2D panel segments. It then adds plates, longitudinal stiffeners, cut-outs and
 * transverse stiffeners onto the scantling panels, which it finds by cutting probe planes through
 * the new geometry. ImportCrossSections drives a whole run under suspended data flow, and
 * CreateCrossSectionFromClassicExtent does the per-extent work before it sets materials and asks
 * the geometry-and-rooms service for compartments. Static fields carry one run's state: the option
 * letters that switch item kinds off, the profiles collected for the profile library, and the step
 * counters behind progress reports. Geometry must exist before scantlings, because the links from
 * 2D segments to new UV segments that flat panels write are read later by corrugated bulkheads and
 * cut-outs.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CommonModels.Utils;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Libraries.Plugin.Model;
using GALDALOR.Nauticus.Libraries.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using BoundingBox = GALDALOR.Commons.SurfaceGeometry.BoundingBox;
using LengthParameter = GALDALOR.Commons.Plugin.Service.Model.LengthParameter;
using MCrossSection = GALDALOR.Nauticus.Hull.CrossSection.MCrossSection;
using MCrossSectionExtent = GALDALOR.Nauticus.Hull.CrossSection.MCrossSectionExtent;
using MEndConnection = GALDALOR.Nauticus.Hull.CrossSection.MEndConnection;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using MPanel = GALDALOR.Nauticus.Hull.CrossSection.MPanel;
using MSegment = GALDALOR.Nauticus.Hull.CrossSection.MSegment;
using MPlate = GALDALOR.Nauticus.Hull.CrossSection.MPlate;
using MStiffener = GALDALOR.Nauticus.Hull.CrossSection.MStiffener;
using MStiffenerProperties = GALDALOR.Nauticus.Hull.CrossSection.MStiffenerProperties;
using MTransverseStiffener = GALDALOR.Nauticus.Hull.CrossSection.MTransverseStiffener;
using MCutOut = GALDALOR.Nauticus.Hull.CrossSection.MCutOut;
using MNode = GALDALOR.Nauticus.Hull.CrossSection.MNode;
using MPoint = GALDALOR.Nauticus.Hull.CrossSection.MPoint;
using MExtent = GALDALOR.Nauticus.Hull.CrossSection.MExtent;
using MCompartment = GALDALOR.Obrezo.Hull.CrossSection.MCompartment;
using MCell = GALDALOR.Nauticus.Hull.CrossSection.MCell;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;
using Curve = GALDALOR.Commons.SurfaceGeometry.Curve;
using MEnumForm = GALDALOR.Nauticus.Hull.CrossSection.MEnumForm;
using MEnumDistRef = GALDALOR.Nauticus.Hull.CrossSection.MEnumDistRef;
using MEnumMaterialSide = GALDALOR.Nauticus.Hull.CrossSection.MEnumMaterialSide;
using MEnumSegmentSide = GALDALOR.Nauticus.Hull.CrossSection.MEnumSegmentSide;
using MEnumLevel3Element = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel3Element;
using MConst = GALDALOR.Nauticus.Hull.CrossSection.MConst;
using CrossSectionUtils = GALDALOR.Nauticus.Hull.CrossSection.CrossSectionUtils;
using EHeelType = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EHeelType;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public static class Model3DBuilder
    {
        /// <summary>
        /// Option letters read from the Model3DBuilderOptions config value. MakeScantlingCs skips
        /// plates, stiffeners, cut-outs or transverse stiffeners when the string contains P, S, C
        /// or T. Only the two import entry points load it, so MakeScantlingCs depends on one of
        /// them having run first.
        /// </summary>
        private static string _options;
        private static readonly string _messageCategory = GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceImportClassicCategory;
        /// <summary>
        /// Profiles seen while converting stiffener properties, keyed by profile name. It is
        /// non-null only inside ImportCrossSections. For any other caller it stays null, and the
        /// null-conditional calls in MStiffenerToStiffenerProfileProperties then record nothing.
        /// </summary>
        private static Dictionary<string, StiffenerProfile> _stiffenerProfilesUsed;
        /// <summary>
        /// Count of plates, stiffeners, cut-outs and transverse stiffeners handled so far in the
        /// run. Together with _totalSteps from SetTotalSteps it drives CurPercent.
        /// </summary>
        private static int _curStep;
        private static int _totalSteps;
        /// <summary>
        /// Latest progress text, sent with each ReportProgress call and replaced before each phase
        /// of the work.
        /// </summary>
        private static string _curInfo;

        /// <summary>
        /// Logs at warning level under the import category and attaches the optional exception to
        /// the entry. It is used for skipped items and recoverable failures, so the import carries
        /// on after calling it.
        /// </summary>
        private static void LogErrorAndWriteWarningMessage(string message, Exception ex = null)
        {
            LogService.Warning(_messageCategory, message, ex, false, false, true, null);
        }

        /// <summary>
        /// Logs at info level under the same category, for items skipped by design, such as
        /// scantlings without extents or plates with zero breadth.
        /// </summary>
        private static void LogInfoMessage(string message, Exception ex = null)
        {
            LogService.Info(_messageCategory, message, ex, true, false);
        }

        /// <summary>
        /// Imports every extent of the component in order. Data-flow notifications stay suspended
        /// for the whole run and resume in the finally block even when an import throws, so the
        /// BeginSuspend here is always matched. A fresh profile dictionary is made for each run and
        /// the field is cleared afterwards. The library keeps the dictionary object it was handed,
        /// because clearing the field does not clear the dictionary.
        /// </summary>
        public static void ImportCrossSections(CrossSection.CrossSectionComponent csc, BackgroundWorker worker, bool doCreateTransversePositions = true, bool from2dlx = false)
        {
            DataFlowService.Service.BeginSuspend();
            _stiffenerProfilesUsed = new Dictionary<string, StiffenerProfile>();
            try
            {
                // The option string is loaded only when the field is still null. Later runs reuse
                // the cached value, so a changed config entry is not reread while the process
                // lives.
                if (_options == null) _options = Basis.Misc.GetStringValueFromConfig("Model3DBuilderOptions", string.Empty);
                var csisShip = csc.Ship;
                // The total is computed and the step counter reset before any progress report,
                // since CurPercent divides by the total.
                SetTotalSteps(csc);
                _curStep = 0;
                foreach (MCrossSectionExtent mCsExt in csc.CrossSectionExtents)
                {
                    // A false result means the worker asked to cancel. Returning here skips the
                    // profile hand-over but still runs the finally block. An exception from any
                    // cross section propagates out of this loop and ends the whole run.
                    if (!CreateCrossSectionFromClassicExtent(worker, mCsExt, csisShip, 0, true, out CrossSectionPart _, doCreateTransversePositions, from2dlx)) return;
                }
                // Profiles are handed over only when at least one was collected, so a run without
                // stiffeners leaves the library setting untouched.
                if (_stiffenerProfilesUsed.Count > 0) TellProfileLibraryToAdddProfiles();
            }
            finally
            {
                _stiffenerProfilesUsed = null;
                DataFlowService.Service.EndSuspend();
            }
        }

        /// <summary>
        /// Creates one cross-section part per extent of every cross section in mCsExt. It returns
        /// false only when the worker requests cancellation. csPart ends as the last part made, or
        /// stays null when nothing was made. For each extent the method finds the centre x from the
        /// extent's frames, picks four frames around it, builds the geometry and then the
        /// scantlings, and finally sets materials and compartments.
        /// </summary>
        public static bool CreateCrossSectionFromClassicExtent(BackgroundWorker worker, MCrossSectionExtent mCsExt, CsisShip Ship, int numberOfCSInMemory, bool saveCrossection, out CrossSectionPart csPart, bool doCreateTransversePositions, bool from2dlx)
        {
            LogService.Info(_messageCategory, " --- Import " + mCsExt.Name + " ---", null, true, true);
            if (_options == null) _options = Basis.Misc.GetStringValueFromConfig("Model3DBuilderOptions", string.Empty);
            csPart = null;
            // Counts parts made per name so that a cross section with several extents gets
            // distinct part names. For part name 'A B' the first extent keeps 'A B', the second
            // becomes 'A B_2' and the third 'A B_3'.
            var crossSectionPartNames = new Dictionary<string, int>();

            foreach (MCrossSection mCs in mCsExt.CrossSections)
            {
                var partName = mCsExt.Name + " " + mCs.Name;

                try
                {
                    // A cross section without extents has no longitudinal place, so it is skipped
                    // with an info entry rather than a warning.
                    if (mCs.Extents.Count == 0)
                    {
                        LogInfoMessage("Skip import of scantling '" + partName + "' since it has no extent\n");
                        continue;
                    }

                    LogService.Info(_messageCategory, " --- Import " + partName + " ---", null, true, true);
                    // The verifier's text explains the rejection. A model that fails it is
                    // skipped, and the loop moves on to the next cross section.
                    if (!MCrossSectionVerifyer.IsModelOK(mCs, out var sWarning))
                    {
                        LogErrorAndWriteWarningMessage("Skip scantling '" + partName + "' because:\n" + sWarning);
                        continue;
                    }

                    foreach (MExtent ext in mCs.Extents)
                    {
                        // Only this extent is skipped when either frame number is blank, although
                        // the message names the whole scantling.
                        if (string.IsNullOrWhiteSpace(ext.FromFrameNo) || string.IsNullOrWhiteSpace(ext.ToFrameNo))
                        {
                            LogErrorAndWriteWarningMessage("Skip scantling '" + partName + "'. Missing position\n");
                            continue;
                        }
                        double xAft = Ship.FrameTable.GetPosOfFrameNo(ext.FromFrameNo);
                        double xFwd = Ship.FrameTable.GetPosOfFrameNo(ext.ToFrameNo);
                        // Centre of the extent; frames at 10000 and 14000 give x = 12000. The
                        // frame table values are treated as millimetres here, which matches the
                        // later division by 1000 for metres.
                        double x = xAft + (xFwd - xAft) / 2;

                        var extentPartName = partName;
                        if (crossSectionPartNames.TryGetValue(extentPartName, out var count)) {
                            count++;
                            crossSectionPartNames[extentPartName] = count;
                        }
                        else
                        {
                            count = 1;
                            crossSectionPartNames.Add(extentPartName, count);
                        }

                        if (count > 1)
                        {
                            extentPartName = extentPartName + "_" + count;
                        }

                        // Picks a reference frame near x and three neighbours one step apart (see
                        // Get4Positions). These are defaults that the girders-and-bulkheads branch
                        // below may replace.
                        Get4Positions(Ship.FrameTable, x, mCs.StdLongSpan, out var aft1, out var fwd1, out var aft2, out var fwd2);


                        // When no transverse positions are to be created, existing girder
                        // positions around XPos (passed in metres) are preferred. The helper
                        // writes "none" for positions it cannot find. aft1 and fwd1 are therefore
                        // replaced only as a pair when both were found, and aft2 and fwd2 each
                        // only when found.
                        if (!doCreateTransversePositions)
                        {
                            GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads gib = WorkspaceInfo.GetGirdersAndBulkheads();
                            if (gib != null)
                            {
                                GirderPositions.GetPositionsFromGirdersAndBulkheads(mCs.XPos / 1000, gib.GirderPositions.LocationList, out var frAft1, out var frFwd1, out var frAft2, out var frFwd2, out _, "none");
                                if (frAft1 != "none" && frFwd1 != "none")
                                {
                                    aft1 = frAft1;
                                    fwd1 = frFwd1;
                                    if (frAft2 != "none")
                                    {
                                        aft2 = frAft2;
                                    }
                                    if (frFwd2 != "none")
                                    {
                                        fwd2 = frFwd2;
                                    }
                                }
                            }
                        }

                        _curInfo = "Making geometry for '" + extentPartName + "'";
                        // Progress is reported before geometry is built, using the current step
                        // count. Steps advance only later, while scantlings are added.
                        worker?.ReportProgress(CurPercent, _curInfo);
                        var xpos = mCs.XPos;

                        // In this mode the four frames are registered as web frame positions, and
                        // xAft, xFwd and xpos are recomputed from aft1 and fwd1. Otherwise they
                        // keep the extent's own frame positions and the cross section's XPos.
                        if (doCreateTransversePositions)
                        {
                            AddWebFramePosition(aft1);
                            AddWebFramePosition(fwd1);
                            AddWebFramePosition(aft2);
                            AddWebFramePosition(fwd2);
                            xAft = Ship.FrameTable.GetPosOfFrameNo(aft1);
                            xFwd = Ship.FrameTable.GetPosOfFrameNo(fwd1);
                            xpos = xAft + (xFwd - xAft) / 2;
                        }

                        // The frame name at the centre becomes the part's position. Panel names
                        // and script ids are made unique first, since MakeGeometryPanel_Flat
                        // passes each 2D panel's name to its new 3D panel.
                        var framePos = Ship.FrameTable.GetFrameNoAtPos(xpos);
                        MakePanelNamesUnique(mCs);
                        MakePanelScriptIdsUnique(mCs);
                        var thisCsPart = MakeGeometryCs(mCs, extentPartName, framePos, aft1, fwd1, aft2, fwd2);
                        csPart = thisCsPart;
                        // Cancellation is checked after each of the two long phases. The part
                        // already assigned to csPart is what the out parameter returns.
                        if (worker != null && worker.CancellationPending)
                        {
                            return false;
                        }

                        // Relations are refreshed on the new part before its surfaces are
                        // collected and before scantlings search its panels.
                        thisCsPart.UpdateRelations(false);
                        _curInfo = "Making structure for '" + extentPartName + "'";
                        List<Surface> surfaceList = GetSurfaces(thisCsPart);
                        // xAft and xFwd are passed in metres. MakeScantlingCs uses them only to
                        // limit the end distance of transverse stiffeners.
                        MakeScantlingCs(thisCsPart, mCs, extentPartName, (xAft) / 1000, xFwd / 1000, aft1, fwd1, surfaceList, worker, from2dlx);
                        if (worker != null && worker.CancellationPending)
                        {
                            return false;
                        }

                        // For from2dlx input, each region's material is the weakest plate material
                        // found there. Otherwise the four yield values on the cross section are
                        // turned into material ids, and those ids are also written back to the
                        // cross section.
                        if (from2dlx)
                        {
                            //Set correct material in cross section part from the plates
                            SetCsPropMaterial(mCsExt, thisCsPart);
                        }
                        else
                        {
                            thisCsPart.Material_AbDeck = Materials.GetOrCreateMaterialId(mCs.Sigfabv);
                            thisCsPart.Material_Between = Materials.GetOrCreateMaterialId(mCs.Sigfs);
                            thisCsPart.Material_Bottom = Materials.GetOrCreateMaterialId(mCs.Sigfb);
                            thisCsPart.Material_Deck = Materials.GetOrCreateMaterialId(mCs.Sigfd);
                            mCs.IdMatAbv = thisCsPart.Material_AbDeck;
                            mCs.IdMatS = thisCsPart.Material_Between;
                            mCs.IdMatB = thisCsPart.Material_Bottom;
                            mCs.IdMatD = thisCsPart.Material_Deck;
                        }

                        // High-strength steel heights and the continuous strength member position
                        // are copied as millimetres. The member is flagged as present when either
                        // coordinate is positive, so Ya 0 with Za 25000 sets the flag.
                        thisCsPart.HSSteel_Deck.ValueInMillimeter = mCs.HsHeightDeck;
                        thisCsPart.HSSteel_Bottom.ValueInMillimeter = mCs.HsHeightBott;

                        thisCsPart.ContStrengthMembAboveDeck.Value = mCs.Ya_contmemb > 0 || mCs.Za_contmemb > 0;
                        thisCsPart.ContStrenghtMemb_DistFromCL.ValueInMillimeter = mCs.Ya_contmemb;
                        thisCsPart.ContStrengthMemb_HeightAboveBL.ValueInMillimeter = mCs.Za_contmemb;
                        thisCsPart.OnGeometryChanged();
                        // After the change notification, the part is marked to map compartments,
                        // to refresh its cache by priority and to count as just activated, all
                        // before compartments are built.
                        thisCsPart.GetGeometryPart().TryMapCompartments = true;

                        thisCsPart.EnumCacheState = EnumCacheState.UpdateByPriority;
                        thisCsPart.LastTimeActivated = DateTime.Now;

                        var gasrService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();

                        // Compartments are created first and then intersected, both through the
                        // shared service. CheckUnload then runs once after every extent.
                        gasrService.CreateCompartments(thisCsPart);

                        gasrService.MakeCompartmentIntersections(thisCsPart);
                        PluginWorkspace workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                        workspace?.CheckUnload();
                    }

                    // The ship's material list is refreshed once per cross section, after all its
                    // extents, so that materials from GetOrCreateMaterialId calls show up.
                    WorkspaceInfo.GetShipData().Materials.UpdateMaterialList();
                }
                catch (Exception e)
                {
                    // Any failure in a cross section is rethrown with the part name wrapped around
                    // it. It therefore aborts the remaining cross sections and extents instead of
                    // being skipped.
                    throw new Exception("Fail to import " + partName, e);
                }
            }
            return true;
        }

        ///Assigns the minimum sigmaF material in every plate group to be the material of the cross sections
        private static void SetCsPropMaterial(MCrossSectionExtent csExt, CrossSectionPart csPart)
        {
            // Per region, the scan keeps the lowest SigmaF among plates that lie on segments of
            // that region with no level-2 position. Bottom types and DECK_SINGLE use the y
            // overlap, shell types the z overlap, and MAIN_BULKHEAD_SLOPE needs both. Each plate
            // of the panel is tested against every matching segment, so a plate may be seen more
            // than once, which leaves a minimum unchanged. The Set flags let the first plate win
            // even though the start value is 0.
            foreach (MCrossSection c in csExt.CrossSections)
            {
                bool materialAbDeckSet = false;
                bool materialDeckSet = false;
                bool materialShellSet = false;
                bool materialBottomSet = false;
                int materialAbDeckId = 0;
                int materialDeckId = 0;
                int materialShellId = 0;
                int materialBottomId = 0;
                double materialAbDeckSigmaF = 0.0;
                double materialDeckSigmaF = 0.0;
                double materialShellSigmaF = 0.0;
                double materialBottomSigmaF = 0.0;
                foreach (MPanel p in c.Panels)
                {
                    foreach (MSegment s in p.Segments)
                    {
                        if ((s.Level1Position == MEnumLevel1.BOTTOM_AFT) || (s.Level1Position == MEnumLevel1.BOTTOM_SINGLE) || (s.Level1Position == MEnumLevel1.BOTTOM_FORWARD))
                        {
                            if (s.Level2Position == MEnumLevel2.Undefined)
                            {
                                foreach (MPlate pl in p.Plates)
                                {
                                    if (PlateOnSegmentY(pl, s))
                                    {
                                        if (pl.Material.SigmaF < materialBottomSigmaF || (!materialBottomSet))
                                        {
                                            materialBottomSigmaF = pl.Material.SigmaF;
                                            materialBottomId = pl.Material.RefIdToCMaterials;
                                            materialBottomSet = true;
                                        }
                                    }
                                }
                            }
                        }
                        if ((s.Level1Position == MEnumLevel1.SHELL_AFT) || (s.Level1Position == MEnumLevel1.SHELL_SINGLE) || (s.Level1Position == MEnumLevel1.SHELL_FORWARD))
                        {
                            if (s.Level2Position == MEnumLevel2.Undefined)
                            {
                                foreach (MPlate pl in p.Plates)
                                {
                                    if (PlateOnSegmentZ(pl, s))
                                    {
                                        if (pl.Material.SigmaF < materialShellSigmaF || (!materialShellSet))
                                        {
                                            materialShellSigmaF = pl.Material.SigmaF;
                                            materialShellId = pl.Material.RefIdToCMaterials;
                                            materialShellSet = true;
                                        }
                                    }
                                }
                            }
                        }
                        if ((s.Level1Position == MEnumLevel1.DECK_SINGLE) && (s.Level2Position == MEnumLevel2.Undefined))
                        {
                            foreach (MPlate pl in p.Plates)
                            {
                                if (PlateOnSegmentY(pl, s))
                                {
                                    if (pl.Material.SigmaF < materialDeckSigmaF || (!materialDeckSet))
                                    {
                                        materialDeckSigmaF = pl.Material.SigmaF;
                                        materialDeckId = pl.Material.RefIdToCMaterials;
                                        materialDeckSet = true;
                                    }
                                }
                            }
                        }
                        if ((s.Level1Position == MEnumLevel1.MAIN_BULKHEAD_SLOPE) && (s.Level2Position == MEnumLevel2.Undefined))
                        {
                            foreach (MPlate pl in p.Plates)
                            {
                                if (PlateOnSegmentY(pl, s) && PlateOnSegmentZ(pl, s))
                                {
                                    if (pl.Material.SigmaF < materialAbDeckSigmaF || (!materialAbDeckSet))
                                    {
                                        materialAbDeckSigmaF = pl.Material.SigmaF;
                                        materialAbDeckId = pl.Material.RefIdToCMaterials;
                                        materialAbDeckSet = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // Only the midship cross section also writes the ship data material defaults. A
                // region with no matching plate keeps its previous values. csPart is the same
                // object for every cross section of the extent, so for each region the last cross
                // section that found a plate decides the part's material.
                ShipData.Plugin.Model.ShipData ship = null;
                if (c.MidshipSect) ship = WorkspaceInfo.GetShipData();
                if (materialBottomSet)
                {
                    c.Sigfb = materialBottomSigmaF;
                    c.IdMatB = materialBottomId;
                    csPart.Material_Bottom = materialBottomId;
                    if (ship != null) ship.Materials.MaterialBottom = materialBottomId;
                }
                if (materialShellSet)
                {
                    c.Sigfs = materialShellSigmaF;
                    c.IdMatS = materialShellId;
                    csPart.Material_Between = materialShellId;
                    if (ship != null) ship.Materials.MaterialBetween = materialShellId;
                }
                if (materialDeckSet)
                {
                    c.Sigfd = materialDeckSigmaF;
                    c.IdMatD = materialDeckId;
                    csPart.Material_Deck = materialDeckId;
                    if (ship != null) ship.Materials.MaterialDeck = materialDeckId;
                }
                if (materialAbDeckSet)
                {
                    c.Sigfabv = materialAbDeckSigmaF;
                    c.IdMatAbv = materialAbDeckId;
                    csPart.Material_AbDeck = materialAbDeckId;
                    if (ship != null) ship.Materials.MaterialAboveDeck = materialAbDeckId;
                }
            }
        }

        ///Checks if the plate's y range overlaps the segment's y range
        ///Used in SetCsPropMaterial
        private static bool PlateOnSegmentY(MPlate plate, MSegment segment)
        {
            // Both ranges are first ordered so that min <= max, whichever way the points run. The
            // test is inclusive and asks whether either plate end lies inside the segment. A
            // segment 0..5000 with a plate 4000..7000 gives true. A plate 0..10000 around a
            // segment 2000..3000 gives false, because neither plate end is inside.
            double segmentMinY = segment.StartPoint.Y;
            double segmentMaxY = segment.EndPoint.Y;
            if (segmentMinY > segmentMaxY)
            {
                segmentMinY = segment.EndPoint.Y;
                segmentMaxY = segment.StartPoint.Y;
            }
            double plateMinY = plate.StartPoint.Y;
            double plateMaxY = plate.EndPoint.Y;
            if (plateMinY > plateMaxY)
            {
                plateMinY = plate.EndPoint.Y;
                plateMaxY = plate.StartPoint.Y;
            }
            if ((plateMinY >= segmentMinY && plateMinY <= segmentMaxY) || (plateMaxY >= segmentMinY && plateMaxY <= segmentMaxY))
                return true;
            return false;
        }

        ///Checks if the plate's z range overlaps the segment's z range
        ///Used in SetCsPropMaterial
        private static bool PlateOnSegmentZ(MPlate plate, MSegment segment)
        {
            // Same test as PlateOnSegmentY but on z. A segment with z 0..3000 and a plate with z
            // 3000..6000 share the value 3000 and count as overlapping.
            double segmentMinZ = segment.StartPoint.Z;
            double segmentMaxZ = segment.EndPoint.Z;
            if (segmentMinZ > segmentMaxZ)
            {
                segmentMinZ = segment.EndPoint.Z;
                segmentMaxZ = segment.StartPoint.Z;
            }
            double plateMinZ = plate.StartPoint.Z;
            double plateMaxZ = plate.EndPoint.Z;
            if (plateMinZ > plateMaxZ)
            {
                plateMinZ = plate.EndPoint.Z;
                plateMaxZ = plate.StartPoint.Z;
            }
            if ((plateMinZ >= segmentMinZ && plateMinZ <= segmentMaxZ) || (plateMaxZ >= segmentMinZ && plateMaxZ <= segmentMaxZ))
                return true;
            return false;
        }

        /// <summary>
        /// Passes the collected profiles to the first libraries item in the current workspace.
        /// Without a plugin workspace or a libraries item, nothing is handed over.
        /// </summary>
        private static void TellProfileLibraryToAdddProfiles()
        {
            IWorkspaceService ws = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (ws?.CurrentWorkspace is PluginWorkspace workspace)
            {
                Libraries.Plugin.Model.Libraries library = workspace.Children.FirstOrDefault(x => x is Libraries.Plugin.Model.Libraries) as Libraries.Plugin.Model.Libraries;
                if (library != null)
                {
                    library.ExtraProfilesForInitializeSession = _stiffenerProfilesUsed;
                }
            }
        }

        /// <summary>
        /// Gathers candidate x, y and z positions in metres from each valid cross section. These
        /// are the centre of each extent, each cell's centre of gravity, each compartment's
        /// bounding-box centre, and evenly spaced bands across the overall compartment box. The
        /// same extent and verifier filters as the import apply. An exception in one cross section
        /// is swallowed so the others are still read. The lists are only appended to.
        /// </summary>
        private static void GetTankplanIntersectionPositions(CrossSection.CrossSectionComponent csc, List<double> xPositions, List<double> yPositions, List<double> zPositions)
        {
            CsisShip csisShip = csc.Ship;
            foreach (MCrossSectionExtent mCsExt in csc.CrossSectionExtents)
            {
                foreach (MCrossSection mCs in mCsExt.CrossSections)
                {
                    try
                    {
                        if (mCs.Extents.Count == 0)
                        {
                            continue;
                        }
                        if (!MCrossSectionVerifyer.IsModelOK(mCs, out _))
                        {
                            continue;
                        }
                        foreach (MExtent ext in mCs.Extents)
                        {
                            if (string.IsNullOrWhiteSpace(ext.FromFrameNo) || string.IsNullOrWhiteSpace(ext.ToFrameNo))
                            {
                                continue;
                            }
                            double xAft = csisShip.FrameTable.GetPosOfFrameNo(ext.FromFrameNo);
                            double xFwd = csisShip.FrameTable.GetPosOfFrameNo(ext.ToFrameNo);
                            double x = xAft + (xFwd - xAft) / 2;
                            xPositions.Add(x / 1000);
                        }

                        // limits gathers every compartment box of this cross section with U in the
                        // y slot and V in the z slot, which the band positions below read back as
                        // Y and Z.
                        var limits = new BoundingBox();
                        if (mCs.Compartments.Count > 0)
                        {
                            foreach (MCompartment compartment in mCs.Compartments)
                            {
                                GALDALOR.Nauticus.Hull.CrossSection.BoundingBox cBounding = compartment.Bounding;
                                // A missing compartment box is replaced and then grown to cover
                                // every cell box. Because the grown box is written back, the
                                // compartment keeps it after this call.
                                cBounding ??= new GALDALOR.Nauticus.Hull.CrossSection.BoundingBox();
                                foreach (MCell cell in compartment.Cells)
                                {
                                    var cellBounding = new GALDALOR.Nauticus.Hull.CrossSection.BoundingBox();
                                    cell.GetBoundingBox(ref cellBounding);
                                    if (cellBounding.MaxU > cBounding.MaxU) cBounding.MaxU = cellBounding.MaxU;
                                    if (cellBounding.MaxV > cBounding.MaxV) cBounding.MaxV = cellBounding.MaxV;
                                    if (cellBounding.MinU < cBounding.MinU) cBounding.MinU = cellBounding.MinU;
                                    if (cellBounding.MinV < cBounding.MinV) cBounding.MinV = cellBounding.MinV;
                                    yPositions.Add(cell.yCg / 1000);
                                    zPositions.Add(cell.zCg / 1000);
                                }
                                compartment.Bounding = cBounding;//important to assign local variable back to the compartment
                                
                                yPositions.Add((compartment.Bounding.MinU + compartment.Bounding.MaxU) / 2.0 / 1000.0);
                                zPositions.Add((compartment.Bounding.MinV + compartment.Bounding.MaxV) / 2.0 / 1000.0);
                                limits.Update(0, compartment.Bounding.MinU, compartment.Bounding.MinV);
                                limits.Update(0, compartment.Bounding.MaxU, compartment.Bounding.MaxV);
                            }
                            // Ten z values at the centres of ten equal bands: the step is a
                            // twentieth of the height and the values sit at odd multiples of it. A
                            // box 20000 high starting at 0 gives 1, 3, ... 19 m.
                            var spacing = (limits.MaxPoint.Z - limits.MinPoint.Z) / 20.0;
                            for (var i = 0; i < 10; i++)
                            {
                                var z = limits.MinPoint.Z + spacing + i * spacing * 2;
                                zPositions.Add(z / 1000.0);
                            }
                            // Twenty y values at band centres in the same way, using a fortieth of
                            // the width. A width of 40000 starting at 0 gives 1, 3, ... 39 m.
                            var yspacing = (limits.MaxPoint.Y - limits.MinPoint.Y) / 40.0;
                            for (var i = 0; i < 20; i++)
                            {
                                var y = limits.MinPoint.Y + yspacing + i * yspacing * 2;
                                yPositions.Add(y / 1000.0);
                            }
                        }
                    }
                    catch
                    {
                        //ignore
                    }
                }
            }
        }

        //Duplicate panel names get a running number appended
        public static void MakePanelNamesUnique(GALDALOR.Nauticus.Hull.CrossSection.MCrossSection mCs)
        {
            // The dictionary is keyed by the original name, which is looked up before renaming.
            // The first 'Deck' keeps its name, the second becomes 'Deck_2' and the third 'Deck_3'.
            // Names are changed in place on the 2D model.
            var crossSectionScriptIds = new Dictionary<string, int>();
            foreach (MPanel panel in mCs.Panels)
            {
                if (crossSectionScriptIds.TryGetValue(panel.Name, out var count)) {
                    count++;
                    crossSectionScriptIds[panel.Name] = count;
                    panel.Name = panel.Name + "_" + count;
                }
                else
                {
                    crossSectionScriptIds.Add(panel.Name, 1);
                }
            }
        }

        //The 2d panels the csPart is based on may have the same ScriptId,
        // avoid coincidental panel naming when importing new cross sections
        public static void MakePanelScriptIdsUnique(GALDALOR.Nauticus.Hull.CrossSection.MCrossSection mCs)
        {
            // Works like MakePanelNamesUnique but on ScriptId. The first occurrence keeps its id,
            // and later ones get _2, _3 and so on, changed in place on the 2D model.
            var panelScriptIds = new Dictionary<string, int>();
            foreach (MPanel p in mCs.Panels)
            {
                if (panelScriptIds.TryGetValue(p.ScriptId, out var count))
                {
                    count++;
                    panelScriptIds[p.ScriptId] = count;
                    p.ScriptId = p.ScriptId + "_" + count;
                }
                else
                {
                    panelScriptIds.Add(p.ScriptId, 1);
                }
            }
        }

        private static void Get4Positions(CsisFrameTable ft, double pos, double span, out string aft1, out string fwd1,
            out string aft2, out string fwd2)
        {
            // aft1 is the frame closest to pos. The step sp is the largest of the frame spacing
            // aft of aft1, the spacing forward of it, and the requested span. fwd1 lies one step
            // forward, aft2 one step aft and fwd2 two steps forward, each snapped to its closest
            // frame. Example: pos 12100 near a frame at 12000, spacings 800 and 800 and span 3200
            // give sp 3200 and the frames closest to 15200, 8800 and 18400.
            aft1 = ft.GetClosestFrame(pos);
            double spAft = ft.GetFrameSpacingAftOfFrame(aft1);
            double spFwd = ft.GetFrameSpacingFwdOfFrame(aft1);
            double sp = Math.Max(spAft, spFwd);
            sp = Math.Max(sp, span);
            // Steps are measured from aft1's own position rather than from pos, so all four frames
            // are offset from a real frame.
            double posCorrected = ft.GetPosOfFrameNo(aft1);
            fwd1 = ft.GetClosestFrame(posCorrected + sp);
            aft2 = ft.GetClosestFrame(posCorrected - sp);
            fwd2 = ft.GetClosestFrame(posCorrected + sp + sp);
        }

        private static void AddWebFramePositions(CsisShip Ship, double span, double xAft, double xFwd)
        {
            // Registers a web frame at each span step inside the range, working in metres, and
            // stops once x comes within a fifth of a span of xFwd. With xAft 10, xFwd 20 and span
            // 3.2 it adds x = 13.2 and 16.4, since 19.6 is not below 19.36. The span > 0.005 guard
            // keeps the loop from taking tiny or non-positive steps. A failure at one frame is
            // logged and the loop continues.
            GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads gid = WorkspaceInfo.GetGirdersAndBulkheads();
            if (gid != null && span > 0.005)
            {
                for (double x = xAft + span; x < xFwd - 0.2 * span; x += span)
                {
                    string frame = Ship.FrameTable.GetFrameNoAtPos(x * 1000);
                    try
                    {
                        GirderPosition gp = gid.GirderPositions.AddLocation(frame, "WebFr");
                        if (gp != null && !gp.HasBulkhead)
                        {
                            gp.HasWebframe = true;
                        }
                    }
                    catch
                    {
                        LogErrorAndWriteWarningMessage("Failed to add girder position at '" + frame + "'.");
                    }
                }
            }
        }

        private static void AddWebFramePosition(string pos)
        {
            // Adds a girder location named WebFr at the frame and marks it as a web frame unless
            // it already holds a bulkhead. Nothing happens for a blank frame or when the workspace
            // has no girders and bulkheads. Exceptions are logged and swallowed.
            GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads gid = WorkspaceInfo.GetGirdersAndBulkheads();
            if (gid != null && !string.IsNullOrWhiteSpace(pos))
            {
                try
                {
                    GirderPosition gp = gid.GirderPositions.AddLocation(pos, "WebFr");
                    if (gp != null && !gp.HasBulkhead)
                    {
                        gp.HasWebframe = true;
                    }
                }
                catch
                {
                    LogErrorAndWriteWarningMessage("Failed to add girder position at '" + pos + "'.");
                }
            }
        }

        private static void SetTotalSteps(CrossSection.CrossSectionComponent csc)
        {
            // Every extent repeats all scantling work, so each panel item is counted once per
            // extent. A panel with 10 plates, 20 stiffeners, 1 cut-out and 3 transverse stiffeners
            // in a cross section with 2 extents adds 68 steps. Plates that RemoveInvalidPlates
            // later drops are included in the count.
            _totalSteps = 0;
            foreach (MCrossSectionExtent mCsExt in csc.CrossSectionExtents)
            {
                foreach (MCrossSection mCs in mCsExt.CrossSections)
                {
                    foreach (MPanel panel in mCs.Panels)
                    {
                        _totalSteps += panel.Stiffeners.Count * mCs.Extents.Count;
                        _totalSteps += panel.Plates.Count * mCs.Extents.Count;
                        _totalSteps += panel.Cutouts.Count * mCs.Extents.Count;
                        _totalSteps += panel.TransverseStiffeners.Count * mCs.Extents.Count;
                    }
                }
            }
        }

        private static int CurPercent
        {
            // Maps progress onto 9..99. Step 50 of 200 gives 9 + 0.25 * 90 = 31.5, which the cast
            // truncates to 31. The result is meaningful only while _totalSteps is positive.
            get => (int)(9 + ((double)_curStep / _totalSteps) * 90);
        }

        public static CrossSectionPart MakeGeometryCs(MCrossSection mCs, string name, string pos, string aft,  string fwd, string secondAft, string secondFwd)
        {
            // Frame names are turned into frame expressions before they reach the cross-section
            // command. Segment nodes, plate ends, stiffener positions and transverse stiffener
            // ends are then snapped to zero when close to it, which changes the 2D model in place.
            pos = FrameToValidScriptingSyntax(pos);
            aft = FrameToValidScriptingSyntax(aft);
            fwd = FrameToValidScriptingSyntax(fwd);
            secondAft = FrameToValidScriptingSyntax(secondAft);
            secondFwd = FrameToValidScriptingSyntax(secondFwd);
            foreach (MPanel mPanel in mCs.Panels)
            {
                foreach (MSegment mSeg in mPanel.Segments)
                {
                    RoundNodeCoordinates(mSeg.StartNode);
                    RoundNodeCoordinates(mSeg.EndNode);
                }
                foreach (MPlate mPlate in mPanel.Plates)
                {
                    RoundNodeCoordinates(mPlate.StartPoint);
                    RoundNodeCoordinates(mPlate.EndPoint);
                }
                foreach (MStiffener mStiff in mPanel.Stiffeners)
                {
                    RoundNodeCoordinates(mStiff.Position);
                }
                foreach (MTransverseStiffener tStiff in mPanel.TransverseStiffeners)
                {
                    RoundNodeCoordinates(tStiff.StartPoint);
                    RoundNodeCoordinates(tStiff.EndPoint);
                }
            }
            //Creating new cross section with positions and default span
            CrossSectionPart csPart = CrossSectionCommands.NewCrossSection(name, pos, aft, fwd, secondAft, secondFwd, false, true, mCs.StdLongSpan.ToString(CultureInfo.InvariantCulture) + " mm", mCs.StdTrvSpacing.ToString(CultureInfo.InvariantCulture) + " mm", false, false);
            // If any panel is vertically corrugated, panels that contain a stool segment are not
            // built as flat panels in this section.
            var isCorrugatedBulkheadCs = false;
            foreach (MPanel mPanel in mCs.Panels)
            {
                if (IsCorrugated(mPanel))
                {
                    isCorrugatedBulkheadCs = true;
                    break;
                }
            }

            // Corrugated panels are held back and built after all flat panels, because
            // GetCorrugationLimit reads the UV segments that MakeGeometryPanel_Flat stores on
            // neighbouring 2D segments.
            var corrugatedPanelCollection = new List<MPanel>();
            foreach (MPanel mPanel in mCs.Panels)
            {
                switch (mPanel.Form)
                {
                    case MEnumForm.VerticalCorrugated:
                        corrugatedPanelCollection.Add(mPanel);
                        break;
                    default:
                        if (isCorrugatedBulkheadCs && IsStool(mPanel)) continue;
                        MakeGeometryPanel_Flat(csPart, mPanel);
                        break;
                }
            }

            foreach (MPanel corrugatedMPanel in corrugatedPanelCollection)
            {
                MakeGeometryPanel_VCorrugated(csPart, corrugatedMPanel);
            }

            // Coincident nodes across the new panels are tied together only after every panel
            // exists.
            UpdateNodeRelations(csPart);

            return csPart;
        }

        ///Method rounds the given nodes coordinates to zero nicely when the coordinates are very close to zero
        private static void RoundNodeCoordinates(MPoint node)
        {
            // Only values with magnitude below 1e-3 are touched, and rounding those to zero
            // decimals yields zero. So 0.0004 becomes 0, while 0.002 stays as it is.
            if (Math.Abs(node.Y) < 1e-3) node.Y = Math.Round(node.Y, 0, MidpointRounding.AwayFromZero);
            if (Math.Abs(node.Z) < 1e-3) node.Z = Math.Round(node.Z, 0, MidpointRounding.AwayFromZero);
        }

        private static void UpdateNodeRelations(CrossSectionPart csPart)
        {
            // Groups every UV node by a text key made of the panel's frame position (the x of its
            // first curve point) and the node's u and v in metres, each rounded to four decimals,
            // for example '12.3;4.5;0'. General panels without curve points are left out.
            var masterNodesToLookFor = new Dictionary<string, List<UVNode>>();
            foreach (var gp3DBase in csPart.GeneralPanel3Ds)
            {
                foreach (GeneralPanel generalPanel in gp3DBase.GeneralPanels)
                {
                    if (generalPanel.Curve == null || generalPanel.Curve.CurvePoints.Count <= 0) continue;
                    var frPosOfthisGeneralPanel = Math.Round(generalPanel.Curve.CurvePoints[0].X, 4, MidpointRounding.AwayFromZero);
                    foreach (UVNode thisNode in generalPanel.UVNodes)
                    {
                        var u = Math.Round(thisNode.UPos.ValueInMeter, 4, MidpointRounding.AwayFromZero);
                        var v = Math.Round(thisNode.VPos.ValueInMeter, 4, MidpointRounding.AwayFromZero);
                        var key = frPosOfthisGeneralPanel.ToString(CultureInfo.InvariantCulture) + ";" + u.ToString(CultureInfo.InvariantCulture) + ";" + v.ToString(CultureInfo.InvariantCulture);
                        if (masterNodesToLookFor.TryGetValue(key, out var nodesWithSamePos))
                        {
                            nodesWithSamePos.Add(thisNode);
                        }
                        else
                        {
                            nodesWithSamePos = new List<UVNode> { thisNode };
                            masterNodesToLookFor.Add(key, nodesWithSamePos);
                        }
                    }
                }
            }

            // In each group the first node collected becomes the master, and any old master it had
            // is cleared. The other nodes are slaved to it. The order of GeneralPanel3Ds therefore
            // decides which node is master, and a group of one only clears its master.
            foreach (KeyValuePair<string, List<UVNode>> kvpNodes in masterNodesToLookFor)
            {
                for (var i = 0; i < kvpNodes.Value.Count; i++)
                {
                    if (i == 0)
                        kvpNodes.Value[i].ClearMaster();
                    else
                        kvpNodes.Value[i].SetMasterNode(kvpNodes.Value[0]);
                }
            }
        }

        private static string FrameToValidScriptingSyntax(string frame)
        {
            // Single point of conversion, so every frame handed to the cross-section command is
            // written as a frame expression the same way.
            return FrameUtils.FrameToFrameExpression(frame);
        }

        private static void MakeGeometryPanel_Flat(CrossSectionPart csPart, MPanel mPanel)
        {
            // A panel without segments produces no 3D panel. Otherwise the chain of 2D segments is
            // replayed on the first general panel of a new custom 3D panel: one start node, then
            // one new node and segment per 2D segment. The panel is then split where it meets
            // other panels, and its geometry is built.
            if (mPanel.Segments.Count < 1)
            {
                return;
            }
            //Create GeneralPanel3D
            var pnl3D = CreateGeneralPanel.InitializeCustomGeneralPanel(csPart, mPanel.Name, false, false);
            var pnl = pnl3D?.GetScantlingsPanel();
            if (pnl != null)
            {
                pnl.BendingEfficiency = mPanel.BendingEfficiency;
                pnl.ShearEfficiency = mPanel.ShearEfficiency;
            }

            // All nodes and segments are created on GeneralPanels[0]. The OtherNodes and
            // OtherSegments loops copy each value onto the linked nodes and segments so they stay
            // at the same coordinates.
            var pnlFwd = pnl3D.GeneralPanels[0];
            //Create start node and set point to start of panel
            UVNode thisNode = pnlFwd.NewNode(true, out var uvSeg);
            if (thisNode != null)
            {
                thisNode.UPos.ValueInMillimeter = mPanel.StartNode.Y;
                thisNode.VPos.ValueInMillimeter = mPanel.StartNode.Z;
                foreach (var n in thisNode.OtherNodes)
                {
                    n.UPos.ValueInMillimeter = mPanel.StartNode.Y;
                    n.VPos.ValueInMillimeter = mPanel.StartNode.Z;
                }
            }

            foreach (MSegment seg in mPanel.Segments)
            {
                // Maps the 2D level-1 and level-2 positions to the function types stored on the
                // new segment; the watertight flag is worked out per segment as well.
                ConvertFunctionTypes.FuctionType(seg.Level1Position, seg.Level2Position, out var enumFunc, out var enumFuncCombination);
                bool isWatertight = IsWatertight(seg);
                //Create UVSegments
                if (IsMSegmentStraight(seg))
                {
                    // A segment with an absolute radius below 0.1 mm counts as straight, whatever
                    // its form.
                    uvSeg = MakeUVSegment(pnlFwd, (seg.EndNode).Y, (seg.EndNode).Z, true, isWatertight, enumFunc, enumFuncCombination);
                }
                else if (seg.Form == MEnumForm.FREE)
                {
                    // A FREE segment with a real radius becomes a round segment on the 3D panel
                    // and its linked segments. A RotationDirection of -1 also switches on the
                    // alternative round centre for all of them.
                    uvSeg = MakeUVSegment(pnlFwd, (seg.EndNode).Y, (seg.EndNode).Z, false, isWatertight, enumFunc, enumFuncCombination);
                    uvSeg.Radius.ValueInMillimeter = seg.Radius;
                    foreach (var us in uvSeg.OtherSegments)
                    {
                        us.Radius.ValueInMillimeter = seg.Radius;
                    }

                    if ((int)seg.RotationDirection == -1)
                    {
                        uvSeg.UseAlternativeRoundCentreExpression = "true";
                        foreach (var us in uvSeg.OtherSegments)
                        {
                            us.UseAlternativeRoundCentreExpression = "true";
                        }
                    }
                }

                // Back-links from the 2D model to the new UV objects. Corrugation limits and
                // cut-outs later reach the 3D geometry through these.
                seg.UVSegment = uvSeg;
                seg.StartNode.UVNode = uvSeg.StartNode.Value;
                seg.EndNode.UVNode = uvSeg.EndNode.Value;
            }
            CrossSectionCommandBase.SplitAtIntersectingPanelsAndBuildGeometry(pnl3D, null);
            pnl3D.BuildGeometry();
        }

        private static bool IsMSegmentStraight(MSegment mSeg)
        {
            // Threshold of 0.1 mm on the absolute radius, so a radius of 0.05 or -0.05 is straight
            // and 500 is not.
            var isStraight = Math.Abs(mSeg.Radius) < 0.1;
            return isStraight;
        }

        private static UVSegment MakeUVSegment(GeneralPanel panelAft, double endYmm, double endZmm, bool isStraight, bool isWatertight, EnumSurfaceFunctionType functionType1, EnumSurfaceFunctionTypeLevel2 functionType2)
        {
            // NewNode(true, ...) appends a node after the panel's last one and returns the segment
            // joining them, which is why only the end point is needed here. Coordinates are set in
            // millimetres on the node and its linked copies. When no segment comes back, the node
            // is still placed and null is returned.
            UVNode endNode = panelAft.NewNode(true, out var segment);
            endNode.UPos.ValueInMillimeter = endYmm;
            endNode.VPos.ValueInMillimeter = endZmm;

            foreach (var n in endNode.OtherNodes)
            {
                n.UPos.ValueInMillimeter = endYmm;
                n.VPos.ValueInMillimeter = endZmm;
            }

            if (segment != null)
            {
                segment.FunctionType.Value = functionType1;
                segment.FunctionTypeLevel2.Value = functionType2;
                segment.IsWaterTight.Value = isWatertight;
                segment.IsStraight.Value = isStraight;

                //Set function type, watertightness and straightness for all other segments
                foreach (UVSegment us in segment.OtherSegments)
                {
                    us.FunctionType.Value = segment.FunctionType.Value;
                    us.IsWaterTight.Value = segment.IsWaterTight.Value;
                    us.IsStraight.Value = segment.IsStraight.Value;
                }
            }
            return segment;
        }

        private static void MakeGeometryPanel_VCorrugated(CrossSectionPart csPart, MPanel mPanel)
        {
            try
            {
                // The bulkhead's transverse place is the y of the panel's start node in metres.
                // The corrugation height and the two widths are converted from millimetres the
                // same way.
                var xPos = new LengthParameter(mPanel.StartNode.Y / 1000);
                var corrugationParameters = new VerticalCorrugationParameters
                {
                    Height = new LengthParameter(mPanel.hVCorrug / 1000),
                    WidthFlange = new LengthParameter(mPanel.S1VCorrug / 1000),
                    WidthProjection = new LengthParameter(mPanel.S2VCorrug / 1000)
                };

                // Upper and lower ends are chosen by z. When both nodes have the same z, both
                // variables hold StartNode.
                var upperMNode = mPanel.StartNode.Z < mPanel.EndNode.Z ? mPanel.EndNode : mPanel.StartNode;
                var lowerMNode = mPanel.StartNode.Z > mPanel.EndNode.Z ? mPanel.EndNode : mPanel.StartNode;
                var upperStool = GetUpperStoolParameters(mPanel, upperMNode);
                var lowerStool = GetLowerStoolParameters(mPanel, lowerMNode);
                var lowerFunc = EnumSurfaceFunctionType.DoubleBottom_MainBHD;
                var upperFunc = EnumSurfaceFunctionType.DoubleDeck_MainBHD;
                SurfaceConceptBase lowerLimit = null, upperLimit = null;
                // A stool counts as absent when its two heights add up to less than
                // Tolerance.Snap. Only then is that end attached to a neighbouring segment. With a
                // stool, the default DoubleBottom_MainBHD or DoubleDeck_MainBHD function type is
                // kept and no limit panel is looked up.
                if (lowerStool.HeightLeft.ValueInMillimeter + lowerStool.HeightRight.ValueInMillimeter < Tolerance.Snap)
                {
                    if (!GetCorrugationLimit(lowerMNode, mPanel, out lowerFunc, out lowerLimit))
                    {
                        throw new Exception("Not able to find lower limit of corrugation.");
                    }
                }

                if (upperStool.HeightLeft.ValueInMillimeter + upperStool.HeightRight.ValueInMillimeter < Tolerance.Snap)
                {
                    if (!GetCorrugationLimit(upperMNode, mPanel, out upperFunc, out upperLimit))
                    {
                        throw new Exception("Not able to find lower limit of corrugation.");
                    }
                }

                // When both function types are known, the overload taking function types is used.
                // Otherwise both limit panels are needed, and those exist only for ends without a
                // stool. Any other mix throws. Every exception in this method becomes a logged
                // warning, so the rest of the cross section is still built.
                if (lowerFunc != 0 && upperFunc != 0)
                {
                    CreateVerticallyCorrugatedLongitudinalBulkheadCommand.CreateVerticallyCorrugatedLongitudinalBulkhead(
                        csPart,
                        mPanel.Name,
                        xPos,
                        corrugationParameters,
                        upperStool,
                        lowerStool,
                        mPanel.mUpperVCorrug,
                        mPanel.mMidVCorrug,
                        mPanel.mLowerVCorrug,
                        mPanel.CorrugationInCompression,
                        mPanel.LoadModelCorrug,
                        lowerFunc,
                        upperFunc,
                        lowerMNode.Z / 1000,
                        upperMNode.Z / 1000);
                }
                else if (lowerLimit != null && upperLimit != null)
                {
                    CreateVerticallyCorrugatedLongitudinalBulkheadCommand.CreateVerticallyCorrugatedLongitudinalBulkhead(
                        csPart,
                        mPanel.Name,
                        xPos,
                        corrugationParameters,
                        upperStool,
                        lowerStool,
                        mPanel.mUpperVCorrug,
                        mPanel.mMidVCorrug,
                        mPanel.mLowerVCorrug,
                        mPanel.CorrugationInCompression,
                        mPanel.LoadModelCorrug,
                        lowerLimit,
                        upperLimit,
                        lowerMNode.Z / 1000,
                        upperMNode.Z / 1000);
                }
                else
                {
                    throw new Exception("Not able to find limits of corrugation.");
                }
            }
            catch (Exception e)
            {
                LogErrorAndWriteWarningMessage(csPart.Name + ": Failed to add vertical corrugated longitudinal bulkhead " + mPanel.Name + ". ", e);
            }
        }

        ///Returns if found a limit of corrugation
        private static bool GetCorrugationLimit(MNode lnode, MPanel mPanel, out EnumSurfaceFunctionType functionType, out SurfaceConceptBase limitPanel)
        {
            // Returns false when no neighbouring segment exists. Otherwise the limit panel is the
            // 3D panel that owns the segment's UV segment. The function type is the segment's
            // level-1 position read as a number, when EnumSurfaceFunctionType defines that value.
            // For an undefined value the type is 0 and success depends on a limit panel having
            // been found; for a defined value the method returns true even without a panel.
            functionType = 0;
            limitPanel = null;
            MSegment limitSegment = GetLimitSegmentForCorrugation(lnode,mPanel);
            if (limitSegment == null)
            {
                return false;
            }

            limitPanel = (limitSegment.UVSegment as UVSegment)?.ParentPanel3D;
            if (Enum.IsDefined(typeof(EnumSurfaceFunctionType),(int)limitSegment.Level1Position))
            {
                functionType = (EnumSurfaceFunctionType)limitSegment.Level1Position;
            }
            else
            {
                functionType = 0;
                if (limitPanel == null)
                {
                    return false;
                }
            }
            return true;
        }

        //Finds limit segments of corrugated bulkhead at given lnode
        private static MSegment GetLimitSegmentForCorrugation(MNode lnode, MPanel mPanel)
        {
            // Among the segments at lnode that belong to other panels, keeps the one whose
            // orientation angle at lnode has the smallest magnitude, that is the direction closest
            // to the positive y axis. Ties keep the first found. Returns null when every segment
            // at the node belongs to the panel itself.
            MSegment limitSegment = null;
            var prevAngle = double.MaxValue;
            foreach (MSegment connectedSegment in lnode.Segments)
            {
                if (mPanel.Segments.Contains(connectedSegment))
                {
                    continue;
                }
                var angle = GetAngleWithPositiveYAxis(connectedSegment, lnode);
                if (Math.Abs(angle) < prevAngle)
                {
                    prevAngle = Math.Abs(angle);
                    limitSegment = connectedSegment;
                }
            }
            return limitSegment;
        }

        //Returns angle between segment and a positive y axis at given node
        private static double GetAngleWithPositiveYAxis(MSegment segment, MNode node)
        {
            // Nodes are compared by reference, so an equal but separate node object counts as not
            // on the segment and throws. The orientation is read at whichever end is the node.
            if (!ReferenceEquals(segment.StartNode, node) && !ReferenceEquals(segment.EndNode, node))
            {
                throw new Exception("Node not on given segment");
            }
            if (!ReferenceEquals(node, segment.StartNode))
            {
                return segment.OrientationAtEnd();
            }
            else
            {
                return segment.OrientationAtStart();
            }
        }

        private static BulkheadStoolParameters GetLowerStoolParameters(MPanel mPanel, MNode lnode)
        {
            // Stool dimensions come from CrossSectionUtils for the cross section at the node's y
            // in metres and are wrapped in length parameters unchanged.
            CrossSectionUtils.GetLowerStoolDimensions(mPanel.CrossSection, lnode.Y / 1000, out var stoolHeightLeftValue,
                out var stoolHeightRightValue, out var stoolWidthLeftValue, out var stoolWidthRightValue, out var stoolWidthMidValue);
            return new BulkheadStoolParameters
            {
                HeightLeft = new LengthParameter(stoolHeightLeftValue),
                HeightRight = new LengthParameter(stoolHeightRightValue),
                WidthLeft = new LengthParameter(stoolWidthLeftValue),
                WidthMid = new LengthParameter(stoolWidthMidValue),
                WidthRight = new LengthParameter(stoolWidthRightValue)
            };
        }

        private static BulkheadStoolParameters GetUpperStoolParameters(MPanel mPanel, MNode lnode)
        {
            // Counterpart of GetLowerStoolParameters for the upper stool, with the same wrapping
            // of the returned values.
            CrossSectionUtils.GetUpperStoolDimensions(mPanel.CrossSection, lnode.Y / 1000, out var stoolHeightLeftValue,
                out var stoolHeightRightValue, out var stoolWidthLeftValue, out var stoolWidthRightValue, out var stoolWidthMidValue);
            return new BulkheadStoolParameters
            {
                HeightLeft = new LengthParameter(stoolHeightLeftValue),
                HeightRight = new LengthParameter(stoolHeightRightValue),
                WidthLeft = new LengthParameter(stoolWidthLeftValue),
                WidthMid = new LengthParameter(stoolWidthMidValue),
                WidthRight = new LengthParameter(stoolWidthRightValue)
            };
        }

        private static BulkheadStoolParameters GetStoolParameters(MPanel mPanel, MNode lnode)
        {
            // Derives stool sizes directly from the 2D geometry at a corrugation end. With no
            // stool-top nodes, or more than two, every height and side width stays zero and the
            // mid width equals the flange width, so the result describes no stool. All values are
            // divided by 1000 when the parameters are built.
            double stoolHeightLeftValue = 0;
            double stoolHeightRightValue = 0;
            double stoolWidthLeftValue = 0;
            double stoolWidthMidValue = mPanel.S1VCorrug;
            double stoolWidthRightValue = 0;
            List<MNode> stoolTopNodes = GetStoolTopNodes(mPanel, lnode);
            if (stoolTopNodes.Count == 2)
            {
                // nodeUpperDeck is the top node with the smaller y and nodeLowerDeck the one with
                // the larger y. For each, the first stool side segment gives the side node at its
                // far end, the end more than 1 away from the top node.
                MNode nodeUpperDeck = stoolTopNodes[0].Y > stoolTopNodes[1].Y ? stoolTopNodes[1] : stoolTopNodes[0];
                MNode nodeLowerDeck = stoolTopNodes[0].Y > stoolTopNodes[1].Y ? stoolTopNodes[0] : stoolTopNodes[1];
                MNode nodeUpperDeckSide = null;
                foreach (var segment in nodeUpperDeck.Segments)
                {
                    if (!IsStoolSide(segment)) continue;
                    nodeUpperDeckSide = segment.StartNode.Distance(nodeUpperDeck) < 1 ? segment.EndNode : segment.StartNode;
                    break;
                }
                MNode nodeLowerDeckSide = null;
                foreach (var segment in nodeLowerDeck.Segments)
                {
                    if (!IsStoolSide(segment)) continue;
                    nodeLowerDeckSide = segment.StartNode.Distance(nodeLowerDeck) < 1 ? segment.EndNode : segment.StartNode;
                    break;
                }
                if (nodeLowerDeckSide != null && nodeUpperDeckSide != null)
                {
                    // For transverse bulkhead sections the larger-y side fills the right values
                    // and the smaller-y side the left; other sections use the reverse. Heights and
                    // widths are absolute z and y differences. A top node at (2000, 1500) with its
                    // side node at (2800, 0) gives height 1500 and width 800.
                    if (mPanel.CrossSection.IsTransverseBulkhead)
                    {
                        stoolHeightRightValue = Math.Abs(nodeLowerDeck.Z - nodeLowerDeckSide.Z);
                        stoolWidthRightValue = Math.Abs(nodeLowerDeckSide.Y - nodeLowerDeck.Y);
                        stoolHeightLeftValue = Math.Abs(nodeUpperDeck.Z - nodeUpperDeckSide.Z);
                        stoolWidthLeftValue = Math.Abs(nodeUpperDeck.Y - nodeUpperDeckSide.Y);
                    }
                    else
                    {
                        stoolHeightLeftValue = Math.Abs(nodeLowerDeck.Z - nodeLowerDeckSide.Z);
                        stoolWidthLeftValue = Math.Abs(nodeLowerDeckSide.Y - nodeLowerDeck.Y);
                        stoolHeightRightValue = Math.Abs(nodeUpperDeck.Z - nodeUpperDeckSide.Z);
                        stoolWidthRightValue = Math.Abs(nodeUpperDeck.Y - nodeUpperDeckSide.Y);
                    }
                }
                // The mid width is never less than the flange width. Top nodes at y 1000 and 2500
                // with S1VCorrug 800 give 1500, while top nodes 500 apart keep 800.
                stoolWidthMidValue = Math.Max(stoolWidthMidValue, nodeLowerDeck.Y - nodeUpperDeck.Y);
            }
            return new BulkheadStoolParameters
            {
                HeightLeft = new LengthParameter(stoolHeightLeftValue / 1000),
                HeightRight = new LengthParameter(stoolHeightRightValue / 1000),
                WidthLeft = new LengthParameter(stoolWidthLeftValue / 1000),
                WidthMid = new LengthParameter(stoolWidthMidValue / 1000),
                WidthRight = new LengthParameter(stoolWidthRightValue / 1000)
            };
        }

        ///Returns the far nodes of stool top segments at lnode that belong to other panels
        private static List<MNode> GetStoolTopNodes(MPanel mPanel, MNode lnode)
        {
            // A stool-top segment counts as touching lnode when one of its ends lies within 0.01
            // of it, and the other end is collected. When exactly one such segment exists, lnode
            // itself is added as the second node, so a stool top on one side still yields a pair
            // for GetStoolParameters.
            const double lenghTol = 0.01;
            List<MNode> stoolTopNodes = new List<MNode>();
            foreach (MSegment seg in lnode.Segments)
            {
                if (seg.Panel == mPanel) continue;
                if (!IsStoolTop(seg)) continue;
                if (seg.StartNode.Distance(lnode) < lenghTol)
                {
                    stoolTopNodes.Add(seg.EndNode);
                }
                else if (seg.EndNode.Distance(lnode) < lenghTol)
                {
                    stoolTopNodes.Add(seg.StartNode);
                }
            }
            if (stoolTopNodes.Count == 1) stoolTopNodes.Add(lnode);
            return stoolTopNodes;
        }

        private static bool IsCorrugated(MPanel mPanel)
        {
            return mPanel.Form == MEnumForm.VerticalCorrugated;
        }

        private static bool IsStool(MPanel mPanel)
        {
            // True when any segment of the panel is one of the stool types. The loop does not stop
            // at the first match, but the answer is the same.
            var mIsStool = false;
            foreach (MSegment mSeg in mPanel.Segments)
            {
                if (IsStool(mSeg)) mIsStool = true;
            }
            return mIsStool;
        }

        private static bool IsStool(MSegment mseg)
        {
            // The eight stool types are the four side types of IsStoolSide plus the four top types
            // of IsStoolTop.
            switch (mseg.Level1Position)
            {
                case MEnumLevel1.STOOL_AND_SLOPE_ON_OT_MAIN_BULKHEAD_AFT_SIDE:
                case MEnumLevel1.STOOL_AND_SLOPE_ON_OT_MAIN_BULKHEAD_FORWARD_SIDE:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_AFT_SIDE_SLOPING:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_FORWARD_SIDE_SLOPING:
                case MEnumLevel1.STOOL_AND_SLOPE_ON_OT_MAIN_BULKHEAD_CENTER:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_CENTER_MIDDLE:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_CENTER_SLOPING:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_CENTER:
                    return true;
                default:
                    return false;
            }
        }

        private static bool IsStoolSide(MSegment mseg)
        {
            switch (mseg.Level1Position)
            {
                case MEnumLevel1.STOOL_AND_SLOPE_ON_OT_MAIN_BULKHEAD_AFT_SIDE:
                case MEnumLevel1.STOOL_AND_SLOPE_ON_OT_MAIN_BULKHEAD_FORWARD_SIDE:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_AFT_SIDE_SLOPING:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_FORWARD_SIDE_SLOPING:
                    return true;
                default:
                    return false;
            }
        }

        private static bool IsStoolTop(MSegment mseg)
        {
            switch (mseg.Level1Position)
            {
                case MEnumLevel1.STOOL_AND_SLOPE_ON_OT_MAIN_BULKHEAD_CENTER:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_CENTER_MIDDLE:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_CENTER_SLOPING:
                case MEnumLevel1.STOOL_ON_OT_MAIN_BULKHEAD_CENTER:
                    return true;
                default:
                    return false;
            }
        }

        public static CrossSectionPart MakeGeometryTrvCorrBhd(MCrossSection mCs, LongitudinalPos xPosition)
        {
            // Adds transverse corrugated bulkheads into an existing part instead of creating one.
            // That part must contain xPosition strictly inside its x range; otherwise an error is
            // logged and null is returned. Only vertically corrugated panels of the cross section
            // are used, and all others are ignored.
            CrossSectionPart csPart = FindCrossSectionPartAt(xPosition.mPosD);
            if (csPart == null)
            {
                LogService.Error($"No cross section part found at {xPosition}. Can't add transverse corrugated bulkhead.", true, true);
                return null;
            }
            foreach (MPanel mPanel in mCs.Panels)
            {
                switch (mPanel.Form)
                {
                    case MEnumForm.VerticalCorrugated:
                        MakeGeometryPanel_TransverseVCorrugated(csPart, mPanel, xPosition);
                        break;
                    default:
                        break;
                }
            }
            return csPart;
        }

        private static CrossSectionPart FindCrossSectionPartAt(double xpos)
        {
            IWorkspaceService ws = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (ws != null)
            {
                // Returns the first cross-section part, in workspace order, whose range strictly
                // contains xpos in metres. A position exactly on a part's start or end matches
                // none.
                foreach (var cs in ((PluginWorkspace)ws.CurrentWorkspace).Children.OfType<CrossSectionPart>())
                {
                    if (cs.XEnd.ValueInMeter > xpos && cs.XStart.ValueInMeter < xpos)
                        return cs;
                }
            }
            return null;
        }

        private static void MakeGeometryPanel_TransverseVCorrugated(CrossSectionPart csPart, MPanel mPanel, LongitudinalPos xPos)
        {
            // Unlike the longitudinal case, stool sizes come from GetStoolParameters, and there is
            // no limit search and no try block, so failures reach the caller.
            var longitudinalPos = new LengthParameter(xPos.mPosD);
            var corrugationParameters = new VerticalCorrugationParameters
            {
                Height = new LengthParameter(mPanel.hVCorrug / 1000),
                WidthFlange = new LengthParameter(mPanel.S1VCorrug / 1000),
                WidthProjection = new LengthParameter(mPanel.S2VCorrug / 1000)
            };

            var upperMNode = mPanel.StartNode.Z < mPanel.EndNode.Z ? mPanel.EndNode : mPanel.StartNode;
            var lowerMNode = mPanel.StartNode.Z > mPanel.EndNode.Z ? mPanel.EndNode : mPanel.StartNode;
            var upperStool = GetStoolParameters(mPanel, upperMNode);
            var lowerStool = GetStoolParameters(mPanel, lowerMNode);
            CreateVerticallyCorrugatedTransverseBulkheadCommand.CreateVerticallyCorrugatedTransverseBulkhead(
                csPart,
                longitudinalPos,
                corrugationParameters,
                upperStool,
                lowerStool);
        }

        public static StructuralPartModel MakeScantlingCs(StructuralPartModel strPart, MCrossSection mCs, string name, double xAft, double xFwd, string aft, string fwd, List<Surface> geoSurfaces, BackgroundWorker worker, bool from2dlx)
        {
            // Web spacing for transverse stiffeners falls back to 3000 mm unless StdLongSpan lies
            // strictly between 500 and 10000. So 2400 is kept, while 0 or 12000 become 3000.
            var spacing = mCs.StdLongSpan > 500 && mCs.StdLongSpan < 10000 ? mCs.StdLongSpan : 3000;

            //Connect transverse stiffener ends to nodes or stiffeners
            UpdateTransverseStiffenersEndReferences(mCs);
            // The three preparation passes change the 2D model in place and must run before
            // anything is added. The adding methods read the transverse end references and the
            // measuring directions. Removing plates narrower than 5 mm keeps the 5 mm probes in
            // GetPanelAtPlatePos inside each plate.
            RemoveInvalidPlates(mCs);
            UpdatePlatesDistRef(mCs);

            foreach (MPanel mPanel in mCs.Panels)
            {
                // Within each panel the order is plates, longitudinal stiffeners, cut-outs, then
                // transverse stiffeners. Longitudinal stiffeners come before transverse ones
                // because AddNewLongStiffener writes the 3D name back to each 2D stiffener, and
                // transverse stiffeners refer to those names.
                var isOppositeDirection = IsOppositeDirection(strPart, mPanel);

                if (!_options.Contains("P"))
                {
                    _curInfo = "Adding plates to " + name + " " + mPanel.Name;
                    // When the 3D panel runs against the 2D panel, plates are added last to first,
                    // and their start points serve as strake limits.
                    if (isOppositeDirection)
                    {
                        for (int i = mPanel.Plates.Count - 1; i >= 0; i--)
                        {
                            MPlate mPlate = mPanel.Plates[i];
                            AddNewPlateInOppositeDirection(strPart, mPlate);
                            // Cancellation returns null at once. The caller checks the worker's
                            // flag itself rather than this return value.
                            if (worker != null && worker.CancellationPending) return null;
                            _curStep++;
                            worker?.ReportProgress(CurPercent, _curInfo);
                        }
                    }
                    else
                    {
                        foreach (MPlate mPlate in mPanel.Plates)
                        {
                            AddNewPlate(strPart, mPlate);
                            if (worker != null && worker.CancellationPending) return null;
                            _curStep++;
                            worker?.ReportProgress(CurPercent, _curInfo);
                        }
                    }
                }


                if (!_options.Contains("S"))
                {
                    _curInfo = "Adding stiffeners to " + name + " " + mPanel.Name;

                    foreach (MStiffener mStiff in mPanel.Stiffeners)
                    {
                        AddNewLongStiffener(strPart, mStiff, from2dlx);
                        if (worker != null && worker.CancellationPending) return null;
                        _curStep++;
                        worker?.ReportProgress(CurPercent, _curInfo);
                    }
                }

                // Cut-outs and transverse stiffeners are wrapped so that a failure ends only that
                // kind of item on this panel. Failures from plates and longitudinal stiffeners
                // propagate and end the cross section.
                if (!_options.Contains("C"))
                {
                    try
                    {
                        _curInfo = "Adding cut-outs to " + name + " " + mPanel.Name;

                        foreach (MCutOut mCutOut in mPanel.Cutouts)
                        {
                            AddNewCutOut(strPart, mCutOut);
                            if (worker != null && worker.CancellationPending) return null;
                            _curStep++;
                            worker?.ReportProgress(CurPercent, _curInfo);
                        }
                    }
                    catch (Exception e1)
                    {
                        LogErrorAndWriteWarningMessage("Error: Failed to add Cut-Outs from " + name + " " + mPanel.Name, e1);
                    }
                }

                if (!_options.Contains("T"))
                {
                    try
                    {
                        _curInfo = "Adding trv.stiffeners to " + name + " " + mPanel.Name;
                        foreach (MTransverseStiffener mStiff in mPanel.TransverseStiffeners)
                        {
                            AddNewTrvStiffener(strPart, mStiff, xAft, xFwd, spacing);
                            if (worker != null && worker.CancellationPending) return null;
                            _curStep++;
                            worker?.ReportProgress(CurPercent, _curInfo);
                        }
                    }
                    catch (Exception e1)
                    {
                        LogErrorAndWriteWarningMessage("Failed to add transverse stiffeners to " + name + " " + mPanel.Name, e1);
                    }
                }
            }
            return strPart;
        }
        private static bool IsOppositeDirection(StructuralPartModel part, MPanel mPanel)
        {
            // Finds the 3D panel under the panel's first plate without logging and reads its
            // intersection sort criterion. It then checks whether the 2D panel's start-to-end
            // direction, placed at x = 0 in metres, runs against that criterion. Panels without
            // plates, or without a matching 3D panel, count as not opposite.
            if (part != null)
            {
                var pnl = mPanel?.Plates != null && mPanel.Plates.Count > 0 ?
                            GetPanelAtPlate(part, mPanel.Plates[0], false) : null;
                if (pnl != null)
                {
                    GALDALOR.Commons.StructuralModel.Helpers.AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(pnl, out var _, out var sortCriterion);
                    if (GALDALOR.Commons.StructuralModel.Helpers.IntersectionHelper.AreCriterionsOpposite(sortCriterion, new CurvePoint(new Point3D(0, mPanel.StartNode.Y / 1000, mPanel.StartNode.Z / 1000)), new CurvePoint(new Point3D(0, mPanel.EndNode.Y / 1000, mPanel.EndNode.Z / 1000))))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static void AddNewPlateInOppositeDirection(StructuralPartModel part, MPlate mPlate)
        {
            // The reference axis follows the orientation at the end of the segment that holds the
            // plate's end point. A |sin| below 0.7, within about 44 degrees of the y axis,
            // measures along global y; anything else measures along global z. The strake limit is
            // the plate's start point, and MessureAlong is not consulted on this route.
            var pnl = GetPanelAtPlate(part, mPlate);
            if (pnl == null) return;
            if (Math.Abs(Math.Sin(mPlate.getSegmentAtEndPoint().OrientationAtEnd())) < 0.7)
            {//Flip the plate direction in y-axis
                AddNewPlate(pnl, mPlate, mPlate.StartPoint.Y / 1000, EnumDistRef.GLOBALY);
            }
            else
            {
                AddNewPlate(pnl, mPlate, mPlate.StartPoint.Z / 1000, EnumDistRef.GLOBALZ);
            }
        }

        private static void AddNewPlate(StructuralPartModel part, MPlate mPlate)
        {
            MPanel mPanel = mPlate.Panel;
            // Plates narrower than 0.01 mm are skipped with an info entry. Within MakeScantlingCs,
            // RemoveInvalidPlates has already removed everything under 5 mm.
            if (mPlate.Breadth < 0.01)
            {
                LogInfoMessage("Skip plate '" + mPlate.Name + "' on panel '" + mPanel.Name + "'. It has zero breadth.");
                return;
            }

            var pnl = GetPanelAtPlate(part, mPlate);
            if (pnl != null)
            {
                EnumDistRef distRef;
                // Only GLOBALY and GLOBALZ keep a global axis; every other measuring direction
                // becomes a curve distance.
                switch (mPlate.MessureAlong)
                {
                    case MEnumDistRef.GLOBALY:
                        distRef = EnumDistRef.GLOBALY;//frame line
                        break;
                    case MEnumDistRef.GLOBALZ:
                        distRef = EnumDistRef.GLOBALZ;//waterline
                        break;
                    default:
                        distRef = EnumDistRef.DISTCURVE; //curve
                        break;
                }
                AddNewPlate(pnl, mPlate, distRef);
            }
        }

        private static void AddNewPlate(Panel panel, MPlate mPlate, EnumDistRef distRef = EnumDistRef.DISTCURVE)
        {
            // Chooses the strake value in metres: a curve distance uses the plate breadth, and a
            // global axis uses the plate's end-point coordinate. An end point with z 4500 under
            // GLOBALZ gives 4.5.
            switch (distRef)
            {
                case EnumDistRef.DISTCURVE:
                    AddNewPlate(panel, mPlate, mPlate.Breadth / 1000, distRef);
                    break;
                case EnumDistRef.GLOBALY:
                    AddNewPlate(panel, mPlate, mPlate.EndPoint.Y / 1000, distRef);
                    break;
                case EnumDistRef.GLOBALZ:
                    AddNewPlate(panel, mPlate, mPlate.EndPoint.Z / 1000, distRef);
                    break;
                default:
                    LogService.Info(_messageCategory, "On panel " + panel.Name + ", plate " + mPlate.Name + ": Local coordinates for plates are not implemented. Input converted to curve distance.", null, false, true);
                    AddNewPlate(panel, mPlate, mPlate.Breadth / 1000, EnumDistRef.DISTCURVE);
                    break;
            }
        }

        private static void AddNewPlate(Panel panel, MPlate mPlate, double strakeValueM, EnumDistRef distRef)
        {
            // A plate with a non-negative material reference keeps that reference. Otherwise a
            // material is found or created from the plate's yield value.
            int materialIdInt = mPlate.Material.RefIdToCMaterials >= 0 ? mPlate.Material.RefIdToCMaterials : Materials.GetOrCreateMaterialId(mPlate.Material.SigmaF);
            if (panel == null) throw new Exception("Fail to add plate on 'null' panel.");
            if (panel.StructuralPart == null) throw new Exception("Fail to add plate since StructuralPart is null for " + panel.Name + ".");

            EnumMaterialSides materialSide = EnumMaterialSides.NoSide;
            // The material side is set only for an explicit InSide or OutSide. It is Starboard
            // when the 3D outside lies on the IsLeftOutside side and the plate asks for InSide, or
            // on the other side and the plate asks for OutSide. The two remaining combinations
            // give Portside.
            if (mPlate.MaterialSide == MEnumMaterialSide.OutSide || mPlate.MaterialSide == MEnumMaterialSide.InSide)
            {
                Vector3D outside = panel.RefSurfaces[0].Surface.Outside;
                var isLeftOutSide = IsLeftOutside(mPlate.Panel, new Vector(outside.Y, outside.Z));
                materialSide = isLeftOutSide && mPlate.MaterialSide == MEnumMaterialSide.InSide ||
                               !isLeftOutSide &&
                               mPlate.MaterialSide == MEnumMaterialSide.OutSide
                    ? EnumMaterialSides.Starboard
                    : EnumMaterialSides.Portside;
            }
          
            ResultItem result = CreatePlatesHelper.AddPlateStrake(panel, distRef, new LengthParameter(strakeValueM), mPlate.Thickness, materialSide);         
            if (result.Status == ResultStatus.Completed)
            {
                // After a completed strake, strakes and cut-out faces are regenerated before plate
                // properties are set.
                CreatePlatesHelper.RegenStrakes(panel);
                CreateCutOutHelper.RegenCutoutFaces(panel);
                var platestrake = result.ObjectCreated as PlateStrake;
                if (platestrake != null)
                {
                    foreach (Plate p in platestrake.Plates)
                    {
                        // A stainless plate without a material reference gets a material named SS-
                        // plus its yield value, for example SS-355, with tensile strength and
                        // E-module taken from the yield-based id. A newly created material is also
                        // added to the ship data table, and a missing table throws for this plate.
                        // Every plate of the strake ends up with that id.
                        if (mPlate.SteelType == MEnumSteelType.STAINLESS && mPlate.Material.RefIdToCMaterials < 0)
                        {
                            var sigmaF = mPlate.Material.SigmaF;
                            var name = "SS-" + sigmaF.ToString(CultureInfo.InvariantCulture);
                            var sigmaT = Materials.GetTensileStrengthFromId(materialIdInt);
                            var emodule = Materials.GetEmoduleFromId(materialIdInt);
                            var materialId = Materials.GetOrCreateMaterialIdByName(name,out var createdNewMaterial, sigmaF, sigmaT, emodule, 2);
                            materialIdInt = materialId;
                            if (createdNewMaterial)
                            {
                                LogInfoMessage("New stainless material added: " + name);
                                ShipDataDS.CMaterialsRow row = Materials.GetRowFromId(materialId);
                                ShipData.Plugin.Model.ShipData shipData = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace?.Items.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                                if (shipData?.Materials == null)
                                {
                                    var errorMessage = $"Error when importing cross section plate {p.ScriptableName} to model version october 2018: Ship data material table not found.";
                                    LogService.Error(errorMessage, false, true);
                                    throw new Exception(errorMessage);
                                }
                                shipData?.Materials.AddRowFromThread(row);
                            }
                        }
                        p.MaterialId = materialIdInt;
                        // Anticorrosion steel is mapped to steel type 1 and logged; other steel
                        // types are stored as their numeric enum value.
                        if (mPlate.SteelType == MEnumSteelType.ANTICORROSION_STEEL)
                        {
                            p.SteelTypeId = 1;
                            LogService.Log.Info("Obsolete clad steel type changed to standard steel type for plate: " + p.ScriptableName);
                        }
                        else
                        {
                            p.SteelTypeId = (int)mPlate.SteelType;
                        }
                    }
                    var hack = platestrake.SeamEnd;
                }
            }
            else
            {
                // A strake that fails is only logged, with the plate's long script id and the
                // helper's message, so the remaining plates are still added.
                LogErrorAndWriteWarningMessage("Warning: Fail to add plate " + mPlate.GetLongScriptID() + ". " + result.Message);
            }
        }

        private static void AddNewLongStiffener(StructuralPartModel part, MStiffener mStiff, bool from2dlx)
        {
            // Nothing is added when no 3D panel is found at the stiffener. Otherwise a prototype
            // Stiffener is built from the 2D profile, used to create the real stiffeners, and then
            // removed from services.
            Panel pnl = GetPanelAtStiff(part, mStiff, out var faceAtStart);
            if (pnl != null)
            {
                Stiffener stiff = MStiffenerToStiffenerProfileProperties(mStiff.Properties);

                if (part is CrossSectionPart csp)
                {
                    // Spans are overridden only when they differ from the part's standard span by
                    // more than Tolerance.Snap: WebDist sets the span, Span the bending span and
                    // SpanShear the shear span. With a standard span of 3200, a Span of 3200
                    // leaves the bending span alone, while 2800 overrides it.
                    if (Math.Abs(csp.StandardSpanInMillimeter - mStiff.WebDist) > Tolerance.Snap) stiff.UserSpanOverrides.Span = mStiff.WebDist;
                    if (Math.Abs(csp.StandardSpanInMillimeter - mStiff.Span) > Tolerance.Snap) stiff.UserSpanOverrides.BendingSpan = mStiff.Span;
                    if (Math.Abs(csp.StandardSpanInMillimeter - mStiff.SpanShear) > Tolerance.Snap) stiff.UserSpanOverrides.ShearSpan = mStiff.SpanShear;
                    if (mStiff.EndConnection != null)
                    {
                        // Without an explicit distance the end connection uses 8, the same default
                        // that GetOrCreateEndConnectionId passes.
                        if (mStiff.EndConnection.DistStiffEdgeIsSet) stiff.Connections.Value.SetDistStiffEdgeAndFaceEnd(mStiff.EndConnection.DistStiffEdgeAndFaceEnd);
                        else stiff.Connections.Value.SetDistStiffEdgeAndFaceEnd(8);
                    }
                    if (mStiff.EndConnection != null && mStiff.EndConnection.OverwriteThicknessEffect) stiff.Connections.Value.SetThicknessEffect(mStiff.EndConnection.ThicknessEffect);
                    if (mStiff.EndConnection != null && mStiff.EndConnection.OverwriteUnsymmetricProf) stiff.Connections.Value.SetStressFactor(mStiff.EndConnection.UnsymmetricalProfileFactor);
                    if (mStiff.EndConnection != null && mStiff.EndConnection.OverwriteXe)
                    {
                        stiff.UserSpanOverrides.Xe_HS1 = mStiff.EndConnection.x_e;
                        stiff.UserSpanOverrides.Xe_HS2 = mStiff.EndConnection.x_e;
                    }
                    stiff.Connections.Value.SetWarpingEffectFactor(mStiff.WarpingEffectCSRH);
                    stiff.BucklingStiffenerValue = mStiff.IsBucklingStiffener;
                }

                // The outside normal comes from the face found at the stiffener. It falls back to
                // the panel's first reference surface when no face was found or the face gives a
                // zero vector.
                Vector3D normal = new Vector3D();
                if (faceAtStart != null)
                {
                    normal = faceAtStart.Outside;
                }
                if ((normal == new Vector3D()))
                {
                    normal = pnl.RefSurfaces[0].Surface.Outside;
                }
                // Ang_plate is in degrees and is converted, while AngleWeb and AngleFlange go into
                // Math.Sin unconverted. The panel side is Stbd when the web's sine relative to the
                // plate has the same sign as the normal's sine relative to the plate, and Port
                // otherwise. For example, a normal along +z, a plate at 0 degrees and an AngleWeb
                // of pi/2 give two positive sines and therefore Stbd.
                double angleForSin = Math.Atan2(normal.Z, normal.Y) - (mStiff.Ang_plate * Math.PI) / 180d;

                double sin = Math.Sin(angleForSin);
                PanelSides pSide = ( Math.Sign(Math.Sin(mStiff.Properties.AngleWeb - (mStiff.Ang_plate * Math.PI) / 180d)) == Math.Sign(sin) ) ?
                    PanelSides.Stbd : PanelSides.Port;

                // The flange points to PORT when sin(web angle minus flange angle) is zero or
                // positive, and to Starboard otherwise.
                FlangeOrientations flangeOrient = Math.Sin(mStiff.Properties.AngleWeb - mStiff.Properties.AngleFlange) >= 0
                    ? FlangeOrientations.PORT : FlangeOrientations.Starboard;
                WebOrientations wOrient = WebOrientations.NoSetting;
                // A web orientation is set only when the web is not at right angles to the plate.
                // A web angle with zero sine is then Meridianal and one with zero cosine is
                // Tangential. A web at 90 degrees to the plate, such as Ang_web 90 with Ang_plate
                // 0, stays NoSetting.
                if (Math.Abs(Math.Cos((mStiff.Ang_web - mStiff.Ang_plate) * Math.PI / 180d)) > 0.0000001)
                {
                    if (Math.Abs(Math.Sin(mStiff.Properties.AngleWeb)) < 0.0000001)
                    {
                        wOrient = WebOrientations.Meridianal;
                    }
                    else
                    {
                        if (Math.Abs(Math.Cos(mStiff.Properties.AngleWeb)) < 0.0000001)
                        {
                            wOrient = WebOrientations.Tangential;
                        }
                    }
                }
                int materialIdInt = mStiff.Material.RefIdToCMaterials >= 0 ? mStiff.Material.RefIdToCMaterials : Materials.GetOrCreateMaterialId(mStiff.Material.SigmaF);
                stiff.IdNo = mStiff.Properties.IdNo;
                // For from2dlx input the end-connection and slots-and-lugs strings come from
                // HmxHelper. Otherwise the end-connection string is built here, and slots and lugs
                // stay empty.
                var endConnString = from2dlx ? HmxHelper.MakeEndConnectionDistributionString(mStiff) : MakeEndConnectionDistributionString(mStiff);
                var fabConnString = from2dlx ? HmxHelper.MakeSlotsAndLugsDistributionString(mStiff) : string.Empty;
                MStiffenerToStiffenerWelding(mStiff, stiff);
                // isTrvStiffener means a plate direction within about 46 degrees of horizontal
                // (|cos| above 0.7). A plate at 30 degrees gives cos 0.87 and is measured along y;
                // one at 60 degrees gives 0.5 and is measured along z. The narrower horizontal and
                // vertical tests apply only to from2dlx input with a defined DistRef.
                bool isTrvStiffener = Math.Abs(Math.Cos((mStiff.Ang_plate) * Math.PI / 180d)) > 0.7;
                bool isTrvStiffenerHorizontal = mStiff.Ang_plate < 5 || mStiff.Ang_plate > 175;
                bool isVerticalStiffVertPlate = mStiff.Ang_plate > 85 && mStiff.Ang_plate < 95;
                PathPositions positions = stiff.CreatePath<PathPositions>();
                positions.CreatePosition("StartPanel");
                positions.CreatePosition("EndPanel");
                // For from2dlx input with a defined reference, near-horizontal plates use y,
                // near-vertical plates use z, and all others take the stiffener's own DistRef cast
                // across. All other input picks y or z from isTrvStiffener.
                if (from2dlx && mStiff.DistRef != MEnumDistRef.UNDEFINED)
                {
                    if (isTrvStiffenerHorizontal)
                    {
                        positions.StartPosition.DistanceReference.Value = EnumDistRef.GLOBALY;
                        positions.EndPosition.DistanceReference.Value = EnumDistRef.GLOBALY;
                    }
                    else if (isVerticalStiffVertPlate)
                    {
                        positions.StartPosition.DistanceReference.Value = EnumDistRef.GLOBALZ;
                        positions.EndPosition.DistanceReference.Value = EnumDistRef.GLOBALZ;
                    }
                    else
                    {
                        positions.StartPosition.DistanceReference.Value = (EnumDistRef)mStiff.DistRef;
                        positions.EndPosition.DistanceReference.Value = (EnumDistRef)mStiff.DistRef;
                    }
                }
                else
                {
                    positions.StartPosition.DistanceReference.Value = isTrvStiffener ? EnumDistRef.GLOBALY : EnumDistRef.GLOBALZ;
                    positions.EndPosition.DistanceReference.Value = isTrvStiffener ? EnumDistRef.GLOBALY : EnumDistRef.GLOBALZ;
                }
                // The stiffener is placed from a point in metres at x = 0 on the found panel.
                var clickPoint = new Point3D(0, mStiff.Position.Y / 1000, mStiff.Position.Z / 1000);
                AddNewLongStiffenerByCoordinate(pnl, stiff, clickPoint, flangeOrient, pSide, wOrient, materialIdInt, endConnString, fabConnString, mStiff.IsBucklingStiffener,
                    mStiff.EndConnection?.DoubleSkin == true);
                // The 3D name is copied back because transverse stiffeners that end on this
                // stiffener refer to it by name.
                mStiff.Name = stiff.Name;
                stiff.RemoveItselfAndChildrenFromServices();
            }
        }

        private static void GetStiffPosition(MStiffener mStiff, double curveDistPreviousStiff, out EnumDistRef distRef, out double posOrSpacingM)
        {
            // With curve-distance measuring, the result is the gap from the previous stiffener in
            // metres, rounded to three decimals; 2350 minus 1600 gives 0.75. Otherwise it is the
            // absolute y or z of the stiffener, chosen as in AddNewLongStiffener.
            bool isTrvStiffener = Math.Abs(Math.Cos((mStiff.Ang_plate) * Math.PI / 180d)) > 0.7;
            if (mStiff.MessureAlong == MEnumDistRef.DISTCURVE)
            {//Uses curvedistance as datum
                distRef = EnumDistRef.DISTCURVE;
                posOrSpacingM = Math.Round((mStiff.CurveDistance - curveDistPreviousStiff) / 1000, 3);
            }
            else
            {
                distRef = isTrvStiffener ? EnumDistRef.GLOBALY : EnumDistRef.GLOBALZ;
                posOrSpacingM = isTrvStiffener ? mStiff.Position.Y / 1000 : mStiff.Position.Z / 1000;
            }
        }

        public static void MStiffenerToStiffenerWelding(MStiffener mStiff, Stiffener stiffener)
        {
            // Without welding data nothing changes. The gap is copied only for non-CSRH
            // connections, and only when it differs from 2.
            if (mStiff.Welding == null) return;
            if (!stiffener.Connections.Value.IsCSRH())
            {
                if (mStiff.Welding.T_gap != 2) stiffener.Connections.Value.SetWeldingUserOverriddenTgap(mStiff.Welding.T_gap);
            }
            // Leg lengths are stored as an 'aft fwd' string when either side is positive; 6 and 7
            // give '6 7'.
            if (mStiff.Welding.L_leg_act_Shear_Aft > 0 || mStiff.Welding.L_leg_act_Shear_Fwd > 0)
            {
                stiffener.Connections.Value.WeldingLegLengthShearConnDistributionString = mStiff.Welding.L_leg_act_Shear_Aft + " " + mStiff.Welding.L_leg_act_Shear_Fwd;
            }
            if (mStiff.Welding.L_leg_act_Direct_Aft > 0 || mStiff.Welding.L_leg_act_Direct_Fwd > 0)
            {
                stiffener.Connections.Value.WeldingLegLengthDirectConnDistributionString = mStiff.Welding.L_leg_act_Direct_Aft + " " + mStiff.Welding.L_leg_act_Direct_Fwd;
            }
        }

        private static Stiffener MStiffenerToStiffenerProfileProperties(MStiffenerProperties mStiffProperties)
        {
            // Fills a new prototype Stiffener's profile entry and a matching library
            // StiffenerProfile from the same millimetre dimensions. Profile types 40 and 140 take
            // their web height and profile height as h plus tf, so h 300 and tf 15 give 315. All
            // other types use h.
            Stiffener stiff = new Stiffener();
            ProfilePropertiesEntry entry = stiff.CreateProfileEntry("entry");
            entry.Properties.FlangeBreadth.ValueInMillimeter = mStiffProperties.bf;
            entry.Properties.FlangeThickness.ValueInMillimeter = mStiffProperties.tf;
            if (mStiffProperties.StType == 40 || mStiffProperties.StType == 140)
            {
                entry.Properties.WebHeight.ValueInMillimeter = mStiffProperties.h + mStiffProperties.tf;
            }
            else
            {
                entry.Properties.WebHeight.ValueInMillimeter = mStiffProperties.h;
            }
            entry.Properties.WebThickness.ValueInMillimeter = mStiffProperties.tw;
            entry.Properties.ProfileType = mStiffProperties.StType;
            entry.Properties.IsTBar = IsTbar(mStiffProperties);
            var sp = new StiffenerProfile((ProfileType)mStiffProperties.StType);
            sp.Dimension.FlangeWidthInMillimeter = mStiffProperties.bf;
            sp.Dimension.FlangeThicknessInMillimeter = mStiffProperties.tf;
            if (mStiffProperties.StType == 40 || mStiffProperties.StType == 140)
            {
                sp.Dimension.ProfileHeightInMillimeter = mStiffProperties.h + mStiffProperties.tf;
            }
            else
            {
                sp.Dimension.ProfileHeightInMillimeter = mStiffProperties.h;
            }
            sp.Dimension.WebThicknessInMillimeter = mStiffProperties.tw;
            sp.isNeo = true;
            sp.Selection = true;
            // The entry is named after the library profile. Each name is recorded once for the
            // profile library, when the run is collecting and the profile type is positive.
            entry.Properties.ProfileName = sp.ProfileNameV20;

            if (_stiffenerProfilesUsed?.ContainsKey(entry.Properties.ProfileName) == false && (int)sp.ProfileType > 0)
            {
                _stiffenerProfilesUsed?.Add(entry.Properties.ProfileName, sp);
            }

            return stiff;
        }

        private static bool IsTbar(MStiffenerProperties mStiffProperties)
        {
            // Type codes listed here set IsTBar on the profile entry; any other code gives false.
            switch (mStiffProperties.StType)
            {
                case 30:
                case 40:
                case 42:
                case 43:
                case 143:
                case 241:
                case 242:
                case 243:
                case 244:
                case 245:
                    return true;
                default:
                    return false;
            }
        }

        private static void AddNewLongStiffenerByCoordinate(Panel selectedPanel, Stiffener stiffener, Point3D clickPoint, FlangeOrientations flangeOrientations, PanelSides panelSides, WebOrientations webOrientations, int materialId, string encConnString, string slotAndLugsString, bool isBucklingStiffener, bool isEndConDoubleSkin)
        {
            // A null panel is logged as an error and nothing is added. One click point may yield
            // several stiffeners, one per panel piece. Each completed one gets the material, the
            // buckling flag and both connection strings, the prototype's IdNo if the helper chose
            // another, and only those span overrides the prototype actually carries.
            if (selectedPanel == null)
            {
                LogService.Error("Error occured while adding stiffener. Base panel is null.", false, true);
                return;
            }
            try
            {
                stiffener.Type = StiffenerType.Longitudinal;
                stiffener.FlangeOrientationValue = flangeOrientations;
                stiffener.PanelSideValue = panelSides;
                stiffener.WebOrientationValue = webOrientations;
                ResultItem result;
                foreach (ResultItem resItem in CreateStiffenerHelper.AddStiffener(selectedPanel, stiffener,
                    new List<Point3D> { clickPoint }, stiffener.IdNo, true, true, true,
                    EnumStiffenerAtPanelIntersectionAction.OneStiffenerPerPanelPiece))
                {
                    result = resItem;
                    if (result.Status == ResultStatus.Completed && (result.ObjectCreated is Stiffener))
                    {
                        Stiffener stiff = (Stiffener)result.ObjectCreated;
                        stiff.MaterialId = materialId;
                        stiff.BucklingStiffenerValue = isBucklingStiffener;
                        stiff.Connections.Value.EndConnectionDistributionString = encConnString;
                        stiff.Connections.Value.SetIsEndConDoubleSkin(isEndConDoubleSkin);

                        if (stiff.IdNo != stiffener.IdNo)
                        {
                            stiff.IdNo = stiffener.IdNo;
                        }
                        stiff.Connections.Value.SlotsAndLugsDistributionString = slotAndLugsString;
                        if (stiffener.UserSpanOverrides.HasSpan) stiff.UserSpanOverrides.Span = stiffener.UserSpanOverrides.Span;
                        if (stiffener.UserSpanOverrides.HasBendingSpan) stiff.UserSpanOverrides.BendingSpan = stiffener.UserSpanOverrides.BendingSpan;
                        if (stiffener.UserSpanOverrides.HasShearSpan) stiff.UserSpanOverrides.ShearSpan = stiffener.UserSpanOverrides.ShearSpan;
                        // The prototype's name is set to the latest stiffener created, which
                        // AddNewLongStiffener then copies to the 2D stiffener.
                        stiffener.Name = stiff.Name;
                    }
                    else
                    {
                        // A failed result is logged with the click point to three decimals and the
                        // start distance reference, and the loop continues. Exceptions end the
                        // loop and are only logged.
                        var spos = "";
                        if (stiffener.Path is PathPositions pos)
                            spos = pos.StartPosition.DistanceReference.Value.ToString();
                        LogErrorAndWriteWarningMessage("Fail to add " + stiffener.LongName + " at " + clickPoint.Y.ToString("F3") + "/" + clickPoint.Z.ToString("F3") + " " + spos + ".  " + result.Message);
                    }
                }
            }
            catch (Exception e)
            {
                LogErrorAndWriteWarningMessage(e.Message, e);
            }
        }

        private static string MakeEndConnectionDistributionString(MStiffener mStiff)
        {
            // The forward and aft end connections are registered in the ship data, and only the
            // main end connection's id goes into the string. With a web distance below 0.0001 the
            // string is just the id, or empty for -1. Otherwise WebDist 3200 and id 5 give
            // 'WebSpan(3200) 5', with the web distance rounded to a whole number.
            ShipData.Plugin.Model.ShipData shipdata = WorkspaceInfo.GetShipData();
            GetOrCreateEndConnectionId(shipdata, mStiff.EndConnectionFwd, mStiff.Properties.h);
            GetOrCreateEndConnectionId(shipdata, mStiff.EndConnectionAft, mStiff.Properties.h);
            int id = GetOrCreateEndConnectionId(shipdata, mStiff.EndConnection, mStiff.Properties.h);
            if (mStiff.WebDist < 0.0001)
            {
                return id >= 0 ? id.ToString() : string.Empty;
            }
            return string.Format("WebSpan({0}) {1}", mStiff.WebDist.ToString("f0", CultureInfo.InvariantCulture), id);
        }

        private static int GetOrCreateEndConnectionId(ShipData.Plugin.Model.ShipData shipdata, MEndConnection mEnd, double stiffHeight)
        {
            // Returns -1 unless ship data exists and the end connection is present and marked as
            // specified. Heights are filled only for a plain end with no brackets, no support
            // stiffener and no sniped heel. They come from h_HS when that is set and from the
            // stiffener height otherwise; in every other case both are 0.
            if (shipdata != null && mEnd != null && mEnd.IsEndConnSpecified)
            {
                double heightAft = 0, heightFwd = 0;
                if (mEnd.BracketTypeAft == 0 && mEnd.BracketTypeFwd == 0 && mEnd.SupportStiffener == 0 && mEnd.HeelType != EHeelType.SnipedHeel)
                {
                    if (mEnd.h_HS_IsSet)
                    {
                        heightAft = mEnd.h_HS_Aft;
                        heightFwd = mEnd.h_HS_Fwd;
                    }
                    else
                    {
                        heightAft = stiffHeight;
                        heightFwd = stiffHeight;
                    }
                }
                return EndConnectionOperations.GetOrCreateEndConnectionId(
                    shipdata,
                    (int)mEnd.BracketTypeAft,
                    (int)mEnd.BracketTypeFwd,
                    mEnd.BracketLenghtAft,
                    mEnd.BracketLenghtFwd,
                    mEnd.BracketRadiusAft,
                    mEnd.BracketRadiusFwd,
                    mEnd.DistStiffEdgeIsSet ? mEnd.DistStiffEdgeAndFaceEnd : 8d,
                    true,
                    heightAft,
                    heightFwd,
                    (int)mEnd.HeelType,
                    mEnd.SoftToeRadius,
                    (int)mEnd.SupportStiffener,
                    mEnd.SuppStiffHeight,
                    mEnd.TriBracketBottom,
                    mEnd.TriBracketHeight,
                    mEnd.TriBracketToeScallop,
                    mEnd.TriBracketTop,
                    mEnd.SoftToelength,
                    mEnd.OverWriteGeomSCFs,
                    mEnd.Ka_1,
                    mEnd.Kb_1,
                    mEnd.Ka_2,
                    mEnd.Kb_2);
            }
            return -1;
        }

        private static void AddNewTrvStiffener(StructuralPartModel part, MTransverseStiffener mStiff, double xAft, double xFwd, double webSpacing)
        {
            // Looks for 3D panels within 0.3 m of both ends of the transverse stiffener and needs
            // exactly one panel common to both. Two common panels throw. No common panel means
            // nothing is added and nothing is logged.
            MPanel mPanel = mStiff.Panel;
            Dictionary<Panel, Face> panelsAtStart = GetPanelAtPos(part, mStiff.StartPoint, mStiff.getSegmentAtStartPoint(), 0.3);
            Dictionary<Panel, Face> panelsAtEnd = GetPanelAtPos(part, mStiff.EndPoint, mStiff.getSegmentAtEndPoint(), 0.3);
            Panel panelAtMiddle = null;
            Face nearestFace = null;
            foreach (KeyValuePair<Panel, Face> kvpStt in panelsAtStart)
            {
                foreach (KeyValuePair<Panel, Face> kvpEnd in panelsAtEnd)
                {
                    if (kvpStt.Key == kvpEnd.Key)
                    {
                        if (panelAtMiddle != null)
                        {
                            throw new Exception("Failed to add transverse stiffener starting at " + mStiff.StartPoint.Y.ToString("F3") + "/" + mStiff.StartPoint.Z.ToString("F3") + " at " + mStiff.Panel.Name + ".  Two possible common panels for the start and end point were found.");
                        }
                        nearestFace = kvpStt.Value;
                        panelAtMiddle = kvpStt.Key;
                    }
                }
            }
            if (panelAtMiddle != null)
            {
                // The GeneralPanel3D concepts on the common panel are gathered so that end nodes
                // can be matched to UV nodes.
                List<SurfaceConceptBase> spcList = panelAtMiddle.GetSurfaceConceptsOnPanel();
                List<GeneralPanel3D> genPanelList = new List<GeneralPanel3D>();
                foreach (SurfaceConceptBase spc in spcList)
                {
                    if (spc is GeneralPanel3D)
                    {
                        genPanelList.Add(spc as GeneralPanel3D);
                    }
                }
                // Only deck or shell panels, floors and transverse corrugated bulkheads are
                // converted; the last become main frame stiffeners with end brackets. Other
                // element types are logged and skipped.
                switch (mStiff.ElementType)
                {
                    case MEnumLevel3Element.TRANSVERSE_DECK_SHELL_PANEL:
                    case MEnumLevel3Element.TRANSVERSE_FLOOR:
                    case MEnumLevel3Element.TRVCORRBHD:
                        Stiffener stiff = MStiffenerToStiffenerProfileProperties(mStiff.Properties);
                        switch (mStiff.ElementType)
                        {
                            case MEnumLevel3Element.TRANSVERSE_DECK_SHELL_PANEL:
                                stiff.Purpose = StiffenerPurpose.DeckSide;
                                break;
                            case MEnumLevel3Element.TRANSVERSE_FLOOR:
                                stiff.Purpose = StiffenerPurpose.Floor;
                                StructuralModelCommands.SetFloorProfileProperties(stiff);
                                break;
                            case MEnumLevel3Element.TRVCORRBHD:
                                stiff.Purpose = StiffenerPurpose.DeckSide;
                                stiff.IsMainFrameStiffener = true;
                                AddMainFrameEndBrackets(mStiff, stiff);
                                break;
                            default:
                                break;
                        }

                        // A profile with a web height under 1 mm is skipped with a warning.
                        if (stiff.ProfilePropertyEntries.First().Properties.WebHeight.ValueInMillimeter < 1)
                        {
                            LogErrorAndWriteWarningMessage("Skip trv. stiffener without dimensions starting at " + mStiff.StartPoint.Y.ToString("F0") + "/" + mStiff.StartPoint.Z.ToString("F0") + " on panel " + panelAtMiddle.StructuralPart.Name + "/" + mPanel.Name);
                            return;
                        }

                        var positions = new PathPositions();
                        stiff.Path = positions;
                        stiff.Path.Name = "container";
                        var pos = new Position {Name = "StartPosition"};
                        positions.Positions.Add(pos);

                        var posEnd = new Position {Name = "EndPosition"};
                        positions.Positions.Add(posEnd);

                        // The end distance is the stiffener spacing in metres, kept just below the
                        // part length. With xAft 10, xFwd 13.2 and spacing 3200 the difference is
                        // 0, so the distance becomes 3.19999.
                        var spacing = mStiff.Spacing / 1000;
                        if (xFwd - xAft - mStiff.Spacing / 1000 < 0.00001) spacing = xFwd - xAft - 0.00001;

                        // Each end refers either to a matched 2D node, through its UV node, or to
                        // a longitudinal stiffener by name. An end with neither, or a node with no
                        // UV node at the same point, skips the stiffener with a warning.
                        if (mStiff.NodeAtStartPoint != null)
                        {
                            UVNode reference = GetUVNode(genPanelList, mStiff.NodeAtStartPoint);
                            if (reference != null)
                            {
                                positions.StartPosition.StructureReference.ReferenceType = StructureReferenceType.Node;
                                positions.StartPosition.StructureReference.ReferenceNode = reference;
                                positions.StartPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                                positions.StartPosition.DistanceValue.ValueInMeter = spacing;
                            }
                            else
                            {
                                LogErrorAndWriteWarningMessage("Skip trv. stiffener without start position reference starting at " + mStiff.StartPoint.Y.ToString("F0") + "/" + mStiff.StartPoint.Z.ToString("F0") + " on panel " + panelAtMiddle.StructuralPart.Name + "/" + mPanel.Name);
                                return;
                            }
                        }
                        else if (mStiff.StiffenerAtStartPoint != null)
                        {
                            positions.StartPosition.StructureReference.ReferenceType = StructureReferenceType.Stiffener;
                            positions.StartPosition.StructureReference.PanelObjectName = mStiff.StiffenerAtStartPoint.Name;
                            positions.StartPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                            positions.StartPosition.DistanceValue.ValueInMeter = spacing;
                        }
                        else
                        {
                            LogErrorAndWriteWarningMessage("Skip trv. stiffener without start position reference starting at " + mStiff.StartPoint.Y.ToString("F0") + "/" + mStiff.StartPoint.Z.ToString("F0") + " on panel " + panelAtMiddle.StructuralPart.Name + "/" + mPanel.Name);
                            return;
                        }

                        if (mStiff.NodeAtEndPoint != null)
                        {
                            UVNode reference = GetUVNode(genPanelList, mStiff.NodeAtEndPoint);
                            if (reference != null)
                            {
                                positions.EndPosition.StructureReference.ReferenceType = StructureReferenceType.Node;
                                positions.EndPosition.StructureReference.ReferenceNode = reference;
                                positions.EndPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                                positions.EndPosition.DistanceValue.ValueInMeter = spacing;
                            }
                            else
                            {
                                LogErrorAndWriteWarningMessage("Skip trv. stiffener without end position reference starting at " + mStiff.StartPoint.Y.ToString("F0") + "/" + mStiff.StartPoint.Z.ToString("F0") + " on panel " + panelAtMiddle.StructuralPart.Name + "/" + mPanel.Name);
                                return;
                            }
                        }
                        else if (mStiff.StiffenerAtEndPoint != null)
                        {
                            positions.EndPosition.StructureReference.ReferenceType = StructureReferenceType.Stiffener;
                            positions.EndPosition.StructureReference.PanelObjectName = mStiff.StiffenerAtEndPoint.Name;
                            positions.EndPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                            positions.EndPosition.DistanceValue.ValueInMeter = spacing;
                        }
                        else
                        {
                            LogErrorAndWriteWarningMessage("Skip trv. stiffener without end position reference starting at " + mStiff.StartPoint.Y.ToString("F0") + "/" + mStiff.StartPoint.Z.ToString("F0") + " on panel " + panelAtMiddle.StructuralPart.Name + "/" + mPanel.Name);
                            return;
                        }

                        // The outside normal and panel side are worked out as for plates, from the
                        // common face or from the panel's first reference surface.
                        Vector3D normal = new Vector3D();
                        if (nearestFace != null)
                        {
                            normal = nearestFace.Outside;
                        }
                        if ((normal == new Vector3D()))
                        {
                            normal = panelAtMiddle.RefSurfaces[0].Surface.Outside;
                        }
                        bool isLeftOutSide = IsLeftOutside(mStiff.Panel, new Vector(normal.Y, normal.Z));
                        PanelSides panelSide = isLeftOutSide && mStiff.PanelSide == MEnumSegmentSide.InSide || !isLeftOutSide && mStiff.PanelSide == MEnumSegmentSide.OutSide ?
                            PanelSides.Stbd : PanelSides.Port;

                        // Transverse stiffeners always get a Starboard flange and NoSetting web
                        // orientation.
                        FlangeOrientations flangeOrientations = FlangeOrientations.Starboard;
                        WebOrientations webOrientations = WebOrientations.NoSetting;

                        int mMaterialId = mStiff.Material.RefIdToCMaterials >= 0 ? mStiff.Material.RefIdToCMaterials : Materials.GetOrCreateMaterialId(mStiff.Material.SigmaF);
                        // An integer 2D name becomes the IdNo; any other name leaves the numbering
                        // to the helper.
                        if (int.TryParse(mStiff.Name, out var idNO))
                        {
                            stiff.IdNo = idNO;
                        }
                        var endConnString = string.Empty;
                        var dist = mStiff.CurveDistance;
                        var dist2 = mStiff.getEndCurveDistance();
                        // The spacing in metres comes from the stiffener when it is above 0.5 mm,
                        // and from the web spacing otherwise; Spacing 0 with a web spacing of 3000
                        // gives 3.0.
                        var cspacing = mStiff.Spacing > 0.5 ? mStiff.Spacing / 1000 : webSpacing / 1000;
                        // Start and end points are looked up from their curve distances along the
                        // 2D panel. GetPos throws when a distance cannot be placed.
                        GetPos(mStiff.Panel, dist, out var distRef, out var posOrSpacingM);

                        GetPos(mStiff.Panel, dist2, out var distRefEnd, out var posOrSpacingMEnd);
                        var startPoint = new MPoint();
                        var endPoint = new MPoint();

                        var startPoint2Error = Extensions.Extensions.curNewPoint2(mStiff.Panel, dist, ref startPoint);
                        var endPoint2Error = Extensions.Extensions.curNewPoint2(mStiff.Panel, dist2, ref endPoint);
                        // A non-zero return from either point lookup skips the stiffener with a
                        // warning.
                        if (startPoint2Error != 0 || endPoint2Error != 0)
                        {
                            LogErrorAndWriteWarningMessage("Fail to add transverse stiffener at " + mStiff.StartPoint.Y.ToString("F0") + "/" + mStiff.StartPoint.Z.ToString("F0") + " on panel " + panelAtMiddle.StructuralPart.Name + "/" + mPanel.Name + ".  Could not find start or end point.");
                            return;
                        }

                        // The span and spacing go to AddNewTrvStiffeners, and the prototype is
                        // removed from services afterwards.
                        AddNewTrvStiffeners(panelAtMiddle, stiff, mStiff.Span, cspacing, flangeOrientations, panelSide, webOrientations, mMaterialId, endConnString);
                        stiff.RemoveItselfAndChildrenFromServices();
                        break;
                    default:
                        LogInfoMessage("Import of transverse element type " + mStiff.ElementType + " not supported.");
                        break;
                }
            }
        }

        private static UVNode GetUVNode(List<GeneralPanel3D> panels, MPoint p)
        {
            // Scans the first general panel of each 3D panel in list order and returns the first
            // UV node whose X and Y match the point's y and z in metres within Tolerance.Snap, or
            // null when none does.
            UVNode uv = null;
            for (int i = 0; i < panels.Count && uv == null; i++)
            {
                if (panels[i].GeneralPanels.Count > 0)
                {
                    GeneralPanel gp = panels[i].GeneralPanels[0];
                    for (int n = 0; n < gp.UVNodes.Count && uv == null; n++)
                    {
                        if (Math.Abs(gp.UVNodes[n].X - p.Y / 1000) < Tolerance.Snap && Math.Abs(gp.UVNodes[n].Y - p.Z / 1000) < Tolerance.Snap)
                        {
                            uv = gp.UVNodes[n];
                        }
                    }
                }
            }
            return uv;
        }

        private static void AddMainFrameEndBrackets(MTransverseStiffener mStiffener, Stiffener stiffener)
        {
            // Does nothing when either argument is null. Each bracket takes La and Lb from the
            // length without soft toe and from tb when either is positive; otherwise La is the
            // plain bracket length and Lb is 0. A web height of zero or less switches that bracket
            // to a calculated web height.
            if (mStiffener == null)
            {
                return;
            }

            if (stiffener == null)
            {
                return;
            }

            stiffener.MainFrameEndBrackets = new StiffenerMainFrameEndBrackets();
            stiffener.InForemostCargoHold = mStiffener.MainFrameData.InHold1;
            stiffener.NumberOfTrippingBrackets = mStiffener.MainFrameData.TrippingBrackets;

            if (mStiffener.MainFrameData.lbWithoutSoftToe1 > 0 || mStiffener.MainFrameData.tb1 > 0)
            {
                stiffener.MainFrameEndBrackets.UpperBracketLa.ValueInMillimeter = mStiffener.MainFrameData.lbWithoutSoftToe1;
                stiffener.MainFrameEndBrackets.UpperBracketLb.ValueInMillimeter = mStiffener.MainFrameData.tb1;
            }
            else
            {
                stiffener.MainFrameEndBrackets.UpperBracketLa.ValueInMillimeter = mStiffener.MainFrameData.Lb1;
                stiffener.MainFrameEndBrackets.UpperBracketLb.ValueInMillimeter = 0;
            }

            stiffener.MainFrameEndBrackets.UpperBracketWebHeight.ValueInMillimeter = mStiffener.MainFrameData.Hwb1;
            stiffener.MainFrameEndBrackets.CalculateUpperBracketWebHeight.Value = mStiffener.MainFrameData.Hwb1 <= 0.0;
            stiffener.MainFrameEndBrackets.UpperBracketWebThickness.ValueInMillimeter = mStiffener.MainFrameData.Twb1;
            stiffener.MainFrameEndBrackets.UpperBracketFlangeBreadth.ValueInMillimeter = mStiffener.MainFrameData.Hfb1;
            stiffener.MainFrameEndBrackets.UpperBracketFlangeT.ValueInMillimeter = mStiffener.MainFrameData.Tfb1;

            if (mStiffener.MainFrameData.lbWithoutSoftToe2 > 0 ||
                mStiffener.MainFrameData.tb2 > 0)
            {
                stiffener.MainFrameEndBrackets.LowerBracketLa.ValueInMillimeter = mStiffener.MainFrameData.lbWithoutSoftToe2;
                stiffener.MainFrameEndBrackets.LowerBracketLb.ValueInMillimeter = mStiffener.MainFrameData.tb2;
            }
            else
            {
                stiffener.MainFrameEndBrackets.LowerBracketLa.ValueInMillimeter = mStiffener.MainFrameData.Lb2;
                stiffener.MainFrameEndBrackets.LowerBracketLb.ValueInMillimeter = 0;
            }

            stiffener.MainFrameEndBrackets.LowerBracketWebHeight.ValueInMillimeter = mStiffener.MainFrameData.Hwb2;
            stiffener.MainFrameEndBrackets.CalculateLowerBracketWebHeight.Value = mStiffener.MainFrameData.Hwb2 <= 0.0;
            stiffener.MainFrameEndBrackets.LowerBracketWebThickness.ValueInMillimeter = mStiffener.MainFrameData.Twb2;
            stiffener.MainFrameEndBrackets.LowerBracketFlangeBreadth.ValueInMillimeter = mStiffener.MainFrameData.Hfb2;
            stiffener.MainFrameEndBrackets.LowerBracketFlangeT.ValueInMillimeter = mStiffener.MainFrameData.Tfb2;
        }

        /// <summary>
        /// Evaluates if the 2d normal is pointing to the left
        /// </summary>
        /// <param name="outside">The normal of the profile 2d, maybe it outght to be that of a plate3d</param>
        private static bool IsLeftOutside(MPanel mPanel, Vector outside)
        {
            // Let (end - beg) => a
            var atanc = Math.Atan2(mPanel.EndNode.Z - mPanel.StartNode.Z, mPanel.EndNode.Y - mPanel.StartNode.Y);
            //  Let outside => b
            var atanb = Math.Atan2(outside.Y, outside.X);
            //  Angle between 2 vectors : cos(a.b)= (a.b)/(|a| |b|)
            var aaa = atanc - (Math.PI / 2);
            // Compares the outside vector with the panel's start-to-end direction rotated by -90
            // degrees in the y-z plane, and returns true when the cosine of the angle between them
            // is positive. For a panel running straight up in z, outside (1, 0) gives cosine 1 and
            // true, and outside (-1, 0) gives false. An outside exactly along the panel gives 0
            // and therefore false.
            var qwe = Math.Cos((atanb - aaa));
            return qwe > 0;
        }

        private static void GetPos(MPanel mPanel, double curDistMM, out EnumDistRef distRef, out double posM)
        {
            // Places a point at the curve distance on the 2D panel and throws when it cannot.
            // Where the panel angle at that point, in degrees, has |cos| above 0.7, the position
            // is global y in metres; otherwise it is global z. So 20 degrees gives y and 70
            // degrees gives z.
            var aPoint = new MPoint();
            if (Extensions.Extensions.curNewPoint2(mPanel, curDistMM, ref aPoint) != 0)
            {
                throw new Exception("Can't calculate curve distance " + curDistMM + " of mPanel " + mPanel.Name);
            }

            if (Math.Abs(Math.Cos(mPanel.curAngle(aPoint) * Math.PI / 180)) > 0.7)
            {
                distRef = EnumDistRef.GLOBALY;
                posM = aPoint.Y / 1000;
            }
            else
            {
                distRef = EnumDistRef.GLOBALZ;
                posM = aPoint.Z / 1000;
            }
        }

        private static void GetTrvStiffPosition(MStiffener mStiff, double curveDistPreviousStiff, out EnumDistRef distRef, out double posOrSpacingM)
        {
            // Same rule as GetStiffPosition: either a rounded curve-distance gap from the previous
            // stiffener, or an absolute y or z in metres.
            bool isTrvStiffener = Math.Abs(Math.Cos((mStiff.Ang_plate) * Math.PI / 180d)) > 0.7;
            if (mStiff.MessureAlong == MEnumDistRef.DISTCURVE)
            {//Uses curvedistance as datum
                distRef = EnumDistRef.DISTCURVE;
                posOrSpacingM = Math.Round((mStiff.CurveDistance - curveDistPreviousStiff) / 1000, 3);
            }
            else
            {
                distRef = isTrvStiffener ? EnumDistRef.GLOBALY : EnumDistRef.GLOBALZ;
                posOrSpacingM = isTrvStiffener ? mStiff.Position.Y / 1000 : mStiff.Position.Z / 1000;
            }
        }

        /// <summary>
        /// Adds transverse stiffeners to the selected panel with the properties of the given stiffener.
        /// </summary>
        /// <param name="selectedPanel"></param>
        /// <param name="stiffener"></param>
        /// <param name="flangeOrientations"></param>
        /// <param name="panelSide"></param>
        /// <param name="webOrientations"></param>
        private static void AddNewTrvStiffeners(Panel selectedPanel, Stiffener stiffener, double span, double spacing, FlangeOrientations flangeOrientations, PanelSides panelSide, WebOrientations webOrientations, int materialId, string encConnString)
        {
            // A null panel is logged and skipped. New stiffeners are numbered from one above the
            // highest IdNo already on the panel, so existing numbers 1 to 12 start the new ones at
            // 13. Any result still carrying IdNo 1 takes the next number from that running
            // maximum.
            if (selectedPanel == null)
            {
                LogErrorAndWriteWarningMessage("Failed to add trv stiffener. No panel selected.");
                return;
            }
            try
            {
                stiffener.Type = StiffenerType.Transverse;
                stiffener.FlangeOrientationValue = flangeOrientations;
                stiffener.PanelSideValue = panelSide;
                stiffener.WebOrientationValue = webOrientations;

                //Adding transverse stiffener based on spacing
                ResultItem result;
                var maxStiffenerId = 0;
                foreach (StiffenerGroup sg in selectedPanel.StiffenerGroups)
                {
                    foreach (Stiffener s in sg.Stiffeners)
                    {
                        if (s.IdNo > maxStiffenerId)
                        {
                            maxStiffenerId = s.IdNo;
                        }
                    }
                }
                // Each completed stiffener gets the material, the spacing in metres and the
                // end-connection string. A span override is written only when the chord length
                // differs from the given span by more than Tolerance.Snap.
                var resList = CreateStiffenerHelper.AddStiffeners(selectedPanel, stiffener, maxStiffenerId+1, true, true, false, 1, stiffener);
                foreach (ResultItem resItem in resList)
                {
                    result = resItem;
                    if (result.Status == ResultStatus.Completed && (result.ObjectCreated is Stiffener))
                    {
                        Stiffener stiff = (Stiffener)result.ObjectCreated;

                        stiff.MaterialId = materialId;
                        stiff.Spacing.ValueInMeter = spacing;
                        stiff.Connections.Value.EndConnectionDistributionString = encConnString;
                        if (stiff.IdNo == 1) stiff.IdNo = ++maxStiffenerId;
                        if (Math.Abs(TransverseStiffenerSpanCalculator.GetStiffenerChordLength(stiff) - span) > Tolerance.Snap)
                        {
                            stiff.UserSpanOverrides.Span = span;
                        }
                    }
                    else
                    {
                        // A failure is logged per result. The loop stops after the first log when
                        // every result failed, so a total failure gives one message.
                        LogErrorAndWriteWarningMessage(selectedPanel.StructuralPart.Name + ": Failed to add trv stiffener on panel " + selectedPanel.Name);
                        if (resList.All(p => p.Status == ResultStatus.Error))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogErrorAndWriteWarningMessage(selectedPanel.StructuralPart.Name + ": Failed to add trv stiffener on panel " + selectedPanel.Name, e);
            }
        }

        private static void AddNewCutOut(StructuralPartModel part, MCutOut mCutOut)
        {
            // The cut-out goes on the 3D segment that was linked to its 2D segment when the flat
            // panel was built; without that link the method throws, which MakeScantlingCs turns
            // into a warning for the panel. The axis follows the segment's end orientation as for
            // plates: a |sin| below 0.7 intersects along y at the cut-out's start y, and anything
            // else along z.
            MSegment segment = mCutOut?.getSegment(mCutOut.Position);
            if (!(segment?.UVSegment is UVSegment uVSegment)) throw new Exception("Can't add cut-out on 'null' segment.");
            Panel pnl = part?.GetScantlingsPanel(uVSegment.ParentPanel3D);
            if (pnl != null)
            {
                if (Math.Abs(Math.Sin(segment.OrientationAtEnd())) < 0.7)
                {
                    AddNewCutOut(pnl, uVSegment, mCutOut.Breadth / 1000, mCutOut.StartPoint.Y / 1000, EnumCoordinate.Y);
                }
                else
                {
                    AddNewCutOut(pnl, uVSegment, mCutOut.Breadth / 1000, mCutOut.StartPoint.Z / 1000, EnumCoordinate.Z);
                }
            }
        }

        private static void AddNewCutOut(Panel panel, UVSegment segment, double diameterM, double value, EnumCoordinate coordinate)
        {
            if (panel == null) throw new Exception("Can't add cut-out on 'null' panel.");
            StructuralPartModel part = panel.StructuralPart;
            if (part == null) throw new Exception("Fail to add cut-out since StructuralPart is null for " + panel.Name + ".");
            // Openings of 10 mm or less are not modelled. IsWatertight already marks segments that
            // have a cut-out as not watertight when the geometry is built.
            if (diameterM <= 0.01)
            {
                LogErrorAndWriteWarningMessage("Ignore modelling of small Cut-Out on panel '" + panel.Name + "', " + part.Name + ". Opening is " +
                    (diameterM * 1000).ToString("F1") + "mm wide. Panel is set to non-watertight.");
                return;
            }

            var diameter = new LengthParameter(diameterM);
            // A negative start curve length is logged, but the cut-out is still attempted.
            double curveDistanceAtStartNode = segment.StartNode.Value.CurveLength;
            if (curveDistanceAtStartNode < 0) LogErrorAndWriteWarningMessage("Error creating cutout on " + panel.ScriptableName + ": Not able to find curve length at the start node of segment");

            Point3D? intersectionPoint = segment.IntersectAxis(value, coordinate);
            if (!intersectionPoint.HasValue)
            {
                LogErrorAndWriteWarningMessage("Error creating cutout on " + panel.ScriptableName + ": Not able to find intersection point for cut out on the segment");
                return;
            }

            // Arc distance from the segment start; a start node at 4.0 m and an intersection at
            // 5.25 m give 1.25 m.
            var arcDistanceFromStart = new LengthParameter(segment.ParentPanel.GetArcLengthAtPoint(intersectionPoint.Value) - curveDistanceAtStartNode);

            ResultItem result = CreateCutOutHelper.AddSimplifiedCutout(panel, segment, diameter, arcDistanceFromStart, OpeningMode.Arc, segment.StartNode.Value, null);
            if (result.Status != ResultStatus.Completed)
            {
                LogErrorAndWriteWarningMessage("Warning: Fail to add Cut-Out on " + panel.Name + ". " + result.Message);
            }
            // Strakes and cut-out faces are regenerated whether or not the cut-out was added.
            CreatePlatesHelper.RegenStrakes(panel);
            CreateCutOutHelper.RegenCutoutFaces(panel);
        }

        private static void UpdateTransverseStiffenersEndReferences(MCrossSection mCs)
        {
            // Each end of a transverse stiffener is tied to a panel node within 50 mm, or failing
            // that to a longitudinal stiffener within 1 mm. An end that matches neither keeps
            // whatever references it had.
            foreach (MPanel p in mCs.Panels)
            {
                foreach (MTransverseStiffener tStiff in p.TransverseStiffeners)
                {
                    MNode nodeAtStartPoint = GetmNodeAt(p, tStiff.StartPoint);
                    MNode nodeAtEndPoint = GetmNodeAt(p, tStiff.EndPoint);
                    if (nodeAtStartPoint != null)
                    {
                        tStiff.NodeAtStartPoint = nodeAtStartPoint;
                    }
                    else
                    {//Start point might be at another stiffener...
                        MStiffener st = GetmStiffenerAt(p, tStiff.StartPoint);
                        if (st != null)
                        {
                            tStiff.StiffenerAtStartPoint = st;
                        }
                    }

                    if (nodeAtEndPoint != null)
                    {
                        tStiff.NodeAtEndPoint = nodeAtEndPoint;
                    }
                    else
                    {//End point might be at another stiffener...
                        MStiffener st = GetmStiffenerAt(p, tStiff.EndPoint);
                        if (st != null)
                        {
                            tStiff.StiffenerAtEndPoint = st;
                        }
                    }
                }
            }
        }

        private static MStiffener GetmStiffenerAt(MPanel panel, MPoint position)
        {
            // Returns the first stiffener, in list order, whose position lies within 1 mm of the
            // point in both y and z.
            return panel.Stiffeners.FirstOrDefault(s =>
                Math.Abs(s.Position.Y - position.Y) < 1 && Math.Abs(s.Position.Z - position.Z) < 1);
        }

        private static MNode GetmNodeAt(MPanel panel, MPoint position)
        {
            // Walks the segments in order and returns the first start or end node within 50 mm in
            // both y and z. A segment's start node is checked before its end node.
            MNode nodeAt = null;
            for (int i = 0; i < panel.Segments.Count && nodeAt == null; i++)
            {
                if (Math.Abs(panel.Segments[i].StartNode.Y - position.Y) < 50 && Math.Abs(panel.Segments[i].StartNode.Z - position.Z) < 50)
                {
                    nodeAt = panel.Segments[i].StartNode;
                }
                else if (Math.Abs(panel.Segments[i].EndNode.Y - position.Y) < 50 && Math.Abs(panel.Segments[i].EndNode.Z - position.Z) < 50)
                {
                    nodeAt = panel.Segments[i].EndNode;
                }
            }
            return nodeAt;
        }

        private static void RemoveInvalidPlates(MCrossSection mCs)
        {
            // Removes plates narrower than 5 mm from the 2D panels in place. The index steps back
            // after each removal so the plate that moves into the slot is checked too.
            foreach (MPanel p in mCs.Panels)
            {
                for (int i = 0; i < p.Plates.Count; i++)
                {
                    if (p.Plates[i].Breadth < 5)
                    {
                        p.Plates.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        private static void UpdatePlatesDistRef(MCrossSection mCs)
        {
            // Indexes the panel's segment start points by coordinate key. A plate whose end point
            // sits on one of those nodes and is measured along global y (or UP_WINDWARD) switches
            // to curve distance when any of the panel's segments at that node has constant y,
            // since a y value cannot place a point along such a segment. The same holds for z (or
            // DOWN_LEEWARD) with constant z.
            foreach (MPanel p in mCs.Panels)
            {
                Dictionary<string, MNode> points = new Dictionary<string, MNode>();
                foreach (MSegment seg in p.Segments)
                {
                    string key = CreateCoordinateKey(seg.StartPoint);
                    if (!points.ContainsKey(key))
                    {
                        points.Add(key, seg.StartNode);
                    }
                }
                foreach (MPlate plate in p.Plates)
                {
                    MNode nodeAtEnd;
                    string key = CreateCoordinateKey(plate.EndPoint);
                    if (points.TryGetValue(key, out nodeAtEnd))
                    {
                        List<MSegment> mSegmentsAtEnd = new List<MSegment>();
                        foreach (MSegment seg in nodeAtEnd.Segments)
                        {
                            if (p.Segments.Contains(seg))
                            {
                                mSegmentsAtEnd.Add(seg);
                            }
                        }
                        bool isNonZeroBreadth = false;

                        switch (plate.MessureAlong)
                        {
                            case MEnumDistRef.UP_WINDWARD:
                            case MEnumDistRef.GLOBALY:
                                foreach (MSegment seg in mSegmentsAtEnd)
                                {
                                    if (Math.Abs(seg.StartPoint.Y - seg.EndPoint.Y) < MConst.TOLERANCE)
                                    {
                                        isNonZeroBreadth = true;
                                    }
                                }
                                break;
                            case MEnumDistRef.DOWN_LEEWARD:
                            case MEnumDistRef.GLOBALZ:
                                foreach (MSegment seg in mSegmentsAtEnd)
                                {
                                    if (Math.Abs(seg.StartPoint.Z - seg.EndPoint.Z) < MConst.TOLERANCE)
                                    {
                                        isNonZeroBreadth = true;
                                    }
                                }
                                break;
                        }

                        if (isNonZeroBreadth)
                        {
                            plate.MessureAlong = MEnumDistRef.DISTCURVE;
                        }
                    }
                }
            }
        }

        private static string CreateCoordinateKey(MPoint p)
        {
            // Key of y and z rounded to three decimals in the invariant culture; (1234.5678,
            // -56.7) gives '1234.568;-56.7'.
            return
                Math.Round(p.Y, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) +
                ";" +
                Math.Round(p.Z, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture);
        }

        private static Panel GetPanelAtPlate(StructuralPartModel part, MPlate mPlate, bool logInfo = true)
        {
            //First plate start point
            List<Panel> pl = GetPanelAtPlatePos(part, mPlate, mPlate.StartPoint).ToList();
            int countStartPoints = pl.Count;
            // When the start point lies on several panels, only those also found 5 mm inside the
            // plate's end are kept, and exactly one common panel is returned. Any other outcome
            // logs a warning when logInfo is set and returns the first start candidate, or null
            // when there is none.
            if (countStartPoints > 1)
            {
                List<Panel> commonpanels = new List<Panel>();
                List<Panel> pl2 = GetPanelAtPlatePos(part, mPlate, mPlate.EndPoint, -5).ToList();
                foreach (Panel pStart in pl)
                {
                    foreach (Panel pEnd in pl2)
                    {
                        if (pStart == pEnd && !commonpanels.Contains(pStart))
                        {
                            commonpanels.Add(pStart);
                        }
                    }
                }
                if (commonpanels.Count == 1)
                {
                    return commonpanels[0];
                }
                if (logInfo)
                {
                    LogErrorAndWriteWarningMessage("Warning: " + mPlate.StartPoint + " for plate on panel " + mPlate.Panel.Name + " could be located on " + countStartPoints + " panels. Using first of:");
                    foreach (Panel p in pl)
                    {
                        LogErrorAndWriteWarningMessage("\t• " + p.Name + ".");
                    }
                }
            }
            else if (countStartPoints == 0)
            {
                if (logInfo)
                {
                    LogErrorAndWriteWarningMessage("Could not find panel for plate position " + mPlate.StartPoint.Y.ToString("F0") + "/" + mPlate.StartPoint.Z.ToString("F0") + " from classic panel " + mPlate.Panel.GetLongScriptID() + ".");
                }
            }
            return pl.FirstOrDefault();
        }

        private static IEnumerable<Panel> GetPanelAtPlatePos(StructuralPartModel part, MPlate mPlate, MPoint mPoint, double offset = 5)
        {
            // The probe sits offset millimetres along the curve from mPoint, inward from either
            // end, and must stay within the plate's curve range or the method throws. A plate from
            // 1000 to 1800 is probed at 1005 from its start and at 1795 from its end. On
            // corrugated panels the probe plane is widened by the corrugation height.
            double posdistStart = mPlate.GetCurveDistanceAt(mPoint) + offset;
            double posdistMin = mPlate.CurveDistance;
            double posdistMax = mPlate.getEndCurveDistance();
            if (posdistStart < posdistMin || posdistStart > posdistMax)
            {
                throw new Exception("Could not find segment for plate with breadth less than 5 mm.  " + mPoint + " on classic panel " + mPlate.GetLongScriptID() + ".");
            }

            var curPoint1 = new MPoint();
            if (mPlate.Panel.curNewPoint(posdistStart, ref curPoint1) != 0)
            {
                throw new Exception("Fail to add plate. 0x01");
            }

            MSegment segmentAtPos = mPlate.Panel.Segments.getObjectAt(posdistStart, 0);
            if (segmentAtPos == null)
            {
                throw new Exception("Fail to add plate. 0x02");
            }
            var offsetWidth = .3;
            if (IsCorrugated(mPlate.Panel))
            {
                offsetWidth += mPlate.Panel.hVCorrug/1000;
            }
            Dictionary<Panel, Face> dic = GetPanelAtPos(part, curPoint1, segmentAtPos, offsetWidth);
            return dic.Keys;
        }

        private static Panel GetPanelAtStiff(StructuralPartModel part, MStiffener mStiff, out Face nearestFace)
        {
            // A single candidate is returned as it is, and none gives null. With several
            // candidates, a stiffener on the centre line (|y| below 0.01) first tries the only
            // panel that is not starboard-only. Otherwise a second probe 5 mm along the curve
            // (backwards, or forwards when within 5 of the start) is intersected with the first. A
            // unique common panel wins; if there is none, a warning is logged and the first
            // candidate is used.
            MPoint startPoint = mStiff.Position;
            MSegment startSegment = mStiff.getSegment();
            Dictionary<Panel, Face> panelSTart = GetPanelAtPos(part, startPoint, startSegment, 0.3);

            if (panelSTart.Count > 1)
            {
                if (Math.Abs(mStiff.Position.Y) < .01)
                {
                    Dictionary<Panel, Face> panelPort = new Dictionary<Panel, Face>();
                    foreach (var kvp in panelSTart)
                    {
                        if (!kvp.Key.IsOnStarboardSideOnly())
                        {
                            panelPort.Add(kvp.Key, kvp.Value);
                        }
                    }

                    if (panelPort.Count == 1)
                    {
                        KeyValuePair<Panel, Face> kvp = panelPort.First();
                        nearestFace = kvp.Value;
                        return kvp.Key;
                    }
                }

                double posdist = mStiff.GetCurveDistanceAt(startPoint);
                if (posdist < 5) { posdist += 5; }
                else posdist -= 5;
                var endPoint = new MPoint();
                if (mStiff.Panel.curNewPoint(posdist, ref endPoint) != 0)
                {
                    throw new Exception("Fail to add stiffener. 0x01");
                }

                MSegment endSegment = mStiff.Panel.Segments.getObjectAt(posdist, 0);
                if (endSegment == null)
                {
                    throw new Exception("Fail to add stiffener. 0x02");
                }

                Dictionary<Panel, Face> panelEnd = GetPanelAtPos(part, endPoint, endSegment, 0.3);

                var commonPanels = new Dictionary<Panel, Face>();
                foreach (var kvpStt in panelSTart)
                {
                    foreach (var kvpEnd in panelEnd)
                    {
                        if (kvpStt.Key == kvpEnd.Key && !commonPanels.ContainsKey(kvpStt.Key))
                        {
                            commonPanels.Add(kvpStt.Key, kvpStt.Value);
                        }
                    }
                }

                if (commonPanels.Count == 1)
                {
                    KeyValuePair<Panel, Face> kvp = commonPanels.First();
                    nearestFace = kvp.Value;
                    return kvp.Key;
                }

                LogErrorAndWriteWarningMessage("Warning: Stiffener" + mStiff.Name + " at " + mStiff.Position.Y.ToString("F0") + "/" + mStiff.Position.Z.ToString("F0") + " on panel " + mStiff.Panel.Name + " could be located on " + panelSTart.Count + " panels.");
            }
            else if (panelSTart.Count == 0)
            {
                LogErrorAndWriteWarningMessage("Could not find panel for stiffener " + mStiff.Name + "(" + mStiff.GetLongScriptID() + ").");
                nearestFace = null;
                return null;
            }

            KeyValuePair<Panel, Face> panelKVP = panelSTart.First();
            nearestFace = panelKVP.Value;
            return panelKVP.Key;
        }

        private static Dictionary<Panel, Face> GetPanelAtPos(StructuralPartModel part, MPoint mPoint, MSegment mSeg, double intersectPlanWidth = 0.3)
        {
            // Cuts every panel's reference surfaces with a plane through mPoint: constant z when
            // |cos(curAngle)| is below 0.7, and constant y otherwise. The plane is limited to plus
            // or minus intersectPlanWidth metres around the point in y and z and is unbounded in
            // x. A point at (2.0, 1.5) with width 0.3 spans y 1.7 to 2.3 and z 1.2 to 1.8.
            var dic = new Dictionary<Panel, Face>();
            Projection2D prImg = new Projection2D();

            if (Math.Abs(Math.Cos(mSeg.Panel.curAngle(mPoint))) < 0.7)
            {
                prImg.SetProjection(EnumProjection.Z, new Point3D(0, 0, mPoint.Z / 1000));
            }
            else
            {
                prImg.SetProjection(EnumProjection.Y, new Point3D(0, mPoint.Y / 1000, 0));
            }

            var plane = prImg.GetPlaneObject();
            plane.MinPoint = new Point3D(Double.MinValue, mPoint.Y / 1000 - intersectPlanWidth, mPoint.Z / 1000 - intersectPlanWidth);
            plane.MaxPoint = new Point3D(Double.MaxValue, mPoint.Y / 1000 + intersectPlanWidth, mPoint.Z / 1000 + intersectPlanWidth);

            ConvertFunctionTypes.FuctionType(mSeg.Level1Position, mSeg.Level2Position, out var functiontype1, out var functiontype2);
            Dictionary<CurveSegment, CurveSegmentSurfaceInfo> curveSegmentSurfaceInfos;
            ListListFaceIntersectEntry faceIntersectEntry;

            foreach (StructuralObject structObj in part.StructuralObjects)
            {
                if (structObj != null)
                {
                    foreach (Panel p in structObj.Panels)
                    {
                        foreach (var refSurface in p.RefSurfaces)
                        {
                            List<Curve> intersectionCurves = IntersectHelper.IntersectPlaneSurfacesSplitAtFunctionTypeChange("temp", plane, new List<Surface> { refSurface.Surface },
                                EnumSortCriterion.Lower, 8, out curveSegmentSurfaceInfos, out faceIntersectEntry);

                            if (intersectionCurves.Count <= 0) continue;
                            // A curve counts only when all its points lie within limit of the
                            // point in both y and z. The limit is 0.01 m normally, the corrugation
                            // height plus 0.01 m on corrugated panels, and 0.1 m on FREE segments
                            // with a positive radius.
                            var limit = 0.01;
                            if (mSeg.Panel.Form == MEnumForm.VerticalCorrugated)
                            {
                                limit = mSeg.Panel.hVCorrug/1000 + limit;
                            }
                            else if (mSeg.Form == MEnumForm.FREE && mSeg.Radius > 0)
                            {
                                limit = 0.1;
                            }
                            for (var i = 0; i < intersectionCurves.Count; i++)
                            {
                                var validCurve = true;
                                for (var j = 0; j < intersectionCurves[i].CurvePoints.Count && validCurve; j++)
                                {
                                    if (Math.Abs(intersectionCurves[i].CurvePoints[j].Y - mPoint.Y / 1000) > limit
                                        || Math.Abs(intersectionCurves[i].CurvePoints[j].Z - mPoint.Z / 1000) > limit)
                                    {
                                        validCurve = false;
                                    }
                                }

                                if (validCurve) continue;
                                // Curves and face entries are removed together so their indices
                                // stay aligned.
                                intersectionCurves.RemoveAt(i);
                                faceIntersectEntry.RemoveAt(i);
                                i--;
                            }

                            if (intersectionCurves.Count > 0)
                            {
                                if (!dic.ContainsKey(p))
                                {
                                    // A panel is recorded only once, with the face of the first
                                    // remaining entry, or null when that entry is empty.
                                    Face face = null;
                                    if (faceIntersectEntry.Count > 0 && faceIntersectEntry[0].Count > 0)
                                    {
                                        face = faceIntersectEntry[0][0].Face;
                                    }
                                    dic.Add(p, face);
                                }
                            }
                            else if (LogService.Log.IsDebugEnabled)
                            {
                                LogService.Debug("GetPanelAtStiff: Ignore panel " + p.ScriptableName + " due to different function code for" + mPoint + ". ");
                            }
                        }
                    }
                }
            }
            return dic;
        }

        private static bool IsWatertight(MSegment mSeg)
        {
            // A segment is watertight when the panel has no cut-out on it and the compartments on
            // either side differ or the left one is -1. Left 3 with right 3 gives false; 3 with 4
            // gives true.
            return !mSeg.Panel.CutOutOnSegment(mSeg) &&
                   (mSeg.LeftSideCsisCompartmentID == -1 || mSeg.LeftSideCsisCompartmentID != mSeg.RightSideCsisCompartmentID);
        }

        private static List<Surface> GetSurfaces(CrossSectionPart geoPart)
        {
            // Collects each distinct Surface of the part once. Other surface kinds are left out,
            // and a null part yields an empty list.
            var list = new List<Surface>();
            if (geoPart != null)
            {
                foreach (var iSurface in geoPart.GetAllSurfaces())
                {
                    if (iSurface is Surface surface && !list.Contains(surface)) list.Add(surface);
                }
            }
            return list;
        }
    }
}
