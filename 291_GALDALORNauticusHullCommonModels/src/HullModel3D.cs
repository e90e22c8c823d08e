/*
 * Builds 2D scantling cross sections (MCrossSection) by cutting a 3D hull model with a transverse
 * plane at a longitudinal position. The model is held as lists of geometry parts and structural
 * parts. MakeMCrossSectionGeometry turns a geometry cut into nodes, panels, segments, dummy web
 * cutouts and, optionally, compartment cells. AddStructure then matches structural panel cuts to
 * those panels by concept surface name and lays plates, longitudinal stiffeners, cutouts and
 * transverse stiffeners along them by curve length. Public entry points either insert the result
 * into an existing CrossSectionComponent extent or create new extent rows in the ship data set,
 * while helpers find bulkhead positions, corrugated bulkhead clearances and a vessel outline
 * picture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Helpers.MouldedLine;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CommonModels.Builders;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CommonModels.Utils;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using PanelSides = GALDALOR.Commons.StructuralModel.Model.PanelSides;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;
using MCompartment = GALDALOR.Obrezo.Hull.CrossSection.MCompartment;
using Compartment = GALDALOR.Commons.SurfaceGeometry.Compartment;
using BoundingBox = GALDALOR.Commons.SurfaceGeometry.BoundingBox;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// Holds the geometry and structure part lists for one hull model and turns plane cuts of them
    /// into cross-section objects. Instances keep the lists for their lifetime, while most
    /// conversion helpers are static and take the parts as arguments.
    /// </summary>
    public class HullModel3D
    {
        /// <summary>
        /// Mapping ids, or volume texts, already warned about as unmapped compartments. Being
        /// static, it suppresses repeat warnings across all instances, and nothing in this class
        /// clears it.
        /// </summary>
        private static readonly List<string> _unmappedWarningList = new List<string>();

        /// <summary>
        /// Geometry parts that every geometry cut is taken from; the workspace constructor may have
        /// filtered it by script id.
        /// </summary>
        private readonly List<IGeometryPart> _geometry;
        /// <summary>
        /// Structural parts cut by AddStructure to place plates, stiffeners and cutouts on the
        /// geometry panels.
        /// </summary>
        private readonly List<IStructuralPart> _structure;
        /// <summary>
        /// Parameters of vertically corrugated transverse bulkheads. Their positions are compared
        /// with a cut position within 1 mm (0.001 m) by the dx* helpers, AddTrvCorrBhdIntersection
        /// and IsCorrugatedTrvBhd. Empty when the instance is built from explicit part lists.
        /// </summary>
        private readonly IEnumerable<VerticallyCorrugatedTransverseBulkhead> _verCorrTrvBhds;

        /// <summary>
        /// Backing field for EndConLib, created on first use.
        /// </summary>
        private EndConnectionLibrary _endConLib;

        /// <summary>
        /// The geometry parts in the model
        /// </summary>
        public IEnumerable<IGeometryPart> Geometry
        {
            get { return _geometry; }
        }

        /// <summary>
        /// The structure parts in the model
        /// </summary>
        public IEnumerable<IStructuralPart> Structure
        {
            get { return _structure; }
        }


        /// <summary>
        /// Constructor. Creates instance of hull model 3d from plugin models
        /// </summary>
        /// <param name="includeModelsWithScriptIds">List of script ids for models to include, all others are discarded.</param>
        public HullModel3D(List<string> includeModelsWithScriptIds = null)
        {
            // Geometry and structure lists come from the current workspace. The corrugated
            // bulkheads are gathered from every CrossSectionPart item in the workspace and are not
            // subject to the script id filter below.
            var workspace = PluginWorkspace.CurrentInstance();
            var geometryModels = workspace.GetGeometryItems();
            var structureModels = workspace.GetStructureItems();
            _verCorrTrvBhds = workspace.Items.OfType<CrossSectionPart>()
                .SelectMany(part => part.VerticallyCorrugatedTransverseBulkheads)
                .Where(bulkhead => bulkhead != null)
                .Select(bulkhead => bulkhead.BulkheadParameters).ToList();

            // A null filter keeps every model, while an empty list removes every PluginModelBase
            // model. Items that are not PluginModelBase are never removed, because they have no
            // ScriptableName to test.
            if (includeModelsWithScriptIds != null)
            {
                // Walking backwards lets RemoveAt drop an item without shifting the indices still
                // to be visited.
                for (var i = geometryModels.Count - 1; i >= 0; i--)
                {
                    var model = geometryModels[i] as PluginModelBase;
                    if (model != null)
                    {
                        if (!includeModelsWithScriptIds.Contains(model.ScriptableName))
                        {
                            geometryModels.RemoveAt(i);
                        }
                    }
                }

                for (var i = structureModels.Count - 1; i >= 0; i--)
                {
                    var model = structureModels[i] as PluginModelBase;
                    if (model != null)
                    {
                        if (!includeModelsWithScriptIds.Contains(model.ScriptableName))
                        {
                            structureModels.RemoveAt(i);
                        }
                    }
                }
            }
            _geometry = geometryModels;
            _structure = structureModels;
        }

        /// <summary>
        /// Constructor that creates the hull model from two providede enumberable
        /// collections of geometry parts and structure parts, respectively.
        /// </summary>
        public HullModel3D(IEnumerable<IGeometryPart> geometryParts, IEnumerable<IStructuralPart> structuralParts)
        {
            // Both inputs are copied into new lists. No corrugated transverse bulkheads are known
            // in this mode, so clearances are zero and AddTrvCorrBhdIntersection returns without
            // work.
            _geometry = geometryParts.ToList();
            _structure = structuralParts.ToList();
            _verCorrTrvBhds = new VerticallyCorrugatedTransverseBulkhead[0];
        }

        private EndConnectionLibrary EndConLib
        {
            // Created lazily on first read and then reused for every later structure cut made by
            // this instance.
            get { return _endConLib ?? (_endConLib = new EndConnectionLibrary()); }
        }

        /// <summary>
        /// Returns the bulkhead positions in whole millimetres, in ascending order because they are
        /// the keys of a SortedDictionary.
        /// </summary>
        public List<int> TransverseBulkheadPositionsMM()
        {
            return TransverseBulkheadPositions().Keys.ToList<int>();
        }

        /// <summary>
        /// Gets list of y positions from structural transverse bulheads.
        /// The value is rounded to nearest millimeter.
        /// A sorted dictionary between rounded positions and surface that represents
        /// a transverse bulkhead is returned.
        /// </summary>
        /// <returns>List of y positions rounded to nearest millimeter,
        ///  if no structural bulkhead were found an empty list is returned
        /// </returns>
        internal SortedDictionary<int, Surface> TransverseBulkheadPositions()
        {
            // Classifies each surface of every GeometryPart by its X extent. A surface thinner
            // than 1e-3 in X is a flat transverse plane, keyed by its X rounded to the millimetre
            // (12.3456 m gives 12346). Any other surface contributes both of its X ends. When two
            // or more flat planes exist, only they are returned. With fewer, their positions are
            // merged into the end positions. On duplicate keys the first surface seen is kept.
            var unmatchedGeometryPositions = new SortedDictionary<int, Surface>();
            var trvBhdGeometryPositions = new SortedDictionary<int, Surface>();

            foreach (var gpart in _geometry)
            {
                if (gpart is GeometryPart)
                {
                    foreach (var surface in ((GeometryPart)gpart).Surfaces)
                    {
                        var bbox = surface.GetBoundingBox();
                        if (Math.Abs(bbox.MaxPoint.X - bbox.MinPoint.X) < 1e-3)
                        {
                            var temp = (int)Math.Round(bbox.MinPoint.X*1000.0, 0);
                            if (!unmatchedGeometryPositions.ContainsKey(temp))
                            {
                                unmatchedGeometryPositions.Add(temp, surface);
                            }
                        }
                        else
                        {
                            var xmin = (int)Math.Round(bbox.MinPoint.X*1000.0, 0);
                            var xmax = (int)Math.Round(bbox.MaxPoint.X * 1000.0, 0);

                            if (!trvBhdGeometryPositions.ContainsKey(xmin))
                            {
                                trvBhdGeometryPositions.Add(xmin, surface);
                            }

                            if (!trvBhdGeometryPositions.ContainsKey(xmax))
                            {
                                trvBhdGeometryPositions.Add(xmax, surface);
                            }
                        }
                    }
                }
            }

            // With zero or one flat plane the surface ends are needed as positions too; the single
            // plane is added only where no end already has that key.
            if (unmatchedGeometryPositions.Count < 2)
            {
                foreach (var x in unmatchedGeometryPositions)
                {
                    if (!trvBhdGeometryPositions.ContainsKey(x.Key))
                    {
                        trvBhdGeometryPositions.Add(x.Key, x.Value);
                    }
                }
                return trvBhdGeometryPositions;
            }

            return unmatchedGeometryPositions;
        }

        /// <summary>
        /// Cuts the model at pos and inserts the resulting scantling cross section into the
        /// component's extent that covers pos, returning the new cross section.
        /// </summary>
        public MCrossSection InsertXIntersection(LongitudinalPos pos, CrossSectionComponent csc)
        {
            // Returns null without touching the component when the component is missing or has no
            // extent covering the position.
            if (csc == null)
            {
                return null;
            }

            var extent = csc.GetExtentAtPos(pos);
            if (extent == null)
            {
                return null;
            }

            // Messages from the structure step go to the component's own error list; the new cross
            // section is then placed into the extent found above.
            var mcs = GetXIntersection(csc.Ship, pos, csc.Errors);

            csc.InsertScantling(extent, mcs);

            return mcs;
        }

        /// <summary>
        /// Convenience overload that discards both intersection results.
        /// </summary>
        private MCrossSection GetXIntersection(CsisShip ship, LongitudinalPos pos, System.ComponentModel.BindingList<Common.Message> messagesBindingList)
        {
            Intersection2D geometryIntersection;
            Intersection2D structureIntersection;
            return GetXIntersection(ship, pos, messagesBindingList, out geometryIntersection, out structureIntersection);
        }

        /// <summary>
        /// Main cut routine. It prefers the first CrossSectionPart for the bounding box and for the
        /// default centreline deck height, which is that part's XStart in millimetres. Otherwise it
        /// falls back to the first geometry item that is a StructuralPart and uses the position
        /// itself. It throws when neither gives a bounding box. It returns null, with both outs
        /// null, when a sole geometry part does not span the position or when the geometry cut is
        /// empty. With includeStructure false, structureIntersection stays null.
        /// </summary>
        private MCrossSection GetXIntersection(CsisShip ship, LongitudinalPos pos, System.ComponentModel.BindingList<Common.Message> messagesBindingList,
            out Intersection2D geometryIntersection, out Intersection2D structureIntersection, bool includeStructure = true)
        {
            BoundingBox bbox = null;
            var plugin = this._geometry.FirstOrDefault(x => x is CrossSectionPart) as CrossSectionPart;
            double defaultDeckHeightCL;
            if (plugin != null)
            {
                bbox = plugin.BoundingBox;
                defaultDeckHeightCL = plugin.XStart.ValueInMillimeter;
            }
            else
            {
                var sPlugin = this._geometry.FirstOrDefault(x => (x is global::GALDALOR.Commons.StructuralModelConcept.StructuralPart)) as global::GALDALOR.Commons.StructuralModelConcept.StructuralPart;
                if (sPlugin != null)
                {
                    bbox = sPlugin.BoundingBox;
                }
                defaultDeckHeightCL = pos.mmPosD;
            }

            if (bbox == null)
            {
                throw new NullReferenceException("Could not find structure to intersect.");
            }

            // The range check runs only with exactly one geometry part. A position is accepted
            // from Tolerance.Default aft of the box start up to Tolerance.Snap short of its end.
            // With several parts no range check is made, and an empty cut is the only guard.
            if (_geometry.Count == 1)
            {
                // Check if pos are allowed
                if (pos.mPosD < bbox.MinPoint.X - Tolerance.Default || pos.mPosD > bbox.MaxPoint.X - Tolerance.Snap)
                {
                    LogService.ErrorMessage(Constants.LogServiceCalculateCategory, "Error: The specified position (" + pos.Frame + ") is outside the extension of the cross section.");
                    geometryIntersection = null;
                    structureIntersection = null;
                    return null;
                }
            }

            // A cut within 0.05 m of the aft end of the box is moved 0.05 m forward. For example,
            // a position of 10.02 m with a box starting at 10.0 m is cut at 10.07 m.
            var xPosition = pos.mPosD;
            if (Math.Abs(pos.mPosD - bbox.MinPoint.X) <= 0.05)
            {
                xPosition = pos.mPosD + 0.05;
            }

            // The projection built here is reused for the structure cut through its P1.X
            // coordinate.
            var projection = global::GALDALOR.Commons.StructuralModel.Helpers.ScantlingsIntersectHelper.GetXProjectionAt(xPosition);
            
            geometryIntersection = ScantlingsIntersectHelper.IntersectX(_geometry, null, projection);

            structureIntersection = null;
            if (geometryIntersection.IsEmpty())
            {
                return null;
            }

            // Radii must be copied onto the cut segments before MakeMCrossSectionGeometry reads
            // them; otherwise curved segments are rebuilt only from their curve points.
            UpdateIntersectionCurvesRadius(geometryIntersection);

            // + - 10 potentialLayoutChangeXpts
            var cs_start_pos = pos - 10.0;
            // The frames of these two shifted positions become the start and end frames of the new
            // extent.
            var cs_end_pos = pos + 10.0;


            //Add Structure
            MCrossSection result = MakeMCrossSectionGeometry(geometryIntersection, ship, pos, cs_start_pos.Frame, cs_end_pos.Frame, defaultDeckHeightCL, false, _geometry);

            EndConnectionLibrary endConLibrary = null;
            // The end connection library is used only for a cross-section plugin that is not a
            // general cross section; otherwise null is passed on to stiffener creation.
            if (plugin != null && !plugin.IsGeneralCrossSection)
            {
                endConLibrary = EndConLib;
            }

            if (includeStructure)
            {
                structureIntersection = AddStructure(projection.P1.X, messagesBindingList, result, _structure, _geometry, endConLibrary);
            }
            
            //Makes sure all panels have different names. Needed for 3D model creation
            Model3DBuilder.MakePanelNamesUnique(result);
            Model3DBuilder.MakePanelScriptIdsUnique(result);

            // Refreshes the ship's CSIS geometry points for every 2D compartment of the geometry
            // cut; this runs whether or not structure was included.
            UpdateCsisCompartmentsGeometryPoints(geometryIntersection, ship);
            return result;
        }

        /// <summary>
        /// Copies fillet radii from the single cross-section plugin onto curved segments of a
        /// geometry cut. Only panels made of exactly two general panels with equal segment counts
        /// are read. Of those, only curved segments with a positive radius whose ends match the
        /// other general panel within Tolerance.Snap are kept. The plugin's Y and Z are compared
        /// with the cut's 2D X and Y through CreateCoordinateKey, and the first radius stored for a
        /// key wins. Nothing happens unless there is exactly one geometry part and it is a
        /// CrossSectionPart.
        /// </summary>
        private void UpdateIntersectionCurvesRadius(Intersection2D geometryIntersection)
        {
            if (_geometry.Count == 1)
            {
                var plugin = _geometry.First() as CrossSectionPart;
                if (plugin != null)
                {
                    var startEndPos = new Dictionary<string, double>();
                    foreach (var panel in plugin.GetLongitudinalPanels())
                    {
                        if (panel.GeneralPanels.Count == 2 &&
                            panel.GeneralPanels[0].UVSegments.Count == panel.GeneralPanels[1].UVSegments.Count)
                        {
                            for (var i = 0; i < panel.GeneralPanels[0].UVSegments.Count; ++i)
                            {
                                var s1 = panel.GeneralPanels[0].UVSegments[i];
                                var s2 = panel.GeneralPanels[1].UVSegments[i];

                                if (!s1.IsStraight.Value && s1.Radius.ValueInMillimeter > 0 &&
                                    Math.Abs(s1.GeometrySegment.Start.Y - s2.GeometrySegment.Start.Y) <
                                    Tolerance.Snap &&
                                    Math.Abs(s1.GeometrySegment.Start.Z - s2.GeometrySegment.Start.Z) <
                                    Tolerance.Snap &&
                                    Math.Abs(s1.GeometrySegment.End.Y - s2.GeometrySegment.End.Y) <
                                    Tolerance.Snap &&
                                    Math.Abs(s1.GeometrySegment.End.Z - s2.GeometrySegment.End.Z) <
                                    Tolerance.Snap)
                                {
                                    var key = CreateCoordinateKey(s1.GeometrySegment.Start.Y, s1.GeometrySegment.Start.Z,
                                        s1.GeometrySegment.End.Y, s1.GeometrySegment.End.Z);

                                    if (!startEndPos.ContainsKey(key))
                                    {
                                        startEndPos.Add(key, s1.Radius.ValueInMeter);
                                    }
                                }
                            }
                        }
                    }

                    // Only segments with more than two curve points, that is curves, are looked
                    // up; a segment whose key is absent keeps its own radius.
                    foreach (var p in geometryIntersection.Panels)
                    {
                        var intersection2DPanel = p as PanelIntersection;
                        if (intersection2DPanel != null)
                        {
                            foreach (var s in intersection2DPanel.Segments)
                            {
                                var seg = s as Segment2D;
                                if (seg != null && seg.CurvePoints.Count > 2)
                                {
                                    var key = CreateCoordinateKey(seg.StartNode.Point.X, seg.StartNode.Point.Y,
                                        seg.EndNode.Point.X, seg.EndNode.Point.Y);
                                    double radius;
                                    if (startEndPos.TryGetValue(key, out radius))
                                    {
                                        seg.RadiusInMeter = radius;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same radius transfer as UpdateIntersectionCurvesRadius, but onto plate
        /// segments of a structure cut. It requires exactly one CrossSectionPart among the geometry
        /// parts, which may include other parts. A null part list also returns early, because the
        /// null count does not equal 1.
        /// </summary>
        private static void UpdateStructureIntersectionCurvesRadius(IEnumerable<IGeometryPart> geometryParts, Intersection2D structureIntersection)
        {
            var cspList = geometryParts != null ? geometryParts.OfType<CrossSectionPart>().ToList() : null;
            if (cspList?.Count != 1)
            {
                return;
            }

            var plugin = cspList[0];
            
            var startEndPos = new Dictionary<string, double>();
            foreach (var panel in plugin.GetLongitudinalPanels())
            {
                if (panel.GeneralPanels.Count == 2 &&
                    panel.GeneralPanels[0].UVSegments.Count == panel.GeneralPanels[1].UVSegments.Count)
                {
                    for (var i = 0; i < panel.GeneralPanels[0].UVSegments.Count; ++i)
                    {
                        var s1 = panel.GeneralPanels[0].UVSegments[i];
                        var s2 = panel.GeneralPanels[1].UVSegments[i];

                        if (!s1.IsStraight.Value && s1.Radius.ValueInMillimeter > 0 &&
                            Math.Abs(s1.GeometrySegment.Start.Y - s2.GeometrySegment.Start.Y) <
                            Tolerance.Snap &&
                            Math.Abs(s1.GeometrySegment.Start.Z - s2.GeometrySegment.Start.Z) <
                            Tolerance.Snap &&
                            Math.Abs(s1.GeometrySegment.End.Y - s2.GeometrySegment.End.Y) <
                            Tolerance.Snap &&
                            Math.Abs(s1.GeometrySegment.End.Z - s2.GeometrySegment.End.Z) <
                            Tolerance.Snap)
                        {
                            var key = CreateCoordinateKey(s1.GeometrySegment.Start.Y, s1.GeometrySegment.Start.Z,
                                s1.GeometrySegment.End.Y, s1.GeometrySegment.End.Z);

                            if (!startEndPos.ContainsKey(key))
                            {
                                startEndPos.Add(key, s1.Radius.ValueInMeter);
                            }
                        }
                    }
                }
            }

            foreach (var p in structureIntersection.Panels)
            {
                foreach (var plateIntersection in p.Plates)
                {
                    foreach (var seg in plateIntersection.Segments)
                    {
                        if (seg.CurvePoints.Count > 2)
                        {
                            var segment2D = seg as Segment2D;
                            if (segment2D != null)
                            {
                                string key;

                                // Plate segments may lack start or end nodes; the key is then
                                // built from the first and last curve points instead.
                                if (seg.StartNode != null && seg.EndNode != null)
                                {
                                    key = CreateCoordinateKey(seg.StartNode.Point.X, seg.StartNode.Point.Y,
                                                seg.EndNode.Point.X, seg.EndNode.Point.Y);
                                }
                                else
                                {
                                    var lastIndex = seg.CurvePoints.Count - 1;
                                    key = CreateCoordinateKey(seg.CurvePoints[0].X, seg.CurvePoints[0].Y,
                                        seg.CurvePoints[lastIndex].X, seg.CurvePoints[lastIndex].Y);
                                }

                                double radius;
                                if (startEndPos.TryGetValue(key, out radius))
                                {
                                    segment2D.RadiusInMeter = radius;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a lookup key from two 2D points, each coordinate rounded to three decimals with
        /// midpoints away from zero. For example, y1 = 1.23449 and y1 = 1.2341 both become 1.234.
        /// Numbers are joined with the current culture's format, and every key on both sides of a
        /// lookup is built here.
        /// </summary>
        private static string CreateCoordinateKey(double y1, double z1, double y2, double z2)
        {
            return Math.Round(y1, 3, MidpointRounding.AwayFromZero)
                   + ";" + Math.Round(z1, 3, MidpointRounding.AwayFromZero)
                   + ";" + Math.Round(y2, 3, MidpointRounding.AwayFromZero)
                   + ";" + Math.Round(z2, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Public wrapper that collects messages in a local list and writes each one to the console
        /// instead of returning it; the geometry intersection is discarded.
        /// </summary>
        public MCrossSection GetCrossSectionAndIntersectionAtXPosition(CsisShip csisShip, LongitudinalPos pos, out Intersection2D structureIntersection, bool includeStructure = true)
        {
            System.ComponentModel.BindingList<Common.Message> errors = new System.ComponentModel.BindingList<Common.Message>();
            Intersection2D geometryIntersection;
            var result = this.GetXIntersection(csisShip,pos, errors, out geometryIntersection, out structureIntersection, includeStructure);
            foreach (var message in errors)
            {
                Console.WriteLine(message);
            }
            return result;
        }

        /// <summary>
        /// Creates a new scantling cross section for the range between two positions and registers
        /// it as a new extent of the component. The cut is taken wherever FindWidestIntersection
        /// finds geometry, and null is returned when none is found.
        /// </summary>
        public MCrossSection AddXIntersection(LongitudinalPos startAft, LongitudinalPos stopFwd, CrossSectionComponent csc, bool includeStructure = true)
        {
            CsisShip ship = csc.Ship;
            // Midpoint in metres: from 100000 mm to 120000 mm gives (100000 + 10000) / 1000 = 110
            // m. midShip is half the ship's Lpp and decides which way FindWidestIntersection
            // searches.
            double midXm = (startAft.mmPos + (stopFwd.mmPos - startAft.mmPos) / 2) / 1000;
            double midShip = ship.ShipData.CVesselPrincipleDataAttr.mLpp / 2;

            Intersection2D geometry2D;
            double mPos;
            FindWidestIntersection(startAft, stopFwd, midXm, midShip, out geometry2D, out mPos);
            if (geometry2D.IsEmpty())
            {
                return null;
            }

            //Make empty MCrossSection to read all setting/Scantling 
            MCrossSection result = MakeMCrossSectionGeometry(geometry2D, ship, new LongitudinalPos(null, mPos), startAft.Frame, stopFwd.Frame, -100000.0, false, null);

            // Builds a script id unique among all cross sections already in the component;
            // MakeCrossSectionExtent later sets ScriptId again from
            // csc.GetUniqueScantlingScriptId.
            List<string> scriptIDs = new List<string>();
            foreach (var extent in csc.CrossSectionExtents)
            {
                foreach (var cs in extent.CrossSections)
                {
                    scriptIDs.Add(cs.ScriptId);
                }
            }
            result.ScriptId = MPilotObject.GetUniqueScriptID(scriptIDs.ToArray(), "Scantling");

            // The extent index is one past the current count, which gives a name such as
            // CrossSection3 when two extents exist.
            MakeCrossSectionExtent(result, csc, csc.CrossSectionExtents.Count + 1);

            if (includeStructure)
            { //Add Structure
                // Structure is cut at the chosen position mPos, which may differ from the
                // midpoint, and this path always passes the end connection library.
                AddStructure(mPos, csc.Errors, result, this._structure, this._geometry, this.EndConLib);
            }
            
            return result;


        }

        /// <summary>
        /// Registers a cross section in the ship data set and in the component. It adds a
        /// CCrossSectPositions row named from the index. For each end it reuses a
        /// CTransBulkPositions row whose mPos equals the first extent's frame, or creates one named
        /// with an Aft or Fwd suffix, and links the row by script id. The first extent of mcs must
        /// exist. A second MExtent with the same frames and a new GUID script id is appended, and a
        /// new MCrossSectionExtent holding mcs is added to the component.
        /// </summary>
        public static MCrossSection MakeCrossSectionExtent(MCrossSection mcs, CrossSectionComponent csc, int index)
        {
            //Save to csingenerate.db
            ShipDataDS.CCrossSectPositionsRow c = csc.Ship.ShipData.DataSet.CCrossSectPositions.NewCCrossSectPositionsRow();
            c.mName = "CrossSection" + index;
            c.mScriptID = MPilotObject.GetUniqueScriptID(c.mName);

            string startPos = c.mScriptID + "Aft";
            string endPos = c.mScriptID + "Fwd";

            MCrossSectionExtent newExtend;
            ShipDataDS.CTransBulkPositionsRow startPosition;
            // The frame text is quoted inside a DataTable filter expression; EscapeFilterValue
            // doubles any quotes in it so the filter still parses.
            ShipDataDS.CTransBulkPositionsRow[] startRows = csc.Ship.ShipData.DataSet.CTransBulkPositions.Select("mPos = '" + EscapeFilterValue(mcs.Extents[0].FromFrameNo) + "'") as ShipDataDS.CTransBulkPositionsRow[];
            if (startRows != null && startRows.Length > 0) {
                startPosition = startRows[0];
                startPos = startPosition.mScriptID;
            }
            else
            {
                // With no existing position row for the frame, a new one is named with the
                // generated script id plus Aft.
                startPosition = csc.Ship.ShipData.DataSet.CTransBulkPositions.NewCTransBulkPositionsRow();
                startPosition.mName = startPos;
                startPosition.mScriptID = startPos;
                startPosition.mPos = mcs.Extents[0].FromFrameNo;
                csc.Ship.ShipData.DataSet.CTransBulkPositions.AddCTransBulkPositionsRow(startPosition);
            }

            ShipDataDS.CTransBulkPositionsRow endPosition;
            ShipDataDS.CTransBulkPositionsRow[] endRows = csc.Ship.ShipData.DataSet.CTransBulkPositions.Select("mPos = '" + EscapeFilterValue(mcs.Extents[0].ToFrameNo) + "'") as ShipDataDS.CTransBulkPositionsRow[];
            if (endRows != null && endRows.Length > 0)
            {
                endPosition = endRows[0];
                endPos = endPosition.mScriptID;
            }
            else
            {
                endPosition = csc.Ship.ShipData.DataSet.CTransBulkPositions.NewCTransBulkPositionsRow();
                endPosition.mName = endPos;
                endPosition.mScriptID = endPos;
                endPosition.mPos = mcs.Extents[0].ToFrameNo;
                csc.Ship.ShipData.DataSet.CTransBulkPositions.AddCTransBulkPositionsRow(endPosition);
            }


            

            c.mPosStart = startPos;
            c.mPosEnd = endPos;

            csc.Ship.ShipData.DataSet.CCrossSectPositions.AddCCrossSectPositionsRow(c);
            // Overwrites any script id the caller assigned to mcs.
            mcs.ScriptId = csc.GetUniqueScantlingScriptId();

            newExtend = new MCrossSectionExtent { ScriptId = c.mScriptID, Name = c.mScriptID, Extent = { FromFrameNo = mcs.Extents[0].FromFrameNo, ToFrameNo = mcs.Extents[0].ToFrameNo } };
            mcs.Extents.Add(new MExtent { FromFrameNo = mcs.Extents[0].FromFrameNo, ToFrameNo = mcs.Extents[0].ToFrameNo, ScriptId = System.Guid.NewGuid().ToString() });
            newExtend.CrossSections.Add(mcs);
            csc.CrossSectionExtents.Add(newExtend);
            return mcs;
        }

        /// <summary>
        /// Doubles every single quote for use inside a quoted DataTable filter literal, so Fr'12
        /// becomes Fr''12.
        /// </summary>
        private static string EscapeFilterValue(object value)
        {
            return Convert.ToString(value)?.Replace("'", "''");
        }

        /// <summary>
        /// Adds a cross section for a vertically corrugated transverse bulkhead lying within 1 mm
        /// of xpos; when several match, the last one wins. Centreline heights of the inner bottom
        /// and deck are read from a geometry cut at the same x and converted from metres to
        /// millimetres to build the bulkhead's 2D geometry. The first panel of the created cross
        /// section receives the corrugation dimensions and the right-hand corrugation side. Any
        /// exception is written to the console and logged as a warning.
        /// </summary>
        public void AddTrvCorrBhdIntersection(LongitudinalPos xpos, CrossSectionComponent csc, string csExtentScriptId)
        {
            try
            {
                VerticallyCorrugatedTransverseBulkhead verCorrTrvBhd = null;
                foreach (var corrTrvBhd in this._verCorrTrvBhds)
                {
                    if (Math.Abs(corrTrvBhd.XPosition.ValueInMeter - xpos.mPosD) < 0.001)
                    {
                        verCorrTrvBhd = corrTrvBhd;
                    }
                }

                if (verCorrTrvBhd == null)
                {
                    return;
                }

                // An empty cut leaves no heights to build the bulkhead between, so the method
                // returns without adding anything.
                var geoIntersection = ScantlingsIntersectHelper.IntersectX(this._geometry, null, xpos.mPosD);

                if (geoIntersection.IsEmpty())
                {
                    return;
                }

                var innerBottomHeight = geoIntersection.InnerBottomHeightCL();
                var deckHeight = geoIntersection.DeckHeightCL();

                var tranBulkGeometry = CorrBulkheadHelper.Make2dlxGeometryForTypTransBulkhead(verCorrTrvBhd, innerBottomHeight*1000,
                    deckHeight*1000, csc.Ship, xpos);

                var mPanel = ConvertHMX.MakeOneTypTransBhd(csc, csc.CrossSectionExtents.Count + 1, tranBulkGeometry, xpos.Frame, csExtentScriptId).Panels.First();
                mPanel.S1VCorrug = verCorrTrvBhd.VerticalCorrugation.FlangeWidth.ValueInMillimeter;
                mPanel.S2VCorrug = verCorrTrvBhd.VerticalCorrugation.WidthProj.ValueInMillimeter;
                mPanel.hVCorrug = verCorrTrvBhd.VerticalCorrugation.Height.ValueInMillimeter;
                mPanel.VCorrugSide = MEnumSegmentSide.MRight;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not make transverse corrugated bulkhead. " + ex.Message);
                Utilities.Log.Warn("Could not make transverse corrugated bulkhead.", ex);
            }
        }

        /// <summary>
        /// Chooses where to cut between startAft and stopFwd and returns the cut and its position
        /// in metres. A range wholly forward of midship is probed from its aft end moving forward,
        /// and one wholly aft of midship from its forward end moving aft, so the cut lies at the
        /// end nearer midship. A range spanning midship compares three cuts by their largest
        /// absolute Y. Probes keep clear of corrugated transverse bulkheads at the ends by the dx*
        /// clearances plus 0.01 m. If nothing is found, g is an empty cut and the caller must check
        /// IsEmpty.
        /// </summary>
        private void FindWidestIntersection(LongitudinalPos startAft, LongitudinalPos stopFwd, double midXm, double midShip, out Intersection2D g, out double mPos)
        {
            var t = .01;

            double end_pos_tbhd_aft = dxAftOfCorrTrvBhd(stopFwd);
            double start_pos_tbhd_fwd = dxFwdOfCorrTrvBhd(startAft);

            // Example: startAft 100 m, stopFwd 110 m, midShip 90 m and no bulkheads. The first
            // probe is at 100.01 m; if that is empty, probes follow at 101, 102 and so on up to,
            // but not including, 110 m.
            if (startAft.mPosD >= midShip)
            {
                t += start_pos_tbhd_fwd;
                g = ScantlingsIntersectHelper.IntersectX(this._geometry, null, startAft.mPosD + t);
                if (!g.IsEmpty())
                {
                    mPos = startAft.mPosD + t;
                    return;
                }
                // Stepping restarts from the clearance without the 0.01 m, and ++ raises the
                // position by 1 m before each probe, so the first stepped probe is one metre past
                // that point.
                mPos = startAft.mPosD + start_pos_tbhd_fwd;
                while (g.IsEmpty() && ++mPos < stopFwd.mPosD - end_pos_tbhd_aft)
                {
                    g = ScantlingsIntersectHelper.IntersectX(this._geometry, null, mPos);
                }
            }
            else
                if (stopFwd.mPosD <= midShip)
                {
                    t += end_pos_tbhd_aft;
                    g = ScantlingsIntersectHelper.IntersectX(this._geometry, null, stopFwd.mPosD - t);
                    if (!g.IsEmpty())
                    {
                        mPos = stopFwd.mPosD - t;
                        return;
                    }
                    mPos = stopFwd.mPosD - end_pos_tbhd_aft;
                    while (g.IsEmpty() && --mPos > startAft.mPosD + start_pos_tbhd_fwd)
                    {
                        g = ScantlingsIntersectHelper.IntersectX(this._geometry, null, mPos);
                    }
                }
                else
                {
                    // Three probes are taken: just forward of the aft end, at the midpoint, and
                    // just aft of the forward end, each kept clear of corrugated bulkheads at the
                    // ends.
                    var geoIntersection1 = ScantlingsIntersectHelper.IntersectX(this._geometry, null, startAft.mPosD + t + start_pos_tbhd_fwd);
                    var geoIntersection2 = ScantlingsIntersectHelper.IntersectX(this._geometry, null, midXm);
                    var geoIntersection3 = ScantlingsIntersectHelper.IntersectX(this._geometry, null, stopFwd.mPosD - t - end_pos_tbhd_aft);

                    var maxAbsY1 = geoIntersection1.MaxAbsY();
                    var maxAbsY2 = geoIntersection2.MaxAbsY();
                    var maxAbsY3 = geoIntersection3.MaxAbsY();

                    // On a tie with the middle cut, the middle cut wins. The returned mPos for the
                    // end cuts includes the bulkhead clearance used to make them.
                    if(maxAbsY2 < maxAbsY1){
                        g = geoIntersection1;
                        mPos = startAft.mPosD + t + start_pos_tbhd_fwd;
                    } else if (maxAbsY2 < maxAbsY3){
                        g = geoIntersection3;
                        mPos = stopFwd.mPosD - t - end_pos_tbhd_aft;
                    } else {
                        g = geoIntersection2;
                        mPos = midXm;
                    }
                }
        }

        /// <summary>
        /// Returns the clearance in metres forward of a corrugated transverse bulkhead lying within
        /// 1 mm of xpos, or 0 when none does. For both the top and inner bottom stools it adds the
        /// right width, half the mid width and half the corrugation height, then returns the
        /// larger. For WidthRight 1.0, WidthMid 0.4 and Height 0.8 this is 1.0 + 0.2 + 0.4 = 1.6 m.
        /// </summary>
        private double dxFwdOfCorrTrvBhd(LongitudinalPos xpos)
        {
            foreach (VerticallyCorrugatedTransverseBulkhead bulkhead in this._verCorrTrvBhds)
            {
                if (Math.Abs(bulkhead.XPosition.ValueInMeter - xpos.mPosD) < 0.001)
                {
                    var distTop = bulkhead.StoolTop.WidthRight.ValueInMeter + bulkhead.StoolTop.WidthMid.ValueInMeter/2.0 + bulkhead.VerticalCorrugation.Height.ValueInMeter/2.0;
                    var distBtm = bulkhead.StoolInnerBottom.WidthRight.ValueInMeter + bulkhead.StoolInnerBottom.WidthMid.ValueInMeter/2.0 + bulkhead.VerticalCorrugation.Height.ValueInMeter/2.0;

                    return Math.Max(distTop, distBtm);
                }
            }
            return 0.0;
        }

        /// <summary>
        /// Returns the clearance in metres aft of a corrugated transverse bulkhead within 1 mm of
        /// xpos, or 0 when none does. It uses the left stool widths and subtracts half the
        /// corrugation height. WidthLeft 1.0, WidthMid 0.4 and Height 0.8 give 1.0 + 0.2 - 0.4 =
        /// 0.8 m, and the larger of the top and bottom values is returned.
        /// </summary>
        private double dxAftOfCorrTrvBhd(LongitudinalPos xpos)
        {
            foreach (VerticallyCorrugatedTransverseBulkhead bulkhead in this._verCorrTrvBhds)
            {
                if (Math.Abs(bulkhead.XPosition.ValueInMeter - xpos.mPosD) < 0.001)
                {
                    var distTop = bulkhead.StoolTop.WidthLeft.ValueInMeter + bulkhead.StoolTop.WidthMid.ValueInMeter / 2.0 - bulkhead.VerticalCorrugation.Height.ValueInMeter / 2.0;
                    var distBtm = bulkhead.StoolInnerBottom.WidthLeft.ValueInMeter + bulkhead.StoolInnerBottom.WidthMid.ValueInMeter / 2.0 - bulkhead.VerticalCorrugation.Height.ValueInMeter / 2.0;

                    return Math.Max(distTop, distBtm);
                }
            }
            return 0.0;
        }


        /// <summary>
        /// Thin pass-through to GetRadiusOfArcSegmentInMillimeter; every caller in this class goes
        /// through this name.
        /// </summary>
        static double GetRadius(Segment2D seg, IPoint2D ip1, IPoint2D ip2, out MEnumRotationDirection rotDir)
        {
            return GetRadiusOfArcSegmentInMillimeter(seg, ip1, ip2, out rotDir);
        }


        /// <summary>
        /// Returns the radius in millimetres and the rotation direction for the part of seg between
        /// two curve points. It returns 0 with NoRotation for a seg of two curve points or when no
        /// arc centre is found. A radius already set on seg in metres is used as is. Otherwise the
        /// mean distance from the centre to both points is used, and an arc whose radius exceeds 20
        /// times its chord is treated as straight. The local value stays in metres until the final
        /// multiplication by 1000.
        /// </summary>
        static double GetRadiusOfArcSegmentInMillimeter(Segment2D seg, IPoint2D ip1, IPoint2D ip2, out MEnumRotationDirection rotDir)
        {
            rotDir = MEnumRotationDirection.NoRotation;
            double radiusInMillimeter = 0;
            if (seg.CurvePoints.Count > 2) // Curvesegment. 
            {
                // Curvesegment. Radius is equal of distance from point on arc to center of arc.
                Point2D p1 = ip1 as Point2D;
                Point2D p2 = ip2 as Point2D;
                Point2D centerInArc = IntersectHelper.FindCenterInArcSegment(seg, p1, p2);
                if (centerInArc != null)
                {
                   var vp1k1 = new Vector3D(centerInArc.X - ip1.X, centerInArc.Y - ip1.Y, 0);
                   var vp2k2 = new Vector2D(centerInArc.X - ip2.X, centerInArc.Y - ip2.Y);

                    var v12 = new Vector3D(ip2.X - ip1.X, ip2.Y - ip1.Y, 0);

                    // The Z of the cross product of the chord and the vector to the centre gives
                    // the turn: a positive value maps to Clockwise, zero or negative to
                    // CounterClockwise.
                    var cp = Vector3D.CrossProduct(v12, vp1k1).Z;
                    if (cp > 0)
                    {
                        rotDir = MEnumRotationDirection.Clockwise;
                    }
                    else
                    {
                        rotDir = MEnumRotationDirection.CounterClockwise;
                    }
                  
                    if (seg.RadiusInMeter > 0)
                    {
                        radiusInMillimeter = seg.RadiusInMeter;
                    }
                    else
                    {  
                        // Example: centre distances of 0.50 and 0.52 m give 0.51 m. With a chord
                        // of 0.02 m the ratio is 25.5, which exceeds 20, so the piece becomes
                        // straight.
                        radiusInMillimeter = (vp1k1.Length + vp2k2.Length) / 2;
                        
                        if (v12.Length != 0 && radiusInMillimeter/v12.Length > 20)
                        {
                            radiusInMillimeter = 0;
                            rotDir = MEnumRotationDirection.NoRotation;
                        }
                    }
                }
            }
            
            // A stored radius of 0.5 m leaves here as 500 mm.
            return radiusInMillimeter * 1000; // From meter to millimeter
        }

        /// <summary>
        /// Returns the highest Y among segment end nodes lying within 0.0005 of the centreline (X =
        /// 0), or defaultValue when no node is there. Double.MinValue marks that nothing has been
        /// found yet.
        /// </summary>
        private static double GetDeckHeightCL(Intersection2D geometry, double defaultValue)
        {
            double deckHeightCL = Double.MinValue;
            foreach (var p in geometry.Panels)
            {
                foreach (
                    Segment2D seg2D in p.Segments.OfType<Segment2D>())
                {
                    if (Math.Abs(seg2D.StartNode.Point.X) < 0.0005)
                    {
                        if (seg2D.StartNode.Point.Y > deckHeightCL)
                        {
                            deckHeightCL = seg2D.StartNode.Point.Y;
                        }
                    }
                    if (Math.Abs(seg2D.EndNode.Point.X) < 0.0005)
                    {
                        if (seg2D.EndNode.Point.Y > deckHeightCL)
                        {
                            deckHeightCL = seg2D.EndNode.Point.Y;
                        }
                    }
                }
            }

            if (deckHeightCL == Double.MinValue)
            {
                return defaultValue;
            }

            return deckHeightCL;
        }

        /// <summary>
        /// Converts a geometry cut into an MCrossSection: nodes, one MPanel per cut panel,
        /// MSegments along each panel, estimated position codes, dummy cutouts on non-watertight
        /// webs, symmetry, and left and right compartment ids. When addCompartments is true it also
        /// builds compartments with cells linked to the segments. Cut coordinates in metres become
        /// millimetres. The geometry list is used only for the name and for corrugated longitudinal
        /// bulkhead data; null gives an empty name part and no corrugation data.
        /// </summary>
        public static MCrossSection MakeMCrossSectionGeometry(Intersection2D geometry2D, CsisShip ship, LongitudinalPos longitudinalPos, string startFrame, string endFrame
            , double firstAftInmm
            , bool addCompartments = false
            , List<IGeometryPart> geometry = null)
        {
            double filbgg = 0, kll = 0, kml = 0;

            //rename "geometry" to Name 
            string geometryNames = geometry != null ? string.Join(" ", geometry.Select(a => a.Name)) : string.Empty;
            if (!string.IsNullOrEmpty(longitudinalPos.Frame))
            {
                geometryNames = "(" + longitudinalPos.Frame + ") "+ geometryNames;
            }
            
            MCrossSection mcs = new MCrossSection()
                {
                    IsFromNEO = true,
                    Name = geometryNames,
                    XPos = longitudinalPos.mmPosD
                };

            mcs.AddExtent(startFrame, endFrame, 0);

            mcs.FirstAftInmm = firstAftInmm;

            // The centreline deck height, or the ship's D when no node lies on the centreline, is
            // multiplied by 1000 and passed to position code estimation.
            var deckHeightCL = GetDeckHeightCL(geometry2D, ship.ShipData.GetDouble(AttrShip.IDAD_SHIP_D)) * 1000;



            //Make mCR_Panel
            double tol = MConst.TOLERANCE;

            // This bool is created because some test data have translated profiles with 2D as N/A
            // and some data is not well defined
            // This bool will hopefully help to separate if the geometry is created correctly relative to MCR.
            bool pointsOnPanelBorders = geometry2D.Panels.Any(delegate(IPanelIntersection pan)
                                                            {
                                                                return
                                                                    pan.Segments.OfType<Segment2D>().Any(
                                                                        delegate(Segment2D seg)
                                                                        {
                                                                            return seg.SegmentInfo?.FunctionType ==
                                                                                   EnumSurfaceFunctionType
                                                                                       .StandRolledProfile || seg.SegmentInfo?.FunctionType ==
                                                                                   EnumSurfaceFunctionType
                                                                                       .FabricatedProfile || seg.SegmentInfo?.FunctionType ==
                                                                                   EnumSurfaceFunctionType
                                                                                       .PlateStrake || seg.SegmentInfo?.FunctionType ==
                                                                                   EnumSurfaceFunctionType
                                                                                       .CornerSeam;
                                                                        });
                                                            });

            // Each distinct cut node gets an MNode in millimetres. When pointsOnPanelBorders is
            // true, a node within MConst.TOLERANCE of an existing MNode in both coordinates reuses
            // that MNode, so panels that touch at slightly different points share one node.
            // Otherwise every distinct Node2D gets its own MNode.
            Dictionary<Node2D, MNode> dict = new Dictionary<Node2D, MNode>();
            foreach (Node2D node2D in geometry2D.Panels.SelectMany((IPanelIntersection p) => p.Segments).SelectMany(delegate(ISegment2D s)
            {
                var startNode = s.StartNode as Node2D;
                var endNode = s.EndNode as Node2D;
                return new[]
                    {
                        startNode,
                        endNode
                    };
            }).Where(n => n != null).Distinct().ToList<Node2D>())
            {
                MNode newMCRNode = new MNode(((node2D.Point.X * 1000)), ((node2D.Point.Y * 1000)));

                List<MNode> equalNodes = null;
                if (pointsOnPanelBorders)
                {
                    equalNodes =
                        mcs.Nodes.FindAll(
                            delegate(MNode node)
                                {
                                    return Math.Abs(newMCRNode.Y - node.Y) <= tol &&
                                           Math.Abs(newMCRNode.Z - node.Z) <= tol;
                                });
                }
                if (equalNodes == null || equalNodes.Count == 0)
                {
                    mcs.AddNode(newMCRNode);
                    dict.Add(node2D, newMCRNode);
                }
                else
                {
                    dict.Add(node2D, equalNodes[0]);
                }
            }

            Dictionary<Segment2D, List<MSegment>> segmentDict = new Dictionary<Segment2D, List<MSegment>>();
            var leftRightQueue = new List<KeyValuePair<MSegment, ISegment2D>>();
            // The loop requires every panel in the cut to be a PanelIntersection.
            foreach (IPanelIntersection panel in geometry2D.Panels)
            {
                PanelIntersection pPanel = panel as PanelIntersection;
                MPanel mPanel = new MPanel(pPanel.SurfaceConceptName);
                string panelName = pPanel.Name ?? pPanel.SurfaceName;
                mcs.AddPanel(mPanel, panelName);

                // Preserve original surface name, if present (needed for Division of panels and cutouts).
                mPanel.ExternalName = panel.SurfaceName;

                // Some girders are detected from right to left instead of left to right, flip these girders
                UpdateGirderPanelDirection(pPanel);

                // This start node is read after UpdateGirderPanelDirection, which may have
                // reversed the panel, and it begins the chain of MSegments built below.
                MNode oldMCRNode = dict[(pPanel.Segments[0].StartNode as Node2D)];

                // Corrugation data is found by matching the cut panel's surface name against
                // corrugated longitudinal bulkheads of the cross-section plugins in geometry.
                var corrugatedBulkheadData =
                    GetVerticallyCorrugatedLongitudinalBulkheadData(geometry, panel.SurfaceName);
                if (corrugatedBulkheadData != null)
                {
                    mPanel.hVCorrug = corrugatedBulkheadData.VerticalCorrugation.Height.ValueInMillimeter;
                    mPanel.S1VCorrug = corrugatedBulkheadData.VerticalCorrugation.FlangeWidth.ValueInMillimeter;
                    mPanel.S2VCorrug = corrugatedBulkheadData.VerticalCorrugation.WidthProj.ValueInMillimeter;
                    //set ends factor
                    corrugatedBulkheadData.MomentFactor.ResolveEffectiveFbdg(ship, corrugatedBulkheadData.LoadModel, out filbgg, out kll, out kml);
                    mPanel.mUpperVCorrug = filbgg;
                    mPanel.mMidVCorrug = kll;
                    mPanel.mLowerVCorrug = kml;
                    mPanel.CorrugationInCompression = corrugatedBulkheadData.CorrugationInCompression;
                    mPanel.LoadModelCorrug = corrugatedBulkheadData.LoadModel;
                }
                // Efficiencies start at 100 percent; AddStructure may replace them with values
                // from the structural panels.
                mPanel.BendingEfficiency = 100;
                mPanel.ShearEfficiency = 100;
                foreach (ISegment2D s2d in pPanel.Segments)
                {
                    Segment2D seg = s2d as Segment2D;
                    List<MSegment> segments = new List<MSegment>();
                    // Chain state: oldMCRNode is the end of the last MSegment built, and
                    // newMCRNode is the mapped end node of this cut segment.
                    MNode newMCRNode = dict[(s2d.EndNode as Node2D)];
                    IPoint2D previousPoint = s2d.CurvePoints[0];

                    MEnumRotationDirection rotDir = MEnumRotationDirection.NoRotation;

                    // A segment without a stored radius is split at each interior curve point into
                    // its own MSegment, each with a radius computed from its two points. A segment
                    // with a stored radius skips this loop and becomes a single circular MSegment
                    // from the last node to its end node; RadiusInMeter 0.5 gives a 500 mm arc.
                    if (Math.Abs(seg.RadiusInMeter) < Tolerance.Default)
                    {
                        for (var i = 1; i < s2d.CurvePoints.Count - 1; i++)
                        {
                            Point2D point = s2d.CurvePoints[i] as Point2D;

                            MNode newMCRNodeFromPoint = new MNode((point.X * 1000), point.Y * 1000);

                            // Interior points are added as new nodes without the tolerance merge
                            // used for end nodes.
                            mcs.AddNode(newMCRNodeFromPoint);

                            double radius = GetRadius(seg, previousPoint, point, out rotDir);
                            MEnumForm form = MEnumForm.Straight;
                            // Radii of 1 mm or less are treated as straight.
                            if (Math.Abs(radius) > 1) // 1 millimeter
                            {
                                form = MEnumForm.Circular;
                            }

                            MSegment mSeg = new MSegment(mPanel, oldMCRNode, newMCRNodeFromPoint, form, radius, rotDir);
                            segments.Add(mSeg);

                            ConvertFunctionTypes.SetEstimatePositionCodes(mSeg, seg, deckHeightCL);
                            leftRightQueue.Add(
                                new KeyValuePair<MSegment, ISegment2D>(mSeg, s2d));

                            oldMCRNode = newMCRNodeFromPoint;
                            previousPoint = point;
                        }
                    }
                    Point2D pointEnd = s2d.CurvePoints[s2d.CurvePoints.Count - 1] as Point2D;
                    double radiusEnd = GetRadius(seg, previousPoint, pointEnd, out rotDir);
                    MEnumForm formEnd = MEnumForm.Straight;
                    if (Math.Abs(radiusEnd) > 1) // 1 millimeter
                    {
                        formEnd = MEnumForm.Circular;
                    }
                    MSegment mSegEnd = new MSegment(mPanel, oldMCRNode, newMCRNode, formEnd, radiusEnd, rotDir);
                    segments.Add(mSegEnd);

                    ConvertFunctionTypes.SetEstimatePositionCodes(mSegEnd, seg, deckHeightCL);
                    leftRightQueue.Add(new KeyValuePair<MSegment, ISegment2D>(mSegEnd, s2d));

                    // Keeps the MSegments of each cut segment so compartment cells can be
                    // assembled from them later. Each cut segment may occur only once across all
                    // panels, because Add throws on a duplicate key.
                    segmentDict.Add(seg, segments);

                    var segment2d = s2d as Segment2D;
                    // Only non-watertight segments are considered for a dummy web cutout, and only
                    // when the last MSegment is wider than 100.
                    if (segment2d.SegmentInfo != null && !segment2d.SegmentInfo.IsWaterTight)
                    {
                        // Rule s3-21 from NSC140 for dynamic girders need Cutout in web to be defined
                        bool isCutoutInWeb = false;
                        if (mSegEnd.Breadth > 100)
                        {
                            double startcd = mSegEnd.CurveDistance;
                            double endcd = mSegEnd.getEndCurveDistance();
                            foreach (MCutOut cut in mPanel.Cutouts)
                            {
                                double cutoutEndcd = cut.DistSeg_EndPoint();
                                double cutoutStartcd = cut.DistSeg_StartPoint();
                                if (cutoutEndcd > startcd && cutoutStartcd < endcd)
                                {
                                    isCutoutInWeb = true;
                                    break;
                                }
                            }
                            const double cutOutWidth = 0.1;
                            if (!isCutoutInWeb)
                            {
                                double clampedCutoutWitdh = (mSegEnd.Breadth < 2 * cutOutWidth) ? mSegEnd.Breadth / 2 : cutOutWidth;
                                // The dummy is centred on the last MSegment: start 1000 and
                                // breadth 800 with width 0.1 give 1000 + 400 - 0.05 = 1399.95.
                                // AddStructure later renames, moves and resizes a dummy when a
                                // real cutout starts inside it.
                                double clampedCutoutStart = startcd + mSegEnd.Breadth / 2 - clampedCutoutWitdh / 2;
                                MCutOut cutOut = mPanel.AddCutOut(clampedCutoutStart, MEnumDistRef.DISTCURVE,clampedCutoutWitdh);
                                cutOut.Name = "Dummy";
                            }
                        }
                    }
                    oldMCRNode = newMCRNode;
                }
            }
            //Calculate Span
            double minY = 9.999e100;
            double maxY = -9.999e100;
            foreach (MPanel mPanel in mcs.Panels)
            {
                foreach (MSegment mSeg in mPanel.Segments)
                {
                    minY = Math.Min(minY, mSeg.StartPoint.Y);
                    minY = Math.Min(minY, mSeg.EndPoint.Y);

                    maxY = Math.Max(maxY, mSeg.StartPoint.Y);
                    maxY = Math.Max(maxY, mSeg.EndPoint.Y);
                }
            }

            // IsSymmetric is true when HasStarboardExtent finds no starboard extent in the segment
            // Y range, converted back from millimetres to metres.
            mcs.IsSymmetric = !BoundingBoxSymmetryExtensions.HasStarboardExtent(minY / 1000, maxY / 1000);

            // Compartment ids are assigned only now, because SetLeftRightCompartment reads
            // IsSymmetric, which needs every segment to exist.
            foreach (var tup in leftRightQueue)
            {
                SetLeftRightCompartment(tup.Key, tup.Value, ship);
            }

            if (addCompartments == true)
            {
                //Create Cell Dictionary, map Cell2D objecs to MCell object, so the references and context to the cells can be defined on the MCell
                Dictionary<Cell2D, MCell> cell2dToMCellDictionary = new Dictionary<Cell2D, MCell>();

                // Cells of each compartment that is not outside become MCells; a compartment
                // without any cell holding segments is not added.
                foreach (ICompartment2D cmp in geometry2D.Compartments)
                {
                    var compartment2D = cmp as Compartment2D;
                    if (!compartment2D.IsOutside())
                    {
                        bool compartmentAdded = false;
                        List<MCell> mcadcadCells = new List<MCell>();
                        foreach (var cell in compartment2D.Cells)
                        {
                            MCell mCell = new MCell(); //Create an empty MCell
                            if (cell.Segments.Count > 0)
                            {
                                // A Cell2D met again keeps its first MCell in the map.
                                if (!cell2dToMCellDictionary.Keys.Contains(cell))
                                {
                                    cell2dToMCellDictionary.Add((Cell2D)cell, mCell);
                                }
                                
                                compartmentAdded = true;
                                mcadcadCells.Add(mCell);

                                // segCell starts as the cell's last segment, so the first
                                // segment's direction is judged against the segment that precedes
                                // it around the cell.
                                ISegment2D segCell = cell.Segments.Last();

                                foreach (Segment2D segCompartment in cell.Segments.OfType<Segment2D>())
                                {
                                    if (segmentDict.ContainsKey(segCompartment))
                                    {
                                        // A segment whose start touches either end of the previous
                                        // cell segment runs with the cell, so its MSegments are
                                        // added in order; otherwise they are added in reverse.
                                        bool isSameSegDir = segCompartment.StartNode.Point.DistanceTo(segCell.StartNode.Point) < Tolerance.Snap || segCompartment.StartNode.Point.DistanceTo(segCell.EndNode.Point) < Tolerance.Snap;
                                        List<MSegment> mSegs = segmentDict[segCompartment];
                                        if (isSameSegDir)
                                        {
                                            foreach (MSegment mSeg in mSegs)
                                            {
                                                mCell.Segments.Add(mSeg);
                                            }
                                        }
                                        else
                                        {
                                            for (int i = mSegs.Count - 1; i > -1; i--)
                                            {
                                                MSegment mSeg = mSegs[i];
                                                mCell.Segments.Add(mSeg);
                                            }
                                        }
                                    }
                                    segCell = segCompartment;
                                }
                            }
                        }
                        if (compartmentAdded)
                        {
                            // The compartment uses its CSIS id as ScriptId text and links to its
                            // cells and to this cross section.
                            var mCompartment = new MCompartment();
                            mCompartment.CSISCompID = compartment2D.CsisCompartment;
                            mCompartment.ScriptId = compartment2D.CsisCompartment.ToString();
                            if (compartment2D.Compartment3D != null) 
                            {
                                mCompartment.Simplified = compartment2D.Compartment3D.Simplified;
                            }

                            mcs.Compartments.Add(mCompartment);
                            mCompartment.Cells.AddRange(mcadcadCells); //All compartments with cells holds references to MCells
                            mCompartment.CrossSection = mcs; //this compartmen also holds a reference to this cross-section/MCrossSection
                        }
                    }
                }

                //Make references between MCell<->MSegment<->MPanel
                foreach (Segment2D segPanel in segmentDict.Keys)
                {
                    // Each MSegment of a cut segment gets the MCells of the segment's left and
                    // right Cell2D; a cell never turned into an MCell stays null.
                    MCell leftMCell = null;
                    if (segPanel.LeftCell is Cell2D)
                    {
                        cell2dToMCellDictionary.TryGetValue(segPanel.LeftCell as Cell2D, out leftMCell); //Get references to the created Mcell based on the left Cell2D from the geometry
                    }

                    MCell rightMCell = null;
                    if (segPanel.RightCell is Cell2D)
                    {
                        cell2dToMCellDictionary.TryGetValue(segPanel.RightCell as Cell2D, out rightMCell); //Get references to the created Mcell based on the right Cell2D from the geometry
                    }

                    if (leftMCell != null || rightMCell != null)
                    {
                        foreach (MSegment directionalSegment in segmentDict[segPanel]) //for every side of a panel
                        {
                            directionalSegment.LeftCell = leftMCell; //make reference to MCell
                            directionalSegment.RightCell = rightMCell; //make reference to MCell
                        }
                    }
                }
            }


            return mcs;
        }

        /// <summary>
        /// Copies nodes, compartments, cells, panels and segments into a new cross section,
        /// remapping references to the copies through dictionaries; plates, stiffeners and other
        /// panel data are not copied. Nodes are paired by index, so every segment node must be in
        /// cs.Nodes, and every cell segment must belong to a panel. Any exception, including a
        /// missing node or segment, returns null instead of a partial copy.
        /// </summary>
        public static MCrossSection CreateSimpleMCrossSectionCopy(MCrossSection cs)
        {
            try
            {
                MCrossSection simpleCrossSection = new MCrossSection();

                //Nodes
                foreach (MNode node in cs.Nodes)
                {
                    simpleCrossSection.Nodes.Add(new MNode(node.Y, node.Z));
                }

                //Compartments and Cells
                var cellMap = new Dictionary<MCell, MCell>();

                foreach (MCompartment compartment in cs.Compartments)
                {
                    // Every copied compartment is created with the Normal compartment type.
                    MCompartment simpleCompartment = new MCompartment(simpleCrossSection, MEnumCompartmentType.MEnumCompartmentType_Normal);
                    simpleCompartment.CSISCompID = compartment.CSISCompID;
                    simpleCompartment.CSISCompChildID = compartment.CSISCompChildID;
                    simpleCompartment.Simplified = compartment.Simplified;
                    simpleCompartment.ScriptId = compartment.ScriptId;

                    simpleCrossSection.Compartments.Add(simpleCompartment);

                    foreach (MCell cell in compartment.Cells)
                    {
                        MCell newCell = new MCell();
                        newCell.Compartment = simpleCompartment;
                        simpleCompartment.Cells.Add(newCell);
                        cellMap.Add(cell, newCell);
                    }
                }

                //Panels
                var panelMap = new Dictionary<MSegment, MSegment>();

                foreach (MPanel panel in cs.Panels)
                {
                    MPanel simplePanel = new MPanel();
                    simpleCrossSection.Panels.Add(simplePanel);

                    foreach (MSegment segment in panel.Segments)
                    {
                        MNode startNode = simpleCrossSection.Nodes[cs.Nodes.IndexOf(segment.StartNode)];
                        MNode endNode = simpleCrossSection.Nodes[cs.Nodes.IndexOf(segment.EndNode)];
                        MSegment simpleSegment = new MSegment(simplePanel, startNode, endNode, segment.Form, segment.Radius, segment.RotationDirection);
                        simplePanel.Segments.Add(simpleSegment);

                        panelMap.Add(segment, simpleSegment);
                    }
                }

                //Set cell references
                foreach (MCell cell in cellMap.Keys)
                {
                    MCell newCell = cellMap[cell];

                    foreach (MSegment segment in cell.Segments)
                    {
                        MSegment simpleSegment = panelMap[segment];
                        newCell.Segments.Add(simpleSegment);

                        if (segment.RightCell != null)
                            simpleSegment.RightCell = cellMap[segment.RightCell];

                        if (segment.LeftCell != null)
                            simpleSegment.LeftCell = cellMap[segment.LeftCell];

                    }
                }

                return simpleCrossSection;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reverses a panel in place when it contains a segment with FunctionTypeLevel2 212 and its
        /// last end node joins more segments than its first start node. For example, 3 segments
        /// against 1 turns the panel round so it starts at the busier node. Segment order, each
        /// segment's nodes and each segment's curve points are all reversed, so the chain stays
        /// continuous. Panels with one segment, without such a segment, or whose end segments are
        /// not Segment2D are left as they are.
        /// </summary>
        private static void UpdateGirderPanelDirection(IPanelIntersection panel)
        {
            if (panel.Segments.Count <= 1)
            {
                return;
            }

            var isGirder = false;
            for (var i = 0; i < panel.Segments.Count && !isGirder; i++)
            {
                var lastSeg = panel.Segments[i] as Segment2D;
                if (lastSeg?.SegmentInfo != null && (int)lastSeg.SegmentInfo.FunctionTypeLevel2 == 212)
                    // Bulkhead vertical stiffener
                {
                    isGirder = true;
                }
            }

            if (!isGirder)
                return;

            // Check if segments needs to be replaced
            Segment2D starts = panel.Segments[0] as Segment2D;
            Segment2D ends = panel.Segments[panel.Segments.Count - 1] as Segment2D;

            if (ends?.EndNode.Segments.Count > starts?.StartNode.Segments.Count)
            {
                // Reverse order of segments
                List<ISegment2D> segmentList = panel.Segments.ToList();
                segmentList.Reverse();
                panel.Segments.Clear();

                for (int i = 0; i < segmentList.Count; i++)
                {
                    // Need startnode to become endnode, and endnode to become startnode
                    var segment = segmentList[i];
                    var startNode = segment.StartNode;
                    var endNode = segment.EndNode;

                    segment.StartNode = endNode;
                    segment.EndNode = startNode;

                    // Revere order of curve points. 
                    // StartNode = new endNode. EndNode = new startNode.
                    var curvePoints = segment.CurvePoints.ToList();
                    curvePoints.Reverse();
                    segment.CurvePoints.Clear();

                    for (int j = 0; j < curvePoints.Count; j++)
                    {
                        segment.CurvePoints.Add(curvePoints[j]);
                    }

                    panel.Segments.Add(segment);
                }
            }
        }

        /// <summary>
        /// Returns the parameters of the first corrugated longitudinal bulkhead whose panel surface
        /// name equals surfaceName, searching the CrossSectionPart items in order. Returns null for
        /// a null list or when nothing matches.
        /// </summary>
        private static VerticallyCorrugatedLongitudinalBulkhead GetVerticallyCorrugatedLongitudinalBulkheadData(
            IEnumerable<IGeometryPart> geometry, string surfaceName)
        {
            if (geometry == null)
            {
                return null;
            }

            foreach (var part in geometry)
            {
                var plugin = part as CrossSectionPart;
                if (plugin != null)
                {
                    foreach (var corrugatedBhd in plugin.VerticallyCorrugatedLongitudinalBulkheads)
                    {
                        if (corrugatedBhd.CorrugationPanel.Value.Surface.Name == surfaceName)
                        {
                            return corrugatedBhd.BulkheadParameters;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the CSIS compartment ids on both sides of an MSegment from the left and right cells
        /// of its cut segment. A side with no compartment keeps -1, and an internal compartment
        /// without a CSIS id gets -2.
        /// </summary>
        private static void SetLeftRightCompartment(MSegment mSeg, ISegment2D iseg, CsisShip ship)
        {
            int leftId = -1;
            int rightId = -1;
            Compartment leftCompartment = null;
            Compartment rightCompartment = null;
            if (iseg.LeftCell != null && iseg.LeftCell.Compartment2D != null)
            {
                leftId = iseg.LeftCell.Compartment2D.CsisCompartment;
                leftCompartment = (iseg.LeftCell.Compartment2D as Compartment2D)?.Compartment3D;
            }

            if (iseg.RightCell != null && iseg.RightCell.Compartment2D != null)
            {
                rightId = iseg.RightCell.Compartment2D.CsisCompartment;
                rightCompartment = (iseg.RightCell.Compartment2D as Compartment2D)?.Compartment3D;
            }

            // On the centreline of a symmetric section, a compartment whose 3D centre of gravity
            // has positive Y is also taken for the opposite side. A left cell's compartment then
            // sets the right id, and a right cell's compartment sets the left id. Both checks read
            // the original cells, so when both qualify the two ids are swapped.
            if (mSeg.Panel.CrossSection.IsSymmetric && mSeg.IsOnCL)
            {
                if (iseg.LeftCell != null && iseg.LeftCell.Compartment2D != null)
                {
                    var compartment2D = iseg.LeftCell.Compartment2D as Compartment2D;
                    if (compartment2D != null && compartment2D.Compartment3D != null
                        && compartment2D.Compartment3D.CgY > 0)
                    {
                        rightId = iseg.LeftCell.Compartment2D.CsisCompartment;
                        rightCompartment = (iseg.LeftCell.Compartment2D as Compartment2D)?.Compartment3D;
                    }
                }

                if (iseg.RightCell != null && iseg.RightCell.Compartment2D != null)
                {
                    var compartment2D = iseg.RightCell.Compartment2D as Compartment2D;
                    if (compartment2D != null && compartment2D.Compartment3D != null
                        && compartment2D.Compartment3D.CgY > 0)
                    {
                        leftId = iseg.RightCell.Compartment2D.CsisCompartment;
                        leftCompartment = (iseg.RightCell.Compartment2D as Compartment2D)?.Compartment3D;
                    }
                }
            }

            // An internal compartment without a CSIS id gets -2. A warning is logged once per
            // mapping id, or per volume text such as "with volume 1234.5", for the whole process
            // through the static list.
            if (leftId < 0 && leftCompartment != null && !leftCompartment.IsOutside)
            {
                string m = leftCompartment.GeometryMappingId ?? "with volume " + Math.Round(leftCompartment.Volume, 1).ToString(CultureInfo.InvariantCulture);
                if (!_unmappedWarningList.Contains(m))
                {
                    _unmappedWarningList.Add(m);
                    LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                        "Unmapped internal compartment found. Please Map compartment " + m + " manually to ensure correct calculations.");
                }
                leftId = -2;
            }

            if (rightId < 0 && rightCompartment != null && !rightCompartment.IsOutside)
            {
                string m = rightCompartment.GeometryMappingId ?? "with volume " + Math.Round(rightCompartment.Volume, 1).ToString(CultureInfo.InvariantCulture);
                if (!_unmappedWarningList.Contains(m))
                {
                    _unmappedWarningList.Add(m);
                    LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                        "Unmapped internal compartment found. Please Map compartment " + m + " manually to ensure correct calculations.");
                }
                rightId = -2;
            }

            mSeg.SetCsisCompartmentIDsOverride(leftId, rightId);
        }

        /// <summary>
        /// Rewrites CSIS geometry points for the 2D compartments of a cut while holding a lock on
        /// the ship's geometry point table, skipping compartments that are 3D in CSIS. All clears
        /// run in a first pass and all adds in a second, so no clear follows an add. Points added
        /// for one 2D compartment are therefore not cleared when another 2D compartment maps to the
        /// same CSIS compartment.
        /// </summary>
        private static void UpdateCsisCompartmentsGeometryPoints(Intersection2D geometry, CsisShip ship)
        {
            lock (ship.CompAndLoads.DataSet.CGeometryPoint)
            {
                foreach (var comp in geometry.Compartments.OfType<Compartment2D>())
                {
                    var csiscomp = comp.Compartment3D?.GetCsisCompartment(ship);
                    if (csiscomp != null && !csiscomp.Is3DCompartment)
                    {
                        comp.Compartment3D?.ClearCsisGeometryPoints(ship, csiscomp);
                     }
                }

                foreach (var comp in geometry.Compartments.OfType<Compartment2D>())
                {
                    var csiscomp = comp.Compartment3D?.GetCsisCompartment(ship);
                    if (csiscomp != null && !csiscomp.Is3DCompartment)
                    {
                        comp.Compartment3D?.AddCsisGeometryPoints(ship, csiscomp, false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Maps a split surface name to the name of its parent concept surface in
        /// GeometryPartConceptModel parts. A name that is not a split surface is returned
        /// unchanged, so both forms can be matched against structure panels.
        /// </summary>
        private static string FindConceptSurfaceName(IEnumerable<IGeometryPart> geometryParts, string splitSurfaceName)
        {
            foreach (var cspart in geometryParts.OfType<GeometryPartConceptModel>())
            {
                foreach (var panel in cspart.Surfaces)
                {
                    foreach (var split in panel.SplitSurfaces)
                    {
                        if (split.Name == splitSurfaceName)
                        {
                            return panel.Surface.Name;
                        }
                    }
                }
            }
            return splitSurfaceName;
        }

        /// <summary>
        /// Add 2D structure (panel segments) to cross section mcrs (useful for line bending)
        /// </summary>
        private static Intersection2D AddStructure(double xPositionInm, ICollection<Common.Message> errors,
            MCrossSection mCrossSection, List<IStructuralPart> structuralParts, List<IGeometryPart> geometryParts, EndConnectionLibrary endConLibrary)
        {
            // Cuts the structural parts at xPositionInm and adds their content to the geometry
            // panels of mCrossSection. Cross-section settings are set first from the parts
            // covering the position, even when the cut turns out empty and null is returned.
            // Structure panels are matched to MPanels by concept surface name; unmatched MPanels
            // are deleted, and unmatched non-empty structure panels are only reported. Plates,
            // longitudinal stiffeners, cutouts and transverse stiffeners are then added per
            // MPanel, measured along the panel curve in millimetres.
            if (mCrossSection == null)
            {
                throw new NullReferenceException("Export failed: Cannot add structure - an instance of the MCrossSection is not given.");
            }

            // Settings are taken from CrossSectionPart structural parts whose XStart to XEnd range
            // includes the position, with both ends included.
            var stdSpanIfExist = GetStandardLongitudinalSpanInmm(xPositionInm, structuralParts);
            mCrossSection.StdLongSpan = stdSpanIfExist;

            var stdSpacing = GetStandardTransverseSpacingInmm(xPositionInm, structuralParts, stdSpanIfExist);
            mCrossSection.StdTrvSpacing = stdSpacing;

            var userDefMat = GetUseDefaultMaterialForHGStrengthCalc(xPositionInm, structuralParts);
            mCrossSection.UseDefaultMaterialForHGStrengthCalc = userDefMat;

            bool htSteel = GetHTSteelZoneLetProgramDetect(xPositionInm, structuralParts);
            mCrossSection.HTSteelZoneLetProgramDetect = htSteel;

            bool letProgDetectStrengthMembers = GetContinousStrengthMembersLetProgramDetect(xPositionInm, structuralParts);
            mCrossSection.ContinousStrengthMembersLetProgramDetect = letProgDetectStrengthMembers;

            bool hasStrengthMembers = GetContMembAboveDeck_IsActive(xPositionInm, structuralParts);
            mCrossSection.Use_contmemb = hasStrengthMembers;

            double distFromCL = GetContMembAboveDeck_DistFromCL(xPositionInm, structuralParts);
            mCrossSection.Ya_contmemb = distFromCL;

            double heightAboveBL = GetContMembAboveDeck_HeightAboveBL(xPositionInm, structuralParts);
            mCrossSection.Za_contmemb = heightAboveBL;

            MaterialBuilder.SetCrossSectionMaterials(xPositionInm, mCrossSection, structuralParts);

            // Only the structural parts are cut here; the geometry parts serve just for radii and
            // surface name lookup.
            var intersection = ScantlingsIntersectHelper.IntersectX(null, structuralParts, xPositionInm);

            if (intersection == null || intersection.IsEmpty())
            {
                return null;
            }

            // Radii and moulded points are set on the structure cut before plate and stiffener
            // positions are read from it.
            UpdateStructureIntersectionCurvesRadius(geometryParts, intersection);

            new MouldedLineHelper(intersection.Panels.ToList()).ComputeMouldedPoints();

            var dic = new Dictionary<MPanel, List<PanelIntersection>>();

            var rem = new List<MPanel>();
            // A structure panel can match several MPanels, and one MPanel can collect several
            // structure panels; each match also records the structure panel's reference on the
            // MPanel.
            foreach (MPanel panel in mCrossSection.Panels)
            {
                //panel.ExternalName may be a split panel, look for the corresponding concept surface.
                var cSname = FindConceptSurfaceName(geometryParts, panel.ExternalName);
                foreach (var sPanel in intersection.Panels.OfType<PanelIntersection>())
                {
                    if (sPanel.SurfacesNames.Contains(cSname))
                    {
                        if (!dic.ContainsKey(panel))
                        {
                            dic.Add(panel, new List<PanelIntersection>());
                        }
                        dic[panel].Add(sPanel);
                        panel.ExternalReferences.Add(sPanel.PanelReference);
                    }
                }

                if (!dic.ContainsKey(panel))
                {
                    rem.Add(panel);
                }
            }

            // Removing unmatched panels also drops any node left with no segments.
            DeleteMPanels(mCrossSection, rem);

            // Check if panels are missing
            foreach (var sPanel in intersection.Panels)
            {
                // A structure panel counts as matched if any MPanel's list contains it. Non-empty
                // unmatched panels are only printed, and their plates and stiffeners are not
                // added.
                bool isPanelMissing = dic.Keys.Any(mPanel => dic[mPanel].Contains(sPanel)) == false;
                if (isPanelMissing)
                {
                    if (sPanel.Segments.Count > 0)
                    {
                        System.Console.WriteLine($"ERROR adding structure to MCrossSection: Panel not part of geometry: {sPanel.Name}");
                    }
                }
            }

            foreach (MPanel mPanel in dic.Keys)
            {
                MPanel panel = mPanel;

                if (dic[mPanel].Count > 0)
                {
                    // Bending efficiency ends as the highest value among the matched structure
                    // panels, while maxBendE holds the lowest. Shear efficiency also ends as the
                    // highest, while minBendE holds the lowest. A warning is printed when lowest
                    // and highest differ, so bending values of 80 and 100 give the panel 100 and a
                    // warning.
                    double minBendE = 100;
                    double minShearE = 0;
                    double maxBendE = 100;
                    double maxShearE = 0;
                    foreach (PanelIntersection p in dic[mPanel])
                    {
                        if (maxBendE > p.BendingEfficiency)
                        {
                            maxBendE = p.BendingEfficiency;
                        }
                        if (minShearE < p.BendingEfficiency)
                        {
                            minShearE = p.BendingEfficiency;
                        }
                        if (minBendE > p.ShearEfficiency)
                        {
                            minBendE = p.ShearEfficiency;
                        }
                        if (maxShearE < p.ShearEfficiency)
                        {
                            maxShearE = p.ShearEfficiency;
                        }
                    }
                    if (maxBendE != minShearE)
                    {
                        System.Console.WriteLine("Warning: Bending efficiency varies over panel " + panel.Name + ". Using " + minShearE + "%.");
                    }
                    panel.BendingEfficiency = minShearE;

                    if (minBendE != maxShearE)
                    {
                        System.Console.WriteLine("Warning: Shear efficiency varies over panel " + panel.Name + ". Using " + maxShearE + "%.");
                    }
                    panel.ShearEfficiency = maxShearE;

                    // Set Panel name

                    string name = dic[mPanel][0].Name;

                    // A structure panel name such as "Panel 3 - Deck plate" gives the MPanel name
                    // "Deck plate", the text starting two characters after the first dash, and the
                    // script id "Deck_plate".
                    if (!string.IsNullOrEmpty(name) && name.StartsWith("Panel"))
                    {
                        int index = name.IndexOf('-');
                        if (index > 0 && name.Length > index + 2)
                        {
                            panel.Name = name.Substring(index + 2);
                            panel.ScriptId = panel.Name.Replace(' ', '_');
                        }
                    }
                }


                // pStart is where the next plate begins; it moves to each placed plate's end, so
                // plates are laid end to end from the panel start.
                MPoint pStart = panel.StartPoint;
                foreach (PanelIntersection s in dic[mPanel])
                {
                    IEnumerable<IPlate2DIntersect> plates = s.Plates;
                    bool isStarboardSide = false;
                    // Plates run from the panel start when the first plate's first point is nearer
                    // to it than the last plate's last point. Otherwise their order is reversed,
                    // isStarboardSide is set, and the plates' own segments are reversed later too.
                    // A gap of more than 1 mm between the panel start and the nearer plate end is
                    // reported as a warning.
                    if (s.Plates.Count > 0)
                    {
                        var plate = (Plate2DIntersect) s.Plates.First();
                        var lastPlate = (Plate2DIntersect) s.Plates.Last();
                        if (plate.Segments.Count == 0 || lastPlate.Segments.Count == 0)
                        {
                            LogService.ErrorMessage(Constants.LogServiceCalculateCategory, "Something is wrong with plates on " + panel.Name + ". ");
                        }
                        else
                        {
                            var pfirst =
                                plate.Segments.First().CurvePoints.FirstOrDefault();
                            var plast =
                                lastPlate.Segments.Last().CurvePoints.LastOrDefault();

                            if (pfirst != null && plast != null)
                            {
                                var distFirst = pStart.Distance(pfirst.X*1000, pfirst.Y * 1000);
                                var distLast = pStart.Distance(plast.X * 1000, plast.Y * 1000);
                                if (distFirst > distLast)
                                {
                                    plates = plates.Reverse();
                                    isStarboardSide = true;

                                    if (distLast > 1)
                                    {
                                        errors.Add(
                                            Common.Message.NewWarning(
                                                "Plate don't start at panel end. " + panel.Name, ""));
                                    }
                                }
                                else if (distFirst > 1)
                                {
                                    errors.Add(
                                        Common.Message.NewWarning("Plates don't start at panel start. " + panel.Name,
                                            ""));
                                }
                            }
                        }
                        
                    }

                    var plateList = plates.ToList();
                    for (int i=0; i<plateList.Count; ++i)
                    {
                        var pl = (Plate2DIntersect) plateList[i];
                        // The plate end is the last point of its last segment, or, in reversed
                        // order, the first point of its first segment.
                        var seg = isStarboardSide ? pl.Segments.FirstOrDefault() : pl.Segments.LastOrDefault();
                        if (seg != null)
                        {
                            var p = isStarboardSide ? seg.CurvePoints.FirstOrDefault() : seg.CurvePoints.LastOrDefault();
                            if (p != null)
                            {
                                var ipp = new MPoint(p.X * 1000, p.Y * 1000);
                                // The last plate must end within 100 mm of curve length from the
                                // panel end. It is then snapped to the panel end, with a warning
                                // above 1 mm; otherwise an exception is thrown. That throw is
                                // outside the per-plate try below, so it leaves AddStructure.
                                if(i == plateList.Count-1)
                                {
                                    // We check last plate edge node to panel. If !=  panel endnode we move it closer to panel end node.
                                    double distLimit = 1; //1 mm seems small enough
                                    var closestPoint = new MPoint();
                                    panel.ClosestPointOnPanel(ipp, ref distLimit, ref closestPoint);
                                    var distToPanel = panel.GetCurveLengthAtPoint(closestPoint);

                                    // Gives the curve length still uncovered up to the panel end:
                                    // a panel of length 10000 with the plate end at 9950 leaves 50
                                    // mm, which is snapped with a warning.
                                    var distLimit2 = panel.GetCurveLengthAtPoint(panel.EndPoint) - distToPanel;

                                    if (distLimit2 < 100) // 100 mm tolerance to fail.
                                    {
                                        ipp.SetCoordinates(panel.EndPoint);
                                        if (distLimit2 > 1)
                                        {
                                            var difference = distLimit2.ToString("0.0", CultureInfo.InvariantCulture);
                                            LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                                                $"Panel {panel.Name} is not fully covered with plate(s). Difference: {difference} mm. ");
                                        }
                                    }
                                    else
                                    {
                                        string difference = distLimit2.ToString("0.0", CultureInfo.InvariantCulture);
                                        throw new Exception($"Panel " + panel.Name + " is not fully covered by plate(s). Difference: " + difference + " mm. " );
                                    }
                                }
                                else
                                {
                                    // We need to check so that the plate end is on the panel line. To avoid a double plate border at 0-0 for edges between curvepoints

                                    double searchTolerance = 50;
                                    // Other plate ends are moved onto the panel line when within
                                    // 50 mm. Otherwise the plate is skipped and pStart stays, so
                                    // the next plate starts where the skipped one would have.
                                    MPoint pointMid = new MPoint();
                                    if (panel.ClosestPointOnPanel(ipp, ref searchTolerance, ref pointMid))
                                    {
                                        ipp = pointMid;
                                    }
                                    else
                                    {
                                        var exceptionText = $"Failed to add plate {pl.Label} on panel {s.Name}.";
                                        Console.WriteLine(exceptionText);
                                        LogService.Log.Error(exceptionText);
                                        continue;// just log this plate and continue next
                                    }
                                    
                                }
                                double thickness = pl.Plate.T.ValueInMillimeter;

                                // Thickness above 1000 is divided by 1000, so 12000 becomes 12.
                                if (thickness > 1000)
                                {
                                    thickness = thickness/1000;
                                }

                                try
                                {
                                    int errorCode = 0;
                                    
                                    // The plate spans from pStart to ipp in Y and Z millimetres;
                                    // errorCode is passed to the constructor by reference.
                                    var mPlate = new MPlate(ref panel, pStart.Y, pStart.Z, ipp.Y, ipp.Z, thickness, ref errorCode); // ipp.Y, ipp.Z
                                    mPlate.MessureAlong = MEnumDistRef.DISTCURVE;

                                    mPlate.Material = MaterialBuilder.BuildMaterial(pl.Plate.MaterialId);

                                    MEnumLevel1 mEnumLevel1 = default;
                                    MEnumLevel2 mEnumLevel2 = default;
                                    mPlate.CalculatePositionCodes(out mEnumLevel1, out mEnumLevel2);

                                    mPlate.SteelType = (MEnumSteelType) pl.Plate.SteelTypeId ;
                                    mPlate.BendingEfficiency = pl.BendingEffectiveness;
                                    mPlate.ShearEfficiency = pl.ShearEffectiveness;
                                    if (pl.Plate.CorrAddUserSpecified.HasValue)
                                    {
                                        mPlate.IsCorrosionAdditionOverridden = true;
                                        mPlate.CorrosionAdditionOverrideValue = 
                                            (double) pl.Plate.CorrAddUserSpecified;
                                    }
                                    else
                                    {
                                        mPlate.IsCorrosionAdditionOverridden = false;
                                    }

                                    //set fatigue assessment input
                                    mPlate.Fatigue_WeldWidth_d_buttWeld = pl.Plate.Fatigue_WeldWidth_d_buttWeld;
                                    mPlate.Fatigue_WeldWidth_d_transAttCruci = pl.Plate.Fatigue_WeldWidth_d_transAttCruci;
                                    mPlate.Fatigue_SNCurve = pl.Plate.Fatigue_SNCurve;
                                    mPlate.Fatigue_X_ReferenceStress = pl.Plate.Fatigue_X_ReferenceStress;
                                    mPlate.FatigueDisregardMeanStress = pl.Plate.FatigueDisregardMeanStress;
                                    // The 3D material side is converted to 2D: moulded left and
                                    // right map to Left and Right, and any other value maps to
                                    // Center.
                                    var enumMaterialSide = MaterialSideConverter.MaterialSide3DTo2D(pl.Plate.MaterialSide, pl);
                                    if (enumMaterialSide == EnumMaterialSides2D.MouldedLeft)
                                    {
                                        mPlate.MaterialSide = MEnumMaterialSide.Left;
                                    }
                                    else if (enumMaterialSide == EnumMaterialSides2D.MouldedRight)
                                    {
                                        mPlate.MaterialSide = MEnumMaterialSide.Right;
                                    }
                                    else
                                    {
                                        mPlate.MaterialSide = MEnumMaterialSide.Center;
                                    }

                                    mPlate.Name = mPlate.ScriptId;
                                    mPlate.ExternalLink.Name = pl.Plate.ScriptableName;
                                    mPlate.ExternalLink.Guid = pl.Id.ToString();

                                    if (pl.ActualSegments.Count > 0)
                                    {
                                        // In reversed order the plate's actual segments are
                                        // reversed in place, with swapped nodes and reversed curve
                                        // points, so they run the same way as the panel; this
                                        // changes the structure cut itself.
                                        if (isStarboardSide)
                                        {
                                            var segmentList = pl.ActualSegments.ToList();
                                            segmentList.Reverse();
                                            pl.ActualSegments.Clear();

                                            for (int segIndex = 0; segIndex < segmentList.Count; segIndex++)
                                            {
                                                // Need startnode to become endnode, and endnode to become startnode
                                                var segment = segmentList[segIndex];
                                                var startNode = segment.StartNode;
                                                var endNode = segment.EndNode;

                                                segment.StartNode = endNode;
                                                segment.EndNode = startNode;

                                                // Revere order of curve points. 
                                                // StartNode = new endNode. EndNode = new startNode.
                                                var curvePoints = segment.CurvePoints.ToList();
                                                curvePoints.Reverse();
                                                segment.CurvePoints.Clear();

                                                for (int j = 0; j < curvePoints.Count; j++)
                                                {
                                                    segment.CurvePoints.Add(curvePoints[j]);
                                                }

                                                pl.ActualSegments.Add(segment);
                                            }
                                        }

                                        // Actual segments become MSegments of a detached helper
                                        // panel. A segment with a stored radius contributes one
                                        // arc from its first to its last curve point; any other
                                        // segment gives one MSegment per curve point step. Nodes
                                        // are created per point without merging.
                                        MPanel mSegmentedObject = new MPanel();
                                        var msegments = new MPanelCollection<MSegment>();
                                        MNode lastNode = null;
                                        foreach (var segment in pl.ActualSegments)
                                        {
                                            var point = segment.CurvePoints[0];
                                            if (lastNode == null)
                                            {
                                                lastNode = new MNode(point.X * 1000, point.Y * 1000);
                                            }
                                            var startInd = segment.RadiusInMeter > Tolerance.Default ? segment.CurvePoints.Count - 1 : 1;
                                            for (var pointIndex = startInd; pointIndex < segment.CurvePoints.Count; pointIndex++)
                                            {
                                                var curvePoint = segment.CurvePoints[pointIndex] as Point2D;
                                                MNode newNode = new MNode(curvePoint.X * 1000, curvePoint.Y * 1000);

                                                MEnumRotationDirection rotDir;
                                                var radius = GetRadius(segment as Segment2D, point, curvePoint, out rotDir);
                                                MEnumForm form = MEnumForm.Straight;
                                                if (Math.Abs(radius) > 1)
                                                {
                                                    form = MEnumForm.Circular;
                                                }
                                                var mSeg = new MSegment(mSegmentedObject, lastNode, newNode, form, radius, rotDir);
                                                lastNode = newNode;
                                                msegments.Add(mSeg);
                                                point = curvePoint;
                                            }
                                        }
                                        mPlate.ActualSegments = msegments;
                                    }

                                    // Only a plate built without an exception advances pStart; a
                                    // failed plate is logged, and the next one starts at the same
                                    // point.
                                    pStart = ipp;
                                }
                                catch (Exception ex)
                                {
                                    string presentation = $"Fail to add plate {pl.Label} on panel {s.Name}";
                                    Console.WriteLine(presentation);
                                    LogService.Log.Error(presentation, ex);
                                }

                            }
                        }
                    }
                }

                

                // Add Stiffeners
                foreach (PanelIntersection sPanel in dic[mPanel])
                {
                    // Stiffeners are reversed when the last one is nearer to the panel start than
                    // the first, so they are created in increasing curve distance.
                    IList<IStiffener2DIntersect> sSegments = sPanel.Stiffeners;

                    if (sPanel.Stiffeners.Count > 0)
                    {
                        Stiffener2DIntersect sPoint = (Stiffener2DIntersect) sPanel.Stiffeners.FirstOrDefault();
                        Stiffener2DIntersect ePoint = (Stiffener2DIntersect) sPanel.Stiffeners.LastOrDefault();
                        if (sPoint != null && ePoint != null)
                        {
                            var distFirst = mPanel.StartPoint.Distance(sPoint.Position.X * 1000, sPoint.Position.Y*1000);
                            var distLast = mPanel.StartPoint.Distance(ePoint.Position.X * 1000, ePoint.Position.Y * 1000);
                            if (distFirst > distLast)
                            {
                                sSegments = sSegments.Reverse().ToList();
                            }
                        }
                    }

                    foreach (Stiffener2DIntersect sStiff in sSegments.OfType<Stiffener2DIntersect>())
                    {
                        // A stiffener with an undefined panel side is created twice, from copies
                        // with half the web height and opposite web directions, and both are
                        // marked ExcludeFromPr. A null result from CreateMStiffener stops the
                        // remaining stiffeners of this structure panel.
                        if (sStiff.Stiffener.PanelSideValue == PanelSides.Undefined) //create for both sides
                        {
                            Stiffener2DIntersect sStiffCopy = sStiff.CreateCopy();
                            sStiffCopy.WebHeightOverride = sStiff.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter / 2;
                            MStiffener mStiffener1 = CreateMStiffener(mCrossSection, endConLibrary, mPanel, sStiffCopy, sPanel);
                            if (mStiffener1 == null)
                            {
                                break;
                            }
                            mStiffener1.ExcludeFromPr = true;

                            Stiffener2DIntersect sStiffCopy2 = sStiff.CreateCopy();
                            sStiffCopy2.WebDirection = sStiffCopy2.WebDirection * -1;
                            sStiffCopy2.WebHeightOverride = sStiff.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter / 2;
                            MStiffener mStiffener2 = CreateMStiffener(mCrossSection, endConLibrary, mPanel, sStiffCopy2, sPanel);

                            if (mStiffener2 == null)
                            {
                                break;
                            }
                            mStiffener2.ExcludeFromPr = true;

                        }
                        else
                        {
                            MStiffener newMStiffener = CreateMStiffener(mCrossSection, endConLibrary, mPanel, sStiff, sPanel);
                            if (newMStiffener == null)
                            {
                                break;
                            }
                        }
                    }

                }

                //Add Cutouts
                foreach (PanelIntersection sPanel in dic[mPanel])
                {
                    foreach (CutOut2DIntersect sCutOut in sPanel.CutOuts.OfType<CutOut2DIntersect>())
                    {
                        // The cutout start is measured with MConst.TOLERANCE set to 1 for the
                        // curLen call; the previous global value is put back right after.
                        var mPoint = new MPoint(sCutOut.StartNode.X*1000, sCutOut.StartNode.Y*1000);
                        var tol = MConst.TOLERANCE;
                        MConst.TOLERANCE = 1;
                        double start = mPanel.curLen(mPoint);
                        MConst.TOLERANCE = tol;

                        // EndNode.X is read as the cutout width, and the start is taken as the
                        // cutout centre. Start 1500 and width 600 give a bound of 1200; a cutout
                        // whose bound is negative is skipped.
                        var width = sCutOut.EndNode.X*1000;
                        var bound = start - width/2;
                        bound = Math.Round(bound, 0);

                        if (bound >= 0)
                        {
                            bool cutOutExists = false;
                            // A dummy web cutout that contains the start is turned into the real
                            // cutout by renaming, moving and resizing it, instead of adding a
                            // second cutout.
                            foreach (var cut in mPanel.Cutouts)
                            {
                                if (cut.Name == "Dummy")
                                {
                                    var cutout = cut.getSegment();
                                    if (start > cutout.CurveDistance && start < (cutout.CurveDistance + cutout.Breadth))
                                    {
                                        cut.Name = cut.ScriptId;
                                        cut.move(bound);
                                        cut.setBreadth(width);
                                        cutOutExists = true;
                                    }
                                }
                            }
                            if (!cutOutExists)
                            {
                                mPanel.AddCutOut(bound, MEnumDistRef.DISTCURVE, width);
                            }
                        }
                    }

                    //Sort cutouts
                    for (var i = 0; i < mPanel.Cutouts.Count - 1; i++)
                    {
                        // Together with the outer loop, this exchange-sorts the panel's cutouts by
                        // ascending curve distance.
                        for (var j = i + 1; j < mPanel.Cutouts.Count; j++)
                        {
                            var cutI = mPanel.Cutouts[i];
                            var cutJ = mPanel.Cutouts[j];
                            if (cutI.CurveDistance > cutJ.CurveDistance)
                            {
                                mPanel.Cutouts[i] = cutJ;
                                mPanel.Cutouts[j] = cutI;
                            }
                        }
                    }
                }

                // Add TrvStiffeners
                foreach (PanelIntersection sPanel in dic[mPanel])
                {
                    foreach (TrvStiffener2DIntersect sStiff in sPanel.TrvStiffeners.OfType<TrvStiffener2DIntersect>())
                    {
                        var p1Trans = new MPoint(sStiff.Position1.X * 1000, sStiff.Position1.Y * 1000);
                        var p2Trans = new MPoint(sStiff.Position2.X * 1000, sStiff.Position2.Y * 1000);
                        // Both corner points are snapped by reference onto the panel or a nearby
                        // longitudinal stiffener. A negative distance means a point lies off the
                        // panel, and the stiffener is then logged and skipped.
                        double startPositionForStiffenerCornerOnPanel = FindLikelyCurDistForTrvStiffPos(panel, ref p1Trans);
                        double endPositionForStiffenerCornerOnPanel = FindLikelyCurDistForTrvStiffPos(panel, ref p2Trans);

                        bool changeStartEndPosition = false;
                        if (startPositionForStiffenerCornerOnPanel < 0 || endPositionForStiffenerCornerOnPanel < 0)
                        {
                            LogService.Log.Error("Fail to set position of transverse stiffener " +
                                                 sStiff.Stiffener.Name);
                            continue;
                        }

                        // This is case 3) (or case 4))) --> See comment II) in FindLikelyCurDistForTrvStiffPos
                        if (startPositionForStiffenerCornerOnPanel >
                            endPositionForStiffenerCornerOnPanel)
                        {
                             // The corners are swapped so the start has the smaller curve
                             // distance; changeStartEndPosition tells the span split to walk the
                             // spans in reverse.
                             changeStartEndPosition = true;
                            var tempPos = startPositionForStiffenerCornerOnPanel;
                            startPositionForStiffenerCornerOnPanel = endPositionForStiffenerCornerOnPanel;
                            endPositionForStiffenerCornerOnPanel = tempPos;
                            var tempPoint = p2Trans;
                            p2Trans = p1Trans;
                            p1Trans = tempPoint;
                        }

                        // The side is taken from the snapped, possibly swapped, corner points.
                        MEnumSegmentSide stiffSide = GetMSegmentSide(sStiff, p1Trans, p2Trans);



                        // Span pieces and their curve lengths must exist before the transverse
                        // stiffener is built from them.
                        List<TransverseStiffener2DSpan> curveLengthsForSpansKillers = CreateCurveLengthsForSpanKillers(panel, sStiff, startPositionForStiffenerCornerOnPanel, p1Trans,
                            endPositionForStiffenerCornerOnPanel, p2Trans, changeStartEndPosition);

                        MTransverseStiffener transStiffener =
                           TransverseStiffenerModelBuilder.GetAndAddTransverseStiffener(panel, startPositionForStiffenerCornerOnPanel,
                               endPositionForStiffenerCornerOnPanel, stiffSide, sStiff, curveLengthsForSpansKillers);

                        if (transStiffener == null)
                        {
                            LogService.ErrorMessage(Constants.LogServiceCalculateCategory,
                                $"Failed to add Transverse Stiffener {sStiff.Stiffener.DisplayName}.");
                        }

                        // The result is stored on the cut stiffener even when it is null.
                        sStiff.MStiffener = transStiffener;
                    }
                }
            }

            return intersection;
        }

        /// <summary>
        /// Creates a longitudinal MStiffener on the panel through LongitudinalStiffenerModelBuilder
        /// at the section's x in metres, copies the web and flange corrosion addition overrides,
        /// and links the result back to the cut stiffener. When creation fails it prints the
        /// stiffener name and returns null.
        /// </summary>
        private static MStiffener CreateMStiffener(MCrossSection mCrossSection, EndConnectionLibrary endConLibrary,
            MPanel mPanel, Stiffener2DIntersect sStiff, PanelIntersection sPanel)
        {
            MStiffener mStiffener = LongitudinalStiffenerModelBuilder.CreateMStiffener(mPanel, sStiff, endConLibrary,
                mCrossSection.XPos / 1000.0, sPanel.StructuralPart, false);


            if (mStiffener == null)
            {
               Console.WriteLine("Failed to add stiffeners to 2D panel. First problem is " + sStiff.Stiffener.LongName);
               return null;
            }

            if (sStiff.Stiffener.CorrAddWebUserSpecified.HasValue)
            {
                mStiffener.IsCorrosionAdditionWebOverridden = true;
                mStiffener.CorrosionAdditionWebOverrideValue = (double)sStiff.Stiffener.CorrAddWebUserSpecified;
            }
            else
            {
                mStiffener.IsCorrosionAdditionWebOverridden = false;
            }

            if (sStiff.Stiffener.CorrAddFlangeUserSpecified.HasValue)
            {
                mStiffener.IsCorrosionAdditionFlangeOverridden = true;
                mStiffener.CorrosionAdditionFlangeOverrideValue = (double)sStiff.Stiffener.CorrAddFlangeUserSpecified;
            }
            else
            {
                mStiffener.IsCorrosionAdditionFlangeOverridden = false;
            }

            sStiff.MStiffener = mStiffener;
            return mStiffener;
        }

        /// <summary>
        /// Chooses the side of a transverse stiffener from the X component of the cross product of
        /// the corner direction (0, dY, dZ) and the web direction (0, wX, wY), which equals dY * wY
        /// - dZ * wX. A direction of (0, 1, 0) with web (0, 0, 1) gives 1, so MRight. A value
        /// within Tolerance.Default of zero gives MNoSide, and a negative value gives MLeft.
        /// </summary>
        private static MEnumSegmentSide GetMSegmentSide(TrvStiffener2DIntersect sStiff, MPoint startPoint,
            MPoint endPoint)
        {
            MEnumSegmentSide stiffSide;
            var dirVector1 = new Vector3D(0, endPoint.Y - startPoint.Y, endPoint.Z - startPoint.Z);
            var dirVector2 = new Vector3D(0, sStiff.WebDirectionAtMidPosition.X, sStiff.WebDirectionAtMidPosition.Y);
            var crossProd = Vector3D.CrossProduct(dirVector1, dirVector2);
            if (crossProd.X > Tolerance.Default)
            {
                stiffSide = MEnumSegmentSide.MRight;
            }
            else if (Math.Abs(crossProd.X) < Tolerance.Default)
            {
                stiffSide = MEnumSegmentSide.MNoSide;
            }
            else
            {
                stiffSide = MEnumSegmentSide.MLeft;
            }
            return stiffSide;
        }
        

        /// <summary>
        /// Splits a transverse stiffener's spans at plate seams lying inside them, more than 1 mm
        /// from either end. It returns curve lengths for every piece together with the full span
        /// bounds, after clearing and rebuilding the stiffener's result spans. With
        /// oppositeDirection true, the spans are walked in reverse and each span's start point
        /// serves as its end. The last span always ends at the stiffener end, and an empty span
        /// list returns an empty list.
        /// </summary>
        private static List<TransverseStiffener2DSpan> CreateCurveLengthsForSpanKillers(MPanel mPanel, TrvStiffener2DIntersect sStiff, double stiffenerStartPos, MPoint stiffenerStartPoint,
                                                                double stiffenerEndPos, MPoint stiffenerEndPoint, bool oppositeDirection)
        {
            sStiff.ClearResultSpans();
            if (sStiff.Spans.Any())
             {
                 var spanList = sStiff.Spans.ToList();
                 if (oppositeDirection)
                 {
                     spanList.Reverse();
                 }

                 // Seam positions come from the plates already placed on the panel, so plates must
                 // be added before transverse stiffeners.
                 var platePositions = GetPlateSeamPositions(mPanel);

                 List<TransverseStiffener2DSpan> cruveLengthForSpans = new List<TransverseStiffener2DSpan>();
                 var prevEndPos = stiffenerStartPos;
                 var fullSpanPrevEndPos = stiffenerStartPos;
                 var prevEndPoint = stiffenerStartPoint;
                 for (int i = 0; i < spanList.Count; i++)
                 {
                     var isLastSpan = i == spanList.Count - 1;
                     var span = spanList[i];
                     var spanEndPoint = oppositeDirection ? span.StartPoint : span.EndPoint;
                     var stiffEnd = isLastSpan ? stiffenerEndPoint : new MPoint(spanEndPoint.Y*1000, spanEndPoint.Z*1000);
                     var spanStartPos = prevEndPos;
                     var spanEndPos = isLastSpan ? stiffenerEndPos : FindLikelyCurDistForTrvStiffPos(mPanel, ref stiffEnd);

                     // Example: plates 1000 and 1500 wide give seams at 1000 and 2500. A span from
                     // 200 to 1800 is split at 1000 into pieces from 200 to 1000 and from 1000 to
                     // 1800, both with a full span of 200 to 1800.
                     var possibleSeamPositions =
                         platePositions.Where(pos => pos.Item2 > (spanStartPos + 1) && pos.Item2 < (spanEndPos - 1)).ToList();

                     foreach (var seamPosition in possibleSeamPositions)
                     {
                         var stiffenerSpan = sStiff.AddResultSpan(prevEndPoint.Y / 1000, prevEndPoint.Z / 1000, seamPosition.Item1.Y / 1000, seamPosition.Item1.Z / 1000, oppositeDirection, span);
                         cruveLengthForSpans.Add(new TransverseStiffener2DSpan()
                          {
                              Span_SplitAtPlateSeam = stiffenerSpan,
                              CurveLengthAtStartPoint = prevEndPos,
                              CurveLengthAtEndPoint = seamPosition.Item2,
                              CurveLengthAtStartPoint_FullSpan = fullSpanPrevEndPos,
                              CurveLengthAtEndPoint_FullSpan = spanEndPos
                          });

                          prevEndPos = seamPosition.Item2;
                          prevEndPoint = seamPosition.Item1;

                     }

                     // Add last piece of stiffener that span 
                     var stiffenerSSpan = sStiff.AddResultSpan(prevEndPoint.Y / 1000, prevEndPoint.Z / 1000, stiffEnd.Y / 1000, stiffEnd.Z / 1000, oppositeDirection, span);
                     cruveLengthForSpans.Add(new TransverseStiffener2DSpan()
                     {
                         Span_SplitAtPlateSeam = stiffenerSSpan,
                         CurveLengthAtStartPoint = prevEndPos,
                         CurveLengthAtEndPoint = spanEndPos,
                         CurveLengthAtStartPoint_FullSpan = fullSpanPrevEndPos,
                         CurveLengthAtEndPoint_FullSpan = spanEndPos
                     });
                     prevEndPoint = stiffEnd;
                     prevEndPos = spanEndPos;
                     fullSpanPrevEndPos = spanEndPos;
                 }
             return cruveLengthForSpans;
         }

         return new List<TransverseStiffener2DSpan>();
    }

        /// <summary>
        /// Returns each plate's end point with the running sum of plate breadths, which equals its
        /// curve distance when the plates start at the panel start and run in order along it.
        /// </summary>
        private static List<Tuple<MPoint, double>> GetPlateSeamPositions(MPanel mPanel)
        {
            var plateSeamPositions = new List<Tuple<MPoint, double>>();
            var totalLength = 0.0;
            foreach (var plate in mPanel.Plates)
            {
                 totalLength += plate.Breadth;
                 plateSeamPositions.Add(new Tuple<MPoint, double>(plate.EndPoint, totalLength));
            }
            return plateSeamPositions;
        }

        /// <summary>
        /// Find likely curve distance for trans span killer on <paramref name="mPanel"/>.
        /// Rounds off to nearest longitudinal since corrected surface
        /// may differ slightly from uncorrected model surface.
        /// </summary>
        /// <returns>-1 if not close to panel</returns>
        private static double FindLikelyCurDistForTrvStiffPos(MPanel mPanel, ref MPoint point)
        {
            // Returns the curve distance from the panel start node for a transverse stiffener
            // corner and moves point onto the panel. A point within 0.1 of the start node gives 0
            // and stays unchanged. Otherwise the closest panel point within 5000 is found, and
            // none gives -1. When NearestLStiff returns a stiffener and the value it leaves in
            // tolLarge is below 1.2 times tol, that stiffener's curve distance and position are
            // used. A resulting distance of exactly 0 returns -1.
            if (mPanel.StartNode.Distance(point) < 0.1)
            {
                return 0.0;
            }

            var tol = 5000.0;
            MPoint p = new MPoint();
            if (!mPanel.ClosestPointOnPanel(point, ref tol, ref p))
            {
                return -1;
            }

            var tolLarge = Double.MaxValue;
            MStiffener stiff = mPanel.NearestLStiff(point, ref tolLarge);

            double curDistAtPoint;
            if (tolLarge < tol * 1.2 && stiff != null) // I) LongitudinalStiffener is closest
            {
                // II) use curve distance from LongitudinalStiffener
                //     assume case 3) or 4).
                //     The stiffenerEndPoint is always left of stiffenerStartPoint in mcr cs
                //     Should outside check for this.
                //     Case 2) may also happen, but only if we have a very complicated panel.
                //     the first frame to next frame, my be moderately complicated (several sections), thus
                //     we have a complex panel
                curDistAtPoint = stiff.CurveDistance;
                // The point is replaced by the stiffener's position, so the caller's corner moves
                // onto that longitudinal.
                point = new MPoint(stiff.Position.Y, stiff.Position.Z);
            }
            else
            {
                curDistAtPoint = mPanel.curLen(mPanel.StartNode, p);
                point = p;
            }

            if (curDistAtPoint == 0)
            {
                return -1;
            }

            return curDistAtPoint;
        }

        /// <summary>
        /// Removes the given panels: their cutouts and segments are cleared, each segment is
        /// unhooked from every node that lists it, and the panel is removed. Afterwards any node
        /// with no segments is removed, including nodes orphaned earlier. The removal walks
        /// backwards so RemoveAt does not skip entries.
        /// </summary>
        private static void DeleteMPanels(MCrossSection mCrossSection, List<MPanel> remove)
        {
            foreach (MPanel panel in remove)
            {
                // Clear cutoutns
                panel.Cutouts.Clear();

                // Remove pointerTo segments
                foreach (MSegment seg in panel.Segments)
                {
                    foreach (MNode node in mCrossSection.Nodes)
                    {
                        if (node.Segments.Contains(seg))
                        {
                            node.Segments.Remove(seg);
                        }
                    }
                }
                panel.Segments.Clear();
                mCrossSection.Panels.Remove(panel);
            }
            for (int i = mCrossSection.Nodes.Count - 1; i >= 0; i--)
            {
                if ((mCrossSection.Nodes[i].Segments)
                        .Count == 0)
                {
                    mCrossSection.Nodes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns the standard longitudinal span in millimetres at x. A general cross section,
        /// judged on the first CrossSectionPart only, gives 2400. Otherwise the largest standard
        /// span among covering parts that apply one is used, with a warning when spans differ by
        /// more than 1 mm. With none, the web spacing at x is used. An exception falls back to 3000
        /// only when a CrossSectionCalculationPart is present; otherwise it is rethrown.
        /// </summary>
        private static double GetStandardLongitudinalSpanInmm(double xPositionInm, IEnumerable<IStructuralPart> structuralParts)
        {
            var scantlingObjects = structuralParts.OfType<CrossSectionPart>().ToList();

            if (scantlingObjects.Count > 0 && scantlingObjects[0].IsGeneralCrossSection)
            {
                return 2400.0;
            }

            try
            {
                var standardSpans =
                    scantlingObjects.Where(
                        a =>
                            a.IsStandardSpanApplied && a.XStart.ValueInMeter <= xPositionInm &&
                            a.XEnd.ValueInMeter >= xPositionInm).Select(a => a.StandardSpanInMillimeter).ToArray();

                if (!standardSpans.Any())
                {
                    // The web spacing calculator is built from the workspace girders and
                    // bulkheads, and its result is multiplied by 1000 to give millimetres.
                    var webSpacingCalculator = new WebSpacingCalculator(WorkspaceInfo.GetGirdersAndBulkheads());
                    return webSpacingCalculator.GetWebSpacingInm(xPositionInm) * 1000;
                }

                var maximumStandardSpan = standardSpans.Max();

                if (
                    standardSpans.Any(
                        span => Math.Abs(span - maximumStandardSpan) > 1)
                    )
                {
                    LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                         "Multiple cross sections with different standard spans are intersected. Using maximum applied standard span in analyses.");
                }

                return maximumStandardSpan;
            }
            catch (Exception)
            {
                if (scantlingObjects.OfType<CrossSectionCalculationPart>().Any())
                {
                    return 3000.0; // default in mcrdat.
                }
                throw;
            }
        }

        /// <summary>
        /// Returns the largest standard spacing in millimetres among parts covering x, with a
        /// warning when spacings differ by more than 1 mm. If that is zero or there are none, the
        /// given standard span is used when it is above Tolerance.Snap, otherwise the web spacing
        /// at x. For example, spacing 0 and span 2400 return 2400.
        /// </summary>
        private static double GetStandardTransverseSpacingInmm(double xPositionInm, IEnumerable<IStructuralPart> structuralParts, double standardSpanIfGiven)
        {
            var standardSpacings =
                    structuralParts.OfType<CrossSectionPart>()
                        .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm)
                        .Select(a => a.StandardSpacing.ValueInMillimeter)
                        .ToArray();


            double maximumStandardSpacing = 0;

            if (standardSpacings.Any())
            {
                maximumStandardSpacing = standardSpacings.Max();
            }

            if (maximumStandardSpacing < 0.00001)
            {
                if (standardSpanIfGiven > Tolerance.Snap)
                {
                    return standardSpanIfGiven;
                }

                var webSpacingCalculator = new WebSpacingCalculator(WorkspaceInfo.GetGirdersAndBulkheads());
                return webSpacingCalculator.GetWebSpacingInm(xPositionInm) * 1000;
            }

            if (
                standardSpacings.Any(spacing => Math.Abs(spacing - maximumStandardSpacing) > 1)
                )
            {
                LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                    $"Multiple cross sections with different standard spacings are intersected. Using maximum applied spacing {maximumStandardSpacing} mm.");
            }

            return maximumStandardSpacing;
        }

        /// <summary>
        /// Takes the flag of the first part covering x. Any disagreement among covering parts logs
        /// a warning and returns false, and no covering parts also return false. The next four
        /// methods use the same rule.
        /// </summary>
        private static bool GetUseDefaultMaterialForHGStrengthCalc(double xPositionInm, IEnumerable<IStructuralPart> structuralParts)
        {
            var scantlingObjects =
                    structuralParts.OfType<CrossSectionPart>()
                        .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm)
                        .Select(a => a.UseDefaultMaterialForHGStrengthCalc)
                        .ToArray();

            var defaultMaterial = false;

            if (scantlingObjects.Any())
            {
                defaultMaterial = scantlingObjects[0].Value;
            }

            if (
                scantlingObjects.Any(memb => memb.Value != defaultMaterial))
            {
                LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                    @"Multiple cross sections with different ""use materials also HG strength calc"" are intersected. Setting ""use materials also HG strength calc"" to false.");
                defaultMaterial = false;
            }

            return defaultMaterial;
        }

        /// <summary>
        /// Applies the same agreement rule to the HT steel zone detection flag.
        /// </summary>
        private static bool GetHTSteelZoneLetProgramDetect(double xPositionInm, IEnumerable<IStructuralPart> structuralParts)
        {
            var scantlingObjects =
                    structuralParts.OfType<CrossSectionPart>()
                        .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm)
                        .Select(a => a.HTSteelZoneLetProgramDetect)
                        .ToArray();

            var htValue = false;

            if (scantlingObjects.Any())
            {
                htValue = scantlingObjects[0].Value;
            }

            if (
                scantlingObjects.Any(memb => memb.Value != htValue))
            {
                LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                    @"Multiple cross sections with different ""let program detect HT steel zone height"" are intersected. Setting ""let program detect HT steel zone height"" to false.");
                htValue = false;
            }
            return htValue;
        }

        /// <summary>
        /// Applies the same agreement rule to the continuous strength member detection flag,
        /// reusing the HT steel zone warning text.
        /// </summary>
        private static bool GetContinousStrengthMembersLetProgramDetect(double xPositionInm,
            IEnumerable<IStructuralPart> structuralParts)
        {
            var scantlingObjects =
                structuralParts.OfType<CrossSectionPart>()
                    .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm)
                    .Select(a => a.ContStrengthMembAboveDeckLetProgramDetect)
                    .ToArray();

            var contStrengthMemberDetect = false;

            if (scantlingObjects.Any())
            {
                contStrengthMemberDetect = scantlingObjects[0].Value;
            }

            if (
                scantlingObjects.Any(memb => memb.Value != contStrengthMemberDetect))
            {
                LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                    @"Multiple cross sections with different ""let program detect HT steel zone height"" are intersected. Setting ""let program detect HT steel zone height"" to false.");
                contStrengthMemberDetect = false;
            }
            return contStrengthMemberDetect;
        }

        /// <summary>
        /// Applies the same agreement rule to whether continuous strength members above deck are
        /// used.
        /// </summary>
        private static bool GetContMembAboveDeck_IsActive(double xPositionInm,
            IEnumerable<IStructuralPart> structuralParts)
        {
            var scantlingObjects =
                    structuralParts.OfType<CrossSectionPart>()
                        .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm)
                        .Select(a => a.ContStrengthMembAboveDeck)
                        .ToArray();

            var hasContStrengthMembers = false;

            if (scantlingObjects.Any())
            {
                hasContStrengthMembers = scantlingObjects[0].Value;
            }

            if (
                scantlingObjects.Any(memb => memb.Value != hasContStrengthMembers))
            {
                LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                    @"Multiple cross sections with different continous strength members are intersected. Setting continous strength members above strength deck to false.");
                hasContStrengthMembers = false;
            }
            return hasContStrengthMembers;
        }

        /// <summary>
        /// Repeats the agreement check on the strength member flag. When the flag holds, it returns
        /// the largest centreline distance in millimetres among covering parts, warning when they
        /// differ; otherwise it returns 0.
        /// </summary>
        private static double GetContMembAboveDeck_DistFromCL(double xPositionInm,
            IEnumerable<IStructuralPart> structuralParts)
        {
            var scantlingObjects =
                    structuralParts.OfType<CrossSectionPart>()
                        .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm)
                        .Select(a => a.ContStrengthMembAboveDeck)
                        .ToArray();

            var hasContStrengthMembers = false;

            if (scantlingObjects.Any())
            {
                hasContStrengthMembers = scantlingObjects[0].Value;
            }

            if (
                scantlingObjects.Any(memb => memb.Value != hasContStrengthMembers))
            {
                LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                    @"Multiple cross sections with different continous strength members are intersected. Setting continous strength members above strength deck to false.");
                hasContStrengthMembers = false;
            }


            if (hasContStrengthMembers)
            {
                var distFromCL = structuralParts.OfType<CrossSectionPart>()
                        .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm)
                        .Select(a => a.ContStrenghtMemb_DistFromCL.ValueInMillimeter)
                        .ToArray();

                var dist = 0.0;
                if (distFromCL.Any())
                {
                    dist = distFromCL.Max();
                }

                if (distFromCL.Any(d => !d.Equals(dist)))
                {
                    LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                        @"Multiple cross sections with different distance from center line for continous strength members above base line are intersected. Using maximum applied distance from center line in analyses.");
                }

                return dist;
            }
            return 0.0;
        }


        /// <summary>
        /// Works like the distance method, but for the height above base line in millimetres,
        /// returning the largest value or 0.
        /// </summary>
        private static double GetContMembAboveDeck_HeightAboveBL(double xPositionInm,
            IEnumerable<IStructuralPart> structuralParts)
        {
            var scantlingObjects =
                    structuralParts.OfType<CrossSectionPart>()
                        .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm)
                        .Select(a => a.ContStrengthMembAboveDeck)
                        .ToArray();

            var hasContStrengthMembers = false;

            if (scantlingObjects.Any())
            {
                hasContStrengthMembers = scantlingObjects[0].Value;
            }

            if (
                scantlingObjects.Any(memb => memb.Value != hasContStrengthMembers))
            {
                LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                    @"Multiple cross sections with different continous strength members are intersected. Setting continous strength members above strength deck to false.");
                hasContStrengthMembers = false;
            }


            if (hasContStrengthMembers)
            {
                var heightAboveBl = structuralParts.OfType<CrossSectionPart>()
                        .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm)
                        .Select(a => a.ContStrengthMemb_HeightAboveBL.ValueInMillimeter)
                        .ToArray();

                var dist = 0.0;
                if (heightAboveBl.Any())
                {
                    dist = heightAboveBl.Max();
                }

                if (heightAboveBl.Any(d => !d.Equals(dist)))
                {
                    LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                        @"Multiple cross sections with different distance from center line for continous strength members above deck are intersected. Using maximum applied distance from center line in analyses.");
                }

                return dist;
            }
            return 0.0;
        }




        /// <summary>
        /// Gets and adds vessel geometry for illustration purposes.
        /// </summary>
        /// <param name="csc">component</param>
        public void AddVesselGeometryTankplanIntersections(CrossSectionComponent csc)
        {
            // Only fills the component's vessel picture; nothing is returned, and any failure is
            // swallowed inside GetVesselGeometry.
            GetVesselGeometry(csc);
        }

        /// <summary>
        /// Replaces the component's vessel picture. The old geometry is cleared first, so a failure
        /// leaves it null, since every exception is swallowed. Lpp falls back to the rule length,
        /// and a missing length, depth or breadth throws into that catch. A picture from this
        /// model's outer shell is preferred, then the tanker profile file scaled to the ship, then
        /// a generated dummy ship.
        /// </summary>
        private void GetVesselGeometry(CrossSectionComponent CsComponent)
        {
            try
            {
                // Determine or create new vessel geometry
                if (CsComponent.Commands.CurrentVesselGeometry != null)
                {
                    CsComponent.Commands.CurrentVesselGeometry = null;
                }

                var lbp = CsComponent.Ship.ShipData.CVesselPrincipleDataAttr.mLpp;
                var depth = CsComponent.Ship.ShipData.CVesselPrincipleDataAttr.mD;
                var breadth = CsComponent.Ship.ShipData.CVesselPrincipleDataAttr.mB;

                if (lbp == 0)
                {
                    lbp = CsComponent.Ship.ShipData.CVesselPrincipleDataAttr.mLrule;
                    if (lbp == 0)
                    {
                        throw new System.ApplicationException("Missing ship main dimension. Length between perpendiculars (Lbp) is not defined.");
                    }
                }
                if (depth == 0)
                {
                    throw new System.ApplicationException("Missing ship main dimension. Depth moulded (D) is not defined.");
                }
                if (breadth == 0)
                {
                    throw new System.ApplicationException("Missing ship main dimension. Breadth moulded (B) is not defined.");
                }


               
                var geom = ReadHullGeometry(CsComponent.Ship.VesselID, lbp, breadth, depth);
                if (geom == null)
                {
                    string filename = SelectShipProfile(CsComponent.Ship);
                    if (File.Exists(filename))
                    {
                        geom = VesselGeometry.ReadXML(filename);
                        geom.Scale(lbp, breadth, depth);
                    }
                    else
                    {
                        geom = VesselGeometry.MakeDummyShip(lbp, breadth, depth);
                    }
                }
                 CsComponent.Commands.CurrentVesselGeometry = geom;
            }
            catch
            {
                // Picture is not vital. 
            }
        }



        /// <summary>
        /// Builds the profile path only from the install directory, the GeometryLib folder and a
        /// fixed tanker file name.
        /// </summary>
        public static string SelectShipProfile(CsisShip ship)
        {
            return Path.Combine(HullPath.InstallDir(), "GeometryLib", "VesselGeometry_Tanker.xml");
        }


        /// <summary>
        /// Builds a one-section vessel picture from an outer shell cut of this model's geometry,
        /// placed as a buttock at Y = 0 and drawn in black. Returns null when the cut has two
        /// points or fewer, which lets the caller fall back to a file or a dummy ship. The
        /// description includes the current time.
        /// </summary>
        public VesselGeometry ReadHullGeometry(string vesselID, double lbp, double b, double d)
        {
            var intersection = OuterShellIntersectHelper.IntersectOuterShellAtPosition(this._geometry, 4, EnumProjection.ZX);

            // We only have a picture of outer hull in base line, no deck,diagonal lines etc.
            if (intersection.Count > 2)
            {

                VesselGeometry vg = new VesselGeometry();
                VesselSection vsBottom = new VesselSection();
                vg.vesselID = vesselID;
                vg.SourceLbp = lbp;
                vg.SourceD = d;
                vg.SourceB = b;
                vg.Description = "From hull geometry(SOLDEMEX)" + DateTime.Now;
                vg.Add(vsBottom);
                vsBottom.Plane = Axis.Y;
                vsBottom.Position = 0;
                vsBottom.Description = "Buttock at 0";
                vsBottom.Add(intersection, Color.Black, 0.3f);

                return vg;
            }

            return null; 
        }

        /// <summary>
        /// True when a corrugated transverse bulkhead lies within 1 mm of the position; always
        /// false for an instance built from explicit part lists.
        /// </summary>
        public bool IsCorrugatedTrvBhd(LongitudinalPos xpos)
        {
            return this._verCorrTrvBhds.Any(t => Math.Abs(t.XPosition.ValueInMeter - xpos.mPosD) < 0.001);
        }
    }
}
