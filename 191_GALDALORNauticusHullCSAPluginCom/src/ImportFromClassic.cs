/*
 * Imports a vessel from an older model format into the current workspace, either from a classic
 * vessel directory or from an hmx file. For a directory, the constructor loads the ship, deletes
 * empty compartments that the user did not define, fills in cargo hold hopper and top side tank
 * geometry from the nearest cross section, and turns off program updates for a fixed set of
 * compartment columns. Import then migrates class notations, adds standard fatigue loading
 * conditions, hands ship data, frame table, compartments and girder data to their plugins, and
 * finally builds 3D parts from the cross sections. ImportHmx follows the same path from a parsed
 * HullModel, but first inserts a dummy panel across each cargo hold top and afterwards copies ice
 * class, curve, flare, deck opening and library data into the workspace ship data. Both paths
 * report through a BackgroundWorker and stop before the cross section build when cancellation is
 * pending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Commands;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CommonModels;
using static GALDALOR.Nauticus.Hull.CommonModels.Utilities;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Commands;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Nauticus.FrameTable.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils.Curve;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.ShipRules.Common;
using IEventAggregator = GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator;
using WorkspaceInfo = GALDALOR.Nauticus.Hull.CommonModels.WorkspaceInfo;
using CompartmentType = GALDALOR.Nauticus.Hull.ExportImportHMX.CompartmentType;
using EndConnection = GALDALOR.Nauticus.Hull.ExportImportHMX.EndConnection;
using Slot = GALDALOR.Nauticus.Hull.ExportImportHMX.Slot;
using RuleCategory = GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.RuleCategory;

namespace GALDALOR.Nauticus.Hull.CSA_Plugin.Commands
{
    using ShipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;

    /// <summary>
    /// Holds one classic vessel loaded by the constructor, together with the cross section
    /// component built over it. The directory import works on that instance, while the hmx import
    /// is static and needs no instance.
    /// </summary>
    public class ImportFromClassic
    {
        /// <summary>
        /// Cross section component bound to Ship in the constructor. Its extents are loaded there,
        /// and it is then used by the cargo hold geometry update, the fatigue loading condition
        /// wrapper and the cross section import.
        /// </summary>
        private readonly CrossSectionComponent _csc;

        /// <summary>
        /// Loads the classic vessel named after the last folder of shipdir, prepares its
        /// compartments and renames it to newVesselId. Throws when shipdir is null, empty or
        /// whitespace, when the directory does not exist, or when the ship data was not read from
        /// file. The path is logged before it is checked, so an empty path is logged as well.
        /// </summary>
        public ImportFromClassic(string shipdir, string newVesselId)
        {
            Log.Info("Import old model: " + shipdir);
            if (string.IsNullOrWhiteSpace(shipdir))
            {
                throw new Exception("Please define what to import.");
            }
            var fileDirInfo = new DirectoryInfo(shipdir);
            if (!fileDirInfo.Exists)
            {
                throw new Exception("Directory for import of old model does not exist.");
            }

            try
            {
                var name = fileDirInfo.Name;
                // The folder is registered under its own name so that LoadData(name) can find it.
                // For example, a shipdir ending in Ships/Vessel1 registers "Vessel1" with its full
                // path.
                HullPath.SpecialVesselFolder_Add(name, fileDirInfo.FullName);
                Ship = new CsisShip();
                Ship.LoadData(name);
                if (!Ship.IsDataLoadedFromFile)
                {
                    throw new Exception("Ship data was not available.");
                }

                // Runs before the cross section component exists, so the later geometry and column
                // updates only see compartments that have cells or that were user-defined.
                RemoveZeroCompartments(Ship);
                _csc = new CrossSectionComponent { Ship = Ship };
                // The extents must be loaded before the cargo hold update, which looks up the
                // cross section nearest each hold's middle.
                _csc.LoadCrossectionExtents();
                UpdateCargoHoldGemoetryData(Ship, _csc);
                UpdateCompartmentsUserSpecifiedValues(Ship);
            }
            finally
            {
                // The folder registration is undone whether loading succeeds or throws. VesselId
                // still returns the id read from file here, because the rename happens only after
                // this block.
                HullPath.SpecialVesselFolder_Remove(VesselId);
            }

            // The rename to newVesselId comes last, after the classic folder has been released.
            Ship.ChangeVesselId(newVesselId);
        }

        /// <summary>
        /// Reads through to Ship, so the value changes once ChangeVesselId has run.
        /// </summary>
        public string VesselId { get { return Ship.VesselID; } }


        public CsisShip Ship { get; set; }



        /// <summary>
        /// Import cross sections
        /// </summary>
        public void ImportCrossSections(BackgroundWorker worker)
        {
            // Builds 3D model parts from the cross sections of _csc and reports through worker.
            // ImportHmx calls the same builder with its last flag set to true instead of false.
            Model3DBuilder.ImportCrossSections(_csc, worker, true, false);
        }

        /// <summary>
        /// Brings the loaded classic vessel into the current workspace: its ship data, frame table, main structural
        /// positions and compartments and loads (with the standard fatigue loading conditions), then its cross sections
        /// as 3D model parts. Stops as cancelled when the worker is asked to cancel.
        /// </summary>
        public void Import(string shipdir, string newVesselId, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Notations are migrated before anything is copied into the workspace, so the plugins
            // receive the migrated rule edition and ship type.
            MigrateVesselForRv5(Ship.ShipData);
            // The standard fatigue loading conditions are added to the classic ship before
            // ImportShip, so they are imported together with the compartments and loads.
            new LoadCondAndCompLoadsCtrWrapper(_csc).CreateStandardFatigueLoadCond();
            ImportShip(Ship, worker, "Import ship data, frame table, compartments and loads");
            // Cancellation is checked only once, after the whole ship import, because ImportShip
            // itself does not look at the worker's flag.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            ImportCrossSections(worker);
            // Result is set even when cancellation arrived during the cross section build. The
            // caller sees both the Cancel flag and the message.
            e.Cancel = worker.CancellationPending;
            e.Result = "Vessel '" + newVesselId + "' imported from " + shipdir + ".";
        }

        /// <summary>
        /// Imports an hmx file into the current workspace as the vessel newVesselId, as the classic import does: the ship
        /// data with its ice class, still water, flare and deck opening data and its library (materials, end
        /// connections, slots), the frame table, compartments and loads, the main structural positions, and the cross
        /// sections (with a dummy panel closing each cargo hold's top) as 3D model parts.
        /// </summary>
        public static void ImportHmx(string hmxFile, string newVesselId, BackgroundWorker worker, DoWorkEventArgs e)
        {
            Log.Info("Import hmx file: " + hmxFile);
            // Parses the file into a HullModel object graph. The steps below either edit this
            // graph before conversion or read from it afterwards.
            HullModel hmx = GALDALOR.Obrezo.Hull.CrossSection.CrossSectionComponentExtensions.ReadHMX(hmxFile);
            var topCoordinates = new List<CrossSectionTopCoordinates>();
            // Dummy panels must be added to hmx before conversion so that they appear in the
            // converted cross sections. topCoordinates collects the interpolated top corners of
            // each cross section that a hold spans.
            InsertCargoHoldTopDummys(hmx, topCoordinates);
            var csc = new CrossSectionComponent();
            // Builds the ship and its cross section extents inside csc under newVesselId.
            ConvertHMX.ConvertFromHMXObject(hmx, csc, newVesselId);
            // Matches the converted cross sections by name with the collected corners and stores
            // those corners as their continuous strength member coordinates.
            SetCsPropContStrengthMember(csc, topCoordinates);
            MigrateVesselForRv5(csc.Ship.ShipData);
            ImportShip(csc.Ship, worker, "Import ship data, frame table, compartments and loads");

            // The workspace ship data is fetched after ImportShip has placed the converted ship
            // there. The steps that follow write the hmx-only data into that object, not into
            // csc.Ship.
            ShipData shipData = WorkspaceInfo.GetShipData();
            HmxImportIceClassData(hmx, shipData);
            HmxImportStillWaterData(hmx, shipData, csc.Ship);
            HmxImportFlareAreaData(hmx, shipData, csc.Ship);
            HmxImportLargeDeckOpeningsData(hmx, shipData, csc.Ship);
            // Materials run before end connections and slots. This step remaps material ids inside
            // the hmx end connection and slot data, which the next two steps then add to the
            // library.
            HmxImportMaterials(hmx, shipData, csc);
            HmxImportEndconnections(hmx, shipData, csc);
            HmxImportSlots(hmx, shipData, csc);
            // The girder positions go into the girders and bulkheads model that ImportShip has
            // just created through SilentlyCreateNew.
            HmxImportGirderPositions(hmx, WorkspaceInfo.GetGirdersAndBulkheads()?.GirderPositions);
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            Model3DBuilder.ImportCrossSections(csc, worker, true, true);
            e.Cancel = worker.CancellationPending;
            e.Result = "Vessel '" + newVesselId + "' imported from " + hmxFile + ".";
        }

        /// <summary>
        /// Adds the ship's data, frame table, compartments and loads, and main structural positions to the current
        /// workspace through their plugins' silent imports.
        /// </summary>
        private static void ImportShip(CsisShip ship, BackgroundWorker worker, string info)
        {
            // Progress is reported once, at 0 percent, with info as the user state. The four
            // imports below report nothing themselves.
            worker.ReportProgress(0, info);
            // Ship data is imported first, then the frame table, then compartments and loads, and
            // last a new girders and bulkheads model is created.
            new ShipDataCommands().SilentImportShipData(ship);
            // The frame table commands take the event aggregator, the workspace service and the
            // storage service from the global service container.
            new FrameTableCommands(ServiceContainer.Current.Resolve<IEventAggregator>(), ServiceContainer.Current.Resolve<IWorkspaceService>(),
                ServiceContainer.Current.Resolve<IPluginStorageService>()).SilentImportFrameTable(ship);
            new CompAndLoadsCommands().SilentImportCompAndLoads(ship);
            new GirdersAndBulkheadsCommands().SilentlyCreateNew();
        }

        /// <summary>
        /// Deletes every compartment that owns no cell rows, unless its mDataFromUser flag is set
        /// and true. For example, an empty compartment whose flag is null or false is removed,
        /// while one whose flag is true is kept. Returns without change when the ship or its
        /// compartment data set is null.
        /// </summary>
        private static void RemoveZeroCompartments(CsisShip csisShip)
        {
            CompAndLoadsDS compAndLoads = csisShip?.CompAndLoads.DataSet;
            if (compAndLoads == null)
            {
                return;
            }

            // Deletion is deferred to a second loop, so the selection loop never changes the table
            // it walks.
            List<CompAndLoadsDS.CCompartment> cCompToRemove = new List<CompAndLoadsDS.CCompartment>();

            foreach (
                CompAndLoadsDS.CCompartment cComp in
                    compAndLoads.CCompartmentTable.Select())
            {
                if (cComp.GetCCellRows().Length == 0)
                {
                    // The null test comes first because reading a null column through a typed
                    // DataSet property throws.
                    if (cComp.IsmDataFromUserNull() || !cComp.mDataFromUser)
                    {
                        cCompToRemove.Add(cComp);
                    }
                }
            }

            foreach (CompAndLoadsDS.CCompartment cComp in cCompToRemove)
            {
                CompartmentsDSF.DeleteCompartment(compAndLoads, cComp);
            }
        }

        /// <summary>
        /// For each dry bulk cargo hold, takes the cross section at or nearest to the middle of the
        /// hold's bounding box in x. From it, derives the hopper and top side tank geometry using
        /// the principal data mD and mB, the hold's maximum z and half the hatch breadth, then
        /// stores every value through RoundTomm. Holds for which no cross section is found are left
        /// untouched. A null ship or component does nothing.
        /// </summary>
        private static void UpdateCargoHoldGemoetryData(CsisShip csisShip, CrossSectionComponent csc)
        {
            if (csisShip == null)
            {
                return;
            }

            if (csc == null)
            {
                return;
            }

            foreach (CompAndLoadsDS.CCompartment cComp in
                csisShip.CompAndLoads.DataSet.CCompartmentTable.Select())
            {
                if (CompartmentsDSF.GetCSISCompartmentCSRType(cComp) == (int)CSRCompartmentTypeEnum.DryBulkCargoHold)
                {
                    double minX = 0;
                    double minY = 0;
                    double minZ = 0;
                    double maxX = 0;
                    double maxY = 0;
                    double maxZ = 0;
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(cComp, ref minX, ref minY, ref minZ, ref maxX, ref maxY,
                        ref maxZ);
                    string name = "";
                    // The mid x of the bounding box is scaled by 1000 for the lookup. For example,
                    // minX 20 and maxX 50 give a mid x of 35, which is looked up at 35000. The
                    // matched section name returned in name is not used.
                    MCrossSection midSection = csc.GetCSAtPosOrClosest((minX + maxX) / 2 * 1000, out name);
                    if (midSection != null)
                    {
                        double BreadthOfHatch = CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(cComp);
                        double yHopperOutBot;
                        double yHopperOutTop;
                        double ztopHopperOut;
                        double zBotHopperOut;
                        double y;
                        double z;
                        double yBotTopSideTank;
                        double yTopTopSideTank;
                        double zBotTopSideTank;
                        double zTopTopSideTank;
                        double zInnerBotTopSideTank;
                        double zInnerTopTopSideTank;
                        // Half the hatch breadth is passed, so a hatch breadth of 12 is passed as
                        // 6.
                        CrossSectionUtils.GetCrossSectionCargoHoldData(midSection, csisShip.ShipData.CVesselPrincipleDataAttr.mD,
                            csisShip.ShipData.CVesselPrincipleDataAttr.mB, maxZ, BreadthOfHatch / 2, 
                            out yHopperOutBot,
                            out yHopperOutTop, out ztopHopperOut, out zBotHopperOut, out y, out z,
                            out yBotTopSideTank, out yTopTopSideTank, out zBotTopSideTank, out zTopTopSideTank,
                            out zInnerBotTopSideTank, out zInnerTopTopSideTank);

                        // The three trailing hopper values are always stored as zero. Only the
                        // four derived values come from the cross section.
                        CompartmentsDSF.SetCSISCompartmentHopperGeometry(cComp,
                            RoundTomm(ztopHopperOut), RoundTomm(zBotHopperOut), RoundTomm(yHopperOutBot),
                            RoundTomm(yHopperOutTop),0,0,0);

                        CompartmentsDSF.SetCSISCompartmentTopSideTankGeometry(cComp,
                            RoundTomm(zInnerBotTopSideTank), RoundTomm(zInnerTopTopSideTank),
                            RoundTomm(yBotTopSideTank), RoundTomm(yTopTopSideTank),
                            RoundTomm(zBotTopSideTank), RoundTomm(zTopTopSideTank),
                            RoundTomm(y), RoundTomm(z));
                    }
                }
            }
        }

        /// <summary>
        /// Port and starboard top corner points of a cargo hold at one cross section, identified by
        /// the cross section's name. InsertCargoHoldTopDummys fills these records and
        /// SetCsPropContStrengthMember reads them.
        /// </summary>
        private class CrossSectionTopCoordinates
        {
            public string Name;
            public double PortY;
            public double PortZ;
            public double StbY;
            public double StbZ;
        }

        /// <summary>
        /// For each cargo hold, walks every hmx cross section whose position lies between the
        /// hold's aft and forward ends. At each one it linearly interpolates the hold's highest
        /// points in heel, records the result, and appends a dummy panel running straight from the
        /// port point to the starboard point. Returns at once when the model or its compartment
        /// list is null.
        /// </summary>
        private static void InsertCargoHoldTopDummys(HullModel hmx, List<CrossSectionTopCoordinates> uCrossSectionTopCoordinateses)
        {
            if (hmx?.Compartments == null)
            {
                return;
            }

            foreach (Compartment hmxCompartment in hmx.Compartments)
            {
                if (hmxCompartment.Type == CompartmentType.CargoHold)
                {
                    // The end points are integers. Cross sections are matched to them by comparing
                    // X with DISTAP multiplied by 1000.
                    int aftFrame = hmxCompartment.Geometry.HighestPointsInHeel.AftEnd.X;
                    int aftY = hmxCompartment.Geometry.HighestPointsInHeel.AftEnd.PortY;
                    int aftStbY = hmxCompartment.Geometry.HighestPointsInHeel.AftEnd.StbY;
                    int aftZ = hmxCompartment.Geometry.HighestPointsInHeel.AftEnd.PortZ;
                    int aftStbZ = hmxCompartment.Geometry.HighestPointsInHeel.AftEnd.StbZ;

                    int fwdFrame = hmxCompartment.Geometry.HighestPointsInHeel.FwdEnd.X;
                    int fwdY = hmxCompartment.Geometry.HighestPointsInHeel.FwdEnd.PortY;
                    int fwdStbY = hmxCompartment.Geometry.HighestPointsInHeel.FwdEnd.StbY;
                    int fwdZ = hmxCompartment.Geometry.HighestPointsInHeel.FwdEnd.PortZ;
                    int fwdStbZ = hmxCompartment.Geometry.HighestPointsInHeel.FwdEnd.StbZ;

                    foreach (Section2DLX hmxCrossSection in hmx.CrossSections)
                    {
                        double csFrame = hmxCrossSection.POSITION.DISTAP * 1000;
                        // Both ends are inclusive, so a section lying exactly at a hold end also
                        // gets a dummy. A section shared by two adjoining holds gets one dummy
                        // from each hold.
                        if (csFrame >= aftFrame && csFrame <= fwdFrame)
                        {
                            CrossSectionTopCoordinates s =new CrossSectionTopCoordinates();
                            s.Name = hmxCrossSection.IDDATA.NAME;
                            // For example, with aftFrame 10000, fwdFrame 30000, aftY 5000, fwdY
                            // 7000 and a section at 20000, PortY is 5000 + 2000 * 10000 / 20000 =
                            // 6000. The multiplication by the double csFrame keeps the division
                            // from being integer division.
                            s.PortY = aftY + (fwdY - aftY) * (csFrame - aftFrame) / (fwdFrame - aftFrame);
                            s.PortZ = aftZ + (fwdZ - aftZ) * (csFrame - aftFrame) / (fwdFrame - aftFrame);
                            s.StbY = aftStbY + (fwdStbY - aftStbY) * (csFrame - aftFrame) / (fwdFrame - aftFrame);
                            s.StbZ = aftStbZ + (fwdStbZ - aftStbZ) * (csFrame - aftFrame) / (fwdFrame - aftFrame);
                            uCrossSectionTopCoordinateses.Add(s);

                            // The panel is named after the hold with "_Dummy" appended, has both
                            // effectiveness values at 100, and has a single straight segment
                            // (radius 0) from the port node to the starboard point.
                            Section2DLXPANEL dummyPanel = new Section2DLXPANEL
                            {
                                Name = hmxCompartment.Name + "_Dummy",
                                BENDEFF = 100,
                                SHEAREFF = 100,
                                SHAPE =
                                    new Section2DLXPANELSHAPE
                                    {
                                        NODE= new Section2DLXPANELSHAPENODE{Y=s.PortY, Z=s.PortZ},
                                        SEGMENT=new Section2DLXPANELSHAPESEGMENT[]
                                        {
                                            new Section2DLXPANELSHAPESEGMENT{
                                                Y=s.StbY,
                                                Z=s.StbZ,
                                                Position=Level1Position.CenterLine,
                                                Girder=Level2Position.CenterLine,
                                                Radius=0
                                            }
                                        }
                                    }
                            };

                            // PANEL is an array, so the dummy is appended by building a new array
                            // and assigning it back.
                            hmxCrossSection.PANEL = hmxCrossSection.PANEL.Concat(new[] { dummyPanel }).ToArray();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies recorded top coordinates onto the converted cross sections that have the same
        /// name: Ya_contmemb takes PortY and Za_contmemb takes StbZ. When several holds recorded
        /// the same section name, the last matching entry in the list decides the stored values.
        /// </summary>
        private static void SetCsPropContStrengthMember(CrossSectionComponent csc, List<CrossSectionTopCoordinates> crossSectionTopCoordinateses)
        {
            foreach (MCrossSectionExtent mCrossSectionExtent in csc.CrossSectionExtents)
            {
                foreach (MCrossSection mCrossSection in mCrossSectionExtent.CrossSections)
                {
                    foreach (CrossSectionTopCoordinates crossSectionTopCoordinatese in crossSectionTopCoordinateses)
                    {
                        if (crossSectionTopCoordinatese.Name == mCrossSection.Name)
                        {
                            mCrossSection.Ya_contmemb = crossSectionTopCoordinatese.PortY;
                            mCrossSection.Za_contmemb = crossSectionTopCoordinatese.StbZ;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes false to SetIfProgramAllowedToUpdateColumn for each listed column on every
        /// compartment. The list covers the air pipe top, volume, sloshing filling height, centre
        /// of gravity, bounding box, tank length, heel and mDpDyn. A null ship does nothing.
        /// </summary>
        private static void UpdateCompartmentsUserSpecifiedValues(CsisShip csisShip)
        {
            if (csisShip == null)
            {
                return;
            }

            List<string> compColumns = new List<string>
            {
                "mTopOfAirPipe", "mVolume",
                "mFillingHeightSloshing", "mCompXcog",
                "mCompYcog", "mCompZcog", "mBBoxMinX",
                "mBBoxMinY", "mBBoxMinZ", "mBBoxMaxX", "mBBoxMaxY",
                "mBBoxMaxZ", "mTankLength", "mHeel", "mDpDyn"
            };

            foreach (CompAndLoadsDS.CCompartment cComp in
                csisShip.CompAndLoads.DataSet.CCompartmentTable.Select())
            {
                foreach (string columnName in compColumns)
                {
                    CompartmentsDSF.SetIfProgramAllowedToUpdateColumn(cComp, columnName, false);
                }
            }
        }

        /// <summary>
        /// Rounds to three decimals, with halves going away from zero. For example, 1.2346 becomes
        /// 1.235, 0.0625 becomes 0.063 and -0.0625 becomes -0.063.
        /// </summary>
        private static double RoundTomm(double value)
        {
            return Math.Round(value, 3, MidpointRounding.AwayFromZero);
        }


        /// <summary>
        /// Acts only on ships whose rule category is GALRETO. It sets the rule edition to 201807
        /// when the edition is zero, then chooses mShipTypeNotation from the classic notations. The
        /// first match wins, in this order: container, any tanker, nonzero bulk carrier, then the
        /// bulk handling and cement carrier dry cargo notation. When none of these matches, the
        /// notation keeps its previous value.
        /// </summary>
        private static void MigrateVesselForRv5(ICsisShipData csisShipData)
        {
            if (csisShipData.CVesselClassNotationsAttr.mRuleCategory != (int)RuleCategory.GALRETO)
            {
                return;
            }

            if (csisShipData.CVesselPrincipleDataAttr.mRuleEdition == 0)
            {
                csisShipData.CVesselPrincipleDataAttr.mRuleEdition = 201807;
            }

            const int ForCargoShipWithFinShapedStern = 13;
            if (csisShipData.CVesselClassNotationsAttr.mContainer)
            {
                csisShipData.CVesselClassNotationsAttr.mShipTypeNotation = (int)ShipTypeNotationsRV5.Types.ContainerShip; //mContainer has precedence over other settings.
                return;
            }
            if (csisShipData.CVesselClassNotationsAttr.mTanker != (int)Tankers.Types.none)
            {

                // ReSharper disable once TooWideLocalVariableScope
                int shipType = ForCargoShipWithFinShapedStern;
                // Oil and chemical tankers get their own notations. Any other tanker type keeps
                // the ForCargoShipWithFinShapedStern value.
                switch ((Tankers.Types)csisShipData.CVesselClassNotationsAttr.mTanker)
                {
                    case Tankers.Types.Oil:
                        shipType = (int)ShipTypeNotationsRV5.Types.TankerForOil;
                        break;
                    case Tankers.Types.Chemicals:
                        shipType = (int)ShipTypeNotationsRV5.Types.TankerForChemicals;
                        break;
                }
                csisShipData.CVesselClassNotationsAttr.mShipTypeNotation = shipType;
                return;
            }
            if (csisShipData.CVesselClassNotationsAttr.mBulkCarrier != 0)
            {
                csisShipData.CVesselClassNotationsAttr.mShipTypeNotation = (int)ShipTypeNotationsRV5.Types.BulkCarrier;
                return;
            }
            if (csisShipData.CVesselClassNotationsAttr.mDryCargo == (int)DryCargoNotationsEnum.BulkHandlingAndCementCarrier)
            {
                csisShipData.CVesselClassNotationsAttr.mShipTypeNotation = (int)ShipTypeNotationsRV5.Types.BulkHandlingAndCementCarrier;
            }
        }


        /// <summary>
        /// Appends one girder position per hmx entry at its frame number, adding to whatever the
        /// list already holds. HasBulkhead and HasWebframe are true only when the value is both
        /// specified and true. HasSupportBulkhead is always false, and every entry gets the dynamic
        /// name "Test". Nothing is added when the model, its GirderPositions or the entry array is
        /// null.
        /// </summary>
        private static void HmxImportGirderPositions(HullModel hmxModel, IGirderPositions girderPositions)
        {
            if (hmxModel?.GirderPositions?.GirderPosition == null)
            {
                return;
            }

            foreach (HullModelGirderPositionsGirderPosition position in hmxModel.GirderPositions.GirderPosition)
            {
                GirderPosition girderPosition =
                    new GirderPosition
                    {
                        DynamicName = "Test",
                        XPosition = position.FrameNo,
                        HasBulkhead = position.HasBulkheadSpecified && position.HasBulkhead,
                        HasSupportBulkhead = false,
                        HasWebframe = position.HasWebframeSpecified && position.HasWebframe
                    };

                girderPositions.LocationList.Add(girderPosition);

            }
        }

        /// <summary>
        /// Sets each unspecified web stiffener, aft bracket or forward bracket material of the hmx
        /// end connections to -1. It then adds the end connections to the ship data library and
        /// rewrites the end connection ids in every converted cross section using the returned id
        /// map. Stops before any id rewriting when the hmx has no cross sections or end
        /// connections, or when the library update returns false.
        /// </summary>
        private static void HmxImportEndconnections(HullModel hmxModel, ShipData shipData, CrossSectionComponent csc)
        {
            if (hmxModel.CrossSections == null || hmxModel.GlobalData?.EndConnections == null)
            {
                return;
            }

            List<EndConnection> hmxEndconnections = hmxModel.GlobalData.EndConnections.ToList();

            foreach (EndConnection endconnection in hmxEndconnections)
            {
                // The Specified flags tell an absent value from a real one. An absent material is
                // set to -1 rather than left at its default value.
                if (!endconnection.mWebStiffenerMaterialSpecified)
                {
                    endconnection.mWebStiffenerMaterial = -1;
                }

                if (!endconnection.mAftBracketMaterialSpecified)
                {
                    endconnection.mAftBracketMaterial = -1;
                }

                if (!endconnection.mFwdBracketMaterialSpecified)
                {
                    endconnection.mFwdBracketMaterial = -1;
                }
            }

            List<string> endconnectionNames;
            Dictionary<int, int> endconnectionIds;
            if (!HmxHelper.UpdateLibraryFromUsedEndConnections(hmxEndconnections, shipData, out endconnectionNames,
                out endconnectionIds, true, false))
            {
                return;
            }

            //Update csc with new ids
            foreach (MCrossSectionExtent extent in csc.CrossSectionExtents)
            {
                foreach (MCrossSection crossSection in extent.CrossSections)
                {
                    HmxHelper.UpdateEndconnectionIds(crossSection, endconnectionIds);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as the end connection import, but for slots. The three
        /// unspecified slot materials become -1, the slots are added to the library as shear
        /// connections, and slot ids are rewritten in every converted cross section.
        /// </summary>
        private static void HmxImportSlots(HullModel hmxModel, ShipData shipData, CrossSectionComponent csc)
        {
            if (hmxModel.CrossSections == null || hmxModel.GlobalData?.Slots == null)
            {
                return;
            }

            List<Slot> hmxSlots = hmxModel.GlobalData.Slots.ToList();

            foreach (Slot slot in hmxSlots)
            {
                if (!slot.mMat1Specified)
                {
                    slot.mMat1 = -1;
                }

                if (!slot.mMat2Specified)
                {
                    slot.mMat2 = -1;
                }

                if (!slot.mMatFlangeSpecified)
                {
                    slot.mMatFlange = -1;
                }
            }

            List<string> slotNames;
            Dictionary<int, int> slotIds;
            if (!HmxHelper.UpdateLibraryFromUsedShearConnections(hmxSlots, shipData, out slotNames, out slotIds, false))
            {
                return;
            }

            //Update csc with new ids
            foreach (MCrossSectionExtent extent in csc.CrossSectionExtents)
            {
                foreach (MCrossSection crossSection in extent.CrossSections)
                {
                    HmxHelper.UpdateSlotIds(crossSection, slotIds);
                }
            }
        }

        /// <summary>
        /// Adds the hmx materials to the ship data library and gets back an id map. It applies that
        /// map first to the hmx end connections and slots, when present, and then to every
        /// converted cross section. Stops without remapping anything when cross sections or
        /// materials are missing, or when the library update returns false.
        /// </summary>
        private static void HmxImportMaterials(HullModel hmxModel, ShipData shipData, CrossSectionComponent csc)
        {
            if (hmxModel.CrossSections == null || hmxModel.GlobalData?.Materials == null)
            {
                return;
            }

            List<string> materialNames;
            Dictionary<int, int> materialIds;
            if (!HmxHelper.UpdateLibraryFromUsedMaterials(hmxModel.GlobalData.Materials.ToList(), shipData,
                    out materialNames, out materialIds))
            {
                return;
            }

            // The map is applied to the hmx end connections and slots before they are imported,
            // which is why ImportHmx runs this method before the other two library steps.
            if (hmxModel.GlobalData?.EndConnections != null)
            {
                HmxHelper.UpdateMaterialsInEndConnections(hmxModel.GlobalData.EndConnections.ToList(), materialIds);
            }

            if (hmxModel.GlobalData?.Slots != null)
            {
                HmxHelper.UpdateMaterialsInShearConnections(hmxModel.GlobalData.Slots.ToList(), materialIds);
            }

            //Update csc with new ids
            foreach (MCrossSectionExtent extent in csc.CrossSectionExtents)
            {
                foreach (MCrossSection crossSection in extent.CrossSections)
                {
                    HmxHelper.UpdateMaterialIds(crossSection, materialIds);
                }
            }
        }

        /// <summary>
        /// Copies ice class data from a CSRH or RV5 ship data item into the ship data's ice class
        /// row. When a field is unspecified it falls back to a default: 0 for most values, false
        /// for flags, 2 for the abrasion increment and controllable pitch for the propeller type.
        /// The mid and forward water line x positions fall back to 0.5 and 1 times mLpp. Other item
        /// types, or an item without ice class data, change nothing.
        /// </summary>
        private static void HmxImportIceClassData(HullModel hmxModel, ShipData shipData)
        {
            IceClassDataType hmxIceClass = null;

            switch (hmxModel.ShipData.Item)
            {
                case CSRHType _:
                    hmxIceClass = (hmxModel.ShipData.Item as CSRHType)?.IceClassData;
                    break;
                case RV5Type _:
                    hmxIceClass = (hmxModel.ShipData.Item as RV5Type)?.IceClassData;
                    break;
            }


            if (hmxIceClass != null)
            {
                ShipDataDS.CIceClassDataAttrRow iceClassAttr = shipData.CsisShipData.CIceClassDataAttr;
                double length = shipData.CsisShipData.CVesselPrincipleDataAttr.mLpp;

                iceClassAttr.mShipLengthAtUiwl = hmxIceClass.ShipLengthLiSpecified
                    ? (double)hmxIceClass.ShipLengthLi
                    : 0;
                iceClassAttr.mForeFootAftPos = hmxIceClass.ForeFootAftPosSpecified
                    ? (double)hmxIceClass.ForeFootAftPos
                    : 0;
                iceClassAttr.mBowDblBottomHeight = hmxIceClass.DoubleBottomHeightSpecified
                    ? (double)hmxIceClass.DoubleBottomHeight
                    : 0;
                iceClassAttr.mIceDisplacementUpperWl = hmxIceClass.IceDisplacementUpperWlSpecified
                    ? hmxIceClass.IceDisplacementUpperWl
                    : 0;
                iceClassAttr.mIceDisplacementLowerWl = hmxIceClass.IceDisplacementLowerWlSpecified
                    ? hmxIceClass.IceDisplacementLowerWl
                    : 0;


                // The upper and lower ice water lines must each already hold at least three rows,
                // indexed aft 0, mid 1 and forward 2.
                iceClassAttr.GetCUpperIceClassWaterLineRows()[0].mXpos = hmxIceClass.UiwlAftSpecified
                    ? (double)hmxIceClass.UiwlAft
                    : 0;
                iceClassAttr.GetCUpperIceClassWaterLineRows()[0].mZpos = hmxIceClass.UiwlAftZSpecified
                    ? (double)hmxIceClass.UiwlAftZ
                    : 0;

                iceClassAttr.GetCLowerIceClassWaterLineRows()[0].mXpos = hmxIceClass.LiwlAftSpecified
                    ? (double)hmxIceClass.LiwlAft
                    : 0;
                iceClassAttr.GetCLowerIceClassWaterLineRows()[0].mZpos = hmxIceClass.LiwlAftZSpecified
                    ? (double)hmxIceClass.LiwlAftZ
                    : 0;


                // For example, with mLpp 200 and no mid or forward point in the file, the mid x
                // defaults to 100 and the forward x to 200, while their z values default to 0.
                iceClassAttr.GetCUpperIceClassWaterLineRows()[1].mXpos = hmxIceClass.UiwlMidSpecified
                    ? (double)hmxIceClass.UiwlMid
                    : 0.5 * length;
                iceClassAttr.GetCUpperIceClassWaterLineRows()[1].mZpos = hmxIceClass.UiwlMidZSpecified
                    ? (double)hmxIceClass.UiwlMidZ
                    : 0;

                iceClassAttr.GetCLowerIceClassWaterLineRows()[1].mXpos = hmxIceClass.LiwlMidSpecified
                    ? (double)hmxIceClass.LiwlMid
                    : 0.5 * length;
                iceClassAttr.GetCLowerIceClassWaterLineRows()[1].mZpos = hmxIceClass.LiwlMidZSpecified
                    ? (double)hmxIceClass.LiwlMidZ
                    : 0;

                iceClassAttr.GetCUpperIceClassWaterLineRows()[2].mXpos = hmxIceClass.UiwlFwdSpecified
                    ? (double)hmxIceClass.UiwlFwd
                    : length;
                iceClassAttr.GetCUpperIceClassWaterLineRows()[2].mZpos = hmxIceClass.UiwlFwdZSpecified
                    ? (double)hmxIceClass.UiwlFwdZ
                    : 0;

                iceClassAttr.GetCLowerIceClassWaterLineRows()[2].mXpos = hmxIceClass.LiwlFwdSpecified
                    ? (double)hmxIceClass.LiwlFwd
                    : length;
                iceClassAttr.GetCLowerIceClassWaterLineRows()[2].mZpos = hmxIceClass.LiwlFwdZSpecified
                    ? (double)hmxIceClass.LiwlFwdZ
                    : 0;


                // This branch only ever sets the ice breaker notation. When the ship is not an ice
                // breaker, the existing notation, possibly set by the rule migration, stays as it
                // is.
                if ((hmxIceClass.IsIceBreakerSpecified && hmxIceClass.IsIceBreaker))
                {
                    shipData.CsisShipData.CVesselClassNotationsAttr.mShipTypeNotation =
                        (int)ShipTypeNotationsRV5.Types.IceBreaker;
                }

                iceClassAttr.mIsDesignedForAsternOperation = hmxIceClass.IsIntendedForAsternOperationSpecified &&
                                                             hmxIceClass.IsIntendedForAsternOperation;
                iceClassAttr.mHasTrusterOrPoddedPropulsion =
                    hmxIceClass.IsPoddedPropulsionSpecified && hmxIceClass.IsPoddedPropulsion;
                iceClassAttr.mHasEffectiveProtection =
                    hmxIceClass.HasEffectiveProtectionSpecified && hmxIceClass.HasEffectiveProtection;
                iceClassAttr.mAbrasionCorrIncrement = hmxIceClass.AbrasionIncrementSpecified
                    ? (double)hmxIceClass.AbrasionIncrement
                    : 2;

                iceClassAttr.mPropellerDiameter = hmxIceClass.PropellerDiameterSpecified
                    ? (double)hmxIceClass.PropellerDiameter
                    : 0;
                iceClassAttr.mBowIsDesignedForIce = hmxIceClass.BowIsDesignedForIceSpecified &&
                                                    hmxIceClass.BowIsDesignedForIce;

                iceClassAttr.mUiwlParallelAftX = hmxIceClass.UiwlParallelAftXSpecified
                    ? (double)hmxIceClass.UiwlParallelAftX
                    : 0;
                iceClassAttr.mUiwlParallelFwdX = hmxIceClass.UiwlParallelFwdXSpecified
                    ? (double)hmxIceClass.UiwlParallelFwdX
                    : 0;
                iceClassAttr.mLiwlParallelAftX = hmxIceClass.LiwlParallelAftXSpecified
                    ? (double)hmxIceClass.LiwlParallelAftX
                    : 0;
                iceClassAttr.mLiwlParallelFwdX = hmxIceClass.LiwlParallelFwdXSpecified
                    ? (double)hmxIceClass.LiwlParallelFwdX
                    : 0;

                iceClassAttr.mWaterLineAngleAtB4 = hmxIceClass.WaterLineAngleAtB4Specified
                    ? hmxIceClass.WaterLineAngleAtB4 
                    : 0;
                iceClassAttr.mLiwlWaterLineAngleAtB4 = hmxIceClass.WaterLineAngleAtB4LowerWlSpecified
                    ? hmxIceClass.WaterLineAngleAtB4LowerWl 
                    : 0;
                iceClassAttr.mStemRakeAtCl = hmxIceClass.StemRakeAtClSpecified
                        ? hmxIceClass.StemRakeAtCl
                        : 0; 
                iceClassAttr.mLiwlStemRakeAtCl = hmxIceClass.StemRakeAtClLowerWlSpecified 
                        ? hmxIceClass.StemRakeAtClLowerWl 
                        : 0;
                iceClassAttr.mStemRakeAtB4 = hmxIceClass.StemRakeAtB4Specified 
                        ? hmxIceClass.StemRakeAtB4 
                        : 0; 
                iceClassAttr.mLiwlStemRakeAtB4 = hmxIceClass.StemRakeAtB4LowerWlSpecified 
                        ? hmxIceClass.StemRakeAtB4LowerWl 
                        : 0;
                iceClassAttr.mUiwlBowWaterLineAreaAwf = hmxIceClass.UpperIceWlBowAreaSpecified 
                        ? hmxIceClass.UpperIceWlBowArea 
                        : 0;
                iceClassAttr.mLiwlBowWaterLineAreaAwf = hmxIceClass.LowerIceWlBowAreaSpecified 
                        ? hmxIceClass.LowerIceWlBowArea 
                        : 0;
                iceClassAttr.mIcePropellerType = hmxIceClass.IcePropellerTypeSpecified 
                        ? (int)hmxIceClass.IcePropellerType 
                        : (int)PropellerType.ControllablePitch;
                iceClassAttr.mNumberOfPropellers = hmxIceClass.NumberOfPropellersSpecified 
                        ? hmxIceClass.NumberOfPropellers 
                        : 0;
                iceClassAttr.mPropellerDiameter = hmxIceClass.PropellerDiameterSpecified 
                        ? (double)hmxIceClass.PropellerDiameter 
                        : 0;
                iceClassAttr.mActualMachineryPower = hmxIceClass.ActMachineryPowerSpecified 
                        ? hmxIceClass.ActMachineryPower 
                        : 0;

                // Assigns the updated ship data back to the IceClassData model. The flare and deck
                // opening imports end in the same way with their own models.
                shipData.IceClassData.CsisShipData = shipData.CsisShipData;
            }
        }


        /// <summary>
        /// Runs only when the hmx has moment and shear force curves. Each hmx curve is added with a
        /// new GUID key and its values. Then, inside a BeginInit/EndInit block, both curve tables
        /// are cleared, a temporary ship initialises its own moment and shear force curves, its
        /// tables are merged in, and shipData.Curves is reloaded from the data set.
        /// </summary>
        private static void HmxImportStillWaterData(HullModel hmxModel, ShipData shipData, CsisShip ship)
        {
            if (hmxModel.MomentsAndShearForces != null)
            {

                MomentAndShearForceCurves[] curves = hmxModel.MomentsAndShearForces;
                ShipDataDS.CMomentAndShearForceCurvesDataTable curveTable = shipData.CsisShipData.DataSet.CMomentAndShearForceCurvesTable;
                ShipDataDS.CCurveValuesDataTable valuesTable = shipData.CsisShipData.DataSet.CCurveValuesTable;
                foreach (MomentAndShearForceCurves curve in curves)
                {
                    // Each curve row gets a new GUID string as its key and true as its final
                    // argument.
                    ShipDataDS.CMomentAndShearForceCurves c = curveTable.AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(), curve.mShipType, curve.mBendingOrShear, curve.mStillWaterOrWave,
                        curve.mCondition, curve.mHogOrSag, curve.mDescription, curve.mCurveType, curve.mAllowUserCurve, curve.mIndex, curve.mAllowRuleCurve, true);

                    foreach (CurveValues s in curve.Curves)
                    {
                        valuesTable.AddCCurveValues(c, s.mFrame, s.mXAP, s.mK, s.mValueByRule, s.mValueByUser, s.mIsUserDefined);
                    }
                }

                shipData.CsisShipData.DataSet.BeginInit();
                // The temporary ship hosts the curve initialisation, so the command returned for
                // it works on that ship's tables rather than on shipData's.
                CsisShip tempShip = ClassicHelpers.MakeCsisShip(null);
                CommonCommand_HullGirderLoads initCurveCommand = new ResetCurves(new CurveViewModel()).GetCurveCmd(tempShip);
                shipData.CsisShipData.DataSet.CCurveValuesTable.Clear();
                shipData.CsisShipData.DataSet.CMomentAndShearForceCurvesTable.Clear();
                // The null-conditional skips initialisation when no command is returned. In that
                // case the merge below copies the temporary ship's tables as they were built.
                initCurveCommand?.InitializeMomentAndShearForceCurves(true);
                shipData.CsisShipData.DataSet.CMomentAndShearForceCurvesTable.Merge(tempShip.ShipData.DataSet.CMomentAndShearForceCurvesTable);
                shipData.CsisShipData.DataSet.CCurveValuesTable.Merge(tempShip.ShipData.DataSet.CCurveValuesTable);
                // The Curves model is refreshed from the data set before EndInit closes the block.
                new MomentAndShearForceLoader().LoadData(shipData.Curves, shipData.CsisShipData.DataSet);
                shipData.CsisShipData.DataSet.EndInit();
            }
        }

        /// <summary>
        /// Only RV5 ship data carries flare data. mHasLargeFlare becomes false when unspecified.
        /// The four flare values are copied only when it is true, so a ship without a large flare
        /// keeps its previous values and shipData.FlareArea is not reassigned.
        /// </summary>
        private static void HmxImportFlareAreaData(HullModel hmxModel, ShipData shipData, CsisShip ship)
        {
            if (!(hmxModel.ShipData.Item is RV5Type))
            {
                return;
            }

            FlareAreaType hmxData = (hmxModel.ShipData.Item as RV5Type)?.FlareArea;

            if (hmxData != null)
            {
                ShipDataDS.CVesselFlareAttr aftPerpData = shipData.CsisShipData.CVesselFlareAttr;
                aftPerpData.mHasLargeFlare = hmxData.mHasLargeFlareSpecified ? hmxData.mHasLargeFlare : false;
                if (aftPerpData.mHasLargeFlare)
                {
                    aftPerpData.mZDeckFP = hmxData.mZDeckFPSpecified ? hmxData.mZDeckFP : 0;
                    aftPerpData.mWaterplaneAreaAtTSC = hmxData.mWaterplaneAreaAtTSCSpecified ? hmxData.mWaterplaneAreaAtTSC : 0;
                    aftPerpData.mWLArea = hmxData.mWLAreaSpecified ? hmxData.mWLArea : 0;
                    aftPerpData.mDeckArea = hmxData.mDeckAreaSpecified ? hmxData.mDeckArea : 0;

                    shipData.FlareArea.CsisShipData = shipData.CsisShipData;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for RV5 large deck openings. The distance and torsional moment
        /// are copied only when openings are flagged, but ApplicableRules is reassigned whenever
        /// deck opening data exists.
        /// </summary>
        private static void HmxImportLargeDeckOpeningsData(HullModel hmxModel, ShipData shipData, CsisShip ship)
        {
            if (!(hmxModel.ShipData.Item is RV5Type))
            {
                return;
            }

            LargeDeckOpeningsType hmxData = (hmxModel.ShipData.Item as RV5Type)?.LargeDeckOpenings;

            if (hmxData != null)
            {
                ShipDataDS.CVesselClassNotationsAttr aftPerpData = shipData.CsisShipData.CVesselClassNotationsAttr;
                aftPerpData.mLargeDeckOpenings = hmxData.mLargeDeckOpeningsSpecified ? hmxData.mLargeDeckOpenings : false;
                if (aftPerpData.mLargeDeckOpenings)
                {
                    aftPerpData.mDistanceAPfwdERBhd = hmxData.mDistanceAPfwdERBhdSpecified ? hmxData.mDistanceAPfwdERBhd : 0;
                    aftPerpData.mMaxStaticTorsionalMoment = hmxData.mMaxStaticTorsionalMomentSpecified ? hmxData.mMaxStaticTorsionalMoment : 0;
                }

                shipData.ApplicableRules.CsisShipData = shipData.CsisShipData;
            }
        }

        /// <summary>
        /// Derived loading condition control whose constructor sets the inherited _ctrl to an
        /// EditCompartmentController bound to the cross section component and its ship. The
        /// inherited loading condition creation then works on that ship.
        /// </summary>
        private class LoadCondAndCompLoadsCtrWrapper : LoadCondAndCompLoadsCtrl
        {
            public LoadCondAndCompLoadsCtrWrapper(CrossSectionComponent csc)
            {
                _ctrl = new EditCompartmentController();
                _ctrl.CrossSectionComponent = csc;
                _ctrl.SelectedShip = csc.Ship;
            }

            public void CreateStandardFatigueLoadCond()
            {
                // ConditionType is set before the creation call, which then runs on the controller
                // prepared in the constructor and is passed false as given.
                ConditionType = ConditionTypeEnum.Fatigue;
                CreateStandardLoadingConditions(false);
            }
        }
    }
}
