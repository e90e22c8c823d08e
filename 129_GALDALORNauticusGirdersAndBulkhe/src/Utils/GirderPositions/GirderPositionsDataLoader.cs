/*
 * Converts transverse bulkhead data between the ship data set tables and the girder position
 * model, in both directions. LoadData imports only once, and only when the model is empty: each
 * named bulkhead row becomes a bulkhead position, each nonzero web-frame distance on the row
 * becomes a web-frame position (a new one, or a matching one that already exists), and each
 * complete stringer row becomes a stringer on its bulkhead. LoadDataBackToCsis goes the other way.
 * It empties the bulkhead, stringer, corrugation and stool tables and writes one row per bulkhead
 * position. Each row gets the distances to the two nearest web frames on each side, and one error
 * lists the bulkheads that lack any of those four.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions
{
    public class GirderPositionsDataLoader : IGirderPositionsDataLoader
    {
        /// <summary>
        /// Appends to the model's location list in row order. For each bulkhead, its web-frame
        /// positions go in before the bulkhead itself, so AddWebFrame never matches the bulkhead
        /// being built.
        /// </summary>
        private void LoadDataFromTransBulkPositions(IGirderPositions girderPositions, ShipDataDS shipDataDs)
        {
            foreach (
                ShipDataDS.CTransBulkPositionsRow row in
                    shipDataDs.CTransBulkPositions.Cast<ShipDataDS.CTransBulkPositionsRow>())
            {
                // A row with a null name is skipped entirely, with its web frames and stringers. A
                // non-null but empty name gets a generated name instead.
                if (row.IsmNameNull())
                {
                    continue;
                }

                var name = row.mName;
                if (string.IsNullOrEmpty(name))
                {
                    // For example, an empty name with mPos "Fr12" becomes "TrvBhdFr12", and with a
                    // null mPos it stays "TrvBhd".
                    name = "TrvBhd";
                    if (!row.IsmPosNull())
                    {
                        name += row.mPos;
                    }
                }
                name = GALDALOR.Nauticus.Hull.Basis.Misc.ReplaceInvalidScriptChars(name);

                var girderPosition = new GirderPosition
                    {
                        DynamicName = name,
                        XPosition = row.IsmPosNull() ? string.Empty : row.mPos,
                        HasBulkhead = true,
                        HasSupportBulkhead = false,
                        HasWebframe = false
                    };

                // A null distance becomes 0, which AddWebFrame ignores, so a missing value adds no
                // web frame. Aft distances pass isForward false, so they are subtracted from the
                // bulkhead's signed offset, and forward distances are added.
                var distanceWeb1Aft = row.IsmDistToWeb1AftNull() ? 0 : row.mDistToWeb1Aft;
                AddWebFrame(girderPositions, girderPosition, distanceWeb1Aft, false);
                var distanceWeb2Aft = row.IsmDistToWeb2AftNull() ? 0 : row.mDistToWeb2Aft;
                AddWebFrame(girderPositions, girderPosition, distanceWeb2Aft, false);
                var distanceWeb1Fwd = row.IsmDistToWeb1FwdNull() ? 0 : row.mDistToWeb1Fwd;
                AddWebFrame(girderPositions, girderPosition, distanceWeb1Fwd, true);
                var distanceWeb2Fwd = row.IsmDistToWeb2FwdNull() ? 0 : row.mDistToWeb2Fwd;
                AddWebFrame(girderPositions, girderPosition, distanceWeb2Fwd, true);

                foreach (ShipDataDS.CBhdStingersRow stringerRow in row.GetCBhdStingersRows())
                {
                    // Only stringer rows with all four fields set are copied; a partly filled row
                    // is dropped without notice.
                    if (!stringerRow.IsmZPositionNull() && !stringerRow.IsmIsAftOfBlkhNull() &&
                        !stringerRow.IsmConnectionLengthNull() && !stringerRow.IsmLoadBreadthNull())
                    {
                        var stringerPosition = girderPosition.CreateNewStringerPosition(stringerRow.mZPosition,
                                                                                            stringerRow.mIsAftOfBlkh,
                                                                                            stringerRow.mConnectionLength,
                                                                                            stringerRow.mLoadBreadth);
                        girderPosition.Stringers.Add(stringerPosition);
                    }
                }

                girderPositions.LocationList.Add(girderPosition);
            }
        }

        #region IGirderPositionsDataLoader

        public void LoadData(IGirderPositions girderPositions, ShipDataDS shipDataSet)
        {
            // Import happens at most once per model. The flag is set after a successful load, so
            // clearing the list later does not cause a second import.
            if (shipDataSet.CTransBulkPositions.Rows.Count == 0 || girderPositions.LocationList.Any() || girderPositions.ImportedFromShipData)
            {
                return;
            }

            LoadDataFromTransBulkPositions(girderPositions, shipDataSet);

            girderPositions.ImportedFromShipData = true;
        }

        #endregion

        /// <summary>
        /// Places a web frame at a signed offset from the bulkhead's frame. Aft offsets count
        /// negative. For example, a bulkhead 200 forward of frame 10 with an aft distance of 800
        /// gives 200 - 800 = -600, so the search is for frame 10, distance 600, aft.
        /// </summary>
        private void AddWebFrame(IGirderPositions girderPositions, IGirderPosition girderPosition, double distance, bool isForward)
        {
            // A zero distance stands for no web frame on that side, including a null column mapped
            // to 0 by the caller.
            if (FloatingPointUtils.IsZero(distance))
            {
                return;
            }

            var initDisposition = girderPosition.IsForward ? 1 : -1;
            var distDisposition = isForward ? 1 : -1;
            var newDistance = initDisposition * girderPosition.Distance + distDisposition * distance;
            // Reusing a matching position stops two neighbouring bulkheads that share a web frame
            // from creating it twice. A bulkhead already at that spot just gains the web-frame
            // flag.
            var position = CheckIfPositionExists(girderPositions, girderPosition.FrameNo, newDistance);

            if (position == null)
            {
                string dynamicName = FrameUtils.CreateFrameName(girderPosition.FrameNo, newDistance);
                // The element name is a fresh "WebFr" suggestion made against the current list, so
                // it changes as web frames are added.
                position = new GirderPosition(DynamicObject.SuggestNewElementName("WebFr",girderPositions.LocationList), dynamicName, true, false);
                girderPositions.LocationList.Add(position);
            }

            position.HasWebframe = true;
        }

        /// <summary>
        /// Matches on frame number, on the distance's magnitude within floating-point tolerance,
        /// and on its sign. A distance of exactly 0 has no positive sign, so it matches only
        /// positions whose IsForward is false.
        /// </summary>
        private GirderPosition CheckIfPositionExists(IGirderPositions girderPositions, int frameNo, double distance)
        {
            return girderPositions.LocationList.FirstOrDefault(x => x.FrameNo == frameNo
                && FloatingPointUtils.Equals(x.Distance, Math.Abs(distance)) && x.IsForward == distance > 0);
        }

        public static void LoadDataBackToCsis(IGirderPositions girderPositions, ShipDataDS shipDataSet)
        {
            // A null data set or model writes nothing and logs nothing.
            if (shipDataSet == null || girderPositions == null)
            {
                return;
            }

            // The BeginInit/EndInit pair brackets all table edits. EndInit is still reached after
            // a failure, because the catch below swallows the exception.
            shipDataSet.BeginInit();

            try
            {
                var problemVars = new List<string>();

                var shipDataId = shipDataSet.CVesselTable.Count > 0 ? shipDataSet.CVesselTable[0].mShipID : string.Empty;
                var bulkheads = girderPositions.LocationList.Where(p => p.HasBulkhead);
                // Sorted ascending, so LastOrDefault below finds the nearest web frame aft and
                // FirstOrDefault the nearest forward.
                var webFrameMeters = girderPositions.LocationList.Where(p => p.HasWebframe).Select(w => w.Meter).ToList();
                webFrameMeters.Sort();

                // Blindly emptying destination tables - 
                shipDataSet.CCorrugations.Clear();
                shipDataSet.CUpperStool.Clear();
                shipDataSet.CLowerStool.Clear();
                shipDataSet.CBhdStingers.Clear();
                shipDataSet.CTransBulkPositions.Clear();

                foreach (var trv in bulkheads)
                {
                    // The bulkhead's dynamic name is written both as its name and as its script
                    // ID.
                    var trvBulk = shipDataSet.CTransBulkPositions.NewCTransBulkPositionsRow();
                    trvBulk.mShipID = shipDataId;
                    trvBulk.mName = trv.DynamicName;
                    trvBulk.mScriptID = trv.DynamicName;
                    trvBulk.mPos = trv.XPosition;

                    // All stool, corrugation, cofferdam and end flags are written as false. This
                    // matches the corrugation and stool tables having just been emptied.
                    trvBulk.mHasUpperStool = false; 
                    trvBulk.mHasLowerStool = false;
                    trvBulk.mHasCorrigations = false;
                    trvBulk.mHasCofferdam = false;
                    trvBulk.mIsEndBhd = false;

                    // When no web frame exists on a side, LastOrDefault or FirstOrDefault gives 0.
                    // Its distance is then left empty and the bulkhead is listed under problem
                    // positions; a web frame at or aft of x = 0 still counts as found.
                    var web1AfterMeter = webFrameMeters.LastOrDefault(w => w < trv.Meter);
                    var web2AfterMeter = webFrameMeters.LastOrDefault(w => w < web1AfterMeter);
                    var web1FwdMeter = webFrameMeters.FirstOrDefault(w => w > trv.Meter);
                    var web2FwdMeter = webFrameMeters.FirstOrDefault(w => w > web1FwdMeter);
                    var hasWeb1Aft = webFrameMeters.Any(w => w < trv.Meter);
                    // Requiring hasWeb1Aft matters here. Without a first aft frame, web1AfterMeter
                    // is 0, and a web frame at negative x would wrongly count as a second aft
                    // frame.
                    var hasWeb2Aft = hasWeb1Aft && webFrameMeters.Any(w => w < web1AfterMeter);
                    var hasWeb1Fwd = webFrameMeters.Any(w => w > trv.Meter);
                    var hasWeb2Fwd = hasWeb1Fwd && webFrameMeters.Any(w => w > web1FwdMeter);

                    // Meters become millimetres. For example, with web frames at [2, 5, 9, 14] and
                    // a bulkhead at 10, the values are 1000, 5000 and 4000, and the second forward
                    // distance (0 - 10) * 1000 = -10000 is then set to null.
                    trvBulk.mDistToWeb1Aft = (trv.Meter - web1AfterMeter) * 1000;
                    trvBulk.mDistToWeb2Aft = (trv.Meter - web2AfterMeter) * 1000;
                    trvBulk.mDistToWeb1Fwd = (web1FwdMeter - trv.Meter) * 1000;
                    trvBulk.mDistToWeb2Fwd = (web2FwdMeter - trv.Meter) * 1000;
                    if (!hasWeb1Aft)
                    {
                        trvBulk.SetmDistToWeb1AftNull();
                    }
                    if (!hasWeb2Aft)
                    {
                        trvBulk.SetmDistToWeb2AftNull();
                    }
                    if (!hasWeb1Fwd)
                    {
                        trvBulk.SetmDistToWeb1FwdNull();
                    }
                    if (!hasWeb2Fwd)
                    {
                        trvBulk.SetmDistToWeb2FwdNull();
                    }

                    shipDataSet.CTransBulkPositions.AddCTransBulkPositionsRow(trvBulk);

                    // The bulkhead's XPosition goes on the problem list if any one of its four
                    // distances is missing.
                    if (!hasWeb1Aft || !hasWeb2Aft || !hasWeb1Fwd || !hasWeb2Fwd)
                    {
                        problemVars.Add(trv.XPosition);
                    }

                    foreach (StringerPosition stringerPosition in trv.Stringers)
                    {
                        var row = shipDataSet.CBhdStingers.NewCBhdStingersRow();
                        // Each stringer row points back to its bulkhead through
                        // CTransBulkPositions_Id. The id is read after the bulkhead row is added
                        // to its table.
                        row.CTransBulkPositions_Id = trvBulk.CTransBulkPositions_Id;
                        row.mName = stringerPosition.DynamicName;
                        row.mZPosition = stringerPosition.ZPositionInMillimeter;
                        row.mIsAftOfBlkh = stringerPosition.IsAftOfBulkhead;
                        row.mConnectionLength = stringerPosition.ConnectionLength;
                        row.mLoadBreadth = stringerPosition.LoadBreadth;

                        shipDataSet.CBhdStingers.AddCBhdStingersRow(row);
                    }
                }

                if (problemVars.Any())
                {
                    // One error message covers all problem bulkheads, rather than one per
                    // bulkhead.
                    LogService.Error("No web frame found on one side of the bulkheads at positions: " + string.Join(", ", problemVars), null, true, false);
                }
            }
            catch (Exception ex)
            {
                // Rows written before the failure stay in the tables, and the tables emptied above
                // stay empty.
                LogService.Error("Fail to save main structural positions to calculation model.", ex, true, false);
            }

            shipDataSet.EndInit();
        }
    }
}
