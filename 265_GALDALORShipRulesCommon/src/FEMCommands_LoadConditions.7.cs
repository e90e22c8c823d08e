/*
 * Builds surface load polygons for a cargo block model, converts position lists to and from
 * semicolon-separated frame strings, and writes load definitions into a command session file.
 * GetLoadAreaPolygonForCargoBlockLoading merges plate bounding boxes into one section extent and
 * clips the load outline or load box against it at deck height. It uses CheckTowardsMaxMinY and
 * CheckAndRemovePointsAtMinMaxY, then orders or simplifies the result depending on an installed
 * program version. The session writers share UpdatePatranDoubleString for number text and
 * SplitAndWriteStringToPatranSessionFile for line wrapping. Names come from the static
 * Create...Name helpers, so regions written by WriteLoadApplicationRegionsToPatran match those
 * WritePatranPressureLoad refers to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GRAPI;
using Vector = GALDALOR.Nauticus.Hull.Basis.Trigonometry.Vector;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        //calculates polygon for cargo block loading analysis model
        private List<List<Vector>> GetLoadAreaPolygonForCargoBlockLoading(List<(double X, double Y)> loadAreaPolygon,
            double xMinLoad, double xMaxLoad, double yMinLoad, double yMaxLoad, double zDeck,
            List<PlatesType> plates)
        {
            // Holds at most two polygons. An optional triangle split off from a five-point polygon
            // comes first, and the main polygon is always added last, even when it is empty.
            var returnPolygons = new List<List<Vector>>();
            //calculate global max and min coordinates of the section plates.
            //note: the section plates are assumed to be a continiues part of the main longitudinal plate section.
            double xMinSection = double.MaxValue;
            double xMaxSection = double.MinValue;
            double yMinSection = double.MaxValue;
            double yMaxSection = double.MinValue;

            // Merges all plate bounding boxes into one X-Y extent, with the first plate seeding
            // the limits. With no plates the limits keep their initial extremes, no overlap test
            // below can hold for finite load limits, and the result is one empty polygon.
            for (int i = 0; i < plates.Count; i++)
            {
                PlatesType plate = plates[i];
                // Both vectors are passed to the bounding-box call and read back afterwards as the
                // plate's minimum and maximum corners.
                var boundingBoxMin = new Vector();
                var boundingBoxMax = new Vector();
                //get the plate bounding box
                PlateCmd.GetXMLPlateBoundingBox(plate, boundingBoxMin, boundingBoxMax);

                if (i == 0)
                {
                    xMinSection = boundingBoxMin.x;
                    xMaxSection = boundingBoxMax.x;
                    yMinSection = boundingBoxMin.y;
                    yMaxSection = boundingBoxMax.y;
                }
                else
                {
                    if (boundingBoxMin.x < xMinSection) xMinSection = boundingBoxMin.x;
                    if (boundingBoxMax.x > xMaxSection) xMaxSection = boundingBoxMax.x;
                    if (boundingBoxMin.y < yMinSection) yMinSection = boundingBoxMin.y;
                    if (boundingBoxMax.y > yMaxSection) yMaxSection = boundingBoxMax.y;
                }
            }

            //check if load area intersects the longitudinal section here:
            bool hull_interferes_with_load_area = false;

            // The first term alone is a plain X-range overlap and ignores Y. For example, section
            // X 10..50 with load X 30..80 counts as interfering whatever the Y ranges are. The
            // later terms add cases where a single load limit falls inside the section range.
            if ((xMinLoad <= xMaxSection && xMaxLoad >= xMinSection)
                || (xMinLoad <= xMaxSection && xMinLoad >= xMinSection)
                || (xMaxLoad <= xMaxSection && xMaxLoad >= xMinSection && yMinLoad <= yMaxSection && yMaxLoad >= yMinSection)
                || (yMinLoad <= yMaxSection && yMinLoad >= yMinSection) 
                || (yMaxLoad <= yMaxSection && yMaxLoad >= yMinSection))
                hull_interferes_with_load_area = true;

            //create polygon containing points which are inside cargo hold extended in height with deck height.
            var polygon = new List<Vector>();

            // With fewer than three outline points there is no usable outline, so the load box is
            // intersected with the section box. For example, section X 10..50, Y -5..5 and load X
            // 30..80, Y 0..20 give the rectangle X 30..50, Y 0..5 at zDeck.
            if (loadAreaPolygon.Count<3 && hull_interferes_with_load_area)
            {
                double xMin = Math.Max(xMinSection, xMinLoad);
                double yMin = Math.Max(yMinSection, yMinLoad);
                double xMax = Math.Min(xMaxSection, xMaxLoad);
                double yMax = Math.Min(yMaxSection, yMaxLoad);

                // An empty or zero-width intersection leaves the polygon empty.
                if (xMin < xMax && yMin < yMax)
                {
                    polygon.Add(new Vector(xMin, yMin, zDeck));
                    polygon.Add(new Vector(xMax, yMin, zDeck));
                    polygon.Add(new Vector(xMax, yMax, zDeck));
                    polygon.Add(new Vector(xMin, yMax, zDeck));
                }
            }
            else if (hull_interferes_with_load_area)
            {
                // Walks consecutive outline pairs and clips each segment to the X range
                // xMinLoad..xMaxLoad. No segment from the last point back to the first is formed,
                // and segments wholly left or wholly right of the range add nothing.
                for (int i = 0; i < loadAreaPolygon.Count - 1; i++)
                {
                    (double X, double Y) thisPoint = loadAreaPolygon[i];
                    (double X, double Y) nextPoint = loadAreaPolygon[i + 1];

                    Vector additionalPoint;
                    // The segment starts at or left of xMinLoad. It adds the crossing at xMinLoad
                    // if the segment reaches it, and the crossing at xMaxLoad if it reaches that
                    // too. For example, X 2 to 30 with limits 5..20 adds both, min first. Extra
                    // Y-limit points are placed so points stay in travel order.
                    if (thisPoint.X <= xMinLoad)
                    {
                        if (nextPoint.X >= xMinLoad)
                        {
                            var interpolatedYvalue = InterpolateValue(thisPoint.X, nextPoint.X, thisPoint.Y, nextPoint.Y, xMinLoad);
                            interpolatedYvalue = CheckTowardsMaxMinY(interpolatedYvalue, xMinLoad, xMaxLoad, yMinLoad, yMaxLoad, zDeck, thisPoint, nextPoint, out additionalPoint);
                            polygon.Add(new Vector(xMinLoad, interpolatedYvalue, zDeck));

                            if (additionalPoint != null) polygon.Add(additionalPoint);
                        }

                        if (nextPoint.X >= xMaxLoad)
                        {
                            var interpolatedYvalue = InterpolateValue(thisPoint.X, nextPoint.X, thisPoint.Y, nextPoint.Y, xMaxLoad);
                            interpolatedYvalue = CheckTowardsMaxMinY(interpolatedYvalue, xMinLoad, xMaxLoad, yMinLoad, yMaxLoad, zDeck, thisPoint, nextPoint, out additionalPoint);
                            if (additionalPoint != null) polygon.Add(additionalPoint);
                            polygon.Add(new Vector(xMaxLoad, interpolatedYvalue, zDeck));
                        }
                    }
                    else if (thisPoint.X <= xMaxLoad)
                    {
                        double yValue = thisPoint.Y;
                        yValue = CheckTowardsMaxMinY(yValue, xMinLoad, xMaxLoad, yMinLoad, yMaxLoad, zDeck, thisPoint, nextPoint, out additionalPoint);
                        polygon.Add(new Vector(thisPoint.X, yValue, zDeck));

                        if (nextPoint.X <= xMinLoad)
                        {
                            double interpolatedYvalue = InterpolateValue(thisPoint.X, nextPoint.X, thisPoint.Y, nextPoint.Y, xMinLoad);
                            interpolatedYvalue = CheckTowardsMaxMinY(interpolatedYvalue, xMinLoad, xMaxLoad, yMinLoad, yMaxLoad, zDeck, thisPoint, nextPoint, out additionalPoint);
                            if (additionalPoint != null) polygon.Add(additionalPoint);
                            polygon.Add(new Vector(xMinLoad, interpolatedYvalue, zDeck));
                        }
                        else if (nextPoint.X >= xMaxLoad)
                        {
                            double interpolatedYvalue = InterpolateValue(thisPoint.X, nextPoint.X, thisPoint.Y, nextPoint.Y, xMaxLoad);
                            interpolatedYvalue = CheckTowardsMaxMinY(interpolatedYvalue, xMinLoad, xMaxLoad, yMinLoad, yMaxLoad, zDeck, thisPoint, nextPoint, out additionalPoint);
                            if (additionalPoint != null) polygon.Add(additionalPoint);
                            polygon.Add(new Vector(xMaxLoad, interpolatedYvalue, zDeck));
                        }
                    }
                    else if (nextPoint.X <= xMinLoad)
                    {
                        var interpolatedYvalueMax = InterpolateValue(thisPoint.X, nextPoint.X, thisPoint.Y, nextPoint.Y, xMaxLoad);
                        interpolatedYvalueMax = CheckTowardsMaxMinY(interpolatedYvalueMax, xMinLoad, xMaxLoad, yMinLoad, yMaxLoad, zDeck, thisPoint, nextPoint, out additionalPoint);
                        polygon.Add(new Vector(xMaxLoad, interpolatedYvalueMax, zDeck));
                        if (additionalPoint != null) polygon.Add(additionalPoint);

                        var interpolatedYvalueMin = InterpolateValue(thisPoint.X, nextPoint.X, thisPoint.Y, nextPoint.Y, xMinLoad);
                        interpolatedYvalueMin = CheckTowardsMaxMinY(interpolatedYvalueMin, xMinLoad, xMaxLoad, yMinLoad, yMaxLoad, zDeck, thisPoint, nextPoint, out additionalPoint);
                        polygon.Add(new Vector(xMinLoad, interpolatedYvalueMin, zDeck));
                        if (additionalPoint != null) polygon.Add(additionalPoint);
                    }
                    else if (nextPoint.X <= xMaxLoad)
                    {
                        var interpolatedYvalue = InterpolateValue(thisPoint.X, nextPoint.X, thisPoint.Y, nextPoint.Y, xMaxLoad);
                        interpolatedYvalue = CheckTowardsMaxMinY(interpolatedYvalue, xMinLoad, xMaxLoad, yMinLoad, yMaxLoad, zDeck, thisPoint, nextPoint, out additionalPoint);
                        polygon.Add(new Vector(xMaxLoad, interpolatedYvalue, zDeck));
                        if (additionalPoint != null) polygon.Add(additionalPoint);
                    }
                }
            }

            // addRectangleToReturnList becomes true when the version check below fails. In that
            // case polygons of five or more points are split or reduced to a rectangle.
            bool addRectangleToReturnList = false;
            string versionString = "0";
            bool IsLatestVersion = false;

            if (polygon.Count > 0)
            {
                //Check polygon for 
                //sequential point pairs with identical 2D coordinates
                //any two non-sequential points with identical 2D coordinates
                //more than two points at yMin or yMax.
                //Remove surplus points.
                bool checkXcoord = false;
                bool checkYcoord = false;

                double firstPointX = polygon[0].x;
                double firstPointY = polygon[0].y;
                // Walks from the last point down and removes any point whose X and Y match an
                // earlier point within IsZeroTolerance, measured as the sum of the absolute
                // differences. The first occurrence is kept. The two flags record whether any
                // point differs from the first point in X or in Y.
                for (int i = polygon.Count - 1; i > 0; i--)
                {
                    Vector pointToCheck = polygon[i];
                    if (Math.Abs(firstPointX - pointToCheck.x) > IsZeroTolerance) checkXcoord = true;
                    if (Math.Abs(firstPointY - pointToCheck.y) > IsZeroTolerance) checkYcoord = true;

                    bool removePoint = false;
                    for (int j = i - 1; j >= 0; j--)
                    {
                        Vector nextPoint = polygon[j];
                        if (Math.Abs(nextPoint.x - pointToCheck.x) + Math.Abs(nextPoint.y - pointToCheck.y) < IsZeroTolerance)
                        {
                            removePoint = true;
                        }
                    }
                    if (removePoint) polygon.RemoveAt(i);
                }


                // Collects indices of points lying on yMinLoad or yMaxLoad. A point matching
                // yMinLoad is never also listed for yMaxLoad.
                List<int> pointsWithMinY = new List<int>();
                List<int> pointsWithMaxY = new List<int>();
                for (int i = 0; i < polygon.Count; i++)
                {
                    Vector pointToCheck = polygon[i];
                    if (Math.Abs(yMinLoad - pointToCheck.y) <= IsZeroTolerance)
                    {
                        pointsWithMinY.Add(i);
                    }
                    else if (Math.Abs(yMaxLoad - pointToCheck.y) < IsZeroTolerance)
                    {
                        pointsWithMaxY.Add(i);
                    }
                }

                if (pointsWithMinY.Count > 2)
                {
                    // Only one point is removed per call, even when four or more points share the
                    // limit.
                    CheckAndRemovePointsAtMinMaxY(pointsWithMinY, polygon);
                    // The removal shifts later indices, so the yMaxLoad list is rebuilt from the
                    // current polygon with the same test.
                    pointsWithMaxY = Enumerable.Range(0, polygon.Count).Where(i => Math.Abs(yMinLoad - polygon[i].y) > IsZeroTolerance && Math.Abs(yMaxLoad - polygon[i].y) < IsZeroTolerance).ToList();
                }

                if (pointsWithMaxY.Count > 2)
                {
                    CheckAndRemovePointsAtMinMaxY(pointsWithMaxY, polygon);
                }

                // versionString and IsLatestVersion are kept for the warning text written further
                // down.
                if (!FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled(GenieName, "8.1", out versionString, out IsLatestVersion))
                {
                    addRectangleToReturnList = true;
                }

                // A polygon whose points all share one X or one Y, or that has fewer than three
                // points after pruning, has no area and is emptied.
                if (!checkXcoord | !checkYcoord | polygon.Count<3)
                {
                    //no surface if all points have same X and Y coordinates
                    //or if the polygon contains less than 3 points:
                    polygon.Clear();
                }
                else if (polygon.Count <= 5 || !addRectangleToReturnList)
                {
                    //polygon points must be added in counter clockwise direction
                    //this is checked here
                    int clockwise = 0;
                    int counterClockwise = 0;
                    // Sums the turn direction over each window of three consecutive points; the
                    // wrap-around corners are not included. For (0,0),(1,0),(1,1),(0,1) both turns
                    // have cross z = +1, so the order is kept. A majority of negative turns
                    // reverses the list, so the output turns positively in the X-Y plane. A tie
                    // keeps the order.
                    for (int i = 0; i < polygon.Count - 2; i++)
                    {
                        Vector v1 = new Vector(polygon[i + 1].x - polygon[i].x, polygon[i + 1].y - polygon[i].y, 0.0);
                        Vector v2 = new Vector(polygon[i + 2].x - polygon[i + 1].x, polygon[i + 2].y - polygon[i + 1].y, 0.0);
                        Vector cross = Vector.cross(v1, v2);
                        if (cross.z < 0) counterClockwise++;
                        else clockwise++;
                    }
                    if (counterClockwise > clockwise)
                    {
                        List<Vector> newPoly = new List<Vector>();
                        for (int i = polygon.Count - 1; i >= 0; i--)
                        {
                            newPoly.Add(polygon[i]);
                        }
                        polygon = newPoly;
                    }
                }
            }

            // A pentagon is split into the triangle of points 0, 1 and 2, which is returned first,
            // and the quadrilateral 0, 2, 3, 4 left after removing point 1. Together they cover
            // the original fan from point 0.
            if (polygon.Count == 5 & addRectangleToReturnList)
            {
                List<Vector> returnPolygon = new List<Vector>() { new Vector(polygon[0]), new Vector(polygon[1]), new Vector(polygon[2]) };
                returnPolygons.Add(returnPolygon);
                polygon.RemoveAt(1);
            }
            else if (polygon.Count > 5 & addRectangleToReturnList)
            {
                double xMin = double.MaxValue;
                double xMax = double.MinValue;
                double yMin = double.MaxValue;
                double yMax = double.MinValue;
                foreach(Vector v in polygon)
                {
                    if (v.x < xMin) xMin = v.x;
                    if (v.x > xMax) xMax = v.x;
                    if (v.y < yMin) yMin = v.y;
                    if (v.y > yMax) yMax = v.y;
                }
                LogFileNewLine(1);
                LogFileText("Warning: Applied surface load area polygon with: " + polygon.Count.ToString() +  " corner points is simplified to a rectangular area.", 1);
                if (IsLatestVersion)
                {
                    LogFileText("         Please open the Version Application Manager and select latest GeniE version to avoid this", 1);
                }
                else
                {
                    LogFileText("         Please install the latest GeniE version to avoid this. Current version installed is " + versionString, 1);
                }
                polygon.Clear();
                // A bounding box with no width or height leaves the polygon empty.
                if (xMin < xMax && yMin < yMax)
                {
                    polygon.Add( new Vector(xMin, yMin, zDeck));
                    polygon.Add( new Vector(xMax, yMin, zDeck));
                    polygon.Add( new Vector(xMax, yMax, zDeck));
                    polygon.Add( new Vector(xMin, yMax, zDeck));
                }
            }

            returnPolygons.Add(polygon);

            return returnPolygons;
        }

        /// <summary>
        /// Clamps a Y value into yMinLoad..yMaxLoad. When clamping happens, InterpolateValue is
        /// called with the Y and X roles swapped to find where the segment reaches that Y limit. If
        /// that X lies strictly inside the X range, it is returned as an extra corner at zDeck. For
        /// example, with yMaxLoad 5 an input of 7 returns 5. A Y already inside the range is
        /// returned unchanged with a null extra point.
        /// </summary>
        private double CheckTowardsMaxMinY(double yAtX, double xMinLoad, double xMaxLoad, double yMinLoad, double yMaxLoad, double zDeck, (double X, double Y) thisPnt, (double X, double Y) nextPnt, out Vector additionalPoint)
        {
            additionalPoint = null;
            if (yAtX < yMinLoad)
            {
                yAtX = yMinLoad;
                double xValue = InterpolateValue(thisPnt.Y, nextPnt.Y, thisPnt.X, nextPnt.X, yMinLoad);
                if (xValue > xMinLoad & xValue < xMaxLoad)
                {
                    additionalPoint = new Vector(xValue, yAtX, zDeck);
                }
            }
            else if (yAtX > yMaxLoad)
            {
                yAtX = yMaxLoad;
                double xValue = InterpolateValue(thisPnt.Y, nextPnt.Y, thisPnt.X, nextPnt.X, yMaxLoad);
                if (xValue > xMinLoad & xValue < xMaxLoad)
                {
                    additionalPoint = new Vector(xValue, yAtX, zDeck);
                }
            }
            return yAtX;
        }


        /// <summary>
        /// Among the points on one Y limit, this removes a single point that lies strictly between
        /// the smallest and largest X of the listed points, so the end points of the edge are kept.
        /// </summary>
        private void CheckAndRemovePointsAtMinMaxY(List<int> pointsAtMinOrMaxY, List<Vector> polygon)
        {
            double minX = pointsAtMinOrMaxY.Min(i => polygon[i].x);
            double maxX = pointsAtMinOrMaxY.Max(i => polygon[i].x);
            // For listed points with X 0, 4 and 10, minX is 0 and maxX is 10. The first listed
            // point strictly between them, X 4, is the one removed. The indices must be valid for
            // the polygon as it is now.
            int keepIndex = pointsAtMinOrMaxY.FirstOrDefault(i => polygon[i].x > minX && polygon[i].x < maxX);

            // Index 0 is removed if no listed point lies strictly between the others.
            polygon.RemoveAt(keepIndex);
        }


        public void ParsePositionsString(string positionsString, List<double> positions)
        {
            if (string.IsNullOrEmpty(positionsString))
                return;

            if (positionsString == "<none>")
                return;

            if (positions == null)
                return;

            char[] separators = new char[] { ';' };
            string[] positionStrings = positionsString.Split(separators);

            if (positionStrings.Length > 0)
            {
                foreach (string posStr in positionStrings)
                {
                    // Each semicolon-separated entry is converted by FrameNoTom, including any
                    // empty entries produced by a trailing separator.
                    double posVal = FrameNoTom(posStr);
                    positions.Add(posVal);
                }
            }

            DoubleListSort(true, positions);
        }


        /// <summary>
        /// Reads entries of the form position:target separated by ';'. Positions go through
        /// FrameNoTom and targets through ConvertStringToDouble, and both are appended to the
        /// caller's lists.
        /// </summary>
        public void ParsePositionsAndTargetsString(string positionsAndTargetsString, List<double> positions, List<double> targets)
        {
            if (string.IsNullOrEmpty(positionsAndTargetsString))
                return;

            if (positionsAndTargetsString == "<none>")
                return;

            if (positions == null)
                return;

            if (targets == null)
                return;

            char[] separators = new char[] { ';' };
            char[] subSeparators = new char[] { ':' };
            string[] positionsAndTargetsStrings = positionsAndTargetsString.Split(separators);

            if (positionsAndTargetsStrings.Length > 0)
            {
                foreach (string pandt in positionsAndTargetsStrings)
                {
                    string[] position_and_target = pandt.Split(subSeparators);
                    // Entries without exactly one ':' are skipped, so the two lists grow in step.
                    if (position_and_target.Length == 2)
                    {
                        double posVal = FrameNoTom(position_and_target[0]);
                        double tarVal = ConvertStringToDouble(position_and_target[1]);
                        positions.Add(posVal);
                        targets.Add(tarVal);
                    }
                }
            }

            // Sorting by position moves each target with its position. It is skipped if the lists
            // had different lengths before parsing.
            SortPositionsAndTargets(positions, targets);
        }

        public string CreatePositionsString(List<double> positions)
        {
            if (positions == null)
                return "";

            DoubleListSort(true, positions);

            string positionsString = "";
            foreach (var pos in positions)
            {
                string posString = mToFrameNo(pos);
                if (positionsString.Length > 0)
                    positionsString += ";";
                positionsString += posString;
            }

            return positionsString;
        }

        public string CreatePositionsAndTargetsString(List<double> positions, List<double> targets)
        {
            if (positions == null || targets == null)
            {
                return "<none>";
            }
            else if (positions.Count <= 0 || targets.Count <= 0)
            {
                return "<none>";
            }

            SortPositionsAndTargets(positions, targets);

            string positionsAndTargetsString = "";
            for (int i = 0; i < Math.Min(positions.Count, targets.Count); i++)
            {
                string position = mToFrameNo(positions[i]);
                // Invariant culture keeps a dot as the decimal separator, so ConvertStringToDouble
                // can read the text back regardless of locale.
                string target = targets[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (positionsAndTargetsString.Length > 0)
                    positionsAndTargetsString += ";";
                positionsAndTargetsString += position + ":" + target;
            }

            return positionsAndTargetsString;
        }

        public string CreatePositionsAndZeroTargetsString(string positionsString)
        {
            List<double> positions = new List<double>();
            ParsePositionsString(positionsString, positions);
            List<double> targets = new List<double>();
            for (int i = 0; i < positions.Count; i++) targets.Add(0.0);
            return CreatePositionsAndTargetsString(positions, targets);
        }

        /// <summary>
        /// An exchange sort by position that swaps the matching targets in the same step, so pairs
        /// stay aligned. Null, empty or unequal-length lists are left untouched.
        /// </summary>
        private void SortPositionsAndTargets(List<double> positions, List<double> targets)
        {
            if (positions == null) return;
            if (targets == null) return;
            if (positions.Count <= 0 || targets.Count <= 0) return;
            if (positions.Count != targets.Count) return;

            for (int i = 0; i < positions.Count - 1; i++)
            {
                for (int j = i + 1; j < positions.Count; j++)
                {
                    double iPosition = positions[i];
                    double jPosition = positions[j];
                    double iTarget = targets[i];
                    double jTarget = targets[j];
                    if (jPosition < iPosition)
                    {
                        positions[i] = jPosition;
                        positions[j] = iPosition;
                        targets[i] = jTarget;
                        targets[j] = iTarget;
                    }
                }
            }
        }

        /// <summary>
        /// The base version reports false and leaves the list unchanged; overriding classes can
        /// supply frame positions.
        /// </summary>
        public virtual bool GetCargoHoldModelFramePositions(List<double> framePositions)
        {
            return false;
        }

        /// <summary>
        /// Writes a table field command with the X, Y and Z coordinate arrays followed by a nested
        /// pressure array. Each part is wrapped to short continuation lines ending in "@". Only the
        /// pressures part closes the command, so the parts must stay in this order.
        /// </summary>
        protected void Write3DTableFieldToPatran(StreamWriter sessionFile, string fieldName, 
            List<double> xPositions, List<double> yPositions, List<double> zPositions, List<double> pressures)
        {
            sessionFile.WriteLine("fields_create(\"" + fieldName + "\", @");
            sessionFile.WriteLine("\"Spatial\", 2, \"Scalar\", \"Real\", \"Coord 0\", \"\",  @");
            sessionFile.WriteLine("\"Table\", 3, \"X\", \"Y\", \"Z\", \"\", \"\", \"\", FALSE, @");

            string xCoordinatesString = CreatePatranXCoorinateString(xPositions);
            xCoordinatesString += ", @";
            SplitAndWriteStringToPatranSessionFile(sessionFile, xCoordinatesString);

            string yCoordinatesString = CreatePatranYCoorinateString(yPositions);
            yCoordinatesString += ", @";
            SplitAndWriteStringToPatranSessionFile(sessionFile, yCoordinatesString);

            string zCoordinatesString = CreatePatranZCoorinateString(zPositions);
            zCoordinatesString += ", @";
            SplitAndWriteStringToPatranSessionFile(sessionFile, zCoordinatesString);

            // pressures must hold at least countX*countY*countZ values, laid out with Z varying
            // fastest.
            string pressuresString = CreatePatran3DTablePressuresString(xPositions.Count, yPositions.Count, zPositions.Count, pressures);
            pressuresString += " )";
            SplitAndWriteStringToPatranSessionFile(sessionFile, pressuresString);
        }

        private string CreatePatranXCoorinateString(List<double> coordinates)
        {
            string retString = "[";
            for (int i = 0; i < coordinates.Count; i++)
            {
                // Each coordinate is converted by xGLOBALtoXML before formatting. The Y and Z
                // builders below differ only in using yGLOBALtoXML and zGLOBALtoXML.
                retString += UpdatePatranDoubleString(xGLOBALtoXML(coordinates[i]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (i < coordinates.Count - 1) { retString += ", "; }
            }
            retString += "]";
            return retString;
        }

        private string CreatePatranYCoorinateString(List<double> coordinates)
        {
            string retString = "[";
            for (int i = 0; i < coordinates.Count; i++)
            {
                retString += UpdatePatranDoubleString(yGLOBALtoXML(coordinates[i]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (i < coordinates.Count - 1) { retString += ", "; }
            }
            retString += "]";
            return retString;
        }

        private string CreatePatranZCoorinateString(List<double> coordinates)
        {
            string retString = "[";
            for (int i = 0; i < coordinates.Count; i++)
            {

                retString += UpdatePatranDoubleString(zGLOBALtoXML(coordinates[i]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (i < coordinates.Count - 1) { retString += ", "; }
            }
            retString += "]";
            return retString;
        }

        private string CreatePatran3DTablePressuresString(int countX, int countY, int countZ, List<double> pressures)
        {
            string retString = "[";
            // The running index walks the flat list in X-then-Y-then-Z nesting, so index =
            // (xindex*countY + yindex)*countZ + zindex. With countY 2 and countZ 3, point (1,0,2)
            // reads pressures[8].
            int index = -1;
            for (int xindex = 0; xindex < countX; xindex++)
            {
                retString += "[";
                for (int yindex = 0; yindex < countY; yindex++)
                {
                    retString += "[";
                    for (int zindex = 0; zindex < countZ; zindex++)
                    {
                        index++;
                        double pValue = pressures[index];
                        retString += UpdatePatranDoubleString(pressureRULEtoXML(pValue).ToString(System.Globalization.CultureInfo.InvariantCulture));
                        if (zindex < countZ - 1) { retString += ", "; }
                    }
                    retString += "]";
                }
                retString += "]";
            }
            retString += "]";
            return retString;
        }

        /// <summary>
        /// Adjusts number text for the session file. "1,5" becomes "1.5", "1E-05" becomes "1.E-05",
        /// and "3" becomes "3.". Text that already has a dot is left as it is after the comma swap.
        /// </summary>
        private string UpdatePatranDoubleString(string valueString)
        {
            //Patran can not handle comma instead of dot:
            string retString = valueString.Replace(',', '.');

            //Patran can also not handle the exponent char 'E' alone without a dot
            int exponentPosition = retString.IndexOf('E');
            // Only an uppercase E is detected. An E at position 0 is not treated as an exponent.
            if (exponentPosition > 0 && !retString.Contains("."))
            {
                retString = retString.Insert(exponentPosition, ".");
            }
            else if (!retString.Contains("."))
            {
                retString += ".";
            }

            return retString;
        }

        /// <summary>
        /// Text of 80 characters or less is written unchanged. Longer text is broken at ", "
        /// separators. A piece starts a new line when adding it plus three characters would pass
        /// 80, and the closed line ends with ", @" to continue the command. A single piece longer
        /// than 80 is still written whole.
        /// </summary>
        private void SplitAndWriteStringToPatranSessionFile(StreamWriter sessionFile, string sessionFileString)
        {
            if (sessionFileString.Length <= 80)
            {
                sessionFile.WriteLine(sessionFileString);
                return;
            }

            string[] separatorString = {", "};
            string[] substrings = sessionFileString.Split(separatorString, StringSplitOptions.None);

            if (substrings.Length > 0)
            {
                string workString = substrings[0];
                for (int i = 1; i < substrings.Length; i++)
                {
                    if (workString.Length + substrings[i].Length + 3 > 80)
                    {
                        workString += ", @";
                        sessionFile.WriteLine(workString);
                        workString = substrings[i];
                    }
                    else
                    {
                        workString += ", " + substrings[i];
                    }
                }
                // The last line gets no continuation mark, because callers already end their text
                // with ", @" or " )".
                sessionFile.WriteLine(workString);
            }
        }

        protected static void WritePatranRegionCommentLine(StreamWriter sessionFile)
        {
            // Lines starting with '$' are comments in the session file; this one separates
            // sections.
            sessionFile.WriteLine("$---------------------------------------------------------------------------------");
        }

        /// <summary>
        /// Writes a function field of the form MAX(k1*(x0-'X) + k2*(y0-'Y) + k3*(z0-'Z) + k4, 0.0).
        /// k[0] is not used, and k[4] is optional. Terms with a zero coefficient are left out. A
        /// '+' is written only before a positive coefficient that follows an earlier term, because
        /// negative numbers carry their own minus sign.
        /// </summary>
        protected void WriteLinearPclFieldToPatran(StreamWriter sessionFile, string fieldName, double[] k, Vector p0)
        {
            if (sessionFile == null)
                return;

            if (k == null)
                return;

            if (k.Length < 4)
                return;

            sessionFile.WriteLine("fields_create(\"" + fieldName+ "\", @");
            sessionFile.WriteLine("\"Spatial\", 1, \"Scalar\", \"Real\", \"Coord 0\", \"\", \"Function\", 3, \"X\", \"Y\", \"Z\", @");

            string workString;
            bool startedWriting = false;
            sessionFile.WriteLine("\"MAX( @");

            if (Math.Abs(k[1]) > 0)
            {
                // The coefficient is converted by pressureFactorRULEtoXML and the reference
                // coordinate by xGLOBALtoXML before formatting.
                sessionFile.WriteLine(UpdatePatranDoubleString(pressureFactorRULEtoXML(k[1]).ToString(System.Globalization.CultureInfo.InvariantCulture)) +
                        "*(" + UpdatePatranDoubleString(xGLOBALtoXML(p0.x).ToString(System.Globalization.CultureInfo.InvariantCulture)) + "-'X) @");
                startedWriting = true;
            }
            if (Math.Abs(k[2]) > 0)
            {
                workString = "";
                if (k[2] > 0 & startedWriting) workString = "+";
                workString += UpdatePatranDoubleString(pressureFactorRULEtoXML(k[2]).ToString(System.Globalization.CultureInfo.InvariantCulture)) + 
                        "*(" + UpdatePatranDoubleString(yGLOBALtoXML(p0.y).ToString(System.Globalization.CultureInfo.InvariantCulture)) + "-'Y) @";
                sessionFile.WriteLine(workString);
                startedWriting = true;
            }
            if (Math.Abs(k[3]) > 0)
            {
                workString = "";
                if (k[3] > 0 & startedWriting) workString = "+";
                workString += UpdatePatranDoubleString(pressureFactorRULEtoXML(k[3]).ToString(System.Globalization.CultureInfo.InvariantCulture)) +
                        "*(" + UpdatePatranDoubleString(zGLOBALtoXML(p0.z).ToString(System.Globalization.CultureInfo.InvariantCulture)) + "-'Z) @";
                sessionFile.WriteLine(workString);
                startedWriting = true;
            }

            if (k.Length > 4 && Math.Abs(k[4]) > 0)
            {
                workString = "";
                if (k[4] > 0 & startedWriting) workString = "+";
                // The constant term is converted with pressureRULEtoXML, not the factor conversion
                // used for the coefficients.
                workString += UpdatePatranDoubleString(pressureRULEtoXML(k[4]).ToString(System.Globalization.CultureInfo.InvariantCulture)) + (" @");
                sessionFile.WriteLine(workString);
            }

            // Closes the MAX with a lower bound of 0.0, so negative values of the linear
            // expression become zero. The field definition is then finished with single-zero
            // placeholder arrays.
            sessionFile.WriteLine(", 0.0)\", \"\", \"\", FALSE, [0.], [0.], [0.], [[[0.]]] )");
        }

        /// <summary>
        /// Builds "f" + condition name, cut so that the name plus "_" and the compartment fits
        /// about 30 characters. For example, a 40-character condition name with compartment "CH1"
        /// keeps 26 characters and ends with "_CH1", 30 in total.
        /// </summary>
        protected static string CreatePatranPressureFieldName(string loadingConditionName, string compartmentName)
        {
            //Prefixed with an 'f' to make sure it is not identical to the load name
            //As of patran 2012: Duplicate names are not allowed (despite the object being of different types)
            string patranLoadCaseName = "f" + loadingConditionName;

            if (patranLoadCaseName.Length > 30 - compartmentName.Length)
                patranLoadCaseName = patranLoadCaseName.Substring(0, 29 - compartmentName.Length);

            //Add compartment name on the end
            patranLoadCaseName = patranLoadCaseName + "_" + compartmentName;

            return patranLoadCaseName;
        }

        /// <summary>
        /// For example, compartment "SP" with "Top" gives "rSPTop".
        /// WriteLoadApplicationRegionsToPatran and WritePatranPressureLoad both build region names
        /// here, so they match.
        /// </summary>
        protected static string CreatePatranApplicationRegionName(string compartmentName, string topBot)
        {
            return "r" + compartmentName + topBot;
        }

        /// <summary>
        /// Same cutting rule as the field name but without the "f" prefix, and with room also kept
        /// for the Top or Bot suffix appended after the compartment.
        /// </summary>
        protected static string CreatePatranPressureLoadName(string loadingConditionName, string compartmentName, string topBot)
        {
            string patranLoadCaseName = loadingConditionName;

            if (patranLoadCaseName.Length > 30 - compartmentName.Length - topBot.Length)
                patranLoadCaseName = patranLoadCaseName.Substring(0, 29 - compartmentName.Length - topBot.Length);

            patranLoadCaseName = patranLoadCaseName + "_" + compartmentName + topBot;
            return patranLoadCaseName;
        }

        /// <summary>
        /// Writes a commented header and four fixed element regions for sea pressure and green sea
        /// loads. It then writes a Top and a Bot region for each distinct compartment that appears
        /// in any load row of the given conditions. The regions are created empty.
        /// </summary>
        protected void WriteLoadApplicationRegionsToPatran(StreamWriter sessionFile, List<CLoadCondition> loadingConditions)
        {
            if (sessionFile == null)
                return;

            if (loadingConditions == null)
                return;

            WritePatranRegionCommentLine(sessionFile);
            sessionFile.WriteLine("$ Load application regions");
            sessionFile.WriteLine("$ NOTES: - The elements included in the regions have to be specified by the user");
            sessionFile.WriteLine("$        - SP = External sea pressure");
            sessionFile.WriteLine("$        - GS = Green sea loads");
            sessionFile.WriteLine("$        - Top = top surface");
            sessionFile.WriteLine("$        - Bot = bottom surface");
            WritePatranRegionCommentLine(sessionFile);

            sessionFile.WriteLine("region.create(\"" + GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.CreatePatranApplicationRegionName("SP", "Top") + "\", \"Element\", 2, \"\")");
            sessionFile.WriteLine("region.create(\"" + GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.CreatePatranApplicationRegionName("SP", "Bot") + "\", \"Element\", 2, \"\")");
            sessionFile.WriteLine("region.create(\"" + GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.CreatePatranApplicationRegionName("GS", "Top") + "\", \"Element\", 2, \"\")");       
            sessionFile.WriteLine("region.create(\"" + GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.CreatePatranApplicationRegionName("GS", "Bot") + "\", \"Element\", 2, \"\")");

            // Contains keeps each compartment once, even if several conditions or rows load it.
            List<CCompartment> loadCompartments = new List<CCompartment>();
            foreach (CLoadCondition loadingCondition in loadingConditions)
            {
                CCompLoad[] loads = loadingCondition.GetCCompLoadRows();
                if (loads != null && loads.Length > 0)
                {
                    for (int i = 0; i < loads.Length; i++)
                    {
                        CCompartment comp = GetCSISCompartmentLoadCompartment(loads[i]);
                        if (!loadCompartments.Contains(comp)) loadCompartments.Add(comp);
                    }
                }
            }

            foreach (CCompartment comp in loadCompartments)
            {
                // Compartments without a name are skipped, since the region name is built from it.
                if (!comp.IsmNameNull())
                {
                    sessionFile.WriteLine("region.create(\"" + CreatePatranApplicationRegionName(comp.mName, "Top") + "\", \"Element\", 2, \"\")");
                    sessionFile.WriteLine("region.create(\"" + CreatePatranApplicationRegionName(comp.mName, "Bot") + "\", \"Element\", 2, \"\")");
                }
            }

            sessionFile.WriteLine("");
        }

        /// <summary>
        /// Writes two uniform pressure loads, one for the top region and one for the bottom region.
        /// Both refer to the same field through "f:" and the name from
        /// CreatePatranPressureFieldName. The region names must match those from
        /// WriteLoadApplicationRegionsToPatran.
        /// </summary>
        protected void WritePatranPressureLoad(StreamWriter sessionFile, string loadingConditionName, string compartmentName)
        {
            if (sessionFile == null)
                return;

            string patranLoadCaseName = CreatePatranPressureFieldName(loadingConditionName, compartmentName);
            string applicationRegionNameTop = CreatePatranApplicationRegionName(compartmentName, "Top");
            string applicationRegionNameBot = CreatePatranApplicationRegionName(compartmentName, "Bot");
            string patranPressureNameTop = CreatePatranPressureLoadName(loadingConditionName, compartmentName, "Top");
            string patranPressureNameBot = CreatePatranPressureLoadName(loadingConditionName, compartmentName, "Bot");

            sessionFile.WriteLine("");
            sessionFile.WriteLine("loadsbcs_create2( \"" + patranPressureNameTop + "\", \"Pressure\", \"Element Uniform\", \"2D\", \"Static\",  @");
            sessionFile.WriteLine("[\"" + applicationRegionNameTop + "\"], \"Region\", \"\", \"1.\", @");
            // The field name sits in the first slot of the value triple for the top surface.
            sessionFile.WriteLine("[\"f:" + patranLoadCaseName + "\", \"\", \"\"], [\"\", \"\", \"\"] )");
            sessionFile.WriteLine("");
            sessionFile.WriteLine("loadsbcs_create2( \"" + patranPressureNameBot + "\", \"Pressure\", \"Element Uniform\", \"2D\", \"Static\",  @");//2D
            sessionFile.WriteLine("[\"" + applicationRegionNameBot + "\"], \"Region\", \"\", \"1.\", @");
            // For the bottom surface the field name goes in the second slot, so the same field is
            // applied to the other face.
            sessionFile.WriteLine("[\"\", \"f:" + patranLoadCaseName + "\", \"\"], [\"\", \"\", \"\"] )");
        }


    }

}
