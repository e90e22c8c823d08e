/*
 * Keeps hull geometry curves in a typed DataSet that is read from and written to HullGeometry.xml
 * in a data directory. The curves are a deck corner curve and any number of waterlines, each
 * owning x/y/z points. Coordinates are stored as rounded whole millimetres: values pass through
 * Math.Round(v * 1000) on the way in, and the static getters divide by 1000.0 to return metres.
 * Curve lookups go through GetCurves, which skips deleted and detached rows, and point lookups go
 * through GetCurvePoints, which returns live points sorted by x. GetCurvePointAtX interpolates
 * along one curve; GetWaterlineCurvePoint builds on it to work between the nearest waterlines
 * above and below a draught; HasVaryingHullGeometry compares the breadths found that way at two x
 * positions. Edits stay pending until SaveDataSet accepts them or RejectDataSetChanges rolls them
 * back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    public class FEMCommands_HullGeometry : FEMCommands_Parent
    {
        #region Private data

        /// <summary>
        /// Typed dataset holding the curve and curve point tables. It is replaced by LoadDataSet
        /// and by the DataSet setter, and several methods return early, null or false while it is
        /// null.
        /// </summary>
        private HullGeometryDS _hullGeometryDS;
        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// The dataset is loaded at once. Right after construction DataSet is an empty dataset, not
        /// null, when HullGeometry.xml is missing from dataDirectory.
        /// </summary>
        public FEMCommands_HullGeometry(CsisShip csisShip, string dataDirectory) : base(csisShip)
        {
            _hullGeometryDS = null;
            _dataDirectory = dataDirectory;
            _dataFile = "HullGeometry.xml";
            LoadDataSet();
        }

        //Sometimes we need a sibling that has all the information of the passed in command, but will read it's dataset from a new directory
        //Good examples of this is the user changimg loadcases between finite element analyses
        //Set up the call so that the dataset is reloaded when the datadirectory is changed
        public FEMCommands_HullGeometry(FEMCommands_Parent command, string dataDirectory) : base(command.GetCSISShip())
        {
            // Initialize runs first. The dataset reference is then cleared and rebuilt from
            // dataDirectory, so the curves this instance holds come from that directory whatever
            // Initialize copied.
            Initialize(command);
            _hullGeometryDS = null;
            _dataDirectory = dataDirectory;
            _dataFile = "HullGeometry.xml";
            LoadDataSet();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// The setter swaps the whole dataset without touching the file. Assigning null makes
        /// SaveDataSet return false and RejectDataSetChanges do nothing until the next load.
        /// </summary>
        public HullGeometryDS DataSet
        {
            set { _hullGeometryDS = value; }
            get { return _hullGeometryDS; }
        }
        #endregion

        #region Dataset Functions

        //-----------------------------------------------
        private void LoadDataSet()
        {
            // A fresh empty dataset is created before the file check, so a missing file still
            // leaves usable, empty tables.
            _hullGeometryDS = new HullGeometryDS();
            string fileName = Path.Combine(_dataDirectory, _dataFile);
            //Only load and existing dataset
            if (File.Exists(fileName))
            {
                _hullGeometryDS.ReadXml(fileName);
                // Marks every loaded row Unchanged, so RejectDataSetChanges rolls back to the file
                // contents and only later edits count as changes.
                _hullGeometryDS.AcceptChanges();
            }
        }

        //-----------------------------------------------
        public void ReLoadDataSetForNewFeAnalysis(string dataDirectory)
        {
            //No change needed
            if (dataDirectory == _dataDirectory)
                return;

            //Save our current dataset, reset it, set the new directory, then load the new dataset
            SaveDataSet();
            // The result of SaveDataSet is not checked, so the switch to the new directory happens
            // even when that save returns false.
            _hullGeometryDS = null;
            _dataDirectory = dataDirectory;
            // _dataFile stays the same, so the new directory is read for a file of the same name;
            // if there is none, the instance ends up with an empty dataset.
            LoadDataSet();
        }

        //-----------------------------------------------
        public bool SaveDataSet()
        {
            if (_hullGeometryDS == null)
                return false;

            // The directory is not created here. A missing directory makes the save report false
            // with nothing written.
            if (!Directory.Exists(_dataDirectory))
                return false;

            string fileName = Path.Combine(_dataDirectory, _dataFile);
            bool success = true;
            try
            {
                // WriteXml writes the rows' current values. AcceptChanges afterwards purges
                // deleted rows and makes this saved state the new rollback point for
                // RejectDataSetChanges.
                _hullGeometryDS.WriteXml(fileName);
                _hullGeometryDS.AcceptChanges();
            }
            catch
            {
                // Any exception from writing is swallowed and reported only as false.
                // AcceptChanges is skipped in that case, so the edits stay pending.
                success = false;
            }
            return success;
        }

        //-----------------------------------------------
        public void RejectDataSetChanges()
        {
            if (_hullGeometryDS == null)
                return;

            // Returns every row to its state at the last AcceptChanges, which is the last load or
            // successful save. Added curves and points disappear and deleted saved ones come back.
            _hullGeometryDS.RejectChanges();
        }

        //-----------------------------------------------
        public bool StandardCurvesExist(List<double> draughts)
        {
            // A null list gives false, but an empty list gives true as long as a deck corner curve
            // exists.
            if (draughts == null)
                return false;

            //Deck corner curve
            if (GetDeckCornerCurve() == null)
                return false;

            //Check if waterline curves exist
            bool exists = true;
            // Stops at the first draught with no waterline within 0.01 m. For example, draughts 8
            // and 12 with only a curve at 8.005 m give false.
            for (int x = 0; x < draughts.Count && exists; x++)
            {
                if (GetWaterlineCurveAtZ(draughts[x], 0.01) == null)
                    exists = false;
            }

            return exists;
        }

        //-----------------------------------------------
        public void CreateStandardCurves(List<double> draughts, List<HullGeometryDS.CHullGeometryCurveRow> curves, List<GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D> WaterlineCurvePoints)
        {
            //Check we correct info
            if (draughts == null)
                return;
            // Both lists have to be non-null. WaterlineCurvePoints is then filtered once for the
            // deck and once for each waterline that needs building.
            if (curves == null)
                return;
            //Get deck coordinates
            //Properties of casing zone: add a margin of 10 m to cover all casings: start (-10 m) - end (ShipHM.MainDimensions.LBP + 10 m)
            double xmin = -10;
            // With Lbp 200 m the x window runs from -10 m to 210 m, and points outside it are not
            // copied.
            double xmax = ShipHM.MainDimensions.Lbp + 10;
            double B = ShipHM.MainDimensions.B;
            double D = ShipHM.MainDimensions.D;

            //If the deck curve does not exist then create it using the waterline curve points
            HullGeometryDS.CHullGeometryCurveRow curve = GetDeckCornerCurve();
            // Existing curves are kept as they are; only a missing deck corner curve and missing
            // waterlines are built. A second call with the same draughts therefore adds nothing,
            // because each created waterline sits within a millimetre of its draught.
            if (curve == null)
            {
                //NOTE: IT IS IMPORTANT THAT THE DECK CORNER CURVE IS ADDED FIRST
                curve = CreateCurve("DeckCorner", HullGeometryCurveTypeEnum.DeckCorner, D);
                curves.Add(curve);

                //Add curve point
                List<GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D> deckPoints = WaterlineCurvePoints.Where(pnt => pnt.Z == D && pnt.X >= xmin && pnt.X <= xmax).ToList();
                foreach (GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D point in deckPoints)
                    AddCurvePoint(curve, point.X, point.Y, D);
            }

            //Process all draughts
            foreach (double draught in draughts)
            {
                // Reuses any waterline already within 0.01 m of the draught, whatever its name or
                // points.
                curve = GetWaterlineCurveAtZ(draught, 0.01);
                if (curve == null)
                {
                    //Create curve
                    curve = CreateCurve("Waterline_" + Math.Round(draught * 1000, 0, MidpointRounding.AwayFromZero).ToString(), HullGeometryCurveTypeEnum.Waterline, draught);
                    curves.Add(curve);

                    //Add curve point
                    List<GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D> waterlinePoints = WaterlineCurvePoints.Where(pnt => pnt.Z == draught && pnt.X >= xmin && pnt.X <= xmax).ToList();
                    foreach (GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D point in waterlinePoints)
                        AddCurvePoint(curve, point.X, point.Y, draught);
                }
            }
        }

        //-----------------------------------------------
        private HullGeometryDS.CHullGeometryCurveRow CreateCurve(string name, HullGeometryCurveTypeEnum type, double z)
        {
            // The row is added to the table before its fields are set, so it is already in the
            // table when returned and AddCurvePoint can attach points to it.
            HullGeometryDS.CHullGeometryCurveRow row = _hullGeometryDS.CHullGeometryCurve.NewCHullGeometryCurveRow();
            _hullGeometryDS.CHullGeometryCurve.AddCHullGeometryCurveRow(row);
            row.mName = name;
            row.mType = (int)type;
            // Z is stored as rounded millimetres, with halves going away from zero. For example,
            // 12.3456 m becomes 12346, which GetCurveZ turns back into 12.346.
            row.mZ = Math.Round(z * 1000, 0, MidpointRounding.AwayFromZero);
            return row;
        }

        //-----------------------------------------------
        public HullGeometryDS.CHullGeometryCurveRow CreateDefaultCurve()
        {
            if (_hullGeometryDS == null)
                return null;

            // A waterline at Z 0 named New curve with no points, left for the caller to edit;
            // nothing is written to the file.
            HullGeometryDS.CHullGeometryCurveRow row = CreateCurve("New curve", HullGeometryCurveTypeEnum.Waterline, 0);

            return row;
        }

        //-----------------------------------------------
        public HullGeometryDS.CHullGeometryCurveRow DuplicateCurve(HullGeometryDS.CHullGeometryCurveRow sourceCurve)
        {
            if (sourceCurve == null)
                return null;

            HullGeometryCurveTypeEnum type = GetCurveType(sourceCurve);
            // A copy of the deck corner curve becomes a waterline, so duplicating never adds a
            // second deck corner curve next to the one GetDeckCornerCurve returns.
            if (type == HullGeometryCurveTypeEnum.DeckCorner)
                type = HullGeometryCurveTypeEnum.Waterline;

            // The copy keeps the source Z and puts "Copy of " in front of the source name.
            HullGeometryDS.CHullGeometryCurveRow destinationCurve = CreateCurve("Copy of " + GetCurveName(sourceCurve), type, GetCurveZ(sourceCurve));

            //Duplicate the points
            HullGeometryDS.CHullGeometryCurvePointRow[] sourcePoints = sourceCurve.GetCHullGeometryCurvePointRows();
            if(sourcePoints != null)
            {
                foreach (HullGeometryDS.CHullGeometryCurvePointRow point in sourcePoints)
                    AddCurvePoint(destinationCurve, GetCurvePointX(point), GetCurvePointY(point), GetCurvePointZ(point));
            }

            return destinationCurve;
        }

        //-----------------------------------------------
        public void DeleteCurve(HullGeometryDS.CHullGeometryCurveRow curve)
        {
            if (curve == null)
                return;

            // DataRow.Delete marks a saved row Deleted and removes an Added row outright. Either
            // way GetCurves skips it afterwards, and a saved row comes back through
            // RejectDataSetChanges until SaveDataSet runs.
            curve.Delete();
        }

        //-----------------------------------------------
        private HullGeometryDS.CHullGeometryCurvePointRow AddCurvePoint(HullGeometryDS.CHullGeometryCurveRow curve, double x, double y, double z)
        {
            if (curve == null)
                return null;

            // A curve whose key is null cannot own points, so nothing is added and the caller gets
            // null.
            if (curve.IsNull("CCurve_Id"))
                return null;

            if (_hullGeometryDS == null)
                return null;

            HullGeometryDS.CHullGeometryCurvePointRow row = _hullGeometryDS.CHullGeometryCurvePoint.NewCHullGeometryCurvePointRow();
            _hullGeometryDS.CHullGeometryCurvePoint.AddCHullGeometryCurvePointRow(row);
            row.CCurve_Id = curve.CCurve_Id;
            // These calls use Math.Round without a mode, which rounds exact halves to even,
            // whereas CreateCurve rounds halves away from zero.
            row.mX = Math.Round(x * 1000, 0);
            row.mY = Math.Round(y * 1000, 0);
            row.mZ = Math.Round(z * 1000, 0);
            // The curve type is copied onto the point. UpdateCurvePointsType brings this copy back
            // in line if the curve type changes later.
            row.mParentCurveType = (int)GetCurveType(curve);

            return row;
        }

        //-----------------------------------------------
        public void GetCurves(List<HullGeometryDS.CHullGeometryCurveRow> curves)
        {
            // Results are appended to the caller's list, which is not cleared first.
            if (curves == null)
                return;

            //Add all curves (ignore deleted or detached rows)
            foreach (HullGeometryDS.CHullGeometryCurveRow row in _hullGeometryDS.CHullGeometryCurve.Rows)
            {
                if (row == null)
                    continue;
                if ((row.RowState == DataRowState.Deleted) || (row.RowState == DataRowState.Detached))
                    continue;

                curves.Add(row);
            }
        }

        //-----------------------------------------------
        public HullGeometryDS.CHullGeometryCurveRow GetDeckCornerCurve()
        {
            List<HullGeometryDS.CHullGeometryCurveRow> curves = new List<HullGeometryDS.CHullGeometryCurveRow>();
            GetCurves(curves);

            HullGeometryDS.CHullGeometryCurveRow curve = null;
            // The first deck corner curve in table order is returned; any later one never is.
            for (int x = 0; x < curves.Count && curve == null; x++)
            {
                if (GetCurveType(curves[x]) == HullGeometryCurveTypeEnum.DeckCorner)
                    curve = curves[x];
            }

            return curve;
        }

        //-----------------------------------------------
        private void GetWaterlineCurves(List<HullGeometryDS.CHullGeometryCurveRow> curves)
        {
            List<HullGeometryDS.CHullGeometryCurveRow> allCurves = new List<HullGeometryDS.CHullGeometryCurveRow>();
            GetCurves(allCurves);

            foreach (HullGeometryDS.CHullGeometryCurveRow curve in allCurves)
            {
                // Curves of any other type are left out, including curves whose null mType reads
                // as 0 through GetCurveType.
                if (GetCurveType(curve) == HullGeometryCurveTypeEnum.Waterline)
                    curves.Add(curve);
            }
        }

        //-----------------------------------------------
        public HullGeometryDS.CHullGeometryCurveRow GetWaterlineCurveAtZ(double z, double snapTolerance)
        {
            List<HullGeometryDS.CHullGeometryCurveRow> curves = new List<HullGeometryDS.CHullGeometryCurveRow>();
            GetWaterlineCurves(curves);

            HullGeometryDS.CHullGeometryCurveRow curve = null;
            for (int x = 0; x < curves.Count && curve == null; x++)
            {
                // Strict comparison on metre values. With tolerance 0.01 and z 12.5, a curve at
                // 12.505 matches and one at 12.52 does not. When several match, the first in table
                // order wins, not the closest.
                if (Math.Abs(GetCurveZ(curves[x]) - z) < snapTolerance)
                    curve = curves[x];
            }

            return curve;
        }

        //-----------------------------------------------
        public HullGeometryDS.CHullGeometryCurveRow GetWaterlineCurveAboveZ(double z)
        {
            List<HullGeometryDS.CHullGeometryCurveRow> curves = new List<HullGeometryDS.CHullGeometryCurveRow>();
            GetWaterlineCurves(curves);

            double minDelta = 0;
            HullGeometryDS.CHullGeometryCurveRow retCurve = null;
            //Find closest curve above
            for (int x = 0; x < curves.Count; x++)
            {
                double curveZ = GetCurveZ(curves[x]);
                // Strictly above, so a curve exactly at z is skipped here. For example, curves at
                // 8, 10 and 14 with z 12 give 14.
                if (curveZ > z)
                {
                    if (retCurve == null)
                    {
                        retCurve = curves[x];
                        minDelta = curveZ - z;
                    }
                    else if ((curveZ - z) < minDelta)
                    {
                        // Only a strictly smaller gap replaces the pick, so on equal gaps the
                        // first curve found is kept.
                        retCurve = curves[x];
                        minDelta = curveZ - z;
                    }
                }
            }

            return retCurve;
        }

        //-----------------------------------------------
        public HullGeometryDS.CHullGeometryCurveRow GetWaterlineCurveBelowZ(double z)
        {
            List<HullGeometryDS.CHullGeometryCurveRow> curves = new List<HullGeometryDS.CHullGeometryCurveRow>();
            GetWaterlineCurves(curves);

            double minDelta = 0;
            HullGeometryDS.CHullGeometryCurveRow retCurve = null;
            //Find closest curve belo
            for (int x = 0; x < curves.Count; x++)
            {
                double curveZ = GetCurveZ(curves[x]);
                // Mirror of GetWaterlineCurveAboveZ; with curves at 8, 10 and 14 and z 12 this
                // returns 10.
                if (curveZ < z)
                {
                    if (retCurve == null)
                    {
                        retCurve = curves[x];
                        minDelta = z - curveZ;
                    }
                    else if ((z - curveZ) < minDelta)
                    {
                        retCurve = curves[x];
                        minDelta = z - curveZ;
                    }
                }
            }

            return retCurve;
        }

        //-----------------------------------------------
        public Vector GetCurvePointAtX(HullGeometryDS.CHullGeometryCurveRow curve, double x)
        {
            if (curve == null)
                return (null);

            //Get points of desired curve
            List<HullGeometryDS.CHullGeometryCurvePointRow> points = new List<HullGeometryDS.CHullGeometryCurvePointRow>();
            // Points come back sorted by ascending x, which the pairwise scan below relies on.
            GetCurvePoints(curve, points);
            //Need more that one point
            if (points.Count < 2)
                return null;

            Vector pnt = null;
            //Check points, exit when we get an x-coordinate equal to or greater than desired one
            for (int i = 0; i < points.Count - 1 && pnt == null; i++)
            {
                HullGeometryDS.CHullGeometryCurvePointRow pointA = points[i];
                HullGeometryDS.CHullGeometryCurvePointRow pointB = points[i + 1];

                //Get x-coordinates
                double curveXA = GetCurvePointX(pointA);
                double curveXB = GetCurvePointX(pointB);

                // The bracket is inclusive. An x between two neighbours, or equal to one of them,
                // gets y and z from InterpolateValue over that pair's x values.
                if ((curveXA <= x) && (curveXB >= x))
                {
                    //Get y and z coordinates
                    double curveYA = GetCurvePointY(pointA);
                    double curveYB = GetCurvePointY(pointB);
                    double curveZA = GetCurvePointZ(pointA);
                    double curveZB = GetCurvePointZ(pointB);

                    double yCoord = InterpolateValue(curveXA, curveXB, curveYA, curveYB, x);
                    double zCoord = InterpolateValue(curveXA, curveXB, curveZA, curveZB, x);

                    pnt = new Vector(x, yCoord, zCoord);
                }
                else if (Math.Abs(curveXA - x) < 0.01)
                {
                    //Get y and z coordinates
                    double curveYA = GetCurvePointY(pointA);
                    double curveZA = GetCurvePointZ(pointA);

                    // Reached only when x lies just outside the pair but within 0.01 m of its
                    // first point, for example points at 10 and 20 with x 9.995. That point's y
                    // and z are used unchanged, paired with the requested x.
                    pnt = new Vector(x, curveYA, curveZA);
                }
                else if (Math.Abs(curveXB - x) < 0.01)
                {
                    //Get y and z coordinates
                    double curveYB = GetCurvePointY(pointB);
                    double curveZB = GetCurvePointZ(pointB);

                    // Same 0.01 m snap against the second point, for example x 20.004 beyond a
                    // last point at 20. An x of 25 matches nothing, and the method returns null.
                    pnt = new Vector(x, curveYB, curveZB);
                }
            }

            return pnt;
        }

        //-----------------------------------------------
        public Vector GetDeckCornerCurvePoint(double x)
        {
            HullGeometryDS.CHullGeometryCurveRow curve = GetDeckCornerCurve();
            if (curve == null)
                return null;

            // Null when there is no deck corner curve, when that curve has fewer than two points,
            // or when x lies more than 0.01 m outside its span.
            return GetCurvePointAtX(curve, x);
        }

        //-----------------------------------------------
        public Vector GetWaterlineCurvePoint(double x, double z, double snapTolerance)
        {
            Vector pt = null;
            //Get fwd, aft and mid point, in case we do not have any point in yhe specified point
            double xAftLimit = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.1 * ShipHM.MainDimensions.L;
            double xFwdLimit = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.9 * ShipHM.MainDimensions.L;

            //See if we have a curve at the specified Z-coordinate
            HullGeometryDS.CHullGeometryCurveRow curve = GetWaterlineCurveAtZ(z, snapTolerance);
            // A waterline within the snap tolerance is used on its own, and the neighbours above
            // and below are consulted only when none is found.
            if (curve != null)
            {
                //See if can get a point on the curve
                pt = GetCurvePointAtX(curve, x);
                //If no point exists on the curve, one at B/2 may exist, provide one if needed
                if ((pt == null) && ((x < xAftLimit) || (x > xFwdLimit)))
                    pt = new Vector(x, 0, z);
            }
            else
            {
                //See if the specified draft falls between two curves, in which case we can interpolate to get information
                HullGeometryDS.CHullGeometryCurveRow curveA = GetWaterlineCurveAboveZ(z);
                HullGeometryDS.CHullGeometryCurveRow curveB = GetWaterlineCurveBelowZ(z);
                // Both neighbours have to exist, so a z below the lowest or above the highest
                // waterline gives null whatever x is.
                if (curveA != null && curveB != null)
                {
                    Vector pointA = GetCurvePointAtX(curveA, x);
                    Vector pointB = GetCurvePointAtX(curveB, x);
                    //If we have them both then interpolate to find point
                    if ((pointA != null) && (pointB != null))
                    {
                        // y is interpolated over z between the two curve points. For example, y 18
                        // at 10 m and y 20 at 14 m are used for z 12.
                        double yCoord = InterpolateValue(pointA.z, pointB.z, pointA.y, pointB.y, z);
                        pt = new Vector(x, yCoord, z);
                    }
                    else if (pointA != null)
                    {
                        // Only the curve above has a point at x, so the curve below stands in as y
                        // 0 at its own Z.
                        double yCoord = InterpolateValue(pointA.z, GetCurveZ(curveB), pointA.y, 0.0, z);
                        pt = new Vector(x, yCoord, z);
                    }
                    else if (pointB != null)
                    {
                        // Mirror case: the curve above stands in as y 0 at its own Z.
                        double yCoord = InterpolateValue(GetCurveZ(curveA), pointB.z, 0.0, pointB.y, z);
                        pt = new Vector(x, yCoord, z);
                    }
                    //Create a point at B/2 if needed... make the two bounadries just a little away from aft and fwd so that the globl point at aft end satisfies this condition
                    if (pt == null)
                    {
                        if ((x < xAftLimit) || (x > xFwdLimit))
                            pt = new Vector(x, 0, z);
                    }
                }
            }

            return pt;
        }

        //-----------------------------------------------
        //Get all points in a curve
        public static void GetCurvePoints(HullGeometryDS.CHullGeometryCurveRow curve, List<HullGeometryDS.CHullGeometryCurvePointRow> points)
        {
            if (curve == null)
                return;

            // Points are appended to the caller's list, and the sort below runs over the whole
            // list, including anything it already held.
            if (points == null)
                return;

            //Get all points
            HullGeometryDS.CHullGeometryCurvePointRow[] allPoints = curve.GetCHullGeometryCurvePointRows();
            if (allPoints != null)
            {
                foreach (HullGeometryDS.CHullGeometryCurvePointRow point in allPoints)
                {
                    if (point == null)
                        continue;
                    if ((point.RowState == DataRowState.Deleted) || (point.RowState == DataRowState.Detached))
                        continue;

                    points.Add(point);
                }
            }

            //Sort the points in ascending x order, (bubble)
            for (int x = 0; x < points.Count - 1; x++)
            {
                // Exchange sort on x in metres with about n squared over two comparisons; points
                // with equal x keep no guaranteed order.
                for (int y = x + 1; y < points.Count; y++)
                {
                    HullGeometryDS.CHullGeometryCurvePointRow pt1 = points[x];
                    HullGeometryDS.CHullGeometryCurvePointRow pt2 = points[y];

                    if (GetCurvePointX(pt1) > GetCurvePointX(pt2))
                    {
                        points[x] = pt2;
                        points[y] = pt1;
                    }
                }
            }
        }

        //-----------------------------------------------
        public void DeleteCurvePoint(HullGeometryDS.CHullGeometryCurvePointRow curvePoint)
        {
            if (curvePoint == null)
                return;

            // Same Delete behaviour as DeleteCurve, and GetCurvePoints skips the row from then on.
            curvePoint.Delete();
        }

        //-----------------------------------------------
        public static void UpdateCurvePointsType(HullGeometryDS.CHullGeometryCurveRow curve)
        {
            //Update curve points to match curve type... if needed
            if (curve == null)
                return;

            List<HullGeometryDS.CHullGeometryCurvePointRow> points = new List<HullGeometryDS.CHullGeometryCurvePointRow>();
            GetCurvePoints(curve, points);

            foreach (HullGeometryDS.CHullGeometryCurvePointRow point in points)
            {
                // Only points whose stored parent type differs are written, so points that already
                // match are not modified.
                if (GetCurvePointParentType(point) != GetCurveType(curve))
                {
                    point.mParentCurveType = (int)GetCurveType(curve);
                }
            }
        }

        //-----------------------------------------------
        public static void UpdateCurvePointsZ(HullGeometryDS.CHullGeometryCurveRow curve)
        {
            //Update curve points to match curve z coordinate... if needed
            if (curve == null)
                return;

            //Only do waterlines (deck cure is totally dependent on waterline curve points
            if (GetCurveType(curve) == HullGeometryCurveTypeEnum.DeckCorner)
                return;

            //Find all points in the curve and update them all if needed
            List<HullGeometryDS.CHullGeometryCurvePointRow> points = new List<HullGeometryDS.CHullGeometryCurvePointRow>();
            GetCurvePoints(curve, points);

            //update z-coordinate of associated points. Others will update themselves on access
            foreach (HullGeometryDS.CHullGeometryCurvePointRow point in points)
            {
                // Points with a null mZ are left as they are, since GetCurvePointZ reads a
                // waterline point's Z from its curve anyway.
                if (!point.IsmZNull())
                {
                    // Both values are millimetres, so they compare directly without conversion.
                    if (point.mZ != curve.mZ)
                    {
                        point.mZ = curve.mZ;
                    }
                }
            }
        }

        //-----------------------------------------------
        public static string GetCurveName(HullGeometryDS.CHullGeometryCurveRow curve)
        {
            if (curve == null)
                return "";

            string retString = "";
            // A null curve and a null name both give an empty string.
            if (!curve.IsmNameNull())
                retString = curve.mName;

            return retString;
        }

        //-----------------------------------------------
        public static HullGeometryCurveTypeEnum GetCurveType(HullGeometryDS.CHullGeometryCurveRow curve)
        {
            // A null curve and a null mType both give the enum value 0, so such a curve passes the
            // type filters only if 0 is the type asked for.
            if (curve == null)
                return 0;

            HullGeometryCurveTypeEnum retType = 0;
            if (!curve.IsmTypeNull())
                retType = (HullGeometryCurveTypeEnum)curve.mType;

            return retType;
        }

        //-----------------------------------------------
        public static double GetCurveZ(HullGeometryDS.CHullGeometryCurveRow curve)
        {
            //Table stores millimeters, we want meters
            if (curve == null)
                return 0;

            double z = 0;
            // For example, mZ 12346 gives 12.346 m, while a null mZ or a null curve gives 0.
            if (!curve.IsmZNull())
                z = curve.mZ / 1000.0;

            return z;
        }

        //-----------------------------------------------
        public static double GetCurvePointX(HullGeometryDS.CHullGeometryCurvePointRow curvePoint)
        {
            //Table stores millimeters, we want meters
            if (curvePoint == null)
                return 0;

            double x = 0;
            // A null point or a null mX reads as x 0, and GetCurvePoints sorts such a point at
            // that position.
            if (!curvePoint.IsmXNull())
                x = curvePoint.mX / 1000.0;

            return x;
        }

        //-----------------------------------------------
        public static double GetCurvePointY(HullGeometryDS.CHullGeometryCurvePointRow curvePoint)
        {
            //Table stores millimeters, we want meters
            if (curvePoint == null)
                return 0;

            double y = 0;
            // A null point or a null mY reads as y 0, the same value GetWaterlineCurvePoint uses
            // for its fallback point.
            if (!curvePoint.IsmYNull())
                y = curvePoint.mY / 1000.0;

            return y;
        }

        //-----------------------------------------------
        public static double GetCurvePointZ(HullGeometryDS.CHullGeometryCurvePointRow curvePoint)
        {
            //Table stores millimeters, we want meters
            if (curvePoint == null)
                return 0;

            double z = 0;
            // A point on a non-deck curve takes its Z from the curve, so a waterline's points
            // follow its Z without being rewritten. Deck corner points and points with no parent
            // row use their own mZ.
            if ((curvePoint.CHullGeometryCurveRow != null) && (GetCurveType(curvePoint.CHullGeometryCurveRow) != HullGeometryCurveTypeEnum.DeckCorner))
                z = GetCurveZ(curvePoint.CHullGeometryCurveRow);
            else if (!curvePoint.IsmZNull())
                z = curvePoint.mZ / 1000.0;


            return z;
        }

        //-----------------------------------------------
        public static HullGeometryCurveTypeEnum GetCurvePointParentType(HullGeometryDS.CHullGeometryCurvePointRow curvePoint)
        {
            if (curvePoint == null)
                return 0;

            HullGeometryCurveTypeEnum retType = 0;
            // Reads the copy of the curve type stored on the point, which can differ from the
            // curve until UpdateCurvePointsType runs; null gives 0.
            if (!curvePoint.IsmParentCurveTypeNull())
                retType = (HullGeometryCurveTypeEnum)curvePoint.mParentCurveType;

            return retType;
        }

        //-----------------------------------------------
        public bool HasVaryingHullGeometry(double xAft, double xFwd, double z)
        {
            if (_hullGeometryDS == null)
                return false;

            //We will detect a difference if the breadth is different at aft and fwd points...
            Vector aftPnt = GetWaterlineCurvePoint(xAft, z, 0.01);
            Vector fwdPnt = GetWaterlineCurvePoint(xFwd, z, 0.01);

            // A missing point counts as half the breadth B, but a fallback point from
            // GetWaterlineCurvePoint counts as y 0.
            double yAft = ShipHM.MainDimensions.B / 2;
            if (aftPnt != null)
                yAft = Math.Abs(aftPnt.y);
            double yFwd = ShipHM.MainDimensions.B / 2;
            // Absolute values make the test independent of the sign of y. For example, yAft 16.00
            // and yFwd 16.02 differ by 0.02 m, which is over the 10 mm allowance, so the result is
            // true.
            if (fwdPnt != null)
                yFwd = Math.Abs(fwdPnt.y);

            //Ten mm is allowed for rounding issues...
            return Math.Abs(yAft - yFwd) > 0.01;
        }
        #endregion

    }
}
