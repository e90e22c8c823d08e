/*
 * Adds a magnetic pull to the beam finite element shaft alignment at each node whose X coordinate
 * matches the forward position of an element that has magnetic force enabled and a nonzero UMP.
 * For the reference condition (unless the analysis is open shaft), a constant-force pass applies
 * each element's stored initial magnetic forces, solves once and writes the resulting balance
 * offsets back onto the elements. All other cases run a variable-force pass that reads those
 * offsets, applies UMP times eccentricity, clamps eccentricity at half the air gap and re-solves
 * until displacements settle or 50 analyses have run. Both passes change the solver's nodal forces
 * and boundary conditions, then put the original forces back and record MagneticForceNode entries
 * in the solver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics.LinearAlgebra;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// Chooses between the constant and variable magnetic force passes. It does nothing unless
        /// magnetic force is enabled, a reference condition exists and the solver has already
        /// converged without the pull, because both passes start from the solver's converged
        /// displacements.
        /// </summary>
        private void CalculateAlignmentConsideringMagneticForce(BeamFiniteElementAnalysis solver, AlignmentAnalysisType type)
        {
            if (_dataModel.ConsiderMagneticForce && _dataModel.ReferenceCondition != null && solver != null && solver.IsConvergence)
            {
                // The reference condition sets the balance offsets that every other condition
                // later reads, so it uses the constant pass. An open-shaft analysis of the
                // reference condition still takes the variable path.
                if (_dataModel.IsReferenceCondition(_oc) && type != AlignmentAnalysisType.OpenShaft)
                {
                    // When HasJacking reports false for this condition, a Jacking constant pass
                    // runs first. Its only output is InitialBalanceOffsetVerticalJack on each
                    // element, which the variable pass later uses for Jacking analyses.
                    if (!HasJacking(_dataModel, _oc))
                    {
                        // The vertical radial gap centre offsets are saved by list position and
                        // set to zero for the Jacking pass. The restore loop below depends on
                        // GapNodeList keeping the same order and count across that pass.
                        var defaultRadialGapVertial = new List<double>();
                        foreach (var node in solver.GapNodeList)
                        {
                            defaultRadialGapVertial.Add(node.RadialGapCenterOffset[1]);
                            node.RadialGapCenterOffset[1] = 0;
                        }
                        this.CalculateAlignmentWithConstantMagneticForce(solver, AlignmentAnalysisType.Jacking);
                        for (var i = 0; i < solver.GapNodeList.Count; i++)
                        {
                            solver.GapNodeList[i].RadialGapCenterOffset[1] = defaultRadialGapVertial[i];
                        }
                    }
                    // Runs after the offsets are restored, so this pass sees the original gap
                    // geometry.
                    this.CalculateAlignmentWithConstantMagneticForce(solver, type);
                }
                else
                {
                    this.CalculateAlignmentWithVariableMagneticForce(solver, type);
                }
            }
        }

        /// <summary>
        /// Iterates a displacement-dependent magnetic pull to a fixed point. Each pass takes the
        /// eccentricity of each magnetic node from its balance offset, applies UMP times that
        /// eccentricity as an extra nodal force and re-solves. The loop stops when IsConvergent
        /// finds the displacements unchanged, or after 50 analyses. Nodes whose eccentricity
        /// reaches half the air gap are turned into radial-gap nodes, so the stator contact is
        /// modelled as a gap constraint.
        /// </summary>
        private void CalculateAlignmentWithVariableMagneticForce(BeamFiniteElementAnalysis solver, AlignmentAnalysisType type)
        {
            if (_dataModel.ConsiderMagneticForce && _dataModel.ReferenceCondition != null && solver != null && solver.IsConvergence)
            {
                // All dictionaries are keyed by node index in solver.NodeList. The plain copies
                // keep the pre-pull forces, displacements and reactions for restoring; the
                // V-suffixed displacement pair holds the previous iteration's displacements.
                var dicShaftNames = new Dictionary<int, string>();
                var dicNodesForce = new Dictionary<int, double>();
                var dicNodesForceH = new Dictionary<int, double>();
                var dicNodesDisplancement = new Dictionary<int, double>();
                var dicNodesDisplancementH = new Dictionary<int, double>();
                var dicMagnticForce = new Dictionary<int, double>();
                var dicMovementTolrance = new Dictionary<int, double>();
                var dicNodesDisplancementReal = new Dictionary<int, double>();
                var dicNodesDisplancementHReal = new Dictionary<int, double>();
                var dicNodesReactionForce = new Dictionary<int, double>();
                var dicNodesReactionForceH = new Dictionary<int, double>();
                var dicReRestirctNodeLocation = new Dictionary<int, Node>();
                var dicNodesDisplancementV = new Dictionary<int, double>();
                var dicNodesDisplancementHV = new Dictionary<int, double>();
                var dicMagticForceQuater = new Dictionary<int, double>();
                var dicMagticForceQuaterH = new Dictionary<int, double>();
                var dicNodesDisplancementNew = new Dictionary<int, double>();
                var dicNodesDisplancementHNew = new Dictionary<int, double>();

                foreach (var s in _dataModel.Elements)
                {
                    // Elements without both balance offsets are skipped, because the constant pass
                    // for the reference condition has not yet stored them.
                    if (s.ConsiderMagneticForce && Math.Abs(s.UMP.Amount) > 0 && s.InitialBalanceOffsetVertical != null && s.InitialBalanceOffsetHorizontal != null)
                    {
                        // Basic and Jacking analyses always include the element. OpenShaft
                        // includes it only when ApplyToOpenCondition is set, and any other type
                        // skips it.
                        if(type != AlignmentAnalysisType.Basic && type != AlignmentAnalysisType.Jacking && (type != AlignmentAnalysisType.OpenShaft || !s.ApplyToOpenCondition))
                        {
                            continue;
                        }

                        var position = s.PositionFwd.ConvertTo(Length.Meter);
                        var umpValue = Math.Abs(s.UMP.Amount);

                        for (var i = 0; i < solver.NodeList.Count; i++)
                        {
                            var node = solver.NodeList[i];
                            // Nodes are matched by exact X position within 1e-10 m. If two
                            // elements share one position, the second Add throws on the duplicate
                            // node index, so magnetic positions must be distinct.
                            if (Math.Abs(node.Coordinate.X - position) < 1e-10)
                            {
                                dicMovementTolrance.Add(i, s.AirGap.ConvertTo(Length.Meter));
                                dicShaftNames.Add(i, UnitSettingMgr.GetDisplayString(s.PositionFwd, "Length (large)", true, false));
                                dicMagnticForce.Add(i, umpValue);
                                dicNodesForce.Add(i, node.ExternalForce[1, 0]);
                                dicNodesForceH.Add(i, node.ExternalForce[2, 0]);
                                dicNodesDisplancement.Add(i, node.Displacement[1, 0]);
                                dicNodesDisplancementH.Add(i, node.Displacement[2, 0]);
                                dicNodesReactionForce.Add(i, node.ReactionForce[1, 0]);
                                dicNodesReactionForceH.Add(i, node.ReactionForce[2, 0]);
                                // This pair starts equal to the current displacements and is
                                // overwritten after each unconverged analysis. It is the iteration
                                // state that the eccentricity is measured from.
                                dicNodesDisplancementV.Add(i, node.Displacement[1, 0]);
                                dicNodesDisplancementHV.Add(i, node.Displacement[2, 0]);

                                // The balance offset is the point the rotor is pulled away from.
                                // Jacking uses its own vertical offset when one has been stored.
                                var defaultRadialGapVertical = s.InitialBalanceOffsetVertical.Amount;
                                if (type == AlignmentAnalysisType.Jacking && s.InitialBalanceOffsetVerticalJack != null)
                                {
                                    defaultRadialGapVertical = s.InitialBalanceOffsetVerticalJack.Amount;
                                }
                                // The offset is shifted by this condition's thermal expansion plus
                                // hull deflection, less the same sum for the reference condition.
                                // For example, 0.3 mm + 0.2 mm here against 0.1 mm + 0.1 mm at
                                // reference moves it up by 0.3 mm. The shift applies only when
                                // both condition indices fall within conditionalInput.
                                if (s.conditionalInput?.Count > 0 && s.ConditionalInputIndex(_oc) < s.conditionalInput?.Count && s.ConditionalInputIndex(_dataModel.ReferenceCondition) < s.conditionalInput?.Count)
                                {
                                    defaultRadialGapVertical += s.conditionalInput[s.ConditionalInputIndex(_oc)].ThermalExpansionVertical.Amount + s.conditionalInput[s.ConditionalInputIndex(_oc)].HullDeflection.Amount;
                                    defaultRadialGapVertical -= s.conditionalInput[s.ConditionalInputIndex(_dataModel.ReferenceCondition)].ThermalExpansionVertical.Amount + s.conditionalInput[s.ConditionalInputIndex(_dataModel.ReferenceCondition)].HullDeflection.Amount;
                                }
                                dicNodesDisplancementReal.Add(i, defaultRadialGapVertical);


                                // Jacking analyses use a zero horizontal offset, matching the zero
                                // horizontal load that the constant Jacking pass uses.
                                if (type != AlignmentAnalysisType.Jacking)
                                {
                                    dicNodesDisplancementHReal.Add(i, s.InitialBalanceOffsetHorizontal.Amount);
                                }
                                else
                                {
                                    dicNodesDisplancementHReal.Add(i, 0);
                                }
                            }
                        }
                    }
                }

                if (dicMagnticForce.Count > 0)
                {
                    var isFinished = false;
                    // iteration is incremented after each analysis, and the stop test fires once
                    // it exceeds 50, so at most 50 analyses run.
                    var iteration = 1;
                    do
                    {
                        foreach (var nodeIndex in dicMagnticForce.Keys)
                        {
                            // The pull is linear in eccentricity from the balance offset: force =
                            // UMP × eccentricity, computed separately in each direction.
                            var eccentricityV = dicNodesDisplancementV[nodeIndex] - dicNodesDisplancementReal[nodeIndex];
                            var eccentricityH = dicNodesDisplancementHV[nodeIndex] - dicNodesDisplancementHReal[nodeIndex];
                            var forceV = dicMagnticForce[nodeIndex] * eccentricityV;
                            var forceH = dicMagnticForce[nodeIndex] * eccentricityH;
                            // When the radial eccentricity reaches half the air gap, it is scaled
                            // back onto that circle while keeping its direction. With an air gap
                            // of 4 mm, eccV = 3 mm and eccH = 4 mm give a radius of 5 mm. That
                            // scales to eccV = 2 × 3 / 5 = 1.2 mm and eccH = 1.6 mm, and the force
                            // uses these values.
                            if (Math.Pow(eccentricityV, 2) + Math.Pow(eccentricityH, 2) >= Math.Pow(0.5 * dicMovementTolrance[nodeIndex], 2))
                            {
                                var eccentricity = Math.Sqrt(Math.Pow(eccentricityV, 2) + Math.Pow(eccentricityH, 2));
                                eccentricityV = 0.5 * dicMovementTolrance[nodeIndex] * eccentricityV / eccentricity;
                                eccentricityH = 0.5 * dicMovementTolrance[nodeIndex] * eccentricityH / eccentricity;
                                forceV = dicMagnticForce[nodeIndex] * eccentricityV;
                                forceH = dicMagnticForce[nodeIndex] * eccentricityH;

                                // A node is converted only once. The type check catches nodes
                                // already swapped for a gap node, and ContainsValue catches a node
                                // that stayed in place because it lacked beams on both sides.
                                if (!dicReRestirctNodeLocation.ContainsValue(solver.NodeList[nodeIndex]) && !(solver.NodeList[nodeIndex] is NodeWithRadialGap))
                                {
                                    // The node gets its pre-pull forces, displacements and
                                    // reactions back before it is recorded, so the restore step
                                    // and the bearing check after the loop see the original state.
                                    var originalNode = solver.NodeList[nodeIndex];
                                    originalNode.ExternalForce[1, 0] = dicNodesForce[nodeIndex];
                                    originalNode.ExternalForce[2, 0] = dicNodesForceH[nodeIndex];
                                    originalNode.Displacement[1, 0] = dicNodesDisplancement[nodeIndex];
                                    originalNode.Displacement[2, 0] = dicNodesDisplancementH[nodeIndex];
                                    originalNode.ReactionForce[1, 0] = dicNodesReactionForce[nodeIndex];
                                    originalNode.ReactionForce[2, 0] = dicNodesReactionForceH[nodeIndex];
                                    dicReRestirctNodeLocation.Add(nodeIndex, originalNode);

                                    var beamBefore = solver.BeamList.FirstOrDefault(b => b.EndNode == originalNode);
                                    var beamAfter = solver.BeamList.FirstOrDefault(b => b.StartNode == originalNode);
                                    // A node without a beam on both sides is not replaced. The
                                    // pull is still applied to it in this iteration.
                                    if (beamBefore != null && beamAfter != null)
                                    {
                                        // The replacement sits at the same X on the axis, with
                                        // radius half the air gap and its centre at the balance
                                        // offsets. The same list index is reused and both
                                        // adjoining beams are relinked, so every node-index key
                                        // above stays valid.
                                        var gapNode = new NodeWithRadialGap(new Coordinate(solver.NodeList[nodeIndex].Coordinate.X, 0, 0), dicMovementTolrance[nodeIndex] / 2, CoordinateAxis.X, 0, 0, dicNodesDisplancementReal[nodeIndex], dicNodesDisplancementHReal[nodeIndex]) { Id = 10001 };
                                        solver.NodeList.RemoveAt(nodeIndex);
                                        solver.NodeList.Insert(nodeIndex, gapNode);
                                        beamBefore.EndNode = gapNode;
                                        beamAfter.StartNode = gapNode;
                                    }
                                }
                            }

                            // The pull is added to the saved pre-pull force rather than the
                            // current one, so forces do not build up across iterations. Jacking
                            // applies only the vertical component.
                            solver.NodeList[nodeIndex].ExternalForce[1, 0] = dicNodesForce[nodeIndex] + forceV;
                            if (type != AlignmentAnalysisType.Jacking)
                            {
                                solver.NodeList[nodeIndex].ExternalForce[2, 0] = dicNodesForceH[nodeIndex] + forceH;
                            }

                            // The forces and eccentricities of the last iteration are the ones
                            // recorded in MagneticForceNode and checked for stator contact after
                            // the loop.
                            dicMagticForceQuater[nodeIndex] = forceV;
                            dicMagticForceQuaterH[nodeIndex] = forceH;
                            dicNodesDisplancementNew[nodeIndex] = eccentricityV;
                            dicNodesDisplancementHNew[nodeIndex] = eccentricityH;
                        }

                        // Boundary entries 2 and 4 are freed for 3D non-jacking runs and fixed for
                        // Jacking. In 2D non-jacking runs they are left unchanged.
                        if (!solver.Is2DShaftAlignment && type != AlignmentAnalysisType.Jacking)
                        {
                            foreach (var node in solver.NodeList)
                            {
                                node.BoundaryCondition[2].UC = BoundaryConditionType.Free;
                                node.BoundaryCondition[4].UC = BoundaryConditionType.Free;
                            }
                        }
                        else if (type == AlignmentAnalysisType.Jacking)
                        {
                            foreach (var node in solver.NodeList)
                            {
                                node.BoundaryCondition[2].UC = BoundaryConditionType.Fixed;
                                node.BoundaryCondition[4].UC = BoundaryConditionType.Fixed;
                            }
                        }

                        // IsConvergence is updated only when Initialize succeeds. Otherwise the
                        // analysis is skipped and the displacement comparison below uses the
                        // unchanged node values.
                        if (solver.Initialize()) { solver.Analysis(); IsConvergence = solver.IsConvergence; }

                        // Convergence means the displacements at the magnetic nodes have stopped
                        // changing between analyses. If they are still changing, the new
                        // displacements become the reference for the next eccentricity.
                        if (!IsConvergent(solver, dicNodesDisplancementV, dicNodesDisplancementHV))
                        {
                            foreach (var nodeIndex in dicMagnticForce.Keys)
                            {
                                dicNodesDisplancementV[nodeIndex] = solver.NodeList[nodeIndex].Displacement[1, 0];
                                dicNodesDisplancementHV[nodeIndex] = solver.NodeList[nodeIndex].Displacement[2, 0];
                            }
                        }
                        else
                        {
                            isFinished = true;
                        }

                        iteration++;
                        // Reaching the limit marks the run as not converged and logs an error, but
                        // the results of the last analysis are kept and post-processed below.
                        if (iteration > 50)
                        {
                            isFinished = true;
                            IsConvergence = false;
                            this._logger.Log(string.Format("Calculation condition {0} failed to converge when considering magnetic force.", _oc.Index), LogCategory.Error);
                        }
                    } while (!isFinished);

                    // The magnetic loads are taken out of the nodal forces again, so later
                    // analyses on this solver start from the original loads. Entries 1 and 2 of
                    // the boundary conditions at these nodes are freed.
                    foreach (var nodeIndex in dicMagnticForce.Keys)
                    {
                        solver.NodeList[nodeIndex].ExternalForce[1, 0] = dicNodesForce[nodeIndex];
                        solver.NodeList[nodeIndex].ExternalForce[2, 0] = dicNodesForceH[nodeIndex];
                        solver.NodeList[nodeIndex].BoundaryCondition[1].UC = BoundaryConditionType.Free;
                        solver.NodeList[nodeIndex].BoundaryCondition[2].UC = BoundaryConditionType.Free;
                        // Only Basic and OpenShaft analyses record a MagneticForceNode. An
                        // existing entry for the same node index is overwritten.
                        if (type == AlignmentAnalysisType.Basic || type == AlignmentAnalysisType.OpenShaft)
                        {
                            var force = new MagneticForceNode(solver.NodeList[nodeIndex], dicMovementTolrance[nodeIndex], dicMagnticForce[nodeIndex], dicNodesDisplancementReal[nodeIndex], dicNodesDisplancementHReal[nodeIndex], dicNodesDisplancementNew[nodeIndex], dicNodesDisplancementHNew[nodeIndex], dicMagticForceQuater[nodeIndex], dicMagticForceQuaterH[nodeIndex]);
                            if (!solver.DicMagneticForceNode.ContainsKey(nodeIndex))
                            {
                                solver.DicMagneticForceNode.Add(nodeIndex, force);
                            }
                            else
                            {
                                solver.DicMagneticForceNode[nodeIndex] = force;
                            }
                        }
                    }
                }

                // A converted node counts as touching the stator only if its final eccentricity
                // sits on the half-air-gap circle within 1e-6 and it carries a nonzero reaction. A
                // gap node that the shaft has moved back inside the circle is not reported.
                if (dicReRestirctNodeLocation.Count > 0)
                {
                    var dicReplacedByBearing = new Dictionary<int, Node>();
                    foreach (var pair in dicReRestirctNodeLocation)
                    {
                        if (Math.Abs(Math.Sqrt(Math.Pow(dicNodesDisplancementNew[pair.Key], 2) + Math.Pow(dicNodesDisplancementHNew[pair.Key], 2)) - 0.5 * dicMovementTolrance[pair.Key]) <= 1e-6)
                        {
                            if (Math.Abs(solver.NodeList[pair.Key].ReactionForce[1, 0]) >= 1e-6 || Math.Abs(solver.NodeList[pair.Key].ReactionForce[2, 0]) >= 1e-6)
                            {
                                dicReplacedByBearing.Add(pair.Key, pair.Value);
                                var logMessage = "The rotor at position of " + dicShaftNames[pair.Key] + " has reached the stator.";
                                // The warning is logged once per position: an identical warning
                                // already in the log suppresses it.
                                if (!this._logger.LogList().Any(log => log.Log == logMessage && log.Category == LogCategory.Warning))
                                {
                                    this._logger.Log(logMessage, LogCategory.Warning);
                                }
                            }
                        }
                    }
                    // The whole map is replaced on every run that converted a node, not merged
                    // with earlier results.
                    solver.DicMagneticForceNodeReplacedByBearing = dicReplacedByBearing;
                }
            }
        }

        /// <summary>
        /// Compares each magnetic node's current displacement with the value from the previous
        /// iteration. It returns true on null input, and also when no keys are given, because All
        /// over an empty list is true.
        /// </summary>
        private bool IsConvergent(BeamFiniteElementAnalysis solver, Dictionary<int, double> dicInitialDisplacementsV, Dictionary<int, double> dicInitialDisplacementsH)
        {
            if (solver == null || dicInitialDisplacementsV == null || dicInitialDisplacementsH == null)
            {
                return true;
            }

            var diffsV = new List<double>();
            var diffsH = new List<double>();
            foreach (var i in dicInitialDisplacementsV.Keys)
            {
                if (i <= solver.NodeList.Count && solver.NodeList[i] != null)
                {
                    diffsV.Add(Math.Abs(solver.NodeList[i].Displacement[1, 0] - dicInitialDisplacementsV[i]));
                    diffsH.Add(Math.Abs(solver.NodeList[i].Displacement[2, 0] - dicInitialDisplacementsH[i]));
                }
            }

            // The strict tolerance is 1e-8 and the loose tolerance is 2e-6, in each direction at
            // every node.
            var isStrictlyConverged = diffsV.All(diff => diff <= 1e-8) && diffsH.All(diff => diff <= 1e-8);
            var isLooselyConverged = diffsV.All(diff => diff <= 2e-6) && diffsH.All(diff => diff <= 2e-6);

            // 2D alignment accepts only the strict tolerance. Otherwise the loose test decides,
            // since any strictly converged result is also loosely converged.
            if (solver.Is2DShaftAlignment)
            {
                return isStrictlyConverged;
            }
            return isStrictlyConverged | isLooselyConverged;
        }

        /// <summary>
        /// Runs a single analysis with each element's stored initial magnetic forces added at its
        /// node. It then takes the displacement minus the initial eccentricity as that element's
        /// balance offset. Basic stores both offsets and registers a MagneticForceNode, and Jacking
        /// stores only the vertical Jack offset.
        /// </summary>
        private void CalculateAlignmentWithConstantMagneticForce(BeamFiniteElementAnalysis solver, AlignmentAnalysisType type)
        {
            if (_dataModel.ConsiderMagneticForce && _dataModel.ReferenceCondition != null && solver != null && solver.IsConvergence)
            {
                var dicMagnticForceV = new Dictionary<int, double>();
                var dicShaftNames = new Dictionary<int, string>();
                var dicNodesForce = new Dictionary<int, double>();
                var dicNodesForceH = new Dictionary<int, double>();
                var dicNodesDisplancement = new Dictionary<int, double>();
                var dicNodesDisplancementH = new Dictionary<int, double>();
                var dicMagnticForce = new Dictionary<int, double>();
                var dicMagnticForceH = new Dictionary<int, double>();
                var dicMovementTolrance = new Dictionary<int, double>();
                foreach (var s in _dataModel.Elements)
                {
                    // Unlike the variable pass, this pass does not need the balance offsets to be
                    // present, because it is the pass that produces them.
                    if (s.ConsiderMagneticForce && Math.Abs(s.UMP.Amount) > 0)
                    {
                        if (type == AlignmentAnalysisType.Basic || type == AlignmentAnalysisType.Jacking)
                        {
                            var val = s.PositionFwd.ConvertTo(Length.Meter);
                            var umpValue = Math.Abs(s.UMP.Amount);
                            for (var i = 0; i < solver.NodeList.Count; i++)
                            {
                                // The same exact X match is used here, with a 1e-10 tolerance, and
                                // the same rule that one node can receive only one element.
                                if (Math.Abs(solver.NodeList[i].Coordinate.X - val) < 1e-10)
                                {
                                    dicMovementTolrance.Add(i, s.AirGap.ConvertTo(Length.Meter));
                                    dicShaftNames.Add(i, UnitSettingMgr.GetDisplayString(s.PositionFwd, "Length (large)", true, false));
                                    dicMagnticForce.Add(i, umpValue);
                                    dicNodesForce.Add(i, solver.NodeList[i].ExternalForce[1, 0]);
                                    dicNodesForceH.Add(i, solver.NodeList[i].ExternalForce[2, 0]);
                                    dicNodesDisplancement.Add(i, s.InitialEccentricityVertical.Amount);
                                    dicMagnticForceV.Add(i, s.InitialMagneticForceVertical);
                                    // The initial force is added to the current external force.
                                    // The value saved just above is used to undo this after the
                                    // analysis.
                                    solver.NodeList[i].ExternalForce[1, 0] += s.InitialMagneticForceVertical;
                                    if (type != AlignmentAnalysisType.Jacking)
                                    {
                                        dicNodesDisplancementH.Add(i, s.InitialEccentricityHorizontal.Amount);
                                        dicMagnticForceH.Add(i, s.InitialMagneticForceHorizontal);
                                        solver.NodeList[i].ExternalForce[2, 0] += s.InitialMagneticForceHorizontal;
                                    }
                                    else
                                    {
                                        // Jacking zeroes the horizontal load at the node. It is
                                        // restored to its earlier value afterwards.
                                        dicNodesDisplancementH.Add(i, 0);
                                        dicMagnticForceH.Add(i, 0);
                                        solver.NodeList[i].ExternalForce[2, 0] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
                if (dicShaftNames.Count > 0)
                {
                    // In 3D non-jacking runs, entries 2 and 4 are freed at every node. All other
                    // runs, including 2D Basic, fix them.
                    if (!solver.Is2DShaftAlignment && type != AlignmentAnalysisType.Jacking)
                    {
                        foreach (var node in solver.NodeList)
                        {
                            node.BoundaryCondition[2].UC = BoundaryConditionType.Free;
                            node.BoundaryCondition[4].UC = BoundaryConditionType.Free;
                        }
                    }
                    else
                    {
                        foreach (var node in solver.NodeList)
                        {
                            node.BoundaryCondition[2].UC = BoundaryConditionType.Fixed;
                            node.BoundaryCondition[4].UC = BoundaryConditionType.Fixed;
                        }
                    }
                    if (solver.Initialize()) { solver.Analysis(); IsConvergence = solver.IsConvergence; }
                    // On failure the method logs an error and returns before the forces are
                    // restored and before any offsets are written to the elements.
                    if (!solver.IsConvergence)
                    {
                        this._logger.Log("Shaft alignment calculation fails to converge.", LogCategory.Error);
                        return;
                    }

                    // Each magnetic node gets its pre-pull forces back and has boundary entries 1
                    // and 2 freed, as in the variable pass.
                    foreach (var nodeIndex in dicShaftNames.Keys)
                    {
                        solver.NodeList[nodeIndex].ExternalForce[1, 0] = dicNodesForce[nodeIndex];
                        solver.NodeList[nodeIndex].ExternalForce[2, 0] = dicNodesForceH[nodeIndex];
                        solver.NodeList[nodeIndex].BoundaryCondition[1].UC = BoundaryConditionType.Free;
                        solver.NodeList[nodeIndex].BoundaryCondition[2].UC = BoundaryConditionType.Free;

                        // Balance offset = solved displacement − initial eccentricity. A node that
                        // settles at 0.8 mm with a 0.3 mm initial vertical eccentricity gets a 0.5
                        // mm vertical offset. Jacking uses a zero horizontal eccentricity.
                        var displancmentV = solver.NodeList[nodeIndex].Displacement[1, 0] - dicNodesDisplancement[nodeIndex];
                        var displanceH = solver.NodeList[nodeIndex].Displacement[2, 0] - dicNodesDisplancementH[nodeIndex];
                        // The element is looked up again by position, because the dictionaries
                        // hold values keyed by node index, not the element itself.
                        var s = _dataModel.Elements.FirstOrDefault(s1 => Math.Abs(solver.NodeList[nodeIndex].Coordinate.X - s1.PositionFwd.ConvertTo(Length.Meter)) < 1e-10);
                        if (s != null &&  s.ConsiderMagneticForce && Math.Abs(s.UMP.Amount) > 0)
                        {
                            if (type == AlignmentAnalysisType.Basic)
                            {
                                // These offsets are what the variable pass later reads as the
                                // point from which eccentricity is measured.
                                s.InitialBalanceOffsetVertical = new Length(displancmentV);
                                s.InitialBalanceOffsetHorizontal = new Length(displanceH);
                                // The initial eccentricities and initial forces are recorded here,
                                // in the same argument slots that the variable pass fills with its
                                // final eccentricities and forces.
                                var force = new MagneticForceNode(solver.NodeList[nodeIndex], dicMovementTolrance[nodeIndex], dicMagnticForce[nodeIndex], displancmentV, displanceH, dicNodesDisplancement[nodeIndex], dicNodesDisplancementH[nodeIndex], dicMagnticForceV[nodeIndex], dicMagnticForceH[nodeIndex]);
                                if (!solver.DicMagneticForceNode.ContainsKey(nodeIndex))
                                {
                                    solver.DicMagneticForceNode.Add(nodeIndex, force);
                                }
                                else
                                {
                                    solver.DicMagneticForceNode[nodeIndex] = force;
                                }   
                            }
                            else if (type == AlignmentAnalysisType.Jacking)
                            {
                                // Only the vertical offset is kept for Jacking. The variable pass
                                // uses this value in place of InitialBalanceOffsetVertical for
                                // Jacking analyses.
                                s.InitialBalanceOffsetVerticalJack = new Length(displancmentV);
                            }
                        }
                    }
                }
            }
        }
    }
}
