/*
 * Post-processes a converged beam finite element solution into three lubrication and jacking
 * outputs for one operating condition (_oc). The oil film step takes the first bearing group
 * flagged for lubrication analysis and reads shaft deflections and rotations at the group ends and
 * at any slope change point. It turns them into shaft-to-bearing slopes and a shaft bow, writes an
 * input echo file, then runs OilFilmAnalysis and writes its text summary. The stern tube step
 * builds a fresh LubricationAnalysis, feeds it one or two bearing segments and stores the required
 * minimum speed on _oc. The jacking step prepares, runs and resets the solver, once with magnetic
 * force and optionally once without. All steps share _dataModel, _oc, BearingLoad and _logger, and
 * each needs both solver.IsConvergence and IsConvergence.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.Solver.DoubleHelper;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// Produces the oil film results for one bearing group. It gathers geometry, speed, summed
        /// load and clearance, then samples the FE solution to get the shaft slope relative to the
        /// bearing slope for one or two segments. It writes the values to BRG_V11.DAT, builds and
        /// runs an OilFilmAnalysis, and writes its summary text or logs a failure. Every early exit
        /// leaves no result files, and only the speed and horizontal-load exits are logged.
        /// </summary>
        private void CalculateOutputOilFilmResults(BeamFiniteElementAnalysis solver)
        {
            // If either the FE solver or this wrapper did not converge, nothing is written and
            // nothing is logged.
            if (solver.IsConvergence && IsConvergence)
            {
                // Only the first group with LubricationAnalysis set is processed; later flagged
                // groups are ignored, and no flagged group means a silent return.
                BearingGroup bearingGroup = _dataModel.BearingGroups.FirstOrDefault(bg => (bg.LubricationAnalysis));
                if (bearingGroup != null)
                {
                    // Runs only for a 2D alignment without horizontal magnetic force; otherwise
                    // the else branch logs that horizontal loads or offsets prevent the
                    // calculation.
                    if (solver.Is2DShaftAlignment && !_dataModel.IncludeHorizontalMagneticForce)
                    {
                        // A zero or negative operation speed logs two information messages and
                        // returns before any file is created.
                        if (_oc.OperationSpeed <= 0)
                        {
                            string speedMessage = "Shaft speed of " + _oc.Name + "<= 0.";
                            _logger.Log(speedMessage, LogCategory.Information);

                            speedMessage = "Oil film calculation is omitted.";
                            _logger.Log(speedMessage, LogCategory.Information);
                            return;
                        }

                        // Diameter and clearance come from the group's first bearing, so the group
                        // must hold at least one bearing. Clearance is converted to millimetres
                        // here and divided by 1000 again when passed to OilFilmAnalysis.
                        double innerDiameter = bearingGroup.Bearings[0].DiamInner;
                        double length = bearingGroup.Extension.ConvertTo(Length.Meter);
                        double shaftSpeed = _oc.OperationSpeed;
                        double clearance = bearingGroup.Bearings[0].Clearance.ConvertTo(Length.Millimeter);
                        // Load is the sum of BearingLoad over the group's bearings, each looked up
                        // by its zero-based position in _dataModel.Bearings via IndexOf. Elsewhere
                        // in this file, loads are read with Index - 1.
                        double load = bearingGroup.Bearings.Sum(bearing => this.BearingLoad[_dataModel.Bearings.IndexOf(bearing)]);

                        Bearing slopeChangeBearing = null;
                        // NaN means that no usable slope change point exists; the branch at the
                        // slope-selection step and the sampling loop both test for it.
                        double slopeChangePositionStart = Double.NaN;   // Coordinate of the slope change point

                        double deltaYAtSlopeChangePointStart = 0;    // Deflection at the slope change point
                        double thetaYAtSlopeChangePointStart = 0;    // Rotation at the slope change point
                        int slopeChangeIndex = bearingGroup.SlopeChangeIndex;

                        Bearing firstBearing = bearingGroup.Bearings[0];
                        // Aft edge of the group in metres: the first bearing position minus its
                        // aft extension, e.g. 2.0 m - 0.3 m = 1.7 m. All sampled shaft positions
                        // are stored relative to this value.
                        double positionStart = firstBearing.Position.ConvertTo(Length.Meter) - firstBearing.AftExtension.ConvertTo(Length.Meter);
                        double deltaYAtAftEnd = 0;  // Deflection at either end of the shaft alignment
                        double thetaYAtAftEnd = 0;

                        // For the Aft part
                        double length1 = length;   // Shaft / bearing length behind the slope change point

                        // Without a valid slope change point, length1 keeps the whole group
                        // extension, so the aft segment covers everything.
                        Bearing lastBearing = bearingGroup.Bearings[bearingGroup.Bearings.Count - 1];
                        // Forward edge of the group: the last bearing position plus its forward
                        // extension.
                        double positionEnd = lastBearing.Position.ConvertTo(Length.Meter) + lastBearing.FwdExtension.ConvertTo(Length.Meter);
                        double deltaYAtFwdEnd = 0;

                        // A slope change is used only when the index lies inside the group and the
                        // bearing, compared by Index, is neither the first nor the last one.
                        // Otherwise slopeChangeBearing stays null, and the single-segment path
                        // below applies.
                        if (slopeChangeIndex >= 0 &&
                            slopeChangeIndex < bearingGroup.Bearings.Count &&
                            bearingGroup.Bearings[slopeChangeIndex].Index != lastBearing.Index &&
                            bearingGroup.Bearings[slopeChangeIndex].Index != firstBearing.Index)
                        {
                            slopeChangeBearing = bearingGroup.Bearings[slopeChangeIndex];
                            var positionCorrection = this.PositionCorrectionOfSlopeChangePoint(slopeChangeBearing);
                            // The slope change point is the bearing position plus the conditional
                            // reaction-point correction. For example, with positionStart 1.7 m, a
                            // bearing at 2.5 m and a correction of 0.05 m, the point is 2.55 m and
                            // length1 is 0.85 m.
                            slopeChangePositionStart = slopeChangeBearing.Position.ConvertTo(Length.Meter) + positionCorrection.ConvertTo(Length.Meter);
                            length1 = slopeChangePositionStart - positionStart;     // length of the first segment (aft part )
                        }

                        // Both maps are keyed by the shaft position in metres relative to
                        // positionStart. One holds the FE vertical displacement, the other the
                        // undeformed vertical offset of the group at that position.
                        Dictionary<double, double> shaftDisplacementFromBearings = new Dictionary<double, double>();
                        Dictionary<double, double> shaftUndeformedPosition = new Dictionary<double, double>();

                        // End values are read only from beam start nodes that IsSamePosition
                        // matches. If no start node matches, the corresponding deflection or
                        // rotation stays 0.
                        foreach (Beam beam in solver.BeamList)
                        {
                            if (IsSamePosition(beam.StartNode.Coordinate.X, positionStart))
                            {
                                // Degree of freedom 1 is taken as vertical deflection and 5 as
                                // rotation; both are later scaled by 1000.
                                deltaYAtAftEnd = beam.StartNode.Displacement[1, 0];
                                thetaYAtAftEnd = beam.StartNode.Displacement[5, 0];
                            }

                            if (IsSamePosition(beam.StartNode.Coordinate.X, positionEnd))
                            {
                                deltaYAtFwdEnd = beam.StartNode.Displacement[1, 0];
                            }

                            // The absolute-value test is false for NaN, so this matching is
                            // skipped when there is no slope change point. It is also skipped when
                            // the point lies within 1e-06 of the origin.
                            if (Math.Abs(slopeChangePositionStart) > 1e-06
                                && IsSamePosition(beam.StartNode.Coordinate.X, slopeChangePositionStart))
                            {
                                deltaYAtSlopeChangePointStart = beam.StartNode.Displacement[1, 0];
                                thetaYAtSlopeChangePointStart = beam.StartNode.Displacement[5, 0];
                            }

                            // Only beams lying wholly between the two group edges contribute
                            // sample points to the maps.
                            if (beam.StartNode.Coordinate.X >= positionStart && beam.StartNode.Coordinate.X <= positionEnd
                                && beam.EndNode.Coordinate.X >= positionStart && beam.EndNode.Coordinate.X <= positionEnd)
                            {
                                for (int i = 0; i < beam.BeamPointCoordinate.Count; i++)
                                {
                                    // Points shared by adjacent beams give the same relative
                                    // position, so only the first occurrence is stored; keys are
                                    // compared as exact doubles.
                                    if (!shaftDisplacementFromBearings.ContainsKey(beam.BeamPointCoordinate[i].X - positionStart))
                                    {
                                        double relShaftPos = beam.BeamPointCoordinate[i].X - positionStart;
                                        shaftDisplacementFromBearings.Add(relShaftPos, beam.BeamPointDisplacement[i].DeltaY);
                                        // The relative position is passed multiplied by 1000, and
                                        // the returned offset is divided by 1000 before it is
                                        // stored.
                                        shaftUndeformedPosition.Add(relShaftPos,
                                            bearingGroup.GetUndeformedVerticalOffset(1000 * relShaftPos) / 1000.0);
                                    }
                                }
                            }
                        }

                        // FirstSlope is the fallback for both slopes. It survives only when a
                        // segment below is skipped because its length is within 1e-08 of zero.
                        double shaftSlopeAft = bearingGroup.FirstSlope;
                        double shaftSlopeFwd = shaftSlopeAft;

                        // Single-slope path: the group is treated as one segment from the aft edge
                        // to the forward edge.
                        if (slopeChangeBearing == null || double.IsNaN(slopeChangePositionStart) || slopeChangeBearing.Index == lastBearing.Index || slopeChangeBearing.Index == firstBearing.Index)
                        {
                            // The end rotation scaled by 1000 gives the shaft slope in mm/m, the
                            // unit written to the file.
                            double actualShaftSlope = thetaYAtAftEnd * 1000;
                            // Nominal definition uses the chord between end deflections instead.
                            // For example, deflections of -0.0002 m aft and -0.0008 m forward over
                            // 1.2 m give -0.5 mm/m.
                            if (bearingGroup.ShaftSlopeDefinition == EnumHelper.Description(ShaftSlopeDefinitionEnum.NominalShaftSlope))
                            {
                                actualShaftSlope = (deltaYAtFwdEnd - deltaYAtAftEnd) / length * 1000;
                            }

                            double[] reactionFromBearings = { 0, 0 };
                            // Only the deformed bearing slope definition passes the end bearings'
                            // reactions (Index is one-based, hence -1); otherwise both reactions
                            // are 0.
                            if (bearingGroup.BearingSlopeDefinition == EnumHelper.Description(BearingSlopeDefinitionEnum.DeformedBearingSlope))
                            {
                                reactionFromBearings[0] = this.BearingLoad[firstBearing.Index - 1];
                                reactionFromBearings[1] = this.BearingLoad[lastBearing.Index - 1];
                            }

                            double bearingActualSlope = SaUtilities.GetBearingSlope(firstBearing, lastBearing, reactionFromBearings[0], reactionFromBearings[1], _oc, _dataModel.UseShaftCenterAsBearingVerticalOffsetRef);

                            // The oil film sees the misalignment, meaning shaft slope minus
                            // bearing slope; with one segment, aft and forward slopes are equal.
                            shaftSlopeAft = actualShaftSlope - bearingActualSlope;

                            shaftSlopeFwd = shaftSlopeAft;
                        }
                        else
                        {
                            // For the first segment
                            if (Math.Abs(length1) > 1e-08)
                            {
                                // Non-nominal mode starts the aft segment from the rotation at the
                                // aft edge.
                                double actualShaftSlope = thetaYAtAftEnd * 1000;
                                if (bearingGroup.ShaftSlopeDefinition == EnumHelper.Description(ShaftSlopeDefinitionEnum.NominalShaftSlope))
                                {
                                    // Nominal chord over the aft segment only, from the aft edge
                                    // to the slope change point.
                                    actualShaftSlope = (deltaYAtSlopeChangePointStart - deltaYAtAftEnd) / length1 * 1000;
                                }

                                double[] reactionFromBearings = { 0, 0 };
                                if (bearingGroup.BearingSlopeDefinition == EnumHelper.Description(BearingSlopeDefinitionEnum.DeformedBearingSlope))
                                {
                                    reactionFromBearings[0] = this.BearingLoad[firstBearing.Index - 1];
                                    // Reactions for the aft segment come from the first bearing
                                    // and the slope change bearing.
                                    reactionFromBearings[1] = this.BearingLoad[slopeChangeBearing.Index - 1];
                                }

                                double bearingActualSlope = SaUtilities.GetBearingSlope(firstBearing, slopeChangeBearing, reactionFromBearings[0], reactionFromBearings[1], _oc, _dataModel.UseShaftCenterAsBearingVerticalOffsetRef);

                                shaftSlopeAft = actualShaftSlope - bearingActualSlope;

                                // Forward slope starts equal to the aft slope and is replaced if
                                // the forward segment has length.
                                shaftSlopeFwd = shaftSlopeAft;
                            }

                            // For the second segment
                            if (Math.Abs(positionEnd - slopeChangePositionStart) > 1e-08)
                            {
                                // In non-nominal mode the forward segment starts from the rotation
                                // at the slope change point.
                                double actualShaftSlope = thetaYAtSlopeChangePointStart * 1000;
                                // Nominal chord from the slope change point to the forward edge.
                                if (bearingGroup.ShaftSlopeDefinition == EnumHelper.Description(ShaftSlopeDefinitionEnum.NominalShaftSlope))
                                {
                                    actualShaftSlope = (deltaYAtFwdEnd - deltaYAtSlopeChangePointStart) / (positionEnd - slopeChangePositionStart) * 1000;
                                }

                                double[] reactionFromBearings = { 0, 0 };
                                if (bearingGroup.BearingSlopeDefinition == EnumHelper.Description(BearingSlopeDefinitionEnum.DeformedBearingSlope))
                                {
                                    // Reactions for the forward segment come from the slope change
                                    // bearing and the last bearing.
                                    reactionFromBearings[0] = this.BearingLoad[slopeChangeBearing.Index - 1];
                                    reactionFromBearings[1] = this.BearingLoad[lastBearing.Index - 1];
                                }

                                double bearingActualSlope = SaUtilities.GetBearingSlope(slopeChangeBearing, lastBearing, reactionFromBearings[0], reactionFromBearings[1], _oc, _dataModel.UseShaftCenterAsBearingVerticalOffsetRef);

                                shaftSlopeFwd = actualShaftSlope - bearingActualSlope;

                                // If the aft segment had zero length, its slope takes the forward
                                // segment's value rather than the FirstSlope fallback.
                                if (Math.Abs(length1) <= 1e-08)
                                {
                                    shaftSlopeAft = shaftSlopeFwd;
                                }
                            }
                        }


                        // Bow is 0 in nominal mode. Otherwise it is the gap in mm between
                        // projecting the aft rotation over the full length and the actual
                        // end-to-end deflection. Example: rotation 0.001, length 1.0 m,
                        // deflections 0 and 0.0008 m give 1000*(0.001 - 0.0008) = 0.2 mm.
                        double shaftBow = bearingGroup.ShaftSlopeDefinition == EnumHelper.Description(ShaftSlopeDefinitionEnum.NominalShaftSlope) ? 0 : 1000 * (thetaYAtAftEnd * length - (deltaYAtFwdEnd - deltaYAtAftEnd));

                        OilFilmAnalysis oilFilmAnalysis;
                        // BRG_V11.DAT is overwritten on each run. Each line is a quoted label
                        // followed by a value written with the invariant culture, so the decimal
                        // separator does not depend on the machine locale.
                        using (StreamWriter sw = new StreamWriter(Path.Combine(solver.ResultFolder, "BRG_V11.DAT"), false))
                        {
                            sw.WriteLine("'CASE IDENTIFICATION          ', " + "Test Case 1");
                            sw.WriteLine("'BEARING DIAMETER       [m]   ', " + innerDiameter.ToString(CultureInfo.InvariantCulture));
                            sw.WriteLine("'BEARING LENGTH         [m]   ', " + length.ToString(CultureInfo.InvariantCulture));
                            sw.WriteLine("'SHAFT RPM                    ', " + shaftSpeed.ToString("F2", CultureInfo.InvariantCulture));
                            sw.WriteLine("'BEARING LOAD           [N]   ', " + load.ToString(CultureInfo.InvariantCulture));
                            sw.WriteLine("'DIAMETRICAL CLEARANCE  [mm]  ', " + clearance.ToString(CultureInfo.InvariantCulture));
                            // Slope definitions are written as the description strings compared
                            // against above.
                            sw.WriteLine("'SHAFT SLOPE DEFINITION       ', " + bearingGroup.ShaftSlopeDefinition.ToString());
                            sw.WriteLine("'BEARING SLOPE DEFINITION     ', " + bearingGroup.BearingSlopeDefinition.ToString());
                            sw.WriteLine("'SHAFT SLOPE AFT        [mm/m]', " + shaftSlopeAft.ToString(CultureInfo.InvariantCulture));
                            sw.WriteLine("'SHAFT SLOPE FWD        [mm/m)', " + shaftSlopeFwd.ToString(CultureInfo.InvariantCulture));
                            sw.WriteLine("'LENGTH OF AFT SLOPE    [m]   ', " + length1.ToString(CultureInfo.InvariantCulture));
                            sw.WriteLine("'SHAFT BOW              [mm]  ', " + shaftBow.ToString(CultureInfo.InvariantCulture));
                            // ViscosityGrade is a string parsed with the current culture before
                            // being reformatted; a non-numeric grade makes double.Parse throw
                            // FormatException.
                            sw.WriteLine("'VISCOSITY GRADE        [VG]  ', " + double.Parse(bearingGroup.ViscosityGrade).ToString("F2", CultureInfo.InvariantCulture));
                            sw.WriteLine("'OIL TEMPERATURE INLET  [C]   ', " + bearingGroup.OilTemperatureInlet.ConvertTo(Temperature.DegreeCelsius).ToString("F1", CultureInfo.InvariantCulture));
                            sw.WriteLine("'MAX OILFILM TEMPERATURE[C]   ', " + bearingGroup.MaxOilfilmTemperature.ConvertTo(Temperature.DegreeCelsius).ToString("F1", CultureInfo.InvariantCulture));
                            sw.WriteLine("'OIL HEAD PRESSURE      [BAR] ', " + bearingGroup.OilHeadPressure.ConvertTo(Pressure.Bar).ToString("F1", CultureInfo.InvariantCulture));
                            // The re-iterate flag is always written as 1.
                            sw.WriteLine("'FLAG FOR RE-ITERATE (1=YES)  ', 1");
                            // The number of oilway lines that follow matches this count for 1 to 4
                            // grooves.
                            sw.WriteLine("'NUMBER OF OILWAYS            ', " + bearingGroup.NumberOfOilGrooves.ToString(CultureInfo.InvariantCulture));

                            // The bow sign is flipped after it has been written, so the file shows
                            // the unflipped value while OilFilmAnalysis receives the negated one.
                            shaftBow = -shaftBow;
                            // Four fixed slots; slots beyond NumberOfOilGrooves stay 0, and counts
                            // above 4 fill only the first four.
                            double[] oilwayStart = { 0.0, 0.0, 0.0, 0.0 };
                            double[] oilwayEnd = { 0.0, 0.0, 0.0, 0.0 };

                            if (bearingGroup.NumberOfOilGrooves >= 1)
                            {
                                oilwayStart[0] = bearingGroup.StartPosOilGroove1.ConvertTo(Angle.Degree);
                                oilwayEnd[0] = bearingGroup.EndPosOilGroove1.ConvertTo(Angle.Degree);

                                // Angles are converted to degrees once for the arrays and again
                                // for the formatted file lines.
                                sw.WriteLine("'START POSITION OW 1    [DEG] ', " + bearingGroup.StartPosOilGroove1.ConvertTo(Angle.Degree).ToString("F1", CultureInfo.InvariantCulture));
                                sw.WriteLine("'STOP POSITION OW 1    [DEG] ', " + bearingGroup.EndPosOilGroove1.ConvertTo(Angle.Degree).ToString("F1", CultureInfo.InvariantCulture));
                            }
                            if (bearingGroup.NumberOfOilGrooves >= 2)
                            {
                                oilwayStart[1] = bearingGroup.StartPosOilGroove2.ConvertTo(Angle.Degree);
                                oilwayEnd[1] = bearingGroup.EndPosOilGroove2.ConvertTo(Angle.Degree);
                                sw.WriteLine("'START POSITION OW 2    [DEG] ', " + bearingGroup.StartPosOilGroove2.ConvertTo(Angle.Degree).ToString("F1", CultureInfo.InvariantCulture));
                                sw.WriteLine("'STOP POSITION OW 2    [DEG] ', " + bearingGroup.EndPosOilGroove2.ConvertTo(Angle.Degree).ToString("F1", CultureInfo.InvariantCulture));
                            }
                            if (bearingGroup.NumberOfOilGrooves >= 3)
                            {
                                oilwayStart[2] = bearingGroup.StartPosOilGroove3.ConvertTo(Angle.Degree);
                                oilwayEnd[2] = bearingGroup.EndPosOilGroove3.ConvertTo(Angle.Degree);
                                sw.WriteLine("'START POSITION OW 3    [DEG] ', " + bearingGroup.StartPosOilGroove3.ConvertTo(Angle.Degree).ToString("F1", CultureInfo.InvariantCulture));
                                sw.WriteLine("'STOP POSITION OW 3    [DEG] ', " + bearingGroup.EndPosOilGroove3.ConvertTo(Angle.Degree).ToString("F1", CultureInfo.InvariantCulture));
                            }
                            if (bearingGroup.NumberOfOilGrooves >= 4)
                            {
                                oilwayStart[3] = bearingGroup.StartPosOilGroove4.ConvertTo(Angle.Degree);
                                oilwayEnd[3] = bearingGroup.EndPosOilGroove4.ConvertTo(Angle.Degree);
                                sw.WriteLine("'START POSITION OW 4    [DEG] ', " + bearingGroup.StartPosOilGroove4.ConvertTo(Angle.Degree).ToString("F1", CultureInfo.InvariantCulture));
                                sw.WriteLine("'STOP POSITION OW 4    [DEG] ', " + bearingGroup.EndPosOilGroove4.ConvertTo(Angle.Degree).ToString("F1", CultureInfo.InvariantCulture));
                            }

                            // Units differ from the file: clearance, slopes and bow are divided by
                            // 1000 (mm to m, mm/m to m/m), and head pressure goes in as pascals
                            // rather than bar.
                            oilFilmAnalysis = new OilFilmAnalysis(
                                innerDiameter, length, shaftSpeed, load, clearance / 1000.0,
                                shaftSlopeAft / 1000.0, shaftSlopeFwd / 1000.0, length1, shaftBow / 1000.0,
                                bearingGroup.ViscosityGrade,
                                bearingGroup.OilTemperatureInlet.ConvertTo(Temperature.DegreeCelsius),
                                bearingGroup.MaxOilfilmTemperature.ConvertTo(Temperature.DegreeCelsius),
                                bearingGroup.OilHeadPressure.ConvertTo(Pressure.Pa), true,
                                bearingGroup.NumberOfOilGrooves, oilwayStart, oilwayEnd,
                                bearingGroup.ShaftSlopeDefinition,
                                bearingGroup.BearingSlopeDefinition,
                                bearingGroup.DefineSlope,
                                bearingGroup.BearingDeformRatio,
                                shaftDisplacementFromBearings,
                                shaftUndeformedPosition);
                        }

                        // On success the analysis text goes to a result file named by Results; on
                        // failure only an information message is logged and no summary file is
                        // written.
                        if (oilFilmAnalysis.Run())
                        {
                            string content = oilFilmAnalysis.TextResult();
                            string fileName = Results.GetFileNameForTextResult("Oil film summary");
                            using (StreamWriter sw = new StreamWriter(Path.Combine(solver.ResultFolder, fileName)))
                            {
                                sw.Write(content);
                            }
                        }
                        else
                        {
                            // The iteration count in this message is fixed text and is not read
                            // from the analysis.
                            _logger.Log("Oil film calculation fails. Maximum iteration number (100) reached.", LogCategory.Information);
                        }
                    }
                    else
                    {
                        string errMessage = "There are horizontal loads or horizontal bearing offsets in " + _oc.Name + ".";
                        _logger.Log(errMessage, LogCategory.Information);

                        errMessage = "Oil film calculation is omitted.";
                        _logger.Log(errMessage, LogCategory.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Computes the required minimum shaft rotational speed for the first bearing group and
        /// writes it to a text result. It also writes a short status text when there is no group,
        /// zero viscosity or an unsupported support layout. It runs only after convergence with at
        /// least one bearing, and returns without a file when the first group has fewer than two
        /// bearings.
        /// </summary>
        private void OutputLubricationSternTubeBearing(BeamFiniteElementAnalysis solver)
        {
            if (solver.IsConvergence && IsConvergence && _dataModel.Bearings.Count > 0)
            {
                string fileName = Results.GetFileNameForTextResult("Required minimum shaft rotational speed");

                // Without groups, the status text is written. If the first bearing's viscosity is
                // zero, a second message is appended with no separator.
                if (_dataModel.BearingGroups.Count == 0)
                {
                    using (StreamWriter streamWriter = new StreamWriter(Path.Combine(solver.ResultFolder, fileName)))
                    {
                        streamWriter.Write("No bearing groups");  // No bearing groups
                        if (DoubleHelper.AreEqual(_dataModel.Bearings[0].KinematicViscosity, 0)) // KinematicViscosity is Zero
                            streamWriter.Write("KinematicViscosity is Zero");
                    }
                    return;
                }

                // Only the first bearing group is analysed, whatever the flags on the others.
                BearingGroup bearingGroup = _dataModel.BearingGroups.First();
                if (bearingGroup.Bearings.Count <= 1)
                {
                    return;
                }
                double speed = _oc.OperationSpeed;

                // A new solver per call; the segment helper adds data to it, and MaxN0 and the
                // text result are read from it after all segments succeed.
                _lubricationSolver = new LubricationAnalysis();

                // Double slope splits the slope change bearing's load between the two segments in
                // proportion to the end loads. For example, end loads of 300 and 100 with 200 on
                // the slope change bearing give w1 = 150 and w2 = 50. If the end loads sum to
                // zero, both shares are NaN or infinite.
                if (bearingGroup.IsDoubleSlope && bearingGroup.SlopeChangeBearing != null)
                {
                    Bearing bearing = bearingGroup.Bearings[0];
                    Bearing slopeChangeBearing = bearingGroup.SlopeChangeBearing;
                    Bearing lastBearing = bearingGroup.Bearings[bearingGroup.Bearings.Count - 1];
                    double load1 = BearingLoad[bearing.Index - 1];
                    double loadSC = BearingLoad[slopeChangeBearing.Index - 1];
                    double load2 = BearingLoad[lastBearing.Index - 1];
                    double w1 = loadSC * load1 / (load1 + load2);
                    double w2 = loadSC * load2 / (load1 + load2);
                    double bearingSlope1 = SaUtilities.GetBearingSlope(bearing, slopeChangeBearing, load1, loadSC, _oc, _dataModel.UseShaftCenterAsBearingVerticalOffsetRef);
                    double bearingSlope2 = SaUtilities.GetBearingSlope(slopeChangeBearing, lastBearing, loadSC, load2, _oc, _dataModel.UseShaftCenterAsBearingVerticalOffsetRef);

                    // Aft segment from the first bearing to the slope change bearing. A false
                    // return means zero viscosity, so the message is written and
                    // RequiredMinimumSpeed is left unchanged.
                    if (!LubricationAnalysisOnBearingSegment(solver, speed, bearingGroup.Bearings[0], bearing, slopeChangeBearing, load1, w1, bearingSlope1, bearingGroup.IsDoubleSlope))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(Path.Combine(solver.ResultFolder, fileName)))
                        {
                            streamWriter.Write("KinematicViscosity is Zero");
                        }
                        return;
                    }
                    // Forward segment. firstBearing is still Bearings[0] but leftBearing is the
                    // slope change bearing, so the helper applies forward-end length handling.
                    if (!LubricationAnalysisOnBearingSegment(solver, speed, bearingGroup.Bearings[0], slopeChangeBearing, lastBearing, w2, load2, bearingSlope2, bearingGroup.IsDoubleSlope))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(Path.Combine(solver.ResultFolder, fileName)))
                        {
                            streamWriter.Write("KinematicViscosity is Zero");
                        }
                        return;
                    }
                }
                else if (bearingGroup.IsSingleSlope)
                {
                    Bearing bearing1 = bearingGroup.Bearings[0];
                    Bearing bearing2 = bearingGroup.Bearings[bearingGroup.Bearings.Count - 1];
                    double load1 = BearingLoad[bearing1.Index - 1];
                    double load2 = BearingLoad[bearing2.Index - 1];
                    double bearingSlope = SaUtilities.GetBearingSlope(bearing1, bearing2, load1, load2, _oc, _dataModel.UseShaftCenterAsBearingVerticalOffsetRef);

                    if (!LubricationAnalysisOnBearingSegment(solver, speed, bearingGroup.Bearings[0], bearing1, bearing2, load1, load2, bearingSlope, bearingGroup.IsDoubleSlope))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(Path.Combine(solver.ResultFolder, fileName)))
                        {
                            streamWriter.Write("KinematicViscosity is Zero");
                        }
                        return;
                    }
                }
                else
                {
                    // Groups that are neither double nor single slope get only this status text,
                    // and no speed is computed.
                    using (StreamWriter streamWriter = new StreamWriter(Path.Combine(solver.ResultFolder, fileName)))
                    {
                        streamWriter.Write("Multiple support points");
                    }
                    return;
                }

                // Single slope with three or more bearings asks the text result to place the
                // minimum at the middle, passing the second bearing's position in millimetres.
                bool minNLocatedMiddlePosition = (!bearingGroup.IsDoubleSlope) && bearingGroup.Bearings.Count >= 3;
                // The operating condition keeps the solver's MaxN0 as its required minimum speed.
                _oc.RequiredMinimumSpeed = _lubricationSolver.MaxN0;
                var res = _lubricationSolver.GetTextResult(minNLocatedMiddlePosition, bearingGroup.Bearings[1].Position.ConvertTo(Length.Millimeter));
                using (StreamWriter streamWriter = new StreamWriter(Path.Combine(solver.ResultFolder, fileName)))
                {
                    streamWriter.Write(res);
                }
            }
        }

        /// <summary>
        /// Returns the conditional reaction-point correction for a bearing, or a zero length. A
        /// value is returned only when the bearing is flagged SlopeChange, has conditional input
        /// for _oc, and the index for _oc is below the input count.
        /// </summary>
        private Length PositionCorrectionOfSlopeChangePoint(Bearing slopeChangeBearing)
        {
            var res = new Length(0);
            int index = slopeChangeBearing.ConditionalInputIndex(_oc);
            if (slopeChangeBearing.SlopeChange && index < slopeChangeBearing.conditionalInput.Count &&
                slopeChangeBearing.HasConditionalInput(_oc))
            {
                res = slopeChangeBearing.conditionalInput[index].PositionReactionPointCorrection;
            }

            return res;
        }

        /// <summary>
        /// Adds one bearing segment to _lubricationSolver and runs it. Viscosity, its parameter and
        /// oil type always come from firstBearing. The shaft slope is sampled at the more heavily
        /// loaded end, and the misalignment is its absolute difference from bearingSlope. Returns
        /// false only when viscosity is zero, before any data is added.
        /// </summary>
        private bool LubricationAnalysisOnBearingSegment(BeamFiniteElementAnalysis solver, double speed, Bearing firstBearing, Bearing leftBearing,
            Bearing rightBearing, double w1, double w2, double bearingSlope, bool isDoubleSlope)
        {
            double viscosity = firstBearing.KinematicViscosity;
            double viscosityParameter = firstBearing.ViscosityParameter;
            string oilType = firstBearing.OilType;
            if (DoubleHelper.AreEqual(viscosity, 0))
                return false;

            // The shaft is looked up 0.001 past the first bearing's position amount, and its outer
            // aft diameter becomes D.
            Shaft shaft = _dataModel.FindShaftAtPosition(firstBearing.Position.Amount + 0.001);
            double wMax = Math.Max(w1, w2);
            double wMin = Math.Min(w1, w2);
            // The heavier end sets where the shaft slope is sampled; on a tie, AreEqual with w1
            // picks the left bearing.
            Bearing segmentBearing = DoubleHelper.AreEqual(wMax, w1) ? leftBearing : rightBearing;

            double shaftSlope = 0.0;
            double bearingPosition = segmentBearing.Position.Amount;
            // At a slope change bearing, the sampling point is shifted by the same reaction-point
            // correction used for the oil film.
            if (isDoubleSlope && segmentBearing.SlopeChange)
            {
                var oilFilmRightShift = this.PositionCorrectionOfSlopeChangePoint(segmentBearing);
                bearingPosition += oilFilmRightShift.Amount;
            }

            // The first beam point whose X equals the position within DoubleHelper tolerance
            // supplies the slope. If none matches, shaftSlope stays 0 and the misalignment equals
            // the absolute bearing slope.
            bool shaftPositionNearBearingSegmentFound = false;
            foreach (Beam beam in solver.BeamList)
            {
                for (int i = 0; i < beam.BeamPointCoordinate.Count; i++)
                {
                    double shaftPosition = beam.BeamPointCoordinate[i].X;

                    if (DoubleHelper.AreEqual(bearingPosition, shaftPosition))
                    {
                        shaftSlope = beam.BeamPointSlopeZ[i];
                        shaftPositionNearBearingSegmentFound = true;
                        break;
                    }
                }
                if (shaftPositionNearBearingSegmentFound)
                    break;
            }

            // Scaled to mm/m so it is comparable with the bearing slope from SaUtilities.
            shaftSlope *= 1000;

            double bearingAlignment = Math.Abs(shaftSlope - bearingSlope);
            // Base segment length is the centre-to-centre distance between the two end bearings in
            // millimetres.
            double bearingDistanceInMm = rightBearing.Position.ConvertTo(Length.Millimeter) - leftBearing.Position.ConvertTo(Length.Millimeter);

            // Double slope extends only the outer end of the segment and moves the inner end by
            // the correction. The slope change bearing is searched on the left first, then on the
            // right.
            if (isDoubleSlope)
            {
                Bearing slopeChangeBearing = null;
                double correction = 0.0;
                if (leftBearing.SlopeChange)
                {
                    slopeChangeBearing = leftBearing;
                }
                else if (rightBearing.SlopeChange)
                {
                    slopeChangeBearing = rightBearing;
                }

                if (slopeChangeBearing != null)
                    correction = this.PositionCorrectionOfSlopeChangePoint(slopeChangeBearing).ConvertTo(Length.Millimeter);

                if (ReferenceEquals(firstBearing, leftBearing))
                {
                    // Aft segment example: bearings at 1000 and 2500 mm, a correction of 50 mm and
                    // an aft extension of 200 mm give 1500 + 50 + 200 = 1750 mm.
                    bearingDistanceInMm += correction;
                    bearingDistanceInMm += leftBearing.AftExtension.ConvertTo(Length.Millimeter);
                }
                else
                {
                    // Forward segment: the correction is subtracted because the slope change point
                    // is now its left end.
                    bearingDistanceInMm -= correction;
                    bearingDistanceInMm += rightBearing.FwdExtension.ConvertTo(Length.Millimeter);
                }
            }
            else
            {
                // Single slope adds both outer extensions, e.g. 1500 + 200 + 150 = 1850 mm.
                bearingDistanceInMm += leftBearing.AftExtension.ConvertTo(Length.Millimeter) + rightBearing.FwdExtension.ConvertTo(Length.Millimeter);
            }

            // Clearance and diameter amounts are scaled by 1000. W is the total segment load, and
            // Wmax and Wmin are kept separately for the solver.
            LubricationAnalysisData data = new LubricationAnalysisData
            {
                N = speed,
                C = leftBearing.Clearance.Amount * 1000,
                L = bearingDistanceInMm,
                V = viscosity,
                D = shaft.DiameterOuterAft.Amount * 1000,
                Cvisc = viscosityParameter,
                OilType = oilType,
                W = w1 + w2,
                Wmax = wMax,
                Wmin = wMin,
                A = bearingAlignment
            };

            // Each call adds one data set and runs the solver again, so a double-slope group
            // triggers two runs on the same instance.
            _lubricationSolver.AddData(data);
            _lubricationSolver.Run();
            return true;
        }

        /// <summary>
        /// Jacking output is always attempted. The reaction influence number file path is built
        /// every time but used only when isCalculateWithRIN is true.
        /// </summary>
        private void CalculateOutputJackingAndRin(BeamFiniteElementAnalysis solver, bool isCalculateWithRIN)
        {
            OutputAlignmentBasicJacking(solver);

            string jackingFileNameForBoundCond = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("Reaction influence number"));

            if (isCalculateWithRIN)
            {
                OutputAlignmentBasicReactionInfluenceNumber(solver, jackingFileNameForBoundCond);
            }
        }

        /// <summary>
        /// Runs jacking only when jacking is defined and both solutions converged. The first pass
        /// prepares the solver with magnetic force and jacks up unless a bearing has negative
        /// reaction or the rotor reaches the stator. The solver is then reset, and, with magnetic
        /// force and a reference condition, a second pass without magnetic force runs if any
        /// bearing relaxed.
        /// </summary>
        private void OutputAlignmentBasicJacking(BeamFiniteElementAnalysis solver)
        {
            if (HasJacking(_dataModel, _oc) && solver.IsConvergence && IsConvergence)
            {
                bool hasNonConverge = false;

                List<bool> relaxedBearing = new List<bool>();

                // Prepare returns the pre-jacking state that ResetSolver later restores, together
                // with warning lists. The final true selects the magnetic variant; the second pass
                // passes false.
                PrepareJackingUpCalculation(solver, out List<double> preDeform, out List<double> preCoupleAlign, out List<double> deformOffsetInclination, out List<double> couplingOffsetValue, out List<int> withNegativeReactionBearingListIndices, out List<int> withNonImportantSupportBearingListIndices, out bool hasNonImportantBearingWarning, out bool hasNegativeReaction, out bool reachSternTube, true);
                if (!hasNegativeReaction && !reachSternTube)
                {
                    relaxedBearing = JackingUpCalculation(solver, this.JackResult, preDeform, preCoupleAlign, deformOffsetInclination, withNonImportantSupportBearingListIndices, hasNonImportantBearingWarning, true);
                }
                else
                {
                    // Marks the first pass as skipped, which also blocks the second pass.
                    hasNonConverge = true;

                    if (reachSternTube)
                    {
                        _logger.Log("The rotor has reached the stator before jacking up.", LogCategory.Information);
                    }

                    if (hasNegativeReaction)
                    {
                        string message = "Bearing ";
                        // Bearing indices are listed with a trailing space before the message
                        // text.
                        for (int i = 0; i < withNegativeReactionBearingListIndices.Count; i++)
                        {
                            message += withNegativeReactionBearingListIndices[i].ToString(CultureInfo.InvariantCulture) + " ";
                        }
                        message += "have negative reaction force.";
                        _logger.Log(message, LogCategory.Information);
                    }

                    _logger.Log("Jacking calculation is omitted.", LogCategory.Information);
                }

                // Only consider the magnetic force in recommeded jacking
                if (this._dataModel.ConsiderMagneticForce && this._dataModel.ReferenceCondition != null)
                {
                    // Clears the magnetic negative stiffness before the state reset, so a
                    // following pass starts without it.
                    solver.ResetNegativeStiffnessToMagneticForceNode();
                }

                // The reset runs whether or not jacking was computed, restoring the values
                // captured by Prepare.
                ResetSolver(solver, preDeform, preCoupleAlign, deformOffsetInclination, couplingOffsetValue);

                // Just output the jacking result without magnetic force
                if (this._dataModel.ConsiderMagneticForce && this._dataModel.ReferenceCondition != null && !hasNonConverge)
                {
                    // The second pass runs only if at least one bearing relaxed in the first pass;
                    // its results go to JackResultWithoutMagnetic.
                    if (relaxedBearing.Any(x => x))
                    {
                        PrepareJackingUpCalculation(solver, out preDeform, out preCoupleAlign, out deformOffsetInclination, out couplingOffsetValue, out withNegativeReactionBearingListIndices, out withNonImportantSupportBearingListIndices, out hasNonImportantBearingWarning, out hasNegativeReaction, out reachSternTube, false);
                        if (!hasNegativeReaction && !reachSternTube)
                        {
                            JackingUpCalculation(solver, JackResultWithoutMagnetic, preDeform, preCoupleAlign, deformOffsetInclination, withNonImportantSupportBearingListIndices, hasNonImportantBearingWarning, false);
                        }
                        else
                        {
                            // Unlike the first pass, reaching the stator here logs only the
                            // omission message.
                            if (reachSternTube)
                            {
                                _logger.Log("Jacking calculation is omitted.", LogCategory.Information);
                            }
                            else
                            {
                                // Bearing reaction has negative value
                                string msg = "Bearing ";
                                for (int i = 0; i < withNegativeReactionBearingListIndices.Count; i++)
                                {
                                    msg += withNegativeReactionBearingListIndices[i].ToString(CultureInfo.InvariantCulture) + " ";
                                }
                                msg += "have negative reaction force.";
                                _logger.Log(msg, LogCategory.Information);
                                // Then Jacking Calculation is Omitted
                                msg = "Jacking calculation is omitted.";
                                _logger.Log(msg, LogCategory.Information);
                            }
                        }

                        // Restores the solver again, using the state captured by the second
                        // Prepare call.
                        ResetSolver(solver, preDeform, preCoupleAlign, deformOffsetInclination, couplingOffsetValue);
                    }
                }
            }
        }
    }
}
