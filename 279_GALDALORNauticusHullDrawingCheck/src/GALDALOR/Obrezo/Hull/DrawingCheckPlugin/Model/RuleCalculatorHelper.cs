/*
 * Keeps the rows of the rule calculator's ReqCalcLSM table in step with the rectangles drawn on a
 * mapped bitmap. UpdateDataset walks the plates and sorts each plate's two points into a bounding
 * box. It then either adds a row or refreshes the row whose ReqCalc_Id is held in the plate's Tag,
 * and deletes rows that no plate refers to. The plane of the bitmap map decides how drawing
 * coordinates become row fields: they are scaled by 1000 and rounded, and the map position is read
 * either as a frame name or as a number. Frame names and positions are converted through the frame
 * table found in the current workspace when the helper is constructed.
 */
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Points;
using DynamicGeometry;
using GALDALOR.Nauticus.ImageMapper;
using OBBEBEX.Sigma.ApplicationCore;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;

namespace GALDALOR.Obrezo.Hull.DrawingCheckPlugin.Model
{
    /// <summary>
    /// Reads the frame table once, in the constructor, so a frame table added to the workspace
    /// afterwards is not seen by an existing instance.
    /// </summary>
    internal class RuleCalculatorHelper
    {
        /// <summary>
        /// Set only by the constructor. It is null when the workspace held no frame table, and
        /// UpdateDataset then throws.
        /// </summary>
        public CsisFrameTable FrameTable { get; private set; }
        private static string _executePath;

        /// <summary>
        /// Path of RuleCalculator.exe in the hull install directory. It is built on first read and
        /// cached in a static field shared by all instances.
        /// </summary>
        public static string ExecutePath
        {
            get
            {
                if (_executePath == null)
                {
                    _executePath = Path.Combine(Nauticus.Hull.Basis.HullPath.InstallDir(), "RuleCalculator.exe");
                }

                return _executePath;
            }
        }

        public RuleCalculatorHelper()
        {
            FrameTable = GetFrameTable();
        }

        /// <summary>
        /// Updates the datafile used byt the PressureCalculations. The method returns a list
        /// with warnings, mostly related to plates crossing the CL.
        /// </summary>
        public string UpdateDataset(IEnumerable<RectangleWithLabel> plates, PressCalcDS ds, MappedBitmap image, string absNhrcPath)
        {
            // Filled by the plate overload of UpdateRow. Only its Z-plane branch adds messages,
            // for rectangles that reach both sides of the centre line.
            List<string> warnings = new List<string>();

            // Both checks run before any plate or row is touched, so a missing frame table or data
            // set leaves everything unchanged.
            if (FrameTable == null)
            {
                throw new ApplicationException("RuleCalculatorHelper: FrameTable not defined.");
            }

            if (ds == null)
            {
                throw new ApplicationException("RuleCalculatorHelper: DataSet not defined.");
            }

            // Update the Rule calculator data file with plate locations
            foreach (RectangleWithLabel plate in plates)
            {
                Point pMin, pMax;
                // After this call pMin holds the smaller X and Y and pMax the larger. The
                // UpdateRow branches rely on that ordering for sizes and for choosing a side.
                GetSortedPoints(plate, out pMin, out pMax);

                // A null ScriptId is replaced with an empty string on every plate, locked or not.
                if (plate.ScriptId == null)
                {
                    plate.ScriptId = "";
                }


                // Locked plates are not updated. Their rows still survive the removal pass below
                // as long as their Tag holds an int id.
                if (!plate.Locked)
                {
                    // An int Tag is the ReqCalc_Id returned by an earlier AddNewRow. Any other Tag
                    // means the plate has no row yet.
                    if (plate.Tag is int)
                    {
                        // Get the DataTable row previously added for this figure
                        PressCalcDS.ReqCalcLSMRow row = FindRow((int)plate.Tag, ds.ReqCalcLSM);
                        // FindRow uses Select, which skips rows marked Deleted. A deleted row
                        // therefore arrives here as null, and the plate gets a new row and a new
                        // id in its Tag.
                        if (row == null)
                        {
                            // Row has been deleted and an message shown - add it again
                            plate.Tag = AddNewRow(image, pMin, pMax, ds, plate.Label?.Text, warnings);
                        }
                        else
                        {
                            // Update the calculation UiAdapter row
                            UpdateRow(image, pMin, pMax, row, plate.Label?.Text, warnings);
                        }
                    }
                    else
                    {
                        // Create a new Row in the calculation UiAdapter
                        plate.Tag = AddNewRow(image, pMin, pMax, ds, plate.Label?.Text, warnings);
                    }
                }
            }

            // Remove any surplus rows in the Rule Calc data table
            List<PressCalcDS.ReqCalcLSMRow> pendingRemoval = new List<PressCalcDS.ReqCalcLSMRow>();
            // A row is kept only if some plate's int Tag equals its ReqCalc_Id. Rows belonging to
            // plates no longer in the list are removed.
            foreach (PressCalcDS.ReqCalcLSMRow dsrow in ds.ReqCalcLSM.Select())
            {
                if (plates.FirstOrDefault(p => p.Tag is int && (int)p.Tag == dsrow.ReqCalc_Id) == null)
                {
                    pendingRemoval.Add(dsrow);
                }
            }

            // Rows are gathered first and deleted afterwards. DataRow.Delete marks an existing row
            // as Deleted but detaches a row added since the last AcceptChanges.
            foreach(PressCalcDS.ReqCalcLSMRow r in pendingRemoval)
            {
                r.Delete();
            }


            // Returns one text block, a heading plus one line per moved plate, or an empty string
            // when no plate crossed the centre line.
            if (warnings.Count > 0)
            {
                return "WARNING:\nRule calculator cannot handle EPPs crossing center line.\n" + string.Join("\n", warnings);
            }
            return string.Empty;
        }

        /// <summary>
        /// Fills a fresh row through the plate overload of UpdateRow before adding it to the table.
        /// It returns the row's ReqCalc_Id so the caller can store it in the plate's Tag and find
        /// the row on later calls.
        /// </summary>
        private int AddNewRow(MappedBitmap image, Point pMin, Point pMax, PressCalcDS ds, string eppName, List<string> warnings)
        {
            PressCalcDS.ReqCalcLSMRow newRow = ds.ReqCalcLSM.NewReqCalcLSMRow();

            UpdateRow(image, pMin, pMax, newRow, eppName, warnings);

            // Add the newly crated row 
            ds.ReqCalcLSM.AddReqCalcLSMRow(newRow);

            return newRow.ReqCalc_Id;
        }

        /// <summary>
        /// Same add pattern for a single CheckPoint. The point overload of UpdateRow sets the
        /// fields, and no id is returned.
        /// </summary>
        private void AddNewRow(MappedBitmap bitmap, CheckPoint point, PressCalcDS ds)
        {
            PressCalcDS.ReqCalcLSMRow newRow = ds.ReqCalcLSM.NewReqCalcLSMRow();

            UpdateRow(bitmap, point, newRow);

            // Add the newly crated row 
            ds.ReqCalcLSM.AddReqCalcLSMRow(newRow);
        }

        /// <summary>
        /// Unlike the plate overload, every field here is overwritten without checking its current
        /// value, and no sizes, orientation or other defaults are written. Coordinates are scaled
        /// by 1000 and rounded, so X = 2.3456 gives 2346.
        /// </summary>
        private void UpdateRow(MappedBitmap bitmap, CheckPoint point, PressCalcDS.ReqCalcLSMRow row)
        {
            // X plane: the map position is a frame name, turned into a position through
            // PosAtFrame, and the point supplies Y and Z.
            if (bitmap.Map.Plane == ImageMappingPlane.X)
            {
                row.mXPos = bitmap.Map.Position;
                row.mXPosMM = PosAtFrame(bitmap.Map.Position);
                row.mY = Math.Round(point.X * 1000, 0);
                row.mZ = Math.Round(point.Y * 1000, 0);
                row.mPositionLev1 = 115; // POSBHD_FWDSENTER    = 115
            }
            else if (bitmap.Map.Plane == ImageMappingPlane.Y)
            {
                // Y and Z planes: X becomes a frame name through FrameAtPos. The map position is
                // parsed as an invariant-culture number, which needs a decimal point, not a comma,
                // and throws FormatException if it is not numeric.
                row.mXPos = FrameAtPos(Math.Round(point.X * 1000, 0));
                row.mXPosMM = Math.Round(point.X * 1000, 0);
                row.mY = double.Parse(bitmap.Map.Position, CultureInfo.InvariantCulture);
                row.mZ = Math.Round(point.Y * 1000, 0);
                row.mPositionLev1 = 108; // POSBHD_SIDESHELL      = 108
            }
            else if (bitmap.Map.Plane == ImageMappingPlane.Z)
            {
                row.mXPos = FrameAtPos(Math.Round(point.X * 1000, 0));
                row.mXPosMM = Math.Round(point.X * 1000, 0);
                row.mY = Math.Round(point.Y * 1000, 0);
                row.mZ = double.Parse(bitmap.Map.Position, CultureInfo.InvariantCulture);
                row.mPositionLev1 = 113; // POSBHD_TANKTOP         = 113
            }
            else
            {
                // Any other plane stops with an exception before the caller adds the row.
                throw new Exception("ImageMappingPlane not implemented.");
            }
        }

        /// <summary>
        /// Update an existing row with figure location information
        /// </summary>
        /// <param name="image">The underlying bitmap</param>
        /// <param name="pMin">The min points of the plate</param>
        /// <param name="pMax">The max points of the plate</param>
        /// <param name="row">The table row to update</param>
        private void UpdateRow(MappedBitmap image, Point pMin, Point pMax, PressCalcDS.ReqCalcLSMRow row, string eppName, List<string> warnings)
        {

            // X plane: location fields are written only when null or different. Fields such as Ys,
            // Zs, position code, slope, thickness, component ids and info get defaults only when
            // empty or zero, so later calls keep values already set.
            if (image.Map.Plane == ImageMappingPlane.X)
            {
                if (row.IsmXPosNull() || row.mXPos != image.Map.Position)
                {
                    row.mXPos = image.Map.Position;
                }

                double posAtFrame = PosAtFrame(image.Map.Position);
                if (row.IsmXPosMMNull() || row.mXPosMM != posAtFrame)
                {
                    row.mXPosMM = posAtFrame;
                }

                // mY takes whichever X edge lies further from zero and keeps its sign. For
                // example, pMin.X = -2.0 and pMax.X = 1.0 give -2000.
                double doubleVal = Math.Round((Math.Abs(pMax.X) > Math.Abs(pMin.X) ? pMax.X : pMin.X) * 1000, 0);
                if (row.IsmYNull() || doubleVal != row.mY)
                {
                    row.mY = doubleVal;
                }

                // mZ is taken from the lower edge of the rectangle.
                doubleVal = Math.Round(pMin.Y * 1000, 0);
                if (row.IsmZNull() || doubleVal != row.mZ)
                {
                    row.mZ = doubleVal;
                }

                // Ys and Zs are seeded from Y and Z only when null or zero. After the first call
                // they no longer follow the plate.
                if (row.IsmYsNull() || row.mYs == 0)
                {
                    row.mYs = row.mY;
                }
                if (row.IsmZsNull() || row.mZs == 0)
                {
                    row.mZs = row.mZ;
                }

                // Width and height of the rectangle, scaled and rounded. The larger becomes EPP
                // length and the smaller breadth, and a tie counts as vertical. Example: a 0.8 by
                // 2.4 rectangle gives width 800 and height 2400, so it is vertical with breadth
                // 800 and length 2400.
                double stiff_length = Math.Round(Math.Abs(pMax.X - pMin.X) * 1000, 0);
                double stiff_depth = Math.Round(Math.Abs(pMax.Y - pMin.Y) * 1000, 0);
                if (stiff_depth >= stiff_length)
                {
                    row.mStiffenerOrientation = "Vertical on transverse structure";
                    if (row.IsmEppBreadthNull() || row.mEppBreadth != stiff_length)
                    {
                        row.mEppBreadth = stiff_length;
                    }
                    if (row.IsmEppLengthNull() || row.mEppLength != stiff_depth)
                    {
                        row.mEppLength = stiff_depth;
                    }
                }
                else
                {
                    row.mStiffenerOrientation = "Horizontal on transverse structure";
                    if (row.IsmEppBreadthNull() || row.mEppBreadth != stiff_depth)
                    {
                        row.mEppBreadth = stiff_depth;
                    }

                    if (row.IsmEppLengthNull() || row.mEppLength != stiff_length)
                    {
                        row.mEppLength = stiff_length;
                    }
                }

                if (row.IsmPositionLev1Null() || row.mPositionLev1 == 0)
                {
                    row.mPositionLev1 = 115;    // POSBHD_FWDSENTER   = 115,
                }

                if (row.IsmSlopeNull())
                {
                    row.mSlope = 90;
                }

                if (row.IsmBendingEfficiencyNull())
                {
                    row.mBendingEfficiency = 0;
                }

                if (row.IsmIsVerticalPlateNull())
                {
                    row.mIsVerticalPlate = true;
                }

                if (row.IsmIsVerticalStiffNull())
                {
                    row.mIsVerticalStiff = true;
                }
                // On this plane, hull girder stresses end up false whatever they held before.
                if (row.IsmHullGirderStressesNull() || row.mHullGirderStresses == true)
                {
                    row.mHullGirderStresses = false;
                }

                // Both component ids get the same fixed identifier only when both are empty. If
                // either one is set, neither is changed.
                if (row.IsmComp1OIDNull() || row.mComp1OID == "")
                {
                    if (row.IsmComp2OIDNull() || row.mComp2OID == "")
                    {
                        row.mComp1OID = "B711F553-7183-4CE2-9967-15157876A330";
                        row.mComp2OID = "B711F553-7183-4CE2-9967-15157876A330";
                    }
                }

                // Plate thickness defaults to 10 when it is null or zero.
                if (row.IsmPlateThicknessNull() || row.mPlateThickness == 0)
                {
                    row.mPlateThickness = 10;
                }
            }
            else if (image.Map.Plane == ImageMappingPlane.Y)
            {

                // Transform bounding plane position to internal coordinate system
                double mid_x = pMin.X + (pMax.X - pMin.X) / 2;
                // Y plane: X location is the rectangle's horizontal midpoint. For example, pMin.X
                // 1.0 and pMax.X 1.5 give 1250 and the frame found at 1250. These fields and mY,
                // mZ are overwritten on every call.
                mid_x = Math.Round(mid_x * 1000, 0);

                row.mXPos = FrameAtPos(mid_x);
                row.mXPosMM = Math.Round(mid_x);
                // The map position is parsed as an invariant-culture number, as in the point
                // overload.
                row.mY = double.Parse(image.Map.Position, CultureInfo.InvariantCulture);
                row.mZ = Math.Round(pMin.Y * 1000, 0);

                if (row.IsmYsNull() || row.mYs == 0)
                {
                    row.mYs = row.mY;
                }
                if (row.IsmZsNull() || row.mZs == 0)
                {
                    row.mZs = row.mZ;
                }

                double stiff_length = Math.Round(Math.Abs(pMax.X - pMin.X) * 1000, 0);
                double stiff_depth = Math.Round(Math.Abs(pMax.Y - pMin.Y) * 1000, 0);

                // Same size rule as on the X plane: Transverse for taller-or-square rectangles,
                // Longitudinal for wider ones.
                if (stiff_depth >= stiff_length)
                {
                    row.mStiffenerOrientation = "Transverse";
                    if (row.IsmEppBreadthNull() || row.mEppBreadth != stiff_length)
                    {
                        row.mEppBreadth = stiff_length;
                    }
                    if (row.IsmEppLengthNull() || row.mEppLength != stiff_depth)
                    {
                        row.mEppLength = stiff_depth;
                    }
                }
                else
                {
                    row.mStiffenerOrientation = "Longitudinal";
                    if (row.IsmEppBreadthNull() || row.mEppBreadth != stiff_depth)
                    {
                        row.mEppBreadth = stiff_depth;
                    }

                    if (row.IsmEppLengthNull() || row.mEppLength != stiff_length)
                    {
                        row.mEppLength = stiff_length;
                    }
                }

                if (row.IsmPositionLev1Null() || row.mPositionLev1 == 0)
                {
                    row.mPositionLev1 = 108;    // POSBHD_SIDESHELL     = 108,
                }

                if (row.IsmSlopeNull())
                {
                    row.mSlope = 90;
                }

                // Unlike the X plane, bending efficiency defaults to 100 and hull girder stresses
                // to true, and both are set only when null.
                if (row.IsmBendingEfficiencyNull())
                {
                    row.mBendingEfficiency = 100;
                }

                if (row.IsmHullGirderStressesNull())
                {
                    row.mHullGirderStresses = true;
                }

                if (row.IsmComp1OIDNull() || row.mComp1OID == "")
                {
                    if (row.IsmComp2OIDNull() || row.mComp2OID == "")
                    {
                        row.mComp1OID = "B711F553-7183-4CE2-9967-15157876A330";
                        row.mComp2OID = "B711F553-7183-4CE2-9967-15157876A330";
                    }
                }

                if (row.IsmPlateThicknessNull() || row.mPlateThickness ==  0)
                {
                    row.mPlateThickness = 10;
                }
            }
            else if (image.Map.Plane == ImageMappingPlane.Z)
            {
                // Transform bounding plane position to internal coordinate system
                double mid_x = pMin.X + (pMax.X - pMin.X) / 2;
                mid_x = Math.Round(mid_x * 1000, 0);

                row.mXPos = FrameAtPos(mid_x);
                row.mXPosMM = Math.Round(mid_x);

                // Y comes from the rectangle's edge nearest zero, with 0 and -1 marking the two
                // sides. For example, 0.5..1.2 gives 500 and -1.2..-0.5 gives -500.
                // -0.0002..-0.0001 rounds to -0 and becomes -1, so it stays negative. A rectangle
                // reaching both sides moves wholly to the side holding its larger part, with a
                // warning: -0.3..0.8 gives 0 and -0.8..0.3 gives -1. A zero-height rectangle at
                // exactly 0 falls into the third branch and gets 0 with a warning.
                if (pMin.Y >= 0 && pMax.Y > 0)
                {
                    row.mY = Math.Round(pMin.Y * 1000, 0);
                }
                else if (pMin.Y < 0 && pMax.Y <= 0)
                {
                    row.mY = Math.Min(Math.Round(pMax.Y * 1000, 0), -1);
                }
                else if (Math.Abs(pMax.Y) >= Math.Abs(pMin.Y))
                {
                    warnings.Add($" - {(string.IsNullOrWhiteSpace(eppName) ? "EPP" : eppName)} will be moved to port.");
                    row.mY = 0;
                }
                else 
                {
                    warnings.Add($" - {(string.IsNullOrWhiteSpace(eppName) ? "EPP" : eppName)} will be moved to starboard.");
                    row.mY = -1;
                }


                // On this plane the map position is the Z level. It is written only when null or
                // different.
                double inVal = double.Parse(image.Map.Position, CultureInfo.InvariantCulture);
                if (row.IsmZNull() || row.mZ != inVal)
                {
                    row.mZ = inVal;
                }

                if (row.IsmYsNull() || row.mYs == 0)
                {
                    row.mYs = row.mY;
                }
                if (row.IsmZsNull() || row.mZs == 0)
                {
                    row.mZs = row.mZ;
                }

                // Orientation and EPP sizes are recomputed only while slope is null or zero. A new
                // row has a null slope, so it gets sizes and then slope 0 below, and later calls
                // keep recomputing them. Once slope is set to a non-zero value, the stored sizes
                // stay as they are.
                if (row.IsmSlopeNull() || row.mSlope == 0)
                {
                    double stiff_length = Math.Round(Math.Abs(pMax.X - pMin.X) * 1000, 0);
                    double stiff_depth = Math.Round(Math.Abs(pMax.Y - pMin.Y) * 1000, 0);

                    if (stiff_depth >= stiff_length)
                    {
                        row.mStiffenerOrientation = "Transverse";
                        if (row.IsmEppBreadthNull() || row.mEppBreadth != stiff_length)
                        {
                            row.mEppBreadth = stiff_length;
                        }
                        if (row.IsmEppLengthNull() || row.mEppLength != stiff_depth)
                        {
                            row.mEppLength = stiff_depth;
                        }
                    }
                    else
                    {
                        row.mStiffenerOrientation = "Longitudinal";
                        if (row.IsmEppBreadthNull() || row.mEppBreadth != stiff_depth)
                        {
                            row.mEppBreadth = stiff_depth;
                        }

                        if (row.IsmEppLengthNull() || row.mEppLength != stiff_length)
                        {
                            row.mEppLength = stiff_length;
                        }
                    }

                }

                if (row.IsmPositionLev1Null() || row.mPositionLev1 == 0)
                {
                    row.mPositionLev1 = 113;    // POSBHD_TANKTOP       = 113,
                }

                // Set after the size block, so a first call still computes sizes.
                if (row.IsmSlopeNull())
                {
                    row.mSlope = 0;
                }

                if (row.IsmBendingEfficiencyNull())
                {
                    row.mBendingEfficiency = 100;
                }

                if (row.IsmHullGirderStressesNull())
                {
                    row.mHullGirderStresses = true;
                }


                if (row.IsmComp1OIDNull() || row.mComp1OID == "")
                {
                    if (row.IsmComp2OIDNull() || row.mComp2OID == "")
                    {
                        row.mComp1OID = "B711F553-7183-4CE2-9967-15157876A330";
                        row.mComp2OID = "B711F553-7183-4CE2-9967-15157876A330";
                    }
                }

                if (row.IsmPlateThicknessNull() || row.mPlateThickness == 0)
                {
                    row.mPlateThickness = 10;
                }
            }
            else
            {
                // Any other plane throws before any field has been written.
                throw new Exception("ImageMappingPlane not implemented.");
            }

            // Info takes the label text only when empty, so renaming a plate later does not change
            // it.
            if (row.IsmInfoNull() || string.IsNullOrWhiteSpace(row.mInfo))
            {
                if (!string.IsNullOrWhiteSpace(eppName))
                {
                    row.mInfo = eppName;
                }
            }

        }

        private void UpdateIfChanged(DataRow row, DataColumn col, object val)
        {
            if (row.IsNull(col) || row[col] != val)
            {
                row[col] = val;
            }
        }

        /// <summary>
        /// Sort the points of the selected plate for easier location calculation
        /// </summary>
        private static void GetSortedPoints(RectangleWithLabel plate, out Point pMin, out Point pMax)
        {
            // Builds the box spanned by the figure's first two points. For (3,1) and (1,4) the
            // result is pMin (1,1) and pMax (3,4).
            Point p1 = plate.Point(0);
            Point p2 = plate.Point(1);
            pMin = new Point { X = Math.Min(p1.X, p2.X), Y = Math.Min(p1.Y, p2.Y) };
            pMax = new Point { X = Math.Max(p1.X, p2.X), Y = Math.Max(p1.Y, p2.Y) };
        }

        /// <summary>
        /// Find a table row by its primary key
        /// </summary>
        private PressCalcDS.ReqCalcLSMRow FindRow(int reqCalc_Id, PressCalcDS.ReqCalcLSMDataTable table)
        {
            // Select with a filter expression returns DataRow[], cast here to the typed row array.
            // With no match, FirstOrDefault gives null, which UpdateDataset treats as a deleted
            // row.
            return ((PressCalcDS.ReqCalcLSMRow[])table.Select("ReqCalc_Id = '" + reqCalc_Id.ToString() + "'"))
                        .FirstOrDefault();
        }

        /// <summary>
        /// Get frame at x position on the BH
        /// </summary>
        private string FrameAtPos(double x)
        {
            // The frame table reports failure by returning false with a message. That message is
            // raised here as an exception, so a failed lookup stops the row update.
            if (FrameTable.GetFrameNoAtPos(x, out string frame, out string errorMessage))
            {
                return frame;
            }

            throw new Exception(errorMessage);
        }

        /// <summary>
        /// Gets a position from a frame named string. If the string is empty, 
        /// zero will be returned.
        /// </summary>
        private double PosAtFrame(string frame)
        {
            // A blank frame name gives 0 without a lookup. Any other name must be known to the
            // frame table, or an exception carrying its message is thrown.
            if (string.IsNullOrWhiteSpace(frame))
            {
                return 0;
            }

            if (FrameTable.GetPosOfFrameNo(frame, out double mmPosition, out string errorMessage))
            {
                return mmPosition;
            }

            throw new Exception(errorMessage);
        }


        /// <summary>
        /// Returns null when the container yields no workspace service or the current workspace has
        /// no FrameTable child. Otherwise it returns the first such child's table. The current
        /// workspace is cast to PluginWorkspace, so another workspace type throws
        /// InvalidCastException.
        /// </summary>
        public static CsisFrameTable GetFrameTable()
        {
            IWorkspaceService service = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (service != null)
            {
                GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable table =
                    ((PluginWorkspace)service.CurrentWorkspace).Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>()
                    .FirstOrDefault();

                if (table != null)
                {
                    return table.CsisFrameTable;
                }
            }

            return null;
        }

    }
}
