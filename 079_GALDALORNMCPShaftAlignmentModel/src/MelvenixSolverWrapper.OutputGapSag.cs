/*
 * Writes the converged beam-solver results to XML-style text files: bending moment and stress
 * curves for the vertical and horizontal planes, gap and sag values for each open-shaft section
 * break, and an oil-film pressure grid. Each writer produces a file only when both the solver and
 * this wrapper report convergence, and it overwrites any existing file at that path. The curve
 * writers start with WriteXmlHeader, which leaves the plane element and `<Values>` open, and then
 * close both themselves. The gap/sag writer also refills GapSagResult with the same numbers it
 * writes to the file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.Solver.DoubleHelper;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        #region Fields

        private static string[] _buoyancyMedium = new string[] { "water", "oil" };

        /// <summary>
        /// Folder under the user's temp directory; it ends in a backslash, so appending a name by
        /// string concatenation gives a path inside it.
        /// </summary>
        public static string ResultPath = Path.Combine(Path.GetTempPath(), @"ShaftAlignmentSolverBatch\");
        public static string ResultFolderPrefix = "Condition";

        #endregion

        #region private Methods


        /// <summary>
        /// Writes the vertical-plane bending moment at every beam point for the open-shaft case.
        /// Joint beams are left out. At the point lying at a shrink fit's PositionFwd minus
        /// ForwardLength, Y is written as 0 instead of the computed moment. For example, with
        /// PositionFwd 5.0 and ForwardLength 0.3, the point at X = 4.7 gets Y = 0.
        /// </summary>
        private void OutputAlignmentOpenShaftVerticalMoment(BeamFiniteElementAnalysis solver, string fileName)
        {
            // When either flag is false, no file is opened, so any earlier file at this path is
            // left unchanged.
            if (solver.IsConvergence && this.IsConvergence)
            {
                // The append argument is false, so an existing file is truncated and a missing one
                // is created.
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    WriteXmlHeader(sw, "Moment", "VerticalPlane");

                    foreach (var beam in solver.BeamList)
                    {
                        if (beam is JointBeam)
                        {
                            continue;
                        }

                        // The element is looked up at the beam's midpoint, so a beam lying inside
                        // one element resolves to that element and not to a neighbour that touches
                        // its end nodes.
                        var element = _dataModel.FindShaftAtPosition(0.5 * (beam.StartNode.Coordinate.X + beam.EndNode.Coordinate.X));

                        for (int i = 0; i < beam.BeamPointCoordinate.Count; i++)
                        {
                            // X is compared through DoubleHelper.AreEqual, not ==, so a computed
                            // point coordinate still matches the shrink-fit position despite
                            // rounding.
                            if (element is ShrinkFit &&
                                DoubleHelper.AreEqual(beam.BeamPointCoordinate[i].X,
                                ((ShrinkFit)element).PositionFwd.Amount - ((ShrinkFit)element).ForwardLength.Amount))
                            {
                                sw.WriteLine("<Point X=\"" + beam.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (0).ToString(CultureInfo.InvariantCulture) + "\" />");
                                continue;
                            }
                            sw.WriteLine("<Point X=\"" + beam.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + beam.BeamPointBendingMomentZ[i].ToString(CultureInfo.InvariantCulture) + "\" />");
                        }
                    }

                    // These close tags match the element and `<Values>` that WriteXmlHeader left
                    // open; they must stay in this reverse order.
                    sw.WriteLine("</Values>");
                    sw.WriteLine("</VerticalPlane>");
                }
            }
        }

        /// <summary>
        /// Horizontal-plane moment curve: the same point walk as the vertical curves, but each Y is
        /// BeamPointBendingMomentY with its sign flipped.
        /// </summary>
        private void OutputAlignmentBasicHorizontalMoment(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    WriteXmlHeader(sw, "Moment", "HorizontalPlane");

                    foreach (var beam in solver.BeamList)
                    {
                        if (beam is JointBeam)
                        {
                            continue;
                        }
                        for (int i = 0; i < beam.BeamPointCoordinate.Count; i++)
                        {
                            sw.WriteLine("<Point X=\"" + beam.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (-beam.BeamPointBendingMomentY[i]).ToString(CultureInfo.InvariantCulture) + "\" />");
                        }
                    }

                    sw.WriteLine("</Values>");
                    sw.WriteLine("</HorizontalPlane>");
                }
            }
        }

        /// <summary>
        /// Vertical bending stress at every non-joint beam point, written with no shrink-fit
        /// special case.
        /// </summary>
        private void OutputAlignmentBasicVerticalStress(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    WriteXmlHeader(sw, "Stress", "VerticalPlane");

                    foreach (var beam in solver.BeamList)
                    {
                        if (beam is JointBeam)
                        {
                            continue;
                        }
                        for (int i = 0; i < beam.BeamPointCoordinate.Count; i++)
                        {
                            sw.WriteLine("<Point X=\"" + beam.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + beam.BeamPointBendingStressZ[i].ToString(CultureInfo.InvariantCulture) + "\" />");
                        }
                    }

                    sw.WriteLine("</Values>");
                    sw.WriteLine("</VerticalPlane>");
                }
            }
        }

        /// <summary>
        /// Open-shaft vertical stress curve; the element under each beam midpoint is looked up only
        /// for the shrink-fit position check below.
        /// </summary>
        private void OutputAlignmentOpenShaftVerticalStress(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    WriteXmlHeader(sw, "Stress", "VerticalPlane");

                    foreach (var beam in solver.BeamList)
                    {
                        if (beam is JointBeam)
                        {
                            continue;
                        }

                        var element = _dataModel.FindShaftAtPosition(0.5 * (beam.StartNode.Coordinate.X + beam.EndNode.Coordinate.X));

                        for (int i = 0; i < beam.BeamPointCoordinate.Count; i++)
                        {
                            if (element is ShrinkFit &&
                                DoubleHelper.AreEqual(beam.BeamPointCoordinate[i].X,
                                ((ShrinkFit)element).PositionFwd.Amount - ((ShrinkFit)element).ForwardLength.Amount))
                            {
                                sw.WriteLine("<Point X=\"" + beam.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (0).ToString(CultureInfo.InvariantCulture) + "\" />");
                            }
                            sw.WriteLine("<Point X=\"" + beam.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + beam.BeamPointBendingStressZ[i].ToString(CultureInfo.InvariantCulture) + "\" />");
                        }
                    }

                    sw.WriteLine("</Values>");
                    sw.WriteLine("</VerticalPlane>");
                }
            }
        }

        /// <summary>
        /// Horizontal-plane stress curve; as with the horizontal moment, each Y is
        /// BeamPointBendingStressY negated.
        /// </summary>
        private void OutputAlignmentBasicHorizontalStress(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    WriteXmlHeader(sw, "Stress", "HorizontalPlane");

                    foreach (var beam in solver.BeamList)
                    {
                        if (beam is JointBeam)
                        {
                            continue;
                        }
                        for (int i = 0; i < beam.BeamPointCoordinate.Count; i++)
                        {
                            sw.WriteLine("<Point X=\"" + beam.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (-beam.BeamPointBendingStressY[i]).ToString(CultureInfo.InvariantCulture) + "\" />");
                        }
                    }

                    sw.WriteLine("</Values>");
                    sw.WriteLine("</HorizontalPlane>");
                }
            }

        }

        /// <summary>
        /// Computes gap, sag and the two slope values at each break between consecutive open-shaft
        /// sections. It writes them as `&lt;Values&gt;` attributes and adds the same numbers to
        /// GapSagResult. A break is measured from the end node of the section on the aft side to
        /// the start node of the next section, using a coupling diameter taken from the adjoining
        /// elements or flanges.
        /// </summary>
        private void OutputAlignmentOpenShaftGapSag(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    // The header is written here instead of through WriteXmlHeader because this
                    // file's root is `<GapSagResult>` and each record is its own `<Values>`
                    // element.
                    sw.WriteLine("<?xml version=\"1.0\" ?>");
                    sw.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    sw.WriteLine("<!-- Open shaft results -->");
                    sw.WriteLine("<!-- All numbers are in SI-units -->");
                    sw.WriteLine("<GapSagResult>");

                    // Cleared first so the result holds only this run; the five lists below are
                    // always appended together, so one index refers to the same break in each
                    // list.
                    this.GapSagResult.Reset();
                    var smallOffset = 0.0001; // To make sure the detection of flange/SKF lies in the section

                    for (int sectionNr = 0; sectionNr < _openShaftSectionEndPosition.Count; sectionNr++)
                    {
                        // The last end position has no following section to pair with, so it
                        // produces no record.
                        if (sectionNr < _openShaftSectionEndPosition.Count - 1)
                        {
                            var positionAft = _openShaftSectionEndPosition[sectionNr];
                            var element = _dataModel.FindShaftAtPosition(positionAft);
                            var positionFwd = positionAft;
                            // Starts from the forward outer diameter of the element at the section
                            // end; the branches below may replace it.
                            var smallestShaftDiameter = element.DiameterOuterFwd.Amount;
                            var diameterCj = smallestShaftDiameter;

                            // If there is no next start position, positionFwd stays equal to
                            // positionAft.
                            if (sectionNr + 1 < _openShaftSectionStartPosition.Count)
                            {
                                positionFwd = _openShaftSectionStartPosition[sectionNr + 1];
                            }

                            if (element is ShrinkFit)
                            {
                                ShrinkFit skf = element as ShrinkFit;
                                // For a shrink fit, the diameter comes from the shaft just aft of
                                // the fit: AftLength back from the section end, and smallOffset
                                // further back so the lookup lands inside that shaft.
                                Shaft shaftAft = _dataModel.FindShaftAtPosition(positionAft - skf.AftLength.Amount - smallOffset);
                                diameterCj = shaftAft.DiameterOuterFwd.Amount;
                            }
                            else
                            {
                                Shaft shaftFwd = _dataModel.FindShaftAtPosition(positionFwd + smallOffset);
                                if (shaftFwd != null)
                                {
                                    double smallestAftFwdDiameter = shaftFwd.DiameterOuterAft.Amount;
                                    // Otherwise the smaller of the two outer diameters that meet
                                    // at the break is used.
                                    diameterCj = Math.Min(smallestShaftDiameter, smallestAftFwdDiameter);
                                }

                                // Flanges are searched in ElementsByPosition order: the last one
                                // before the forward position and the first one after the aft
                                // position, each with a smallOffset margin.
                                Flange flangeAft = _dataModel.ElementsByPosition.OfType<Flange>().LastOrDefault(s => s.Position.Amount < positionFwd-smallOffset);
                                Flange flangeFwd = _dataModel.ElementsByPosition.OfType<Flange>().FirstOrDefault(s => s.Position.Amount > positionAft-smallOffset);

                                // Only when the aft flange is marked GapSagMeasuredPairedFlange
                                // are the diameter and both measuring positions moved to the
                                // flange pair.
                                if (flangeAft != null && flangeFwd != null && flangeAft.GapSagMeasuredPairedFlange)
                                {
                                    diameterCj = Math.Min(flangeAft.DiameterOuterAft.Amount, flangeFwd.DiameterOuterAft.Amount);
                                    positionAft = flangeAft.PositionFwd.Amount;
                                    positionFwd = flangeFwd.Position.Amount;
                                }
                            }

                            // Nodes are matched by X through IsSamePosition, taking the end node
                            // on the aft side and the start node on the forward side. The first
                            // matching beam in BeamList wins.
                            Node NodeAft = solver.BeamList.FirstOrDefault(
                                beam => IsSamePosition(beam.EndNode.Coordinate.X, positionAft))?.EndNode;
                            Node NodeFwd = solver.BeamList.FirstOrDefault(
                                beam => IsSamePosition(beam.StartNode.Coordinate.X, positionFwd))?.StartNode;
                            

                            // If either node is not found, the break is skipped: no line is
                            // written and nothing is added to GapSagResult.
                            if (NodeAft != null && NodeFwd != null)
                            {
                                // Entry 1 of the node displacement vector is used as the vertical
                                // deflection, and entry 5 as the tilt angle, in radians, since it
                                // is passed to Math.Sin.
                                var centralVerticalDeflection = NodeFwd.Displacement[1, 0];
                                var centralVerticalTiltangle = NodeFwd.Displacement[5, 0];
                                // Axial positions of two opposite rim points, half the coupling
                                // diameter away from the axis, after the face has turned by the
                                // tilt angle. The same is done for the aft node below.
                                var centralPrimaryCoordinateX = NodeFwd.Coordinate.X + 0.5 * diameterCj * Math.Sin(-centralVerticalTiltangle);
                                var verticalCoordinateXdj1 = NodeFwd.Coordinate.X - 0.5 * diameterCj * Math.Sin(-centralVerticalTiltangle);

                                var shaftShiftWaveCentralLeftVerticalDeflection = NodeAft.Displacement[1, 0];
                                var shaftShiftWaveCentralLeftVerticalTiltangle = NodeAft.Displacement[5, 0];
                                var shaftShiftWaveCentralLeftPrimaryCoordinateX = NodeAft.Coordinate.X + 0.5 * diameterCj * Math.Sin(-shaftShiftWaveCentralLeftVerticalTiltangle);
                                var shaftShiftWaveCentralLeftCoordinateXdj1 = NodeAft.Coordinate.X - 0.5 * diameterCj * Math.Sin(-shaftShiftWaveCentralLeftVerticalTiltangle);

                                double verticalAngleLeft = (verticalCoordinateXdj1 - shaftShiftWaveCentralLeftCoordinateXdj1);
                                double verticalAngleRight = (centralPrimaryCoordinateX - shaftShiftWaveCentralLeftPrimaryCoordinateX);
                                double verticalCoordinateToCoordinate = (shaftShiftWaveCentralLeftPrimaryCoordinateX - shaftShiftWaveCentralLeftCoordinateXdj1);
                                double verticalAngleRightSpan =
                                    (centralPrimaryCoordinateX - verticalCoordinateXdj1);
                                // This reduces to diameterCj·(sin θfwd − sin θaft). For example,
                                // diameterCj 0.5, θfwd 0.001 and θaft 0 give a gap of about
                                // 0.0005.
                                double primaryVerticalDeflectionAtCentralPoint = verticalAngleLeft - verticalAngleRight;
                                // Sag is the aft node's vertical displacement minus the forward
                                // node's. For example, −0.002 and −0.0015 give −0.0005.
                                double verticalDeflectionAtCentralPoint = shaftShiftWaveCentralLeftVerticalDeflection - centralVerticalDeflection;


                                // Position is positionAft, which may already have been moved to
                                // the aft flange's PositionFwd. Both tolerances are always written
                                // as the literal zero.
                                sw.WriteLine("<Values Position=\"" + positionAft.ToString(CultureInfo.InvariantCulture)
                                    + "\" Gap=\"" + primaryVerticalDeflectionAtCentralPoint.ToString(CultureInfo.InvariantCulture)
                                    + "\" GapTolerance=\"0.0000E+00\" Sag=\"" + verticalDeflectionAtCentralPoint.ToString(CultureInfo.InvariantCulture)
                                    + "\" SagTolerance=\"0.0000E+00\" SlopeLeft=\"" + verticalCoordinateToCoordinate.ToString(CultureInfo.InvariantCulture)
                                    + "\" SlopeRight=\"" + verticalAngleRightSpan.ToString(CultureInfo.InvariantCulture) + "\"/>");

                                this.GapSagResult.Positions.Add(positionAft);
                                this.GapSagResult.Gaps.Add(primaryVerticalDeflectionAtCentralPoint);
                                this.GapSagResult.Sags.Add(verticalDeflectionAtCentralPoint);
                                this.GapSagResult.SlopeLeft.Add(verticalCoordinateToCoordinate);
                                this.GapSagResult.SlopeRight.Add(verticalAngleRightSpan);
                                
                            }
                        }
                    }

                    sw.WriteLine("</GapSagResult>");
                }
            }
        }
        /// <summary>
        /// Writes the oil-film pressure field as a 180 × 31 grid of points. X runs from 0 to 358 in
        /// steps of 2, Y is the axial position and Z is the pressure. OilFilmAnalysis.Pressures
        /// must have at least 180 rows and 31 columns. No XML declaration is written, only a
        /// `&lt;Values&gt;` element.
        /// </summary>
        private void OutputOilFilmAstbSurfaceChart(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                double[,] pressures = OilFilmAnalysis.Pressures;
                double estimatedBearingLength = OilFilmAnalysis.BearingLength;
                double presentZPosition = 0;
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    sw.WriteLine("<Values>");

                    for (int i = 0; i < 180; i++)
                    {
                        // The axial position restarts at 0 for each row.
                        presentZPosition = 0;
                        for (int j = 0; j < 31; j++)
                        {
                            // Units are converted for the chart: axial position from m to mm and
                            // pressure from Pa to bar (divided by 1e5). These ToString calls use
                            // the invariant culture, like the other outputs.
                            sw.WriteLine("<Point X=\"" + (2 * i).ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (presentZPosition * 1000).ToString(CultureInfo.InvariantCulture) + "\" Z=\"" + (pressures[i, j] / 100000).ToString(CultureInfo.InvariantCulture) + "\" />");
                            // The step is a 31st of the bearing length, so the last column sits at
                            // 30/31 of it. For example, a length of 0.31 gives Y values 0, 10, …,
                            // 300.
                            presentZPosition = presentZPosition + estimatedBearingLength / 31;
                        }
                    }

                    sw.WriteLine("</Values>");

                }

            }
        }

        /// <summary>
        /// Writes the shared prologue: an XML declaration, comments naming the section, an opening
        /// element and an opening `&lt;Values&gt;`. The caller must write `&lt;/Values&gt;` and
        /// then the matching element close.
        /// </summary>
        private void WriteXmlHeader(StreamWriter sw, string sectionName, string elementName)
        {
            if (sw == null)
            {
                throw new ArgumentNullException("sw");
            }
            // Both names are XML-escaped, so characters such as < or & cannot break the comment or
            // element tag.
            sectionName = SecurityElement.Escape(sectionName);
            elementName = SecurityElement.Escape(elementName);

            sw.WriteLine("<?xml version=\"1.0\" ?>");
            sw.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
            // This overload of WriteLine treats the first argument as a composite format string
            // and fills {0} with the name.
            sw.WriteLine("<!-- {0} -->", sectionName);
            sw.WriteLine("<!-- All numbers are in SI-units -->");
            sw.WriteLine("<{0}>", elementName);
            sw.WriteLine("<Values>");
        }

        #endregion


    }
}
