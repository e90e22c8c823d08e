/*
 * Computes bearing reaction influence numbers and section influence numbers for a shaft line by
 * finite differences on a beam finite element solver, and writes influence and tail shaft
 * clearance results as XML. The influence paths first clear non-vertical loads, bearing offsets
 * and gaps through RemoveOffsetAndNonVerticalLoad and solve a base state. They then lift one gap
 * node's vertical center offset at a time, re-solve, and divide the change in reactions or section
 * values by the lift. Bearings are paired with gap nodes by X coordinate, including any
 * reaction-point correction for _oc, and results are indexed by gap node list position. These
 * methods change the shared solver's offsets, gaps, loads and reactions; ResetSolver puts offsets,
 * first spring stiffness and gap back from lists passed in by bearing index.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;
using GALDALOR.NMCP.WorkflowManager.Models;
using MathNet.Numerics.LinearAlgebra.Double;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// The solver wrapper.
    /// </summary>
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// Logs the message as a warning unless the same warning is already logged.
        /// </summary>
        /// <param name="message"></param>
        private void LogWarningIfNotExists(string message)
        {
            // Scans the whole log on each call, so the cost grows with the log's length. Only an
            // identical message already logged as a warning blocks it; the same text under another
            // category does not.
            if (!_logger.LogList().Any(log =>
                    log.Log == message && log.Category == LogCategory.Warning))
            {
                _logger.Log(message, LogCategory.Warning);
            }
        }

        /// <summary>
        /// The stiffness is not calculable if the gap node located with the magnetic force node, which caused a singular result.
        /// </summary>
        private bool StiffnessMatrixIsSingular(BeamFiniteElementAnalysis solver, Dictionary<int, Node> dicMagneticForceNode, bool withMagneticForce)
        {
            // dicMagneticForceNode is read as soon as solver is non-null, so it must be non-null
            // whenever a solver is passed. Without magnetic force, or with no magnetic force
            // nodes, the check is skipped and the stiffness counts as calculable.
            if (solver != null && dicMagneticForceNode.Count > 0 && withMagneticForce)
            {
                // This call re-initializes and re-analyzes the solver, so afterwards the solver's
                // results may come from its last lifted run rather than from the caller's
                // analysis.
                var rinList = CalculateRINForNegativeStiffnessPoints(solver);
                if(rinList != null)
                {
                    // A positive self-influence number means lifting that negative-stiffness node
                    // raises its own vertical reaction, and any such value marks the system as
                    // singular. An empty list, which occurs when no gap node has negative
                    // stiffness, gives false.
                    return (rinList.Any(rin => rin > 0));
                }
                else
                {
                    // Null only comes from a null solver, which the outer test already excludes.
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Reset solver to initialized state.
        /// </summary>
        /// <param name="solver"></param>
        private void ResetSolver(BeamFiniteElementAnalysis solver, List<double> originalGap, List<double> originalSpringStiffness, List<double> originalRadialGapCenterOffset0, List<double> originalRadialGapCenterOffset1)
        {
            // The four lists are indexed by bearing position in _dataModel.Bearings, so each must
            // hold at least Bearings.Count entries in that order. Entries for bearings with no
            // matching gap node are ignored. Only the two center offsets, the first spring
            // stiffness and the gap are restored, and the solver is not re-initialized here.
            for (int i = 0; i < _dataModel.Bearings.Count; ++i)
            {
                // Uses the same position lookup as the output and RIN code, so values saved by
                // bearing index land on the same node.
                var gapNode = GetGapNodeRespondingToSpecifiedBearing(solver.GapNodeList, _dataModel.Bearings[i]);
                if(gapNode != null)
                {
                    gapNode.RadialGapCenterOffset[0] = originalRadialGapCenterOffset0[i];
                    gapNode.RadialGapCenterOffset[1] = originalRadialGapCenterOffset1[i];
                    gapNode.SpringStiffness[0] = originalSpringStiffness[i];
                    gapNode.Gap = originalGap[i];
                }
            }
        }

        /// <summary>
        /// Finds the gap node whose X coordinate lies within 1e-10 of the bearing's support
        /// position in metres, including the reaction-point correction for the current _oc. For
        /// example, a bearing at 5.0 m with a correction of 0.02 m matches a node at X = 5.02.
        /// Returns null for null or empty input or when no node lies there; if several match, the
        /// first in list order wins.
        /// </summary>
        private NodeWithRadialGap GetGapNodeRespondingToSpecifiedBearing(List<NodeWithRadialGap> gapNodeList, Bearing bearing)
        {
            if (gapNodeList == null || gapNodeList.Count <= 0 || bearing == null)
            {
                return null;
            }

            var bearingSupportPosition = bearing.Position.ConvertTo(Length.Meter);
            // reaction force mesurement point and position of coordinate.
            if (bearing.HasConditionalInput(_oc))
            {
                // The correction shifts the matched point, so a bearing whose reaction point was
                // moved pairs with the node at the corrected position, not at its nominal one.
                bearingSupportPosition += bearing.conditionalInput[bearing.ConditionalInputIndex(_oc)].PositionReactionPointCorrection.ConvertTo(Length.Meter);
            }

            return gapNodeList.FirstOrDefault(node => Math.Abs(node.Coordinate.X - bearingSupportPosition) < 1e-10);
        }

        /// <summary>
        /// Calculate section data base.
        /// </summary>
        /// <param name="solver"></param>
        private void CalculateSectionDataBase(BeamFiniteElementAnalysis solver)
        {
            // Both the solver and the wrapper must report convergence; otherwise RinBase,
            // SectionDataBase and the influence numbers keep their previous values.
            if (solver.IsConvergence && IsConvergence)
            {
                //Remove the non-vertical external force and bearing offset.
                RemoveOffsetAndNonVerticalLoad(solver);

                //Calculate the Sd0.
                int NumberOfBearing = solver.GapNodeNumber;
                // Base vertical reaction per gap node, in gap node list order, taken from the
                // solve with offsets and non-vertical loads removed and every gap set to zero.
                var ReactionForceBase = new DenseMatrix(NumberOfBearing, 1);
                // If initialization fails, none of the base or influence data is updated.
                if (solver.Initialize())
                {
                    solver.Analysis();
                    for (int j = 0; j < NumberOfBearing; j++)
                    {
                        ReactionForceBase[j, 0] = solver.GapNodeList[j].ReactionForce[1, 0];
                    }

                    // Stored as a copy, so later changes to the local matrix cannot alter RinBase.
                    this.RinBase = ReactionForceBase.Clone() as Matrix;
                    // Rebuilt on every successful run. Its order, by beam and within each beam
                    // start entries before end entries, is the order the influence loop below
                    // relies on through k.
                    this.SectionDataBase = new List<Matrix>();

                    foreach (var beam in solver.BeamList)
                    {
                        // The foreach casts each element to Shaft, so an element of any other type
                        // throws. A beam start that coincides with a shaft's Position records the
                        // state at the beam's first point.
                        foreach (Shaft shaft in _dataModel.Elements)
                        {
                            if (IsSamePosition(beam.StartNode.Coordinate.X, shaft.Position.Amount))
                            {
                                // Rows are vertical deflection, slope about Z, vertical shear
                                // force and bending moment about Z, the same row order the
                                // influence matrices use.
                                var sectionDataBase = new DenseMatrix(4, 1);
                                sectionDataBase[0, 0] = beam.BeamPointDisplacement[0].DeltaY;
                                sectionDataBase[1, 0] = beam.BeamPointSlopeZ[0];
                                sectionDataBase[2, 0] = beam.BeamPointShearingForceY[0];
                                sectionDataBase[3, 0] = beam.BeamPointBendingMomentZ[0];
                                this.SectionDataBase.Add(sectionDataBase);
                            }
                        }

                        // A beam end that coincides with a shaft's PositionFwd records the state
                        // at the beam's last point, so one beam can contribute zero, one or
                        // several entries.
                        foreach (Shaft shaft in _dataModel.Elements)
                        {
                            if (IsSamePosition(beam.EndNode.Coordinate.X, shaft.PositionFwd.Amount))
                            {
                                var sectionDataBase = new DenseMatrix(4, 1);
                                sectionDataBase[0, 0] = beam.BeamPointDisplacement[beam.BeamPointDisplacement.Count - 1].DeltaY;
                                sectionDataBase[1, 0] = beam.BeamPointSlopeZ[beam.BeamPointSlopeZ.Count - 1];
                                sectionDataBase[2, 0] = beam.BeamPointShearingForceY[beam.BeamPointShearingForceY.Count - 1];
                                sectionDataBase[3, 0] = beam.BeamPointBendingMomentZ[beam.BeamPointBendingMomentZ.Count - 1];
                                this.SectionDataBase.Add(sectionDataBase);
                            }
                        }
                    }

                    // Influence numbers are computed only once per data model. When already
                    // present they are kept, even though the base above is refreshed.
                    if (this._dataModel.SectionDataInfluenceNumber == null)
                    {
                        this._dataModel.SectionDataInfluenceNumber = new List<Matrix>();
                        //creat the matrix.
                        foreach (var beam in solver.BeamList)
                        {
                            foreach (Shaft shaft in _dataModel.Elements)
                            {
                                if (IsSamePosition(beam.StartNode.Coordinate.X, shaft.Position.Amount))
                                {
                                    // One 4 by NumberOfBearing matrix per matched section, added
                                    // in the same order SectionDataBase was filled, so index k
                                    // addresses the same section in both lists.
                                    var index = new DenseMatrix(4, NumberOfBearing);
                                    this._dataModel.SectionDataInfluenceNumber.Add(index);
                                }
                            }

                            foreach (Shaft shaft in _dataModel.Elements)
                            {
                                if (IsSamePosition(beam.EndNode.Coordinate.X, shaft.PositionFwd.Amount))
                                {
                                    var index = new DenseMatrix(4, NumberOfBearing);
                                    this._dataModel.SectionDataInfluenceNumber.Add(index);
                                }
                            }
                        }

                        //Calculate the section data influence numbers.
                        for (int i = 0; i < NumberOfBearing; i++)
                        {
                            //add 0.1mm vertical distrubrance for bearing i.
                            solver.GapNodeList[i].RadialGapCenterOffset[0] = 0.0001;

                            // Each bearing is lifted 0.1 mm in turn while all others stay at zero
                            // offset. If initialization fails for a bearing, its column stays all
                            // zeros.
                            if (solver.Initialize())
                            {
                                solver.Analysis();
                                // k walks the sections in the same beam and shaft order as the
                                // base pass. It stays aligned only while the beam-to-shaft
                                // matching gives the same hits as in that pass.
                                int k = 0;
                                foreach (var beam in solver.BeamList)
                                {
                                    foreach (Shaft shaft in _dataModel.Elements)
                                    {
                                        if (IsSamePosition(beam.StartNode.Coordinate.X, shaft.Position.Amount))
                                        {
                                            var sectionData = new DenseMatrix(4, 1);
                                            sectionData[0, 0] = beam.BeamPointDisplacement[0].DeltaY;
                                            sectionData[1, 0] = beam.BeamPointSlopeZ[0];
                                            sectionData[2, 0] = beam.BeamPointShearingForceY[0];
                                            sectionData[3, 0] = beam.BeamPointBendingMomentZ[0];

                                            // The difference from the base is divided by the
                                            // 0.0001 m lift, done as a multiply by 10000, giving
                                            // change per metre of offset. For example, a
                                            // deflection change of 0.00002 becomes 0.2 in row 0 of
                                            // column i.
                                            var tempMatrix = (sectionData - this.SectionDataBase[k]) as Matrix;
                                            tempMatrix = tempMatrix.Multiply(10000) as Matrix;

                                            // Column i of section k holds that section's response
                                            // to bearing i.
                                            this._dataModel.SectionDataInfluenceNumber[k].SetSubMatrix(0, i, tempMatrix);
                                            k += 1;
                                        }
                                    }

                                    foreach (Shaft shaft in _dataModel.Elements)
                                    {
                                        if (IsSamePosition(beam.EndNode.Coordinate.X, shaft.PositionFwd.Amount))
                                        {
                                            var sectionData = new DenseMatrix(4, 1);
                                            sectionData[0, 0] = beam.BeamPointDisplacement[beam.BeamPointDisplacement.Count - 1].DeltaY;
                                            sectionData[1, 0] = beam.BeamPointSlopeZ[beam.BeamPointSlopeZ.Count - 1];
                                            sectionData[2, 0] = beam.BeamPointShearingForceY[beam.BeamPointShearingForceY.Count - 1];
                                            sectionData[3, 0] = beam.BeamPointBendingMomentZ[beam.BeamPointBendingMomentZ.Count - 1];

                                            var tempMatrix = (sectionData - this.SectionDataBase[k]) as Matrix;
                                            tempMatrix = tempMatrix.Multiply(10000) as Matrix;

                                            this._dataModel.SectionDataInfluenceNumber[k].SetSubMatrix(0, i, tempMatrix);
                                            k += 1;
                                        }
                                    }
                                }
                            }

                            // Resets the lift to zero rather than to a prior value, matching the
                            // state RemoveOffsetAndNonVerticalLoad left. The removed loads are not
                            // restored.
                            solver.GapNodeList[i].RadialGapCenterOffset[0] = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove offset and non-vertical load
        /// </summary>
        /// <param name="solver"></param>
        private static void RemoveOffsetAndNonVerticalLoad(BeamFiniteElementAnalysis solver, bool considerAllBearings = true)
        {
            //Remove the non-vertical external force and bearing offset.
            foreach (var node in solver.NodeList)
            {
                // Zeroes rows 0, 2, 3 and 4 of each node's external force and keeps row 1, the
                // same row read back as vertical reaction elsewhere in this class. Only vertical
                // loading then drives the influence solves; rows from 5 on are not touched.
                node.ExternalForce[0, 0] = 0;
                node.ExternalForce[2, 0] = 0;
                node.ExternalForce[3, 0] = 0;
                node.ExternalForce[4, 0] = 0;
                // Gap nodes also lose both center offsets, so later lifts start from a zero-offset
                // base.
                if (node is NodeWithRadialGap)
                {
                    NodeWithRadialGap gapnode = node as NodeWithRadialGap;
                    gapnode.RadialGapCenterOffset[0] = 0;
                    gapnode.RadialGapCenterOffset[1] = 0;
                    // With considerAllBearings true, every gap is closed to zero. With false, only
                    // nodes currently in contact are closed, and the rest get a gap of 1, far
                    // wider than the 0.0001 lifts used later.
                    if (considerAllBearings || gapnode.IsContacting)
                    {
                        gapnode.Gap = 0;
                    }
                    else
                    {
                        gapnode.Gap = 1; // Non-contacted nodes are not relevant for optimization
                    }
                }
            }
        }

        /// <summary>
        /// The Basic Reaction influence Number for Bearing Alignment.
        /// </summary>
        /// <param name="solver">Solver.</param>
        /// <param name="fileName">File name.</param>
        private void OutputAlignmentBasicReactionInfluenceNumber(BeamFiniteElementAnalysis solver, string fileName)
        {
            // Nothing is computed or written unless both report convergence. The file is then
            // overwritten, not appended.
            if (solver.IsConvergence && IsConvergence)
            {
                // Also stored on the data model. Rows are the lifted bearing and columns the
                // responding bearing, both in gap node list order.
                _dataModel.RIN = CalculateRIN(solver).Clone() as Matrix;

                using (StreamWriter streamWriter = new StreamWriter(fileName, false))
                {
                    streamWriter.WriteLine("<?xml version=\"1.0\" ?>");
                    streamWriter.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    streamWriter.WriteLine("<!-- Bearing influence numbers -->");
                    streamWriter.WriteLine("<!-- All numbers are in SI-units -->");
                    streamWriter.WriteLine("<Root>");
                    streamWriter.WriteLine("<ReactionInfluenceNumbers>");

                    // Indexed by gap node list position, like the RIN matrix, so each bearing is
                    // first mapped to its node and then to that node's index.
                    var isContactingList = solver.BearingContactedList;
                    for (int i = 0; i < _dataModel.Bearings.Count; ++i)
                    {
                        var gapNode = GetGapNodeRespondingToSpecifiedBearing(solver.GapNodeList, _dataModel.Bearings[i]);
                        if (gapNode != null)
                        {
                            var index = solver.GapNodeList.IndexOf(gapNode);
                            // A row is written only for a bearing in contact whose vertical
                            // boundary spring stiffness is not negative. A NaN stiffness passes,
                            // since NaN < 0 is false.
                            if (isContactingList[index] && !(gapNode.BoundaryCondition[1].SpringStiffness < 0))
                            {
                                // BearingIndex holds the gap node Id, not the bearing's place in
                                // the list, and both attribute values start with a space after the
                                // opening quote.
                                streamWriter.Write("<Value BearingIndex=\" " + gapNode.Id + "\" RIN=\" ");

                                // Columns follow bearing order and are filtered by contact. Values
                                // in a row are separated by single spaces, end with a trailing
                                // space, and skip non-contacting bearings without a placeholder.
                                for (int j = 0; j < _dataModel.Bearings.Count; ++j)
                                {
                                    var rightGapNode = GetGapNodeRespondingToSpecifiedBearing(solver.GapNodeList, _dataModel.Bearings[j]);
                                    if (rightGapNode != null)
                                    {
                                        var rightIndex = solver.GapNodeList.IndexOf(rightGapNode);
                                        if (isContactingList[rightIndex] && !(gapNode.BoundaryCondition[1].SpringStiffness < 0) && _dataModel.RIN != null)
                                        {
                                            // RIN and contact are both looked up by gap node
                                            // index.
                                            streamWriter.Write(_dataModel.RIN[index, rightIndex].ToString(NumberFormatInfo.InvariantInfo) + " ");
                                        }
                                    }
                                }

                                streamWriter.WriteLine("\" />");
                            }
                        }
                    }

                    streamWriter.WriteLine("</ReactionInfluenceNumbers>");
                    streamWriter.WriteLine("</Root>");
                }
            }
        }

        /// <summary>
        /// Calculate the reaction force influence number.
        /// </summary>
        /// <param name="solver"></param>
        /// <returns></returns>
        private Matrix CalculateRIN(BeamFiniteElementAnalysis solver, bool isOptimizationOffset = false)
        {
            // Both flags start true and are cleared by the first bearing or node that breaks them.
            var allContacting = true;
            var noReactionPointCorrection = true;
            // A 0.0001 m lift, that is 0.1 mm, the same step as the section influence numbers.
            const double offset = 0.0001;
            int numberOfBearing = solver.GapNodeNumber;

            //Decide if the all bearings are contracted
            var isContactingList = solver.BearingContactedList;
            var reactionForceBase = new DenseMatrix(numberOfBearing, 1); // Column vector
            var rin = new DenseMatrix(numberOfBearing, numberOfBearing); // Square matrix

            foreach (var bearing in _dataModel.Bearings)
            {
                // A correction counts only when its magnitude exceeds 1e-8 mm. Since a correction
                // changes which node a bearing maps to, such runs bypass the cache.
                if (bearing.HasConditionalInput(_oc) && Math.Abs(bearing.conditionalInput[bearing.ConditionalInputIndex(_oc)].PositionReactionPointCorrection.ConvertTo(Length.Millimeter)) > 1E-08)
                {
                    noReactionPointCorrection = false;
                    break;
                }
            }

            foreach (var isContacting in isContactingList)
            {
                if (!isContacting)
                {
                    allContacting = false;
                    break;
                }
            }

            // The cache is used only when every node is in contact and there is no correction;
            // isOptimizationOffset is not part of this test. The cached matrix is cloned, so
            // callers can change the result without touching the cache.
            if (this._dataModel.RIN_AllContacting != null && allContacting && noReactionPointCorrection)
            {
                rin = this._dataModel.RIN_AllContacting.Clone() as DenseMatrix;
            }
            else
            {
                //Remove the non-vertical external force and bearing offset.
                RemoveOffsetAndNonVerticalLoad(solver, isOptimizationOffset);

                // If initialization fails, the zero matrix is returned and nothing is cached.
                if (solver.Initialize())
                {
                    solver.Analysis();

                    for (int index = 0; index < numberOfBearing; index++)
                    {
                        reactionForceBase[index, 0] = solver.GapNodeList[index].ReactionForce[1, 0];
                    }

                    //Calculate the reaction force response numbers.
                    for (int index = 0; index < numberOfBearing; index++)
                    {
                        // Rows for non-contacting bearings stay zero unless isOptimizationOffset
                        // asks for every bearing; the columns below use the same rule.
                        if (isContactingList[index] || isOptimizationOffset)
                        {
                            //add 0.1mm vertical distrubrance for bearing i.
                            solver.GapNodeList[index].RadialGapCenterOffset[0] = offset;

                            if (solver.Initialize())
                            {
                                solver.Analysis();

                                for (int j = 0; j < numberOfBearing; j++)
                                {
                                    if (isContactingList[j] || isOptimizationOffset)
                                    {
                                        // Change in bearing j's vertical reaction divided by the
                                        // lift of the bearing at index. For example, 100000 rising
                                        // to 100150 gives 150 / 0.0001 = 1.5e6 per metre.
                                        rin[index, j] = solver.GapNodeList[j].ReactionForce[1, 0] - reactionForceBase[j, 0];
                                        rin[index, j] = rin[index, j] / offset;
                                    }
                                }
                            }

                            // Each lift is reset to zero, so the solver ends with all offsets zero
                            // and its results from the last lifted solve.
                            solver.GapNodeList[index].RadialGapCenterOffset[0] = 0;
                        }
                    }

                    //All bearings are link to the gap node right now.
                    if (this._dataModel.RIN_AllContacting == null && allContacting && noReactionPointCorrection)
                    {
                        // Filled once, from the first successful all-contacting run without
                        // correction.
                        this._dataModel.RIN_AllContacting = rin.Clone() as Matrix;
                    }
                }
            }

            return rin;
        }

        /// <summary>
        /// Calculate reaction force influence numbers for those bearings whose stiffnesses are negative abnormally.
        /// </summary>
        private List<double> CalculateRINForNegativeStiffnessPoints(BeamFiniteElementAnalysis solver, bool isOptimizationOffset = false)
        {
            // A null solver gives null, which StiffnessMatrixIsSingular treats as not singular. A
            // failed first initialization gives an empty list.
            if (solver == null)
            {
                return null;
            }

            var isContactingList = solver.BearingContactedList;
            var rinList = new List<double>();
            var reactionForceBaseList = new List<double>();

            // Solves the solver's current state, with loads and offsets as they are, not the
            // cleared state CalculateRIN uses.
            if (solver.Initialize())
            {
                solver.Analysis();

                // Find the negative stiffness points and record the pre-reaction forces.
                var negativeIndexList = new List<int>();
                for (int i = 0; i < solver.GapNodeList.Count; ++i)
                {
                    // Only nodes whose first spring stiffness is below zero are tracked, each with
                    // its base vertical reaction at the same list position.
                    if (solver.GapNodeList[i].SpringStiffness[0] < 0)
                    {
                        negativeIndexList.Add(i);
                        reactionForceBaseList.Add(solver.GapNodeList[i].ReactionForce[1, 0]);
                    }
                }

                for (int i = 0; i < negativeIndexList.Count; ++i)
                {
                    // A unit lift of 1, far larger than the 0.0001 used for the full matrix.
                    const double offset = 1.0;

                    // Non-contacting nodes are skipped unless isOptimizationOffset is set, and a
                    // failed initialization adds nothing. rinList can therefore be shorter than
                    // negativeIndexList, and its entries are not tied to node positions.
                    if (isContactingList[negativeIndexList[i]] || isOptimizationOffset)
                    {
                        //add a unit vertical disturbance for bearing i.
                        solver.GapNodeList[negativeIndexList[i]].RadialGapCenterOffset[0] = solver.GapNodeList[negativeIndexList[i]].RadialGapCenterOffset[0] + offset;

                        if (solver.Initialize())
                        {
                            solver.Analysis();

                            // Only the node's own reaction change is kept, the diagonal term of
                            // the influence matrix. For example, a base of 2000 rising to 2500
                            // gives 500.
                            var rightSideValueDifference = solver.GapNodeList[negativeIndexList[i]].ReactionForce[1, 0] - reactionForceBaseList[i];
                            rightSideValueDifference /= offset;
                            rinList.Add(rightSideValueDifference);
                        }

                        // The lift is added to and then taken off the existing offset, so any
                        // offset already set survives. CalculateRIN, by contrast, resets the
                        // offset to zero.
                        solver.GapNodeList[negativeIndexList[i]].RadialGapCenterOffset[0] = solver.GapNodeList[negativeIndexList[i]].RadialGapCenterOffset[0] - offset;
                    }
                }
            }

            return rinList;
        }

        /// <summary>
        /// Output Alignment Open Shaft results
        /// </summary>
        /// <param name="solver"></param>
        private void OutputAlignmentOpenShaftResutls(BeamFiniteElementAnalysis solver)
        {
            // Writes nine results into solver.ResultFolder, four text results first and then five
            // charts. Each writer gets the full path built from its result name.
            string fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("Gap and sag in flanges and shrink fits"));
            OutputAlignmentOpenShaftGapSag(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("State of vertical plane - open shaft"));
            OutputAlignmentOpenShaftVerticalPlane(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("State of vertical plane - open shaft - shaft sections"));
            OutputAlignmentOpenShaftShaftSectionsVerticalPlane(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult("Bearing reactions in vertical - open shaft"));
            OutputAlignmentOpenShaftBearingVerticalReaction(solver, fileName);

            // Chart result names begin with a carriage return character, passed as is to the file
            // name helper.
            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rDeflections - vertical - open shaft"));
            OutputAlignmentOpenShaftVerticalDeflection(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rShear forces - vertical - open shaft"));
            OutputAlignmentOpenShaftVerticalShearForce(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rMoments - vertical - open shaft"));
            OutputAlignmentOpenShaftVerticalMoment(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rStresses - vertical- open shaft"));
            OutputAlignmentOpenShaftVerticalStress(solver, fileName);

            fileName = Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult("\rASTB oil film pressure"));
            OutputOilFilmAstbSurfaceChart(solver, fileName);
        }

        /// <summary>
        /// Valid only with a data model, at most two bearing groups and no propeller, and only when
        /// bearings with Group 0 plus the groups number at most three. For example, two Group 0
        /// bearings and one group give 3 and pass; three and one give 4 and fail.
        /// </summary>
        private bool ValidForTailShaftBearingClearanceCalculation()
        {
            bool valid = true;

            if (_dataModel == null || ((_dataModel.BearingGroups != null && _dataModel.BearingGroups.Count > 2) || _dataModel.Propeller != null))
            {
                return false;
            }

            var count = 0;
            foreach (var bearing in _dataModel.Bearings)
            {
                if (bearing.Group == 0)
                {
                    ++count;
                }
            }
            // A null BearingGroups adds nothing to the count.
            count += _dataModel.BearingGroups?.Count ?? 0;

            if (count > 3)
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Output the tail shaft bearing clearance calculation results.
        /// </summary>
        /// <param name="solver"></param>
        /// <param name="fileName"></param>
        private void OutputTailShaftBearingClearance(BeamFiniteElementAnalysis solver, string fileName)
        {
            // Writes only after convergence. An invalid model still gets a file, with one
            // explanatory element in place of results.
            if (solver.IsConvergence && IsConvergence)
            {
                using (StreamWriter streamWriter = new StreamWriter(fileName, false))
                {
                    streamWriter.WriteLine("<?xml version=\"1.0\" ?>");
                    streamWriter.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    streamWriter.WriteLine("<!-- Tail shaft bearing clearance -->");
                    streamWriter.WriteLine("<!-- All numbers are in SI-units -->");
                    streamWriter.WriteLine("<TailShaftBearingClearance>");
                    streamWriter.WriteLine("<Static>");

                    if (!ValidForTailShaftBearingClearanceCalculation())
                    {
                        streamWriter.WriteLine("<Bearing NaMessage=\"This result is only available for the alignment model with only the propeller shaft on stern tube bearing(s)!\" />");
                    }
                    else
                    {
                        int count = 0;
                        // Gap nodes are paired with _dataModel.Bearings by list position through
                        // count, not by coordinate, so descriptions and the offset adjustment
                        // assume both lists share one order. Nodes past the bearing count get an
                        // empty description and no adjustment.
                        foreach (var node in solver.GapNodeList)
                        {
                            // Reactions of nodes out of contact are set to zero on the solver node
                            // itself, so this output changes solver state that later readers see.
                            if (!node.IsContacting)
                            {
                                node.ReactionForce[1, 0] = 0;
                                node.ReactionForce[2, 0] = 0;
                            }
                            string position = node.Coordinate.X.ToString(CultureInfo.InvariantCulture);
                            var verticalReaction = node.ReactionForce[1, 0];
                            var horizontalReaction = node.ReactionForce[2, 0];
                            string verticalReactionString = verticalReaction.ToString(CultureInfo.InvariantCulture);
                            string horizontalReactionString = horizontalReaction.ToString(CultureInfo.InvariantCulture);
                            var verticalDeflection = node.Displacement[1, 0];
                            var horizontalDeflection = node.Displacement[2, 0];
                            string verticalDeflectionString = verticalDeflection.ToString(CultureInfo.InvariantCulture);
                            string horizontalDeflectionString = horizontalDeflection.ToString(CultureInfo.InvariantCulture);
                            var offset = node.RadialGapCenterOffset[1];
                            string offsetString = offset.ToString(CultureInfo.InvariantCulture);
                            // The gap is taken as radial, so the total clearance written is twice
                            // the gap.
                            var totalClearance = node.Gap * 2;
                            string totalClearanceString = totalClearance.ToString(CultureInfo.InvariantCulture);

                            //OffsetV

                            var offsetV = node.RadialGapCenterOffset[0];

                            //The compression or restoration of bearing in vertical
                            double verticalCompression = 0;
                            // A NaN stiffness leaves the compression at zero.
                            if(!double.IsNaN(node.SpringStiffness[0]))
                            {
                                verticalCompression = verticalReaction / node.SpringStiffness[0];
                            }
                            // Bottom equals half the total minus (offsetV − compression −
                            // deflection). For example, total 0.001, offsetV 0.0002, compression
                            // 50000 / 1e9 = 0.00005 and deflection −0.0001 give 0.0005 − 0.00025 =
                            // 0.00025 bottom and 0.00075 top.
                            var clearanceBottom = (0.5 * totalClearance) - (offsetV - verticalCompression - verticalDeflection);
                            var clearanceTop = totalClearance - clearanceBottom;

                            string bearingDescription = "";
                            if (_dataModel != null && count < _dataModel.Bearings.Count)
                            {
                                bearingDescription = _dataModel.Bearings[count].Description;

                                // This shifts only the reported OffsetV, by half the bearing
                                // clearance in metres. The clearances above were already computed
                                // from the unshifted offset.
                                if (_dataModel.UseShaftCenterAsBearingVerticalOffsetRef)
                                {
                                    offsetV -= 0.5 * _dataModel.Bearings[count].Clearance.ConvertTo(Length.Meter);
                                }
                            }

                            string offsetVString = offsetV.ToString(CultureInfo.InvariantCulture);

                            //The compression or restoration of bearing in horizontal
                            double horizontalCompression = 0;
                            if (!double.IsNaN(node.SpringStiffness[1]))
                            {
                                horizontalCompression = horizontalReaction / node.SpringStiffness[1];
                            }

                            // Uses the vertical formula with the horizontal offset, compression
                            // and deflection, with starboard taking the role of bottom.
                            var clearanceStbd = (0.5 * totalClearance) - (offset - horizontalCompression - horizontalDeflection);
                            var clearancePort = totalClearance - clearanceStbd;

                            // The four clearance values use the invariant culture, like the other
                            // attributes.
                            streamWriter.WriteLine("<Bearing Description=\"" + bearingDescription + "\" Position=\"" + position + "\" Clearance=\"" + totalClearanceString + "\" LoadV=\"" + verticalReactionString + "\" LoadH=\"" + horizontalReactionString + "\" OffsetV=\"" + offsetVString + "\" OffsetH=\"" + offsetString + "\" DeflectionV=\"" + verticalDeflectionString + "\" DeflectionH=\"" + horizontalDeflectionString + "\" ClearanceBottom=\"" + clearanceBottom.ToString(CultureInfo.InvariantCulture) + "\" ClearanceTop=\"" + clearanceTop.ToString(CultureInfo.InvariantCulture) + "\" ClearancePort=\"" + clearancePort.ToString(CultureInfo.InvariantCulture) + "\" ClearanceStbd=\"" + clearanceStbd.ToString(CultureInfo.InvariantCulture) + "\" />");
                            // Advances the bearing pairing in step with the gap node list.
                            count++;
                        }
                    }

                    streamWriter.WriteLine("</Static>");
                    streamWriter.WriteLine("</TailShaftBearingClearance>");
                }
            }
        }
    }   
}
