/*
 * Keeps the list of girder and bulkhead positions along the hull, where each position is an
 * X-position string evaluated through a frame table. Items added to the list pass through a
 * collection handler that prefixes "#" to the position and runs the registered modifiers, then
 * rebuilds the 700 by 75 profile plot lines and raises change notifications. The shared
 * `_suspendEvents` flag stops these steps from running again from inside themselves, and bulk
 * loads through `SetLocations` or `ReadXML` bypass the handler entirely. The class also looks up
 * deepest equilibrium waterline data at bulkheads near an X position, and a static helper finds
 * the positions that bracket a given position in meters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Interfaces;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils;
using GALDALOR.Nauticus.Hull.CsisModel;
using log4net;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    public class GirderPositions : DynamicObject, IGirderPositions, IDisposable, IDeepestEquilibriumWaterlineDataProvider
    {

        /// <summary>
        /// Plot Lines
        /// </summary>
        [XmlIgnore]
        public ObservableList<plotInfoGr> PlotLines { get; set; } = new ObservableList<plotInfoGr>();

        /// <summary>
        /// FrameTable Plot ObservableList
        /// </summary>
        [XmlIgnore]
        public ObservableList<FrameTable.Plugin.Model.FrameTableGr> FrameTablePlot { get; set; } = new ObservableList<FrameTable.Plugin.Model.FrameTableGr>();

        private static readonly log4net.ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Modifiers run in the order they were added, each time `ModifyPosition` is called for a
        /// position.
        /// </summary>
        private readonly IList<IGirderPositionModifier> _girderPositionModifierList;
        private bool _disposed;
        private IFrameTableModel _frameTable;
        private IMainDimensions _mainDimensions;
        /// <summary>
        /// Re-entry guard shared by the collection handler, `NotifyPositionChanged`, `SetLocations`
        /// and `ReadXML`. While it is set, list changes skip the "#" prefixing and the modifier
        /// runs.
        /// </summary>
        private bool _suspendEvents;

        public GirderPositions()
            : base((Concept)null)
        {
            // The handler is attached here before any item exists, so every later single add goes
            // through the "#" prefix and modifier logic unless the guard is set.
            Locations = new RelationalList<GirderPosition>(this, "Locations", true);
      
            Locations.CollectionChanged += Locations_CollectionChanged;

            _girderPositionModifierList = new List<IGirderPositionModifier>();

            ScriptableName = DynamicName;
        }

        /// <summary>
        /// A null argument is rejected here because `UpdatePlotLines` builds nothing without main
        /// dimensions.
        /// </summary>
        public GirderPositions(IMainDimensions mainDimensions)
            : this()
        {
            if (mainDimensions == null)
            {
                throw new ArgumentNullException(nameof(mainDimensions));
            }

            _mainDimensions = mainDimensions;
            
            ScriptableName = DynamicName;
        }

        /// <summary>
        /// The frame table may be null. `GetValue` then returns 0 for every position.
        /// </summary>
        public GirderPositions(IFrameTableModel frameTable, IMainDimensions mainDimensions)
            : this(mainDimensions)
        {
            _frameTable = frameTable;
            _mainDimensions = mainDimensions;
            
            ScriptableName = DynamicName;
        }

        public RelationalList<GirderPosition> Locations { get; private set; }
        
        /// <summary>
        /// Reads a static profile from `VesselProfileGraphics` and does not depend on this
        /// instance's state. The `FrameTable` setter raises its change notification.
        /// </summary>
        public string VesselProfile
        {
            get { return VesselProfileGraphics.CurrentProfile; }
        }

        #region IGirderPositions Members

        [XmlIgnore]
        public IMainDimensions MainDimensions
        {
            get { return _mainDimensions; }
            set { _mainDimensions = value; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [XmlIgnore]
        public IFrameTableModel FrameTable
        {
            get { return _frameTable; }
            // The `VesselProfile` notification is raised before the equality check, so it fires
            // even when the same table is assigned again.
            set
            {
                RaisePropertyChanged(nameof(VesselProfile));
                
                if (_frameTable == value)
                    return;
                _frameTable = value;
                // Marks every position dirty so that the next `Refresh` re-evaluates them against
                // the new table.
                MarkGirderPositionsDirty();
                // Before data-flow registration there are no references to reset.
                // `OnParentRelationChanged` performs the registration later.
                if(DataFlowEntry == null)
                    return;

                // Replaces any earlier source reference, so only the current frame table feeds
                // this object.
                DataFlowEntry.ClearReferences();
                AddReference(_frameTable as IDataFlowSource);
            }
        }

        public bool ImportedFromShipData { get; set; }

        public event EventHandler PositionChanged;

        #endregion

        #region IFrameTableModifierGroup Members

        [XmlIgnore]
        public RelationalList<GirderPosition> LocationList
        {
            get { return Locations; }
        }

        /// <summary>
        /// Positions with blank X strings are dropped. `ToList` takes a snapshot, so later edits to
        /// `Locations` do not change the returned order, which is ascending by `Meter`.
        /// </summary>
        public IOrderedEnumerable<GirderPosition> GetSortedLocationList()
        {
            return Locations.Where(g => !string.IsNullOrWhiteSpace(g.XPosition)).ToList()
                .OrderBy(p => p.Meter);
        }

        /// <summary>
        /// Returns false for every axis type.
        /// </summary>
        public bool IsReversed(AxisType axisType)
        {
            return false;
        }

        public double GetValue(IGirderPosition girderPosition)
        {
            return GetValue(girderPosition.XPosition);
        }
        
        /// <summary>
        /// Returns 0 when there is no valid frame table or the string is null or empty. A
        /// whitespace-only string still reaches the evaluator. Evaluation errors are logged with
        /// the offending string and then rethrown to the caller.
        /// </summary>
        public double GetValue(string position)
        {
            if (_frameTable == null || !_frameTable.IsValid()) return 0.0;
            try
            {
                return string.IsNullOrEmpty(position) ? 0 : _frameTable.TryEvaluateXPosString(position);
            }
            catch (Exception)
            {
                Log.ErrorFormat("Error parsing for position: {0}", position);
                throw;
            }
        }

        /// <summary>
        /// Runs the modifiers on one position. If a guarded section is already running, the call
        /// returns at once with no notifications, so modifier edits cannot loop back in.
        /// </summary>
        public void NotifyPositionChanged(GirderPosition girderPosition)
        {
            if (girderPosition == null)
            {
                throw new ArgumentNullException(nameof(girderPosition));
            }

            if (_suspendEvents) return;

            _suspendEvents = true;
            try
            {
                ModifyPosition(girderPosition);
            }
            catch (Exception)
            {
                // A failing modifier is logged and swallowed, so the later modifiers in the list
                // are skipped for this call. Notifications are still raised.
                Log.ErrorFormat("Error modifying positions for position string {0}", girderPosition.XPosition);
            }
            finally
            {
                _suspendEvents = false;
            }

            // This runs after the guard is cleared, so listeners can start new changes that are
            // processed normally.
            RaisePropertiesChanged();
        }

        /// <summary>
        /// Replaces the whole list while the guard is set. The collection handler therefore neither
        /// prefixes "#" nor runs modifiers on these items, which are stored exactly as given.
        /// </summary>
        public void SetLocations(IList<GirderPosition> girderPositions)
        {
            _suspendEvents = true;
            try
            {
                Locations.Clear();
                Locations.AddRange(girderPositions);
                MarkGirderPositionsDirty();

                // Plot lines are rebuilt explicitly because the handler skipped its own rebuild.
                UpdatePlotLines();

                RaisePropertiesChanged();
            }
            finally
            {
                _suspendEvents = false;
            }
        }

        /// <summary>
        /// Streams the file and deserializes each `GirderPosition` element into the list. The list
        /// is cleared first, so a failed read leaves only the positions read before the error.
        /// </summary>
        public void ReadXML(string filePath)
        {

            _suspendEvents = true;
            StreamReader reader = null;
            XmlReader xmlReader = null;
            try
            {
                Locations.Clear();
                reader = new StreamReader(filePath);
                xmlReader = XmlReader.Create(reader);
                xmlReader.MoveToContent();

                while (!xmlReader.EOF)
                {
                    xmlReader.MoveToElement();

                    // Nodes that are not `GirderPosition` elements are stepped over one at a time.
                    if (xmlReader.Name != "GirderPosition")
                        xmlReader.Read();
                    else
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(GirderPosition));
                        // `Deserialize` consumes the whole element and leaves the reader after it,
                        // so this branch needs no extra `Read`. A null result is skipped.
                        GirderPosition deserialized = xmlSerializer.Deserialize(xmlReader) as GirderPosition;
                        if (deserialized != null)
                            Locations.Add(deserialized);
                    }
                }
            }
            catch (Exception e)
            {
                // The error is reported through `LogService` and not rethrown. The steps after
                // `finally` still run on the partial list.
                LogService.Error("Error on reading xml file of girder positions: " + e.Message, true, false);
            }
            finally
            {
                _suspendEvents = false;
                if (xmlReader != null) xmlReader.Close();
                if (reader != null) reader.Close();
            }

            // These run after the guard is cleared, on whatever was read, whether the read
            // succeeded or not.
            MarkGirderPositionsDirty();
            UpdatePlotLines();
            RaisePropertiesChanged();
        }

        /// <summary>
        /// Returns the existing position when one already has this frame string, with or without "#".
        /// Otherwise it creates a web frame named preName plus the frame without "#". A clash gets
        /// "_1", then "_12" and so on, because the separator is used only once. Example: "Trv#10"
        /// gives "Trv10", then "Trv10_1", then "Trv10_12".
        /// </summary>
        public GirderPosition AddLocation(string frame, string preName = "Trv")
        {
            if (string.IsNullOrWhiteSpace(frame))
            {
                throw new Exception("Can't add girder position at undefined position.");
            }
            // Items added through `Locations` normally get a "#" prefix from the handler, so the
            // frame is matched both as given and with "#" in front.
            var tmpGpos = Locations.FirstOrDefault(p => p.XPosition == frame || p.XPosition == "#" + frame);
            if (tmpGpos == null)
            {
                var newname = preName + frame.Replace("#", "");
                var origname = newname;
                var i = 1;
                var separator = "_";
                while (Locations.FirstOrDefault(p => p.DynamicName == newname) != null)
                {
                    newname = origname + separator + (i++).ToString();
                    separator = String.Empty;
                }

                // Example: frame "#-5" becomes "Trv-5" and then "Trv_5".
                newname = newname.Replace('+', '_');
                newname = newname.Replace('-', '_');

                tmpGpos = new GirderPosition
                {
                    XPosition = frame,
                    DynamicName = newname,
                    HasWebframe = true
                };
                // When the guard is off, this add triggers the handler, which prefixes "#" and
                // runs the modifiers. A returned position created from "12" therefore holds "#12".
                Locations.Add(tmpGpos);
                tmpGpos.RefreshValue();
            }
            return tmpGpos;
        }

        /// <summary>
        /// Re-evaluates only positions flagged dirty. Clean positions keep their cached values.
        /// </summary>
        public void Refresh()
        {
            foreach (var gpos in Locations)
            {
                if (gpos.IsDirty)
                    gpos.RefreshValue();
            }
        }

        protected override void OnParentRelationChanged(Relation newRelation, Relation oldRelation)
        {
            // Registration happens only while this object has no data-flow entry and is being
            // attached to a parent, so later re-parenting does not register it again.
            if (DataFlowEntry == null && newRelation != null)
            {
                //register the GirderPositions object in the DataFlow service
                DataFlowService.Service.Register("Geometry", Guid.NewGuid().ToString(), this);

                //add GirderPositions as source for ship geometry
                //called here because RegisterInParent, called from the file extender,  could be called before the DataFlowEntry is created
                if (GetParent() is IDataFlowTarget parent)
                {
                    parent.AddReference(this);
                }
            }

            // The base handling runs after registration, so it sees the data-flow entry already in
            // place.
            base.OnParentRelationChanged(newRelation, oldRelation);
        }

        #endregion

        private void MarkGirderPositionsDirty()
        {
            foreach (var gpos in Locations)
            {
                gpos.IsDirty = true;
            }
        }

        /// <summary>
        /// Both names are raised because `LocationList` returns the same list as `Locations`.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            RaisePropertyChanged(nameof(Locations));
            RaisePropertyChanged(nameof(LocationList));
            RaisePositionChanged();
        }

        /// <summary>
        /// Duplicates are not checked. A modifier added twice runs twice on each position.
        /// </summary>
        public void AddModifier(IGirderPositionModifier modifier)
        {
            _girderPositionModifierList.Add(modifier);
        }

        /// <summary>
        /// Handles single adds and removals. New items get "#" and the modifiers under the guard,
        /// so their edits to the list do not recurse back into this handler.
        /// </summary>
        private void Locations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (_suspendEvents) return;

            _suspendEvents = true;
            try
            {
                if (e.NewItems != null)
                foreach (GirderPosition position in e.NewItems)
                {
                    // Example: "12" becomes "#12". Empty strings and strings already starting with
                    // "#" are left as they are.
                    if (!string.IsNullOrEmpty(position.XPosition) && !position.XPosition.StartsWith("#"))
                    {
                        position.XPosition = "#" + position.XPosition;
                    }
                    ModifyPosition(position);
                }
            }
            finally
            {
                _suspendEvents = false;
            }

            // A Move action does not rebuild the plot lines, but it still raises the notifications
            // below.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    UpdatePlotLines();
                    break;
            }

            RaisePropertiesChanged();
        }

        /// <summary>
        /// Plot coordinates span 700 units for the length and 75 for the depth. Example: Lbp 140000
        /// mm gives factorX 200, so a bulkhead at 35000 mm is drawn at X 175. D 15000 mm gives
        /// factorY 200, so a stringer at Z 6000 mm is drawn at Y 30.
        /// </summary>
        internal void UpdatePlotLines()
        {


            // Clearing first means that even without main dimensions, no stale lines remain.
            PlotLines.Clear();

            if (_mainDimensions == null)
                return;

            try
            {
                // When Lbp is not positive, the length L is used for scaling instead.
                var factorX = _mainDimensions.Lbp.ValueInMillimeter > 0 ? _mainDimensions.Lbp.ValueInMillimeter / 700 : _mainDimensions.L.ValueInMillimeter / 700;
                var factorY = _mainDimensions.D.ValueInMillimeter / 75;


                foreach (GirderPosition pos in Locations)
                {
                    // A bulkhead takes precedence over a web frame. Bulkheads get a full-height
                    // labelled line at the default thickness of 1.5.
                    if (pos.HasBulkhead)
                    {
                        double CXMM = _frameTable.TryEvaluateXPosString(pos.XPosition);
                        double CX = CXMM / factorX;


                        PlotLines.Add(new plotInfoGr { Info = pos.DynamicName, Text = pos.XPosition, X1 = CX, X2 = CX, Y1 = 0, Y2 = 75 });

                        if (StringerVisibilityConverter.ShowStringers && pos.Stringers != null)
                        {
                            foreach (var stringerPosition in pos.Stringers)
                            {
                                double z = stringerPosition.ZPositionInMillimeter / factorY;
                                // Stringers are short horizontal ticks pointing aft or forward of
                                // the bulkhead line, depending on `IsAftOfBulkhead`. They are
                                // drawn only when the global stringer visibility flag is on.
                                PlotLines.Add(new plotInfoGr { Info = stringerPosition.DynamicName, X1 = CX, X2 = stringerPosition.IsAftOfBulkhead ? (CX - 7.777777777777778) : (CX + 7.777777777777778), Y1 = z, Y2 = z, Thickness = 1 });
                            }
                        }
                    }
                    else if (pos.HasWebframe)
                    {
                        double CXMM = _frameTable.TryEvaluateXPosString(pos.XPosition);
                        double CX = CXMM / factorX;
                        // Web frames are drawn as dashed thin lines from 7.5 to 67.5, which is 10%
                        // to 90% of the plot height.
                        PlotLines.Add(new plotInfoGr { Info = pos.DynamicName, X1 = CX, X2 = CX, Y1 = 7.5, Y2 = 67.5, Thickness = 1, DashArray = "5" });
                    }
                }

                // Any exception in this block ends the build with the lines added so far and skips
                // the frame-table ticks.
                MakeFrameTablePlotTicks(700, -1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only the concrete `FrameTable` type can draw ticks. With any other frame table,
        /// `FrameTablePlot` keeps its previous contents.
        /// </summary>
        private void MakeFrameTablePlotTicks(double GRX, double GRscaleY)
        {
            if (_frameTable is not FrameTable.Plugin.Model.FrameTable frameTable)
            {
                return;
            }

            frameTable.MakeFrameTablePlotTicks(FrameTablePlot, GRX, GRscaleY);
        }

        private void ModifyPosition(IGirderPosition position)
        {
            foreach (var modifier in _girderPositionModifierList)
            {
                modifier.Modify(position);
            }
        }

        private void RaisePositionChanged()
        {
            if (PositionChanged != null)
            {
                PositionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Repeated calls do nothing. On dispose, the handler is detached and all `PositionChanged`
        /// subscribers are dropped.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                Locations.CollectionChanged -= Locations_CollectionChanged;
                PositionChanged = null;
            }

            _disposed = true;
        }

        /// <summary>
        /// Data-flow updates trigger no work in this class.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        
        }

        /// <summary>
        /// Finds the nearest position at or aft of the given meter value, the next one forward of
        /// it, and the next one beyond each of those. Example with positions at 10, 20, 30 and 40 m
        /// and input 25: start 20, end 30, second start 10, second end 40, span 10.
        /// </summary>
        public static void GetPositionsFromGirdersAndBulkheads(double positionInMeter, RelationalList<GirderPosition> girderLocationList, out string firstXStartFrame, out string firstXEndFrame, out string secondXStartFrame, out string secondXEndFrame, out double spanInMeter, string undefinedPosition)
        {
            // Every frame output stays `undefinedPosition` when no matching position is found.
            firstXStartFrame = undefinedPosition;
            firstXEndFrame = undefinedPosition;
            secondXStartFrame = undefinedPosition;
            secondXEndFrame = undefinedPosition;

            var girderPostions = girderLocationList.Select(gpItem => new
            {
                Meter = gpItem.Meter,
                XPosition = gpItem.XPosition
            }).ToList();

            // some frame numbers were between -0.706549 and -0.706557 (observed in HullS in reconstructed shipgeometry)
            // by adding Snap, position was recognized

            var results1 = girderPostions.Where(i => i.Meter <= positionInMeter + Tolerance.Snap).OrderByDescending(i => i.Meter);
            // When several positions share the same meter value, the stable sort keeps list order,
            // so the first of them is chosen.
            var result1Staft = results1.FirstOrDefault();
            if (result1Staft != null)
            {
                firstXStartFrame = result1Staft.XPosition;
            }

            // The forward search is strict, so a position at the same meter as the start is never
            // used as the end. With nothing aft, it searches from the input itself. Example: with
            // input 5, the end is 10.
            var results2 = girderPostions.Where(i => i.Meter > (result1Staft == null ? positionInMeter : result1Staft.Meter)).OrderBy(i => i.Meter);
            var result1Stfwd = results2.FirstOrDefault();
            if (result1Stfwd != null)
            {
                firstXEndFrame = result1Stfwd.XPosition;
            }

            // When there is no start position, the lifted comparison against null is false for
            // every item, so the second start stays undefined.
            var results3 = girderPostions.Where(i => i.Meter < result1Staft?.Meter).OrderByDescending(i => i.Meter);
            var result2Staft = results3.FirstOrDefault();
            if (result2Staft != null)
            {
                secondXStartFrame = result2Staft.XPosition;
            }

            var results4 = girderPostions.Where(i => i.Meter > result1Stfwd?.Meter).OrderBy(i => i.Meter);
            var result2Stfwd = results4.FirstOrDefault();
            if (result2Stfwd != null)
            {
                secondXEndFrame = result2Stfwd.XPosition;
            }

            // A missing side counts as 0. Example: with input 5, the span is 10 - 0 = 10.
            spanInMeter = (result1Stfwd == null ? 0 : result1Stfwd.Meter) - (result1Staft == null ? 0 : result1Staft.Meter);
        }

        /// <summary>
        /// Matches the first bulkhead, in list order, whose evaluated X is within 1 mm of xPos.
        /// Without a frame table every position evaluates to 0, so only an xPos near 0 can match.
        /// </summary>
        public IDeepestEquilibriumWaterlineData GetDeepestEquilibriumWaterline(double xPos)
        {
            foreach (GirderPosition girderPosition in LocationList)
            {
                if (girderPosition.HasBulkhead && Math.Abs(GetValue(girderPosition.XPosition) - xPos) < 1.0) //[mm]
                    return girderPosition.DeepestEquilibriumWaterline;
            }
            return null;
        }

        /// <summary>
        /// Matches against `Parameter` values instead of `GetValue`. An exact match within 1 mm
        /// returns that bulkhead's data, even if it is null. Otherwise it uses the nearest
        /// bulkheads on each side of xPosMM.
        /// </summary>
        public IDeepestEquilibriumWaterlineData GetDeepestEquilibriumWaterline_WorstCase(double xPosMM)
        {
            GirderPosition match = LocationList.FirstOrDefault(b =>
                b.HasBulkhead && Math.Abs(b.Parameter.ValueInMillimeter - xPosMM) < 1.0);
            if (match != null)
                return match.DeepestEquilibriumWaterline;

            var ordered = LocationList.Where(b => b.HasBulkhead)
                                      .OrderBy(b => b.Parameter.ValueInMillimeter);

            GirderPosition forward =
                ordered.FirstOrDefault(b => b.Parameter.ValueInMillimeter >= xPosMM);
            GirderPosition aft =
                ordered.LastOrDefault(b => b.Parameter.ValueInMillimeter < xPosMM);

            // When both neighbours have data, each of the five waterline levels is the larger of
            // the two. Example: aft CL 8.2 and forward CL 9.1 give 9.1.
            if (forward?.DeepestEquilibriumWaterline != null)
            {
                if (aft?.DeepestEquilibriumWaterline != null)
                {
                    IDeepestEquilibriumWaterlineData dewl = new DeepestEquilibriumWaterlineDataStruct()
                    {
                        DamageWaterlinePortSide = Math.Max(aft.DeepestEquilibriumWaterline.DamageWaterlinePortSide, forward.DeepestEquilibriumWaterline.DamageWaterlinePortSide),
                        DamageWaterlinePortMid = Math.Max(aft.DeepestEquilibriumWaterline.DamageWaterlinePortMid, forward.DeepestEquilibriumWaterline.DamageWaterlinePortMid),
                        DamageWaterlineCL = Math.Max(aft.DeepestEquilibriumWaterline.DamageWaterlineCL, forward.DeepestEquilibriumWaterline.DamageWaterlineCL),
                        DamageWaterlineStbMid = Math.Max(aft.DeepestEquilibriumWaterline.DamageWaterlineStbMid, forward.DeepestEquilibriumWaterline.DamageWaterlineStbMid),
                        DamageWaterlineStbSide = Math.Max(aft.DeepestEquilibriumWaterline.DamageWaterlineStbSide, forward.DeepestEquilibriumWaterline.DamageWaterlineStbSide)
                    };
                    return dewl;
                }
            }
            // Otherwise the forward bulkhead's data is returned whenever that bulkhead exists,
            // null or not. The aft bulkhead is used only when nothing lies forward.
            if(forward != null)
            {
                return forward.DeepestEquilibriumWaterline;
            }
            if(aft != null)
            {
                return aft.DeepestEquilibriumWaterline;
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the waterline data that applies at this position exists and all
        /// five levels are positive. Otherwise it fills `warning` with the reason and returns
        /// false.
        /// </summary>
        public bool IsDeepestEquilibriumWaterlineInputOk_xPos(double xPosInmm, out string warning)
        {
            warning = string.Empty;

            GirderPosition exact = LocationList.FirstOrDefault(b =>
                b.HasBulkhead && Math.Abs(b.Parameter.ValueInMillimeter - xPosInmm) < 1.0);
            if (exact != null)
            {
                if (exact.DeepestEquilibriumWaterline == null)
                {
                    warning = $"The deepest equilibrium WL specified in Main structural arrangement is not set for bulkhead {exact.XPosition}. This might cause incorrect flooding results.";
                    return false;
                }

                // A single value of zero or below among the five rejects the bulkhead.
                if (exact.DeepestEquilibriumWaterline.DamageWaterlinePortSide <= 0
                    || exact.DeepestEquilibriumWaterline.DamageWaterlinePortMid <= 0
                    || exact.DeepestEquilibriumWaterline.DamageWaterlineCL <= 0
                    || exact.DeepestEquilibriumWaterline.DamageWaterlineStbMid <= 0
                    || exact.DeepestEquilibriumWaterline.DamageWaterlineStbSide <= 0)
                {
                    warning = $"The deepest equilibrium WL specified in Main structural arrangement is 0 or less than 0 for bulkhead {exact.XPosition}. This might cause incorrect flooding results.";
                    return false;
                }
                return true;
            }

            var ordered = LocationList.Where(b => b.HasBulkhead)
                                      .OrderBy(b => b.Parameter.ValueInMillimeter);

            // Here `forward` names the nearest bulkhead below xPosInmm and `aft` the nearest at or
            // above it, the reverse of the naming in `GetDeepestEquilibriumWaterline_WorstCase`.
            var forward = ordered.LastOrDefault(b => b.Parameter.ValueInMillimeter < xPosInmm);
            var aft = ordered.FirstOrDefault(b => b.Parameter.ValueInMillimeter >= xPosInmm);

            // Each missing-neighbour case picks its own message, based on which side lacks a
            // bulkhead.
            if (aft == null || forward == null)
            {
                if (aft == null && forward == null)
                {
                    warning = $"The deepest equilibrium WL specified in Main structural arrangement is not set. No bulkheads found forward or aft of the calculated position. This might cause incorrect flooding results.";
                    return false;
                }
                if (forward == null)
                {
                    warning = $"The deepest equilibrium WL specified in Main structural arrangement is not set. No bulkheads found forward of the calculated position. This might cause incorrect flooding results.";
                    return false;
                }
                warning = $"The deepest equilibrium WL specified in Main structural arrangement is not set. No bulkheads found aft of the calculated position. This might cause incorrect flooding results.";
                return false;
            }


            // Missing data on a neighbour reuses the same messages as a missing bulkhead on that
            // side.
            if (aft.DeepestEquilibriumWaterline == null || forward.DeepestEquilibriumWaterline == null)
            {
                if (aft.DeepestEquilibriumWaterline == null && forward.DeepestEquilibriumWaterline == null)
                {
                    warning = $"The deepest equilibrium WL specified in Main structural arrangement is not set. No bulkheads found forward or aft of the calculated position. This might cause incorrect flooding results.";
                    return false;
                }
                if (forward.DeepestEquilibriumWaterline == null)
                {
                    warning = $"The deepest equilibrium WL specified in Main structural arrangement is not set. No bulkheads found forward of the calculated position. This might cause incorrect flooding results.";
                    return false;
                }
                warning = $"The deepest equilibrium WL specified in Main structural arrangement is not set. No bulkheads found aft of the calculated position. This might cause incorrect flooding results.";
                return false;
            }
            
            bool allValuesForwardAreAboveZero = true;
            bool allValuesAftAreAboveZero = true;

            if (forward.DeepestEquilibriumWaterline.DamageWaterlinePortSide <= 0
                || forward.DeepestEquilibriumWaterline.DamageWaterlinePortMid <=0
                || forward.DeepestEquilibriumWaterline.DamageWaterlineCL <=0
                || forward.DeepestEquilibriumWaterline.DamageWaterlineStbMid <=0
                || forward.DeepestEquilibriumWaterline.DamageWaterlineStbSide <=0)
                allValuesForwardAreAboveZero = false;
           
            if (aft.DeepestEquilibriumWaterline.DamageWaterlinePortSide <= 0
                || aft.DeepestEquilibriumWaterline.DamageWaterlinePortMid <= 0
                || aft.DeepestEquilibriumWaterline.DamageWaterlineCL <= 0
                || aft.DeepestEquilibriumWaterline.DamageWaterlineStbMid <= 0
                || aft.DeepestEquilibriumWaterline.DamageWaterlineStbSide <= 0)
                allValuesAftAreAboveZero = false;

            
            // The warning names the side or sides whose levels are not all positive.
            if (allValuesForwardAreAboveZero && allValuesAftAreAboveZero)
                return true;
            if(!allValuesForwardAreAboveZero && allValuesAftAreAboveZero)
                warning = $"The deepest equilibrium WL specified in Main structural arrangement is 0 or less than 0 for the bulkhead forward ({forward.XPosition}) of calculated frame. This might cause incorrect flooding results.";
            else if (allValuesForwardAreAboveZero && !allValuesAftAreAboveZero)
                warning = $"The deepest equilibrium WL specified in Main structural arrangement is 0 or less than 0 for the bulkhead aft ({aft.XPosition}) of calculated frame. This might cause incorrect flooding results.";
            else
                warning = $"The deepest equilibrium WL specified in Main structural arrangement is 0 or less than 0 for the bulkhead forward({forward.XPosition}) and aft ({aft.XPosition}) of calculated frame. This might cause incorrect flooding results.";
            return false;
        }
    }

    public class plotInfoGr
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        public string Info { get; set; }

        public double Thickness { get; set; } = 1.5;
        public string DashArray { get; set; } = string.Empty;
        public string Text { get; set; }
    }
}
