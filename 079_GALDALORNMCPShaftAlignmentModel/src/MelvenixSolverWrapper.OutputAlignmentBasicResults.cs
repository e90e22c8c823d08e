/*
 * Writes the results of a converged beam finite-element alignment run into the solver's result
 * folder, and fills the shaft-section result objects along the way. OutputAlignmentBasicResults
 * runs the whole sequence: plane state files, bearing reactions, tail shaft clearance, resultant
 * bearing loads, oil film and lubrication, chart files, and finally jacking and RIN. The two
 * shaft-section writers walk the solver's beams and skip joint beams. Each beam end whose X
 * coordinate matches a shaft element boundary becomes one Load line and one entry in every list of
 * the plane's section object. The flange diagram takes its propeller load and moment from the beam
 * that starts at the first flange with limits set.
 */
using System.IO;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using System.Xml.Serialization;
using System.Linq;
using System.Globalization;
using System.Security;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// Each output path joins solver.ResultFolder with a name from Results, so every file of
        /// one run ends up in the same folder. The steps run in a fixed order, and the resultant
        /// bearing load is only built after both bearing reaction outputs have run.
        /// </summary>
        private void OutputAlignmentBasicResults(BeamFiniteElementAnalysis solver, bool isCalculateWithRIN = true, bool isReferenceCondition = false)
        {
            var fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("State of vertical plane"));
            // Only the vertical plane writer is also given the result title as a separate
            // argument.
            this.OutputAlignmentBasicVerticalPlane(solver, fileName, "State of vertical plane");

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("State of vertical plane - shaft sections"));
            this.OutputAlignmentBasicVerticalPlaneShaftSection(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("State of horizontal plane"));
            this.OutputAlignmentBasicHorizontalPlane(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("State of horizontal plane - shaft sections"));
            this.OutputAlignmentBasicHorizontalPlaneShaftSection(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("Bearing reactions in vertical"));
            this.OutputAlignmentBasicBearingVerticalReaction(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("Bearing reactions in horizontal"));
            this.OutputAlignmentBasicBearingHorizontalReaction(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("Tail shaft bearing clearance"));
            this.OutputTailShaftBearingClearance(solver, fileName);

            // A new resultant object replaces any earlier one on every call. It combines the
            // current vertical and horizontal bearing load results, so it reflects whatever those
            // two properties hold at this point.
            this.ResultantBearingLoadResult = new BearingResultantForceResult(this.VerticalBearingLoadResult, this.HorizontalBearingLoadResult);
            this.ResultantBearingLoadResult.CalculateResultantForce();

            // These two calls come after the resultant is computed, and before the chart outputs
            // and the jacking and RIN step.
            this.CalculateOutputOilFilmResults(solver);
            this.OutputLubricationSternTubeBearing(solver);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rDeflections - vertical"));
            this.OutputAlignmentBasicVerticalDeflection(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rDeflections - horizontal"));
            this.OutputAlignmentBasicHorizontalDeflection(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rShear forces - vertical"));
            this.OutputAlignmentBasicVerticalShearForce(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rShear forces - horizontal"));
            this.OutputAlignmentBasicHorizontalShearForce(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rMoments - vertical"));
            this.OutputAlignmentBasicVerticalMoment(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rMoments - horizontal"));
            this.OutputAlignmentBasicHorizontalMoment(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rStresses - vertical"));
            this.OutputAlignmentBasicVerticalStress(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rStresses - horizontal"));
            this.OutputAlignmentBasicHorizontalStress(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rFlange diagram"));
            this.OutputAlignmentBasicFlangeDiagram(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rASTB oil film pressure"));
            this.OutputOilFilmAstbSurfaceChart(solver, fileName);

            // The RIN flag from the caller is handed on unchanged. With the default of true, the
            // RIN calculation is requested.
            this.CalculateOutputJackingAndRin(solver, isCalculateWithRIN);
        }

        private void OutputAlignmentBasicHorizontalPlaneShaftSection(BeamFiniteElementAnalysis solver, string fileName)
        {
            // Both the solver and this wrapper must report convergence. Otherwise the method
            // returns before the file is opened and before HorizontalPlaneShaftSection is reset,
            // so no file is written and the section keeps the data of the previous run.
            if (!solver.IsConvergence || !this.IsConvergence)
            {
                return;
            }

            // The false argument makes the writer overwrite any existing file of the same name
            // instead of appending to it.
            using (var w = new StreamWriter(fileName, false))
            {
                w.WriteLine(@"<?xml version=""1.0"" ?>");
                w.WriteLine(@"<!-- Result file from Nauticus Shaft Alignment -->");
                w.WriteLine(@"<!-- State quantities in vertical plane -->");
                w.WriteLine(@"<!-- All numbers are in SI-units -->");
                w.WriteLine(@"<StateQuantities.HorizontalPlane>");
                w.WriteLine(@"<Static>");

                // The section lists are cleared only after the convergence check passes. They are
                // then refilled in beam order, in step with the lines written to the file.
                this.HorizontalPlaneShaftSection.Reset();

                foreach (var s in solver.BeamList)
                {
                    // Joint beams are never matched against shaft positions, so they add no Load
                    // lines and no section entries.
                    if (s is JointBeam)
                    {
                        continue;
                    }

                    // i indexes the last point of the beam, and index 0 its first point. Every
                    // non-joint beam therefore needs at least one point.
                    var i = s.BeamPointCoordinate.Count - 1;

                    // The foreach casts each element to Shaft, so an element of another type would
                    // throw an InvalidCastException here.
                    foreach (Shaft e in this._dataModel.Elements)
                    {
                        // The first beam point is compared with the element's Position and the
                        // last point with its PositionFwd. One beam can match several elements, or
                        // match at both ends, and each match writes its own line.
                        if (IsSamePosition(s.BeamPointCoordinate[0].X, e.Position.Amount))
                        {
                            // In the horizontal plane the deflection is DeltaZ and the slope is
                            // SlopeY. Moment, shear force, stress and shear stress are all written
                            // negated. Every number uses the invariant culture, so the decimal
                            // point stays a dot whatever the system locale is.
                            w.WriteLine(@"<Load Position=""" + s.BeamPointCoordinate[0].X.ToString(CultureInfo.InvariantCulture)
                                        + @""" Deflection=""" + s.BeamPointDisplacement[0].DeltaZ.ToString(CultureInfo.InvariantCulture)
                                        + @""" Slope=""" + s.BeamPointSlopeY[0].ToString(CultureInfo.InvariantCulture)
                                        + @""" Moment=""" + (-s.BeamPointBendingMomentY[0]).ToString(CultureInfo.InvariantCulture)
                                        + @""" ShearForce=""" + (-s.BeamPointShearingForceZ[0]).ToString(CultureInfo.InvariantCulture)
                                        + @""" Stress=""" + (-s.BeamPointBendingStressY[0]).ToString(CultureInfo.InvariantCulture)
                                        + @""" ShearStress=""" + (-s.BeamPointShearStressZ[0]).ToString(CultureInfo.InvariantCulture)
                                        + @""" />");

                            // The seven lists get one value each per match, in the same order as
                            // the file. Index k in every list therefore describes the same point,
                            // and all lists keep the same length.
                            this.HorizontalPlaneShaftSection.Positions.Add(s.BeamPointCoordinate[0].X);
                            this.HorizontalPlaneShaftSection.Deflections.Add(s.BeamPointDisplacement[0].DeltaZ);
                            this.HorizontalPlaneShaftSection.Slopes.Add(s.BeamPointSlopeY[0]);
                            this.HorizontalPlaneShaftSection.Moments.Add(-s.BeamPointBendingMomentY[0]);
                            this.HorizontalPlaneShaftSection.Stresses.Add(-s.BeamPointBendingStressY[0]);
                            this.HorizontalPlaneShaftSection.ShearForces.Add(-s.BeamPointShearingForceZ[0]);
                            this.HorizontalPlaneShaftSection.ShearStresses.Add(-s.BeamPointShearStressZ[0]);
                        }

                        // The end-of-beam match is checked independently of the start match, so a
                        // short beam lying exactly on one element can add two entries.
                        if (IsSamePosition(s.BeamPointCoordinate[i].X, e.PositionFwd.Amount))
                        {
                            w.WriteLine(@"<Load Position=""" + s.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture)
                                        + @""" Deflection=""" + s.BeamPointDisplacement[i].DeltaZ.ToString(CultureInfo.InvariantCulture)
                                        + @""" Slope=""" + s.BeamPointSlopeY[i].ToString(CultureInfo.InvariantCulture)
                                        + @""" Moment=""" + (-s.BeamPointBendingMomentY[i]).ToString(CultureInfo.InvariantCulture)
                                        + @""" ShearForce=""" + (-s.BeamPointShearingForceZ[i]).ToString(CultureInfo.InvariantCulture)
                                        + @""" Stress=""" + (-s.BeamPointBendingStressY[i]).ToString(CultureInfo.InvariantCulture)
                                        + @""" ShearStress=""" + (-s.BeamPointShearStressZ[i]).ToString(CultureInfo.InvariantCulture)
                                        + @""" />");

                            this.HorizontalPlaneShaftSection.Positions.Add(s.BeamPointCoordinate[i].X);
                            this.HorizontalPlaneShaftSection.Deflections.Add(s.BeamPointDisplacement[i].DeltaZ);
                            this.HorizontalPlaneShaftSection.Slopes.Add(s.BeamPointSlopeY[i]);
                            this.HorizontalPlaneShaftSection.Moments.Add(-s.BeamPointBendingMomentY[i]);
                            this.HorizontalPlaneShaftSection.Stresses.Add(-s.BeamPointBendingStressY[i]);
                            this.HorizontalPlaneShaftSection.ShearForces.Add(-s.BeamPointShearingForceZ[i]);
                            this.HorizontalPlaneShaftSection.ShearStresses.Add(-s.BeamPointShearStressZ[i]);
                        }
                    }
                }

                w.WriteLine(@"</Static>");
                w.WriteLine(@"</StateQuantities.HorizontalPlane>");
            }
        }

        private void OutputAlignmentBasicVerticalPlaneShaftSection(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (!solver.IsConvergence || !this.IsConvergence)
            {
                return;
            }

            using (var w = new StreamWriter(fileName, false))
            {
                w.WriteLine(@"<?xml version=""1.0"" ?>");
                w.WriteLine(@"<!-- Result file from Nauticus Shaft Alignment -->");
                w.WriteLine(@"<!-- State quantities in vertical plane -->");
                w.WriteLine(@"<!-- All numbers are in SI-units -->");
                w.WriteLine(@"<StateQuantities.VerticalPlane>");
                w.WriteLine(@"<Static>");

                // Like the horizontal method, this runs only after the convergence check. Without
                // convergence VerticalPlaneShaftSection keeps its old contents.
                this.VerticalPlaneShaftSection.Reset();

                foreach (var s in solver.BeamList)
                {
                    if (s is JointBeam)
                    {
                        continue;
                    }

                    var i = s.BeamPointCoordinate.Count - 1;

                    foreach (Shaft e in this._dataModel.Elements)
                    {
                        // The cast gives null for elements that are not shrink fits, and the null
                        // check keeps the extra condition limited to shrink fits.
                        ShrinkFit shrinkFit = e as ShrinkFit;
                        // For a shrink fit the start point also matches at Position plus
                        // AftLength. With Position 2.0 and AftLength 0.3, a beam starting at X 2.3
                        // is matched as well. Because the two conditions are joined by OR, a point
                        // meeting both is written only once for that element.
                        if (IsSamePosition(s.BeamPointCoordinate[0].X, e.Position.Amount) 
                            || (shrinkFit!=null && IsSamePosition(s.BeamPointCoordinate[0].X, shrinkFit.Position.Amount + shrinkFit.AftLength.Amount)))
                        {
                            // In the vertical plane the deflection is DeltaY and the slope is
                            // SlopeZ. Moment and stress keep their solver sign, while shear force
                            // and shear stress are negated.
                            w.WriteLine(@"<Load Position=""" + s.BeamPointCoordinate[0].X.ToString(CultureInfo.InvariantCulture)
                                        + @""" Deflection=""" + s.BeamPointDisplacement[0].DeltaY.ToString(CultureInfo.InvariantCulture)
                                        + @""" Slope=""" + s.BeamPointSlopeZ[0].ToString(CultureInfo.InvariantCulture)
                                        + @""" Moment=""" + (s.BeamPointBendingMomentZ[0]).ToString(CultureInfo.InvariantCulture)
                                        + @""" ShearForce=""" + (-s.BeamPointShearingForceY[0]).ToString(CultureInfo.InvariantCulture)
                                        + @""" Stress=""" + (s.BeamPointBendingStressZ[0]).ToString(CultureInfo.InvariantCulture)
                                        + @""" ShearStress=""" + (-s.BeamPointShearStressY[0]).ToString(CultureInfo.InvariantCulture)
                                        + @""" />");

                            this.VerticalPlaneShaftSection.Positions.Add(s.BeamPointCoordinate[0].X);
                            this.VerticalPlaneShaftSection.Deflections.Add(s.BeamPointDisplacement[0].DeltaY);
                            this.VerticalPlaneShaftSection.Slopes.Add(s.BeamPointSlopeZ[0]);
                            this.VerticalPlaneShaftSection.Moments.Add(s.BeamPointBendingMomentZ[0]);
                            this.VerticalPlaneShaftSection.Stresses.Add(s.BeamPointBendingStressZ[0]);
                            this.VerticalPlaneShaftSection.ShearForces.Add(-s.BeamPointShearingForceY[0]);
                            this.VerticalPlaneShaftSection.ShearStresses.Add(-s.BeamPointShearStressY[0]);
                        }

                        // The last point is tested against PositionFwd and against the same shrink
                        // fit position. A boundary at Position plus AftLength can therefore match
                        // both the end of one beam and the start of the next.
                        if (IsSamePosition(s.BeamPointCoordinate[i].X, e.PositionFwd.Amount) 
                            || (shrinkFit != null && IsSamePosition(s.BeamPointCoordinate[i].X, shrinkFit.Position.Amount + shrinkFit.AftLength.Amount)))
                        {
                            w.WriteLine(@"<Load Position=""" + s.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture)
                                        + @""" Deflection=""" + s.BeamPointDisplacement[i].DeltaY.ToString(CultureInfo.InvariantCulture)
                                        + @""" Slope=""" + s.BeamPointSlopeZ[i].ToString(CultureInfo.InvariantCulture)
                                        + @""" Moment=""" + (s.BeamPointBendingMomentZ[i]).ToString(CultureInfo.InvariantCulture)
                                        + @""" ShearForce=""" + (-s.BeamPointShearingForceY[i]).ToString(CultureInfo.InvariantCulture)
                                        + @""" Stress=""" + (s.BeamPointBendingStressZ[i]).ToString(CultureInfo.InvariantCulture)
                                        + @""" ShearStress=""" + (-s.BeamPointShearStressY[i]).ToString(CultureInfo.InvariantCulture)
                                        + @""" />");

                            this.VerticalPlaneShaftSection.Positions.Add(s.BeamPointCoordinate[i].X);
                            this.VerticalPlaneShaftSection.Deflections.Add(s.BeamPointDisplacement[i].DeltaY);
                            this.VerticalPlaneShaftSection.Slopes.Add(s.BeamPointSlopeZ[i]);
                            this.VerticalPlaneShaftSection.Moments.Add(s.BeamPointBendingMomentZ[i]);
                            this.VerticalPlaneShaftSection.Stresses.Add(s.BeamPointBendingStressZ[i]);
                            this.VerticalPlaneShaftSection.ShearForces.Add(-s.BeamPointShearingForceY[i]);
                            this.VerticalPlaneShaftSection.ShearStresses.Add(-s.BeamPointShearStressY[i]);
                        }
                    }
                }

                w.WriteLine(@"</Static>");
                w.WriteLine(@"</StateQuantities.VerticalPlane>");
            }
        }

        private void OutputAlignmentBasicFlangeDiagram(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (!solver.IsConvergence || !this.IsConvergence)
            {
                return;
            }

            // Only the first Flange element with SetFlangeLimits true is used. If no such flange
            // exists, no flange diagram is produced.
            var flange = _dataModel.Elements
                .OfType<Flange>()
                .Select(shaft => shaft)
                .FirstOrDefault(f => f.SetFlangeLimits);
            if (flange != null)
            {
                var fwdPropellerLoad = 0.0;
                var fwdPropellerMoment = 0.0;

                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (Beam s in solver.BeamList)
                {
                    // The flange position is converted to meters before it is compared with the
                    // beam start node's X coordinate. If several beams start there, the last one
                    // in BeamList decides the values.
                    if (IsSamePosition(s.StartNode.Coordinate.X, flange.Position.ConvertTo(Length.Meter)))
                    {
                        // The load is the negated vertical shear force at the beam start plus the
                        // turning wheel weight times G. For a shear force of -1000, a weight
                        // amount of 50 and G of 9.81, this gives 1000 + 490.5 = 1490.5.
                        fwdPropellerLoad = -s.BeamPointShearingForceY[0] + flange.WeightOfTurningWheel.Amount * BeamFiniteElementAnalysis.G;
                        // The moment is taken with its solver sign, matching how the vertical
                        // shaft-section output writes moments.
                        fwdPropellerMoment = s.BeamPointBendingMomentZ[0];
                    }
                }

                // When no beam starts at the flange position, both values are still zero when the
                // overload is called with them.
                this.OutputAlignmentBasicFlangeDiagram(flange, fwdPropellerLoad, fwdPropellerMoment, fileName);
            }
        }
    }
}
