/*
 * Simulates lifting the shaft at each jack defined for the current operating condition and writes
 * jacking curves and correction factors. Starting from the reactions and displacements already
 * held by the solver, each jack is driven by a forced displacement one unit above its current
 * lift. The solved response serves as a per-unit influence set, and the smallest multiple that
 * unloads a bearing, closes a bearing gap or brings a rotor to its stator sets the next step.
 * Between steps, gap-node stiffnesses change and nodes are swapped in the solver's node and beam
 * lists; both are restored before each new jack. Results go to jackResult, _oc.ActiveJackIndices
 * and three XML files, and the returned list flags each jack's validity.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.Solver.DoubleHelper;
using MathNet.Numerics.LinearAlgebra;

public partial class MelvenixSolverWrapper
{
    /// <summary>
    /// Jacking calculation.
    /// </summary>
    /// <param name="solver">Beam finite element solver.</param>.
    /// <param name="jackResult">The jacking result.</param>
    /// <param name="originalGap">The initial state radial gap array.</param>
    /// <param name="originalSpringStiffness">Stiffness of bearings in initial state</param>
    /// <param name="originalRadialGapCenterOffset0">Radial gap center offset of bearings in initial state</param>
    /// <param name="initialUnloadedBearingIdList">Initial unloaded bearing id list</param>
    /// <param name="allBearingsWithZeroClearance">All bearings have zero clearance or not for jack-up calculation</param>
    /// <param name="withMagneticForce">The value indicating whether if the magnetic force is on.</param>
    /// <returns>A list of <seealso cref="bool"/>.</returns>
    private List<bool> JackingUpCalculation(BeamFiniteElementAnalysis solver, JackResult jackResult, List<double> originalGap, List<double> originalSpringStiffness, List<double> originalRadialGapCenterOffset0, List<int> initialUnloadedBearingIdList, bool allBearingsWithZeroClearance, bool withMagneticForce = true)
    {
        // One flag per jack-flagged shaft, added as true during the search below. The jack loop
        // indexes it by the jacking node's position iJ and sets an entry false when that jack is
        // skipped, fails or exceeds the pass limit.
        var valid = new List<bool>();

        // X positions of the support gap nodes. The bearing-reaction file uses them as bearing
        // positions, read with the same index as the bearing list.
        var shaftOriginalPositions = new List<double>();
        foreach (var node in solver.GapNodeList)
        {
            // Nodes with Id 10001 or above are left out. Every node this method substitutes into
            // the solver is given Id 10001.
            if (node.Id < 10001)
            {
                shaftOriginalPositions.Add(node.Coordinate.X);
            }
        }

        // Record reactions, displacements and stiffness of the supporting gap nodes.
        var originalReactions = solver.GapNodeList.Where(n => n.BoundaryCondition[1].SpringStiffness >= 0d).Select(gapNode => gapNode.ReactionForce[1, 0]).ToList();
        // All three lists use the same filter and order, so element i of each belongs to the same
        // gap node. The per-jack loop reads them by bearing index i.
        var originalDisplacement = solver.GapNodeList.Where(n => n.BoundaryCondition[1].SpringStiffness >= 0d).Select(gapNode => gapNode.Displacement[1, 0]).ToList();
        // Snapshot of each gap node's SpringStiffness[0] on entry. It is written back before every
        // jack, so stiffness changes made while jacking one shaft do not carry into the next.
        var originalSpringStiffnessNegative = solver.GapNodeList.Where(n => n.BoundaryCondition[1].SpringStiffness >= 0d).Select(gapNode => gapNode.SpringStiffness[0]).ToList();

        // Parallel lists filled together: the node under each jack, its vertical displacement on
        // entry (the base of the forced lift) and the jack stiffness.
        var jackingNodes = new List<Node>();
        var unloadForceJack = new List<double>();
        var originalForceJack = new List<double>();

        // Magnetic bookkeeping keyed by the node's position in solver.NodeList: the original node,
        // the stator top and bottom rotor positions, the force applied on contact and the
        // free-rotor replacement node. The position key lets later code swap nodes in place
        // without changing the list order.
        var dicMagneticForceNode = new Dictionary<int, Node>();
        var iniUpperProChosenRotorDis = new Dictionary<int, double>();
        var iniLowerProChosenRotorDis = new Dictionary<int, double>();
        var magneticForceOfUpperProcess = new Dictionary<int, double>();
        var dicReplacedMagneticForceNode = new Dictionary<int, NodeWithRadialGap>();
        // Reaction and displacement of the original magnetic nodes in the dictionary's insertion
        // order. Each jack copies them as its starting records.
        var originalMagneticNodeReactionFoces = new List<double>();
        var originalMagneticNodeDisplacements = new List<double>();

        // find all jack nodes
        foreach (var shaft in _dataModel.Elements)
        {
            // A shaft counts as a jack only when it has conditional input for _oc with Jack set.
            // The stiffness and the reach-top option come from that same entry.
            if (shaft.HasConditionalInput(_oc) && shaft.conditionalInput![shaft.ConditionalInputIndex(_oc)].Jack)
            {
                var jackPos = shaft.PositionFwd.ConvertTo(Length.Meter);
                var jackStiff = shaft.conditionalInput[shaft.ConditionalInputIndex(_oc)].JackStiffness.Amount;
                valid.Add(true);
                foreach (var node in solver.NodeList)
                {
                    // Jack positions must coincide with a solver node X within 1e-10. If no node
                    // matches, no jacking node is added, but valid has already gained an entry for
                    // this shaft.
                    if (Math.Abs(node.Coordinate.X - jackPos) < 1e-10)
                    {
                        jackingNodes.Add(node);

                        // Copies the per-jack option onto the node. The loop reads it to decide
                        // whether jacking continues after a bearing gap closes at the top.
                        node.CalculateAfterReachTop = shaft.conditionalInput[shaft.ConditionalInputIndex(_oc)].CalculateWhenReachTop;

                        // The current position of a jacking node in vertical
                        unloadForceJack.Add(node.Displacement[1, 0]);

                        // The jack stiffness at this jacking node
                        originalForceJack.Add(jackStiff);
                    }
                }
            }

            // Magnetic pull is modelled only for flagged shafts with a nonzero UMP, and only when
            // the model has a reference condition, which the offset calculation below needs.
            if (shaft.ConsiderMagneticForce && Math.Abs(shaft.UMP.Amount) > 0 && _dataModel.ReferenceCondition != null)
            {
                var positionSolverCoor = shaft.PositionFwd.ConvertTo(Length.Meter);
                // Negative magnitude of UMP, given to the replacement node. Later checks treat a
                // replacement whose SpringStiffness[1] is negative as a rotor still free of its
                // stator.
                var upmValue = -1 * Math.Abs(shaft.UMP.Amount);

                // Add magnetic force nodes
                for (int nodeIndex = 0; nodeIndex < solver.NodeList.Count; nodeIndex++)
                {
                    var originalNode = solver.NodeList[nodeIndex];
                    if (Math.Abs(originalNode.Coordinate.X - positionSolverCoor) < 1e-10)
                    {
                        // Dictionary.Add throws on a repeated key, so each node index can be
                        // registered only once. Two magnetic shafts at the same X would both
                        // target one key.
                        dicMagneticForceNode.Add(nodeIndex, originalNode);

                        // calculate applied magnetic forces.
                        magneticForceOfUpperProcess.Add(nodeIndex, Math.Abs(0.5 * shaft.UMP.Amount) * shaft.AirGap.ConvertTo(Length.Meter));

                        // Calculate the vertical offsets for stator to ensure the positions of the top and bottom of the rotor is equal in the two conditions.
                        var verticalCenterLineOffset = shaft.InitialBalanceOffsetVerticalJack.Amount;
                        // Condition corrections apply only when both _oc and the reference
                        // condition index into conditionalInput. The result is the initial offset
                        // plus the difference between the two conditions' thermal and hull values.
                        // Example: initial 0.001, _oc thermal 0.0004 and hull 0.0001, reference
                        // thermal 0.0002 and hull 0 give 0.0013.
                        if (shaft.conditionalInput?.Count > 0 && shaft.ConditionalInputIndex(_oc) < shaft.conditionalInput?.Count && shaft.ConditionalInputIndex(_dataModel.ReferenceCondition) < shaft.conditionalInput?.Count)
                        {
                            verticalCenterLineOffset += shaft.conditionalInput[shaft.ConditionalInputIndex(_oc)].ThermalExpansionVertical.Amount +
                                                       shaft.conditionalInput[shaft.ConditionalInputIndex(_oc)].HullDeflection.Amount;
                            verticalCenterLineOffset -= shaft.conditionalInput[shaft.ConditionalInputIndex(_dataModel.ReferenceCondition)].ThermalExpansionVertical.Amount +
                                                       shaft.conditionalInput[shaft.ConditionalInputIndex(_dataModel.ReferenceCondition)].HullDeflection.Amount;
                        }

                        // Rotor reach top position.
                        iniUpperProChosenRotorDis.Add(nodeIndex, verticalCenterLineOffset + 0.5 * shaft.AirGap.ConvertTo(Length.Meter));

                        // Rotor reach bottom position.
                        iniLowerProChosenRotorDis.Add(nodeIndex, verticalCenterLineOffset - 0.5 * shaft.AirGap.ConvertTo(Length.Meter));

                        // Top and bottom limits are stored in both modes, but the original node is
                        // swapped out before any jack runs only with magnetic force. Example for
                        // the limits: offset 0.0013 and air gap 0.004 m give top 0.0033 and bottom
                        // -0.0007.
                        if (withMagneticForce)
                        {
                            // The current position of a magnetic force node in vertical
                            var currentRotorDis = originalNode.Displacement[1, 0];

                            // Beams are looked up before the swap because they still reference the
                            // original node object. FirstOrDefault takes only the first beam
                            // ending here and the first beam starting here.
                            var beam1 = solver.BeamList.FirstOrDefault(b => b.EndNode == originalNode);
                            var beam2 = solver.BeamList.FirstOrDefault(b => b.StartNode == originalNode);
                            // The replacement keeps the node's current vertical displacement and
                            // carries the negative UMP value. It takes the same list position, so
                            // the dictionary keys stay valid.
                            var newNode1 = new NodeWithRadialGap(new Coordinate(shaft.PositionFwd.Amount, 0, 0), 0, CoordinateAxis.X, upmValue, upmValue, currentRotorDis, 0);
                            newNode1.Id = 10001;
                            // Removing and then inserting at the same index replaces the node
                            // without shifting other entries.
                            solver.NodeList.RemoveAt(nodeIndex);
                            solver.NodeList.Insert(nodeIndex, newNode1);

                            if (beam1 != null)
                            {
                                beam1.EndNode = newNode1;
                            }

                            if (beam2 != null)
                            {
                                beam2.StartNode = newNode1;
                            }

                            // Kept so that each jack can put this free-rotor node back after an
                            // earlier jack replaced it with a contact node.
                            dicReplacedMagneticForceNode.Add(nodeIndex, newNode1);
                        }
                    }
                }
            }
        }

        // The original node objects are handed to the solver. Their reactions and displacements
        // come from the solve on entry, taken before any jacking.
        if (dicMagneticForceNode.Count > 0 & withMagneticForce)
        {
            solver.DicMagneticForceNodeReplacedByNegativeStiffness = dicMagneticForceNode;

            foreach (var magneticNodePair in dicMagneticForceNode)
            {
                originalMagneticNodeReactionFoces.Add(magneticNodePair.Value.ReactionForce[1, 0]);
                originalMagneticNodeDisplacements.Add(magneticNodePair.Value.Displacement[1, 0]);
            }
        }

        // The run without magnetic force passes separate titles to the file-name helpers, so each
        // run's files are named from its own title.
        var resultType = "Jack correction factors";
        var resultType2 = "\rJack loads";
        var resultType3 = "Bearing reactions in vertical - with jack";
        if (!withMagneticForce)
        {
            resultType = "Jack correction factors - without magnetic force";
            resultType2 = "\rJack loads - With vs. Without Magnetic Force";
            resultType3 = "Bearing reactions in vertical - with jack - without magnetic";
        }

        // Each file is opened with append set to false, replacing earlier content. The using
        // declarations keep all three open until the method returns, after the closing tags are
        // written.
        using var resultSw = new StreamWriter(Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult(resultType)), false);
        using var resultSw2 = new StreamWriter(Path.Combine(solver.ResultFolder, Results.GetFileNameForChartResult(resultType2)), false);
        using var resultSw3 = new StreamWriter(Path.Combine(solver.ResultFolder, Results.GetFileNameForTextResult(resultType3)), false);

        // The three files are written as XML by hand: a header and opening JackResult tag here,
        // one element per record below, and the closing tags at the end.
        resultSw.WriteLine("<?xml version=\"1.0\" ?>");
        resultSw.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
        resultSw.WriteLine("<!-- Jacking results -->");
        resultSw.WriteLine("<!-- All numbers are in SI-units -->");
        resultSw.WriteLine("<JackResult>");
        resultSw2.WriteLine("<?xml version=\"1.0\" ?>");
        resultSw2.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
        resultSw2.WriteLine("<!-- Jacking-curve points for jack number -->");
        resultSw2.WriteLine("<!-- All numbers are in SI-units -->");
        resultSw2.WriteLine("<JackResult>");
        resultSw3.WriteLine("<?xml version=\"1.0\" ?>");
        resultSw3.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
        resultSw3.WriteLine("<!-- Bearing reaction - Jacking -->");
        resultSw3.WriteLine("<!-- All numbers are in SI-units -->");
        resultSw3.WriteLine("<JackResult>");

        // Initial and lifted jack offsets per jack, filled when the nearest bearing unloads.
        // Entries stay 0 for jacks that never reach that point.
        var initOffsetArray = new double[jackingNodes.Count];
        var newOffsetArray = new double[jackingNodes.Count];
        // Counts jacks whose curves were written, so chart Mode numbers run 1 and 2 for the first
        // written jack, then 3 and 4, with invalid jacks skipped.
        int nSection = 0;

        // Cleared here so that the active indices and stored results describe only this call.
        _oc.ActiveJackIndices.Clear();
        jackResult.Reset();

        for (var iJ = 0; iJ < jackingNodes.Count; iJ++)
        {
            // Current jack point.
            var jackingNode = jackingNodes[iJ];
            // Invariant culture keeps the decimal point fixed in the warning texts.
            var jackPointPosStrInM = jackingNode.Coordinate.X.ToString(CultureInfo.InvariantCulture);

            var warningLogAbandon = "Jacking calculation at position " + jackPointPosStrInM + " m is omitted.";
            var warningLogCannotComplete = "The jack at position (" + jackPointPosStrInM + " m) calculation process cannot be performed due to excessively high UPM values at the rotor positions.";

            // A jacking node that is a NodeWithRadialGap is a gap support node, so the jack is
            // skipped. Each warning is logged once through LogWarningIfNotExists.
            if (jackingNode is NodeWithRadialGap)
            {
                valid[iJ] = false;
                var warningLogJackAtBearingNode = "Jack cannot be installed at the same position (" + jackPointPosStrInM + " m) as a supporting point.";
                LogWarningIfNotExists(warningLogJackAtBearingNode);
                LogWarningIfNotExists(warningLogAbandon);
            }
            else if (dicMagneticForceNode.Count > 0 && dicMagneticForceNode.Any(node => Math.Abs(node.Value.Coordinate.X - jackingNode.Coordinate.X) < 1e-10))
            {
                // A jack at the same X as a magnetic node is skipped the same way.
                valid[iJ] = false;
                var warningLogJackAtMagneticNode = "Jack cannot be installed at the same position (" + jackPointPosStrInM + " m) as a magnetic force point.";
                LogWarningIfNotExists(warningLogJackAtMagneticNode);
                LogWarningIfNotExists(warningLogAbandon);
            }
            else
            {
                // Init bearing information.
                var displacement = 0.0;
                // Per-jack process state: displacement is the accumulated lift in unit steps and
                // jackForceTotal the accumulated jack load. unloadThisCycle and
                // recordResultNextCycle pass the nearest-bearing unload on to the next pass, where
                // the result is recorded.
                var jackForceTotal = 0.0;
                var unloadThisCycle = false;
                var recordResultNextCycle = false;
                // Set once the nearest-bearing result is recorded. After that, a top contact
                // writes no zero result, and a later failure keeps the jack valid.
                var chosenSupportBecomeZeroWhenReachBottom = false;
                var nearestBearingStatus = string.Empty;
                var showResultThisCycle = false;

                // Before jacking up, record original reactions and displacements for all bearings.
                var bearingReactionForces = new List<double>();
                var unloadBearingDisplacements = new List<double>();

                // Correction factor, jack load, lift and extrapolated load, filled when the
                // nearest bearing unloads. They stay 0 otherwise and are also written to the chart
                // file.
                var jackSw = 0.0;
                var jackSx = 0.0;
                var jackSy = 0.0;
                var jackSz = 0.0;

                // Jack sequence record.
                var jackLoadRecord = new List<double>();
                // Load, lift and event label for each recorded pass, one entry each, written out
                // as the jacking curve.
                var jackUpRecord = new List<double>();
                var jackSequenceNameRecord = new List<string>();

                for (var i = 0; i < _dataModel.Bearings.Count; i++)
                {
                    // Restores each gap node's stiffness from the entry snapshot and starts the
                    // reaction and displacement records from the entry values, undoing any changes
                    // left by the previous jack.
                    var gapNode = GetGapNodeRespondingToSpecifiedBearing(solver.GapNodeList, _dataModel.Bearings[i]);
                    if (gapNode != null)
                    {
                        gapNode.SpringStiffness[0] = originalSpringStiffnessNegative[i];

                        // Record current bearing reaction.
                        bearingReactionForces.Add(originalReactions[i]);

                        // Record current bearing displacement.
                        unloadBearingDisplacements.Add(originalDisplacement[i]);
                    }
                }

                var jackIniForceRecord = new List<double>();
                var jackIniDisRecord = new List<double>();
                // With magnetic force, the per-jack magnetic records start from the entry values.
                // Any contact node left by an earlier jack is swapped back for the stored
                // free-rotor node.
                if (dicMagneticForceNode.Count > 0 & withMagneticForce)
                {
                    for (var j = 0; j < originalMagneticNodeReactionFoces.Count; j++)
                    {
                        jackIniForceRecord.Add(originalMagneticNodeReactionFoces[j]);
                        jackIniDisRecord.Add(originalMagneticNodeDisplacements[j]);
                    }

                    for (var j = 0; j < dicMagneticForceNode.Count; j++)
                    {
                        var magneticNode = solver.NodeList[dicMagneticForceNode.ElementAt(j).Key];
                        // Both dictionaries were filled in the same loop, so ElementAt(j) pairs a
                        // key with its own replacement node.
                        var nodeWithGap = dicReplacedMagneticForceNode.ElementAt(j).Value;
                        // Only a slot holding a different node, such as a contact node inserted
                        // during a rotor event, is swapped.
                        if (magneticNode != null && magneticNode != nodeWithGap)
                        {
                            // Beams are found through the node currently in the slot, then
                            // relinked to the stored replacement.
                            var beam1 = solver.BeamList.FirstOrDefault(b => b.EndNode == magneticNode);
                            var beam2 = solver.BeamList.FirstOrDefault(b => b.StartNode == magneticNode);

                            solver.NodeList.RemoveAt(dicMagneticForceNode.ElementAt(j).Key);
                            solver.NodeList.Insert(dicMagneticForceNode.ElementAt(j).Key, nodeWithGap);

                            if (beam1 != null)
                            {
                                beam1.EndNode = nodeWithGap;
                            }

                            if (beam2 != null)
                            {
                                beam2.StartNode = nodeWithGap;
                            }
                        }
                    }
                }

                // If StiffnessMatrixIsSingular reports true before jacking starts, the jack is
                // invalidated and never added to the active indices.
                if (StiffnessMatrixIsSingular(solver, dicMagneticForceNode, withMagneticForce))
                {
                    valid[iJ] = false;
                    LogWarningIfNotExists(warningLogCannotComplete);
                    LogWarningIfNotExists(warningLogAbandon);
                }
                else
                {
                    // Get original jack index.
                    _oc.ActiveJackIndices.Add(iJ);

                    // Working copy of the bearings unloaded before jacking. Events in the loop add
                    // and remove ids without touching the caller's list.
                    var unloadBearings = initialUnloadedBearingIdList.ToList();

                    // Find the nearest bearing to jacking node.
                    // The default nearest bearing index is 0.
                    var minPosChange = Math.Abs(jackingNode.Coordinate.X - _dataModel.Bearings[0].Position.Amount);
                    // The scan keeps the first bearing on ties. nearestBearingIndex is later used
                    // with -1 as a list position, so Index is taken as 1-based.
                    var nearestBearingIndex = _dataModel.Bearings[0].Index;
                    for (var j = 0; j < _dataModel.Bearings.Count - 1; j++)
                    {
                        var newChange = Math.Abs(jackingNode.Coordinate.X - _dataModel.Bearings[j + 1].Position.Amount);
                        if (newChange < minPosChange)
                        {
                            minPosChange = newChange;
                            nearestBearingIndex = _dataModel.Bearings[j + 1].Index;
                        }
                    }

                    // The process variable.
                    var isSingular = false;
                    // chosenBearingReachTop and chosenMagneticReachBottom describe the current
                    // pass, and chosenMagneticReachBottomLast ends the loop at the while test.
                    // reachTopBearingId remembers a bearing whose top gap closed when jacking
                    // continues past it.
                    var chosenBearingReachTop = false;
                    var chosenMagneticReachBottom = false;
                    var chosenMagneticReachBottomLast = false;
                    // iteration starts at 1 and grows once per pass with a recorded step, so
                    // iteration - 2 indexes the step recorded in the previous pass.
                    var iteration = 1;
                    var reachTopBearingId = -1;
                    do
                    {
                        // A rotor contact, or a bearing top contact without calculation after
                        // reaching the top, in the previous pass makes this pass the last one.
                        if ((chosenBearingReachTop && !jackingNode.CalculateAfterReachTop) || chosenMagneticReachBottom)
                        {
                            chosenMagneticReachBottomLast = true;
                        }

                        // Event flags are cleared so each pass reports only its own event.
                        chosenBearingReachTop = false;
                        chosenMagneticReachBottom = false;
                        var chosenBearingGetNegClearance = false;

                        // Forced lift for this pass: entry displacement plus accumulated lift plus
                        // one unit. The solved response to that extra unit is used as a linear
                        // influence set for the pass. Example: entry -0.002 with accumulated 0.5
                        // gives 1.498.
                        var jackForce = unloadForceJack[iJ] + displacement + 1;

                        jackingNode.BoundaryCondition[1].UC = BoundaryConditionType.ForcedDisplacement;
                        jackingNode.BoundaryCondition[1].ForcedDisplacement = jackForce;
                        // A nonzero jack stiffness is set on the jack's boundary condition. A zero
                        // stiffness leaves the existing spring stiffness unchanged.
                        if (!DoubleHelper.AreEqual(originalForceJack[iJ], 0))
                        {
                            jackingNode.BoundaryCondition[1].SpringStiffness = originalForceJack[iJ];
                        }

                        // Analysis runs only when Initialize reports success; otherwise the node
                        // results from the last solve are read below.
                        if (solver.Initialize())
                        {
                            solver.Analysis();
                        }

                        //Get displacement and load ratio.
                        var currentReactions = new List<double>();
                        // Per-unit changes: for each bearing, the reaction now minus the recorded
                        // reaction, then, as the last element, the jack reaction minus the
                        // accumulated jack load. That last element is the jack load per unit of
                        // lift, used for jackDelta and jackSz.
                        var currentDisplacements = new List<double>();
                        for (var i = 0; i < _dataModel.Bearings.Count; i++)
                        {
                            var gapNode = GetGapNodeRespondingToSpecifiedBearing(solver.GapNodeList, _dataModel.Bearings[i]);
                            if (gapNode != null)
                            {
                                currentReactions.Add(gapNode.ReactionForce[1, 0]);
                                // Dividing by 1, the size of the extra lift, leaves the difference
                                // already per unit.
                                var delta = (currentReactions[i] - bearingReactionForces[i]) / 1;  // jack-up unit: 1 N
                                currentDisplacements.Add(delta);
                            }
                        }

                        // Appended after the bearing entries, so it is always the list's last
                        // element.
                        currentDisplacements.Add(((jackingNode.ReactionForce[1, 0]) - jackForceTotal) / 1); // jack-up unit: 1 N

                        var jackIniForce = new List<double>();
                        var jakHeight = new List<double>();

                        // Magnetic nodes get the same per-unit treatment: jakHeight holds their
                        // current reactions and jackIniForce the change against the records.
                        if (dicMagneticForceNode.Count > 0 & withMagneticForce)
                        {
                            for (var j = 0; j < dicMagneticForceNode.Count; j++)
                            {
                                var magneticNode = solver.NodeList[dicMagneticForceNode.ElementAt(j).Key];
                                if (magneticNode != null)
                                {
                                    jakHeight.Add(magneticNode.ReactionForce[1, 0]);
                                    var delta = (jakHeight[j] - jackIniForceRecord[j]) / 1;  // jack-up unit: 1 N
                                    jackIniForce.Add(delta);
                                }
                            }
                        }

                        // For each bearing, the multiple of the unit lift at which its reaction
                        // falls to zero. Bearings gaining load or already unloaded get infinity.
                        // The exception is when only one bearing is still loaded and its load
                        // rises: it gets 100, so a finite value remains to pick. Example: recorded
                        // 5000 with a change of -2500 per unit gives 2.
                        var UPMU = new List<double>();
                        for (var i = 0; i < _dataModel.Bearings.Count; i++)
                        {
                            var gapNode = GetGapNodeRespondingToSpecifiedBearing(solver.GapNodeList, _dataModel.Bearings[i]);
                            if (gapNode != null)
                            {
                                if (currentReactions[i] > bearingReactionForces[i] || unloadBearings.Contains(gapNode.Id))
                                {
                                    if (_dataModel.Bearings.Count - unloadBearings.Count == 1 && !unloadBearings.Contains(gapNode.Id))
                                    {
                                        UPMU.Add(100);
                                    }
                                    else
                                    {
                                        UPMU.Add(double.PositiveInfinity);
                                    }
                                }
                                else
                                {
                                    UPMU.Add(Math.Abs(bearingReactionForces[i] / currentDisplacements[i]));
                                }
                            }
                        }

                        // Min throws on an empty array, so at least one bearing needs a gap node.
                        // IndexOf returns the first position on ties, and adding 1 makes the index
                        // 1-based.
                        var jackUpValue = UPMU.ToArray().Min();
                        var chosenBearingIndex = UPMU.IndexOf(jackUpValue) + 1;

                        // Record chosen bearing index and value.
                        var iniDicBearingJackHeight = new Dictionary<int, double>()
                        {
                            { chosenBearingIndex, jackUpValue },
                        };

                        // Consider stator.
                        foreach (var gapNodeId in unloadBearings)
                        {
                            // gapNodeId serves as a 1-based index into the gap, offset,
                            // displacement and bearing lists.
                            var offSetCenter = originalRadialGapCenterOffset0[gapNodeId - 1];
                            var gapHeight = 2 * originalGap[gapNodeId - 1];

                            // Distance the gap node can rise before touching the top: half the gap
                            // plus the center offset, less its current displacement. The clearance
                            // is the rest of the gap. Example: originalGap 0.0005, offset 0 and
                            // displacement 0.0001 give gapHeight 0.001, contact 0.0004 and
                            // clearance 0.0006.
                            var gapHeightContact = 0.5 * gapHeight + offSetCenter - unloadBearingDisplacements[gapNodeId - 1];

                            var gapHeightClearance = gapHeight - gapHeightContact;
                            // With zero clearance everywhere, top contact is moved out to 100, and
                            // the downward limit becomes the displacement relative to the center
                            // offset.
                            if (allBearingsWithZeroClearance)
                            {
                                gapHeightContact = 100;
                                gapHeightClearance = unloadBearingDisplacements[gapNodeId - 1] - offSetCenter;
                            }

                            // A bearing whose top gap already closed, when jacking continues after
                            // reaching top, gets a far top limit and the full gap downward.
                            if (reachTopBearingId >= 0 && gapNodeId == reachTopBearingId && jackingNode.CalculateAfterReachTop)
                            {
                                gapHeightContact = 100;
                                gapHeightClearance = gapHeight;
                            }

                            var gapNode = GetGapNodeRespondingToSpecifiedBearing(solver.GapNodeList, _dataModel.Bearings[gapNodeId - 1]);
                            if (gapNode != null)
                            {
                                // Per-unit vertical movement of the gap node in this pass. A
                                // rising node uses the top distance; a falling node uses the
                                // clearance, which gives a negative multiple. Example: contact
                                // 0.0004 over height 0.0002 gives 2, and clearance 0.0006 over
                                // height -0.0003 gives -2.
                                var height = gapNode.Displacement[1, 0] - unloadBearingDisplacements[gapNodeId - 1];

                                // is positive
                                if (height > 0)
                                {
                                    var jackUpCoef = gapHeightContact / height * 1;

                                    // An unloaded bearing that is also the chosen bearing
                                    // overwrites the unload value stored under the same key.
                                    if (!iniDicBearingJackHeight.ContainsKey(gapNodeId))
                                    {
                                        iniDicBearingJackHeight.Add(gapNodeId, jackUpCoef);
                                    }
                                    else
                                    {
                                        iniDicBearingJackHeight[gapNodeId] = jackUpCoef;
                                    }
                                }
                                else
                                {
                                    var jackUpCoef = gapHeightClearance / height * 1;
                                    if (!iniDicBearingJackHeight.ContainsKey(gapNodeId))
                                    {
                                        iniDicBearingJackHeight.Add(gapNodeId, jackUpCoef);
                                    }
                                    else
                                    {
                                        iniDicBearingJackHeight[gapNodeId] = jackUpCoef;
                                    }
                                }
                            }
                        }

                        // Choose min
                        var iniChosenBearingIndex = chosenBearingIndex;
                        // Picks the smallest magnitude among the unload and gap multiples, keeping
                        // its sign so the direction of a gap event is known.
                        foreach (var index in iniDicBearingJackHeight.Keys)
                        {
                            if (Math.Abs(jackUpValue) > Math.Abs(iniDicBearingJackHeight[index]))
                            {
                                jackUpValue = iniDicBearingJackHeight[index];
                                iniChosenBearingIndex = index;
                            }
                        }

                        // If the winner differs from the unload value, a gap event decides the
                        // step: positive means the gap node reached the top, negative the bottom.
                        // Otherwise the chosen bearing unloads, and this pass starts result
                        // recording only when that bearing is the nearest one.
                        if (Math.Abs(jackUpValue - iniDicBearingJackHeight[chosenBearingIndex]) > 1e-10)
                        {
                            if (jackUpValue > 0)
                            {
                                chosenBearingReachTop = true;
                                var id = iniChosenBearingIndex;
                                jackSequenceNameRecord.Add(_dataModel.Bearings[id - 1].Description.ToString(CultureInfo.InvariantCulture) + " Reach Top");
                            }
                            else
                            {
                                chosenBearingGetNegClearance = true;
                                var id = iniChosenBearingIndex;
                                jackSequenceNameRecord.Add(_dataModel.Bearings[id - 1].Description.ToString(CultureInfo.InvariantCulture) + " Reach Bottom");
                            }
                        }
                        else
                        {
                            jackSequenceNameRecord.Add(_dataModel.Bearings[chosenBearingIndex - 1].Description.ToString(CultureInfo.InvariantCulture) + " unloaded");

                            if (chosenBearingIndex == nearestBearingIndex)
                            {
                                unloadThisCycle = true;
                                showResultThisCycle = true;
                            }
                        }

                        // From here the step is a magnitude; the event flags carry the direction.
                        jackUpValue = Math.Abs(jackUpValue);

                        if (dicMagneticForceNode.Count > 0 & withMagneticForce)
                        {
                            // Choose magnetic force node reaching top or bottom.
                            var iniDicMagneticJackHeight = new Dictionary<int, double>();
                            var isReachTopDic = new Dictionary<int, bool>();
                            for (var i = 0; i < dicMagneticForceNode.Count; i++)
                            {
                                // Only slots still holding a free-rotor node, with a negative
                                // SpringStiffness[1], are checked. The rotor displacement is
                                // extrapolated by the step, and a prediction past a stator limit
                                // gives the multiple that lands exactly on it. Example: record 0,
                                // change 0.001 per unit, step 5 and top 0.003 predict 0.005, so
                                // the multiple is 3.
                                if (solver.NodeList[dicMagneticForceNode.ElementAt(i).Key] is NodeWithRadialGap magneticNode && !(magneticNode.SpringStiffness[1] >= 0))
                                {
                                    // FirstOrDefault by key works as a lookup and yields 0 for a
                                    // missing key.
                                    var upperStator = iniUpperProChosenRotorDis.FirstOrDefault(stator => stator.Key == dicMagneticForceNode.ElementAt(i).Key).Value;
                                    var lowerStator = iniLowerProChosenRotorDis.FirstOrDefault(stator => stator.Key == dicMagneticForceNode.ElementAt(i).Key).Value;
                                    var rotorCoef = (magneticNode.Displacement[1, 0] - jackIniDisRecord[i]) / 1 * jackUpValue;
                                    var rotorDis = jackIniDisRecord[i] + rotorCoef;
                                    if (rotorDis >= upperStator)
                                    {
                                        var lowerCoef1 = (upperStator - jackIniDisRecord[i]) * 1 / (magneticNode.Displacement[1, 0] - jackIniDisRecord[i]);
                                        iniDicMagneticJackHeight.Add(i, lowerCoef1);
                                        isReachTopDic.Add(i, true);
                                    }
                                    else if (rotorDis <= lowerStator)
                                    {
                                        var upperCoef1 = (lowerStator - jackIniDisRecord[i]) * 1 / (magneticNode.Displacement[1, 0] - jackIniDisRecord[i]);
                                        iniDicMagneticJackHeight.Add(i, upperCoef1);
                                        isReachTopDic.Add(i, false);
                                    }
                                }
                            }

                            // Choose min
                            if (iniDicMagneticJackHeight.Count > 0)
                            {
                                // A rotor contact that happens within this step overrides any
                                // bearing event.
                                chosenMagneticReachBottom = true;
                                chosenBearingGetNegClearance = false;
                                chosenBearingReachTop = false;
                                unloadThisCycle = false;
                                showResultThisCycle = false;

                                // The smallest rotor multiple becomes the step, and kvp finds its
                                // slot by a 1e-10 match.
                                jackUpValue = iniDicMagneticJackHeight.Values.Min();
                                var kvp = iniDicMagneticJackHeight.FirstOrDefault(jack => Math.Abs(jack.Value - jackUpValue) < 1e-10);
                                var jacIndex = kvp.Key;
                                var magneticNode = solver.NodeList[dicMagneticForceNode.ElementAt(jacIndex).Key] as NodeWithRadialGap;
                                // In a do-while, continue jumps straight to the while test, so
                                // this pass records nothing further.
                                if (magneticNode == null || magneticNode.SpringStiffness[1] >= 0)
                                {
                                    continue;
                                }

                                // Replaces the bearing label written earlier in this pass with the
                                // rotor event; rotor slots are numbered from 1.
                                jackSequenceNameRecord.RemoveAt(jackSequenceNameRecord.Count - 1);
                                jackSequenceNameRecord.Add(string.Format("Rotor #{0} reach stator {1}", jacIndex + 1, isReachTopDic[jacIndex] ? "top" : "bottom"));

                                var magStator = iniUpperProChosenRotorDis.FirstOrDefault(stator => stator.Key == dicMagneticForceNode.ElementAt(jacIndex).Key).Value;
                                var magForceUpper = iniLowerProChosenRotorDis.FirstOrDefault(stator => stator.Key == dicMagneticForceNode.ElementAt(jacIndex).Key).Value;
                                var ratorDisNew = isReachTopDic[jacIndex] ? magStator : magForceUpper;

                                // The contact node sits at the stator limit with 0 where the
                                // free-rotor node had upmValue. It carries the magnetic force as
                                // an external load, positive on top contact and negative on bottom
                                // contact.
                                var newNode1 = new NodeWithRadialGap(new Coordinate(magneticNode.Coordinate.X, 0, 0), 0, CoordinateAxis.X, 0, 0, ratorDisNew, 0);
                                newNode1.Id = 10001;

                                // The magnitude was set earlier as half the UMP magnitude times
                                // the air gap in meters.
                                var dicMagneticForce = magneticForceOfUpperProcess.FirstOrDefault(stator => stator.Key == dicMagneticForceNode.ElementAt(jacIndex).Key).Value;
                                newNode1.ExternalForce[1, 0] = isReachTopDic[jacIndex] ? dicMagneticForce : -1 * dicMagneticForce;
                                newNode1.CalculateAfterReachTop = true;

                                // The slot is replaced in place, and the beams that referenced the
                                // free-rotor object are relinked to the contact node.
                                solver.NodeList.RemoveAt(dicMagneticForceNode.ElementAt(jacIndex).Key);
                                solver.NodeList.Insert(dicMagneticForceNode.ElementAt(jacIndex).Key, newNode1);

                                var beam1 = solver.BeamList.FirstOrDefault(b => b.EndNode == magneticNode);
                                var beam2 = solver.BeamList.FirstOrDefault(b => b.StartNode == magneticNode);
                                if (beam1 != null)
                                {
                                    beam1.EndNode = newNode1;
                                }

                                if (beam2 != null)
                                {
                                    beam2.StartNode = newNode1;
                                }
                            }

                            // Advances each slot's displacement and reaction records linearly by
                            // the step, as is done for the bearings below.
                            for (int j = 0; j < dicMagneticForceNode.Count; j++)
                            {
                                if (solver.NodeList[dicMagneticForceNode.ElementAt(j).Key] is NodeWithRadialGap changedNode)
                                {
                                    jackIniDisRecord[j] += ((changedNode.Displacement[1, 0] - jackIniDisRecord[j]) / 1 * jackUpValue);

                                    jakHeight[j] = jackIniForceRecord[j] + (jackIniForce[j] * jackUpValue);
                                }
                            }
                        }

                        // If chosenMagneticReachBottomLast, reduce the jack coefficient to avoid ignoring the process.
                        if (chosenMagneticReachBottomLast)
                        {
                            // Takes a fifth of the smaller of the event step and the lift over
                            // which the jack load would change by jackForceTotal, and blanks this
                            // pass's label. Example: step 0.5, load 1000 and slope 4000 give
                            // min(0.1, 0.05) = 0.05.
                            jackUpValue = Math.Min(0.2 * jackUpValue, 0.2 * jackForceTotal / currentDisplacements[currentDisplacements.Count - 1]);
                            jackSequenceNameRecord.RemoveAt(jackSequenceNameRecord.Count - 1);
                            jackSequenceNameRecord.Add(string.Empty);
                        }

                        // Calculate jack height.
                        var jackDelta = jackUpValue * currentDisplacements[currentDisplacements.Count - 1];

                        // Record jack load.
                        jackForceTotal += jackDelta;

                        // Record jack-up height.
                        displacement += jackUpValue;

                        // Record the jack result after the nearest bearing is unloaded.
                        if (!unloadThisCycle & recordResultNextCycle && jackForceTotal >= 0)
                        {
                            jackSx = jackLoadRecord[iteration - 2];
                            jackSy = jackUpRecord[iteration - 2];
                            jackSz = jackSx - (jackSy * currentDisplacements[currentDisplacements.Count - 1]);

                            var wlastMelvenix = originalReactions[nearestBearingIndex - 1] / jackSz;

                            chosenSupportBecomeZeroWhenReachBottom = true;
                            valid[iJ] = true;
                            nearestBearingStatus = "Normal";

                            // The reported bearing position includes the reaction point correction
                            // for _oc when one exists.
                            var loadForNearestBearing = originalReactions[nearestBearingIndex - 1];
                            var posForNearestBearing = _dataModel.Bearings[nearestBearingIndex - 1].Position.ConvertTo(Length.Meter);
                            if (_dataModel.Bearings[nearestBearingIndex - 1].HasConditionalInput(_oc))
                            {
                                posForNearestBearing += _dataModel.Bearings[nearestBearingIndex - 1].conditionalInput![_dataModel.Bearings[nearestBearingIndex - 1].ConditionalInputIndex(_oc)].PositionReactionPointCorrection.ConvertTo(Length.Meter);
                            }

                            jackResult.Positions.Add(jackingNode.Coordinate.X);
                            jackResult.NearestBearingStatus.Add(nearestBearingStatus);
                            jackResult.NearestBearingPos.Add(posForNearestBearing);
                            jackResult.NearestBearingLoad.Add(loadForNearestBearing);
                            jackResult.JackLoads.Add(jackSx);
                            jackResult.JackLoadsMelvenix.Add(jackSz);
                            jackResult.JackCorrFactors.Add(jackSw);
                            jackResult.JackCorrFactorsMelvenix.Add(wlastMelvenix);
                            jackResult.InitialOffsets.Add(initOffsetArray[iJ]);
                            jackResult.NewOffsets.Add(newOffsetArray[iJ]);

                            // Every value is written as invariant-culture text inside attributes.
                            resultSw.WriteLine(
                                "<Jack Index=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture)
                                + "\" Position=\"" + jackingNode.Coordinate.X.ToString(CultureInfo.InvariantCulture)
                                + "\" NearestBearingStatus=\"" + nearestBearingStatus
                                + "\" JackLoad=\"" + jackSx.ToString(CultureInfo.InvariantCulture)
                                + "\" JackingLoadMELVENIX=\"" + jackSz.ToString(CultureInfo.InvariantCulture)
                                + "\" CorrectionFactor=\"" + jackSw.ToString(CultureInfo.InvariantCulture)
                                + "\" CorrectionFactorMELVENIX=\"" + wlastMelvenix.ToString(CultureInfo.InvariantCulture)
                                + "\" Offset=\"" + newOffsetArray[iJ].ToString(CultureInfo.InvariantCulture)
                                + "\" InitialOffset=\"" + initOffsetArray[iJ].ToString(CultureInfo.InvariantCulture)
                                + "\" JackUp=\"" + jackSy.ToString(CultureInfo.InvariantCulture)
                                + "\" />");

                            resultSw.WriteLine(
                                "<JackedBearing Index=\"" + nearestBearingIndex.ToString(CultureInfo.InvariantCulture)
                                + "\" JackedBearingPosition=\"" + posForNearestBearing.ToString(CultureInfo.InvariantCulture)
                                + "\" BearingLoad=\"       0" + "\" InitialLoad=\"" + loadForNearestBearing.ToString(CultureInfo.InvariantCulture)
                                + "\" />");

                            // Cleared so the result is recorded once per jack. With zero clearance
                            // everywhere, jacking also ends after this pass.
                            recordResultNextCycle = false;

                            if (allBearingsWithZeroClearance)
                            {
                                chosenMagneticReachBottomLast = true;
                            }
                        }

                        // The nearest bearing unloaded in this pass. jackSw is its entry reaction
                        // over the jack load so far, and the offsets record where the jack started
                        // and how far it has lifted. Example: reaction 8000 over jack load 10000
                        // gives 0.8.
                        if (unloadThisCycle)
                        {
                            jackSw = originalReactions[chosenBearingIndex - 1] / jackForceTotal;
                            initOffsetArray[iJ] = unloadForceJack[iJ];
                            newOffsetArray[iJ] = initOffsetArray[iJ] + displacement;
                            unloadThisCycle = false;
                            recordResultNextCycle = true;
                        }

                        // Update the node id to the changed jacking node.
                        var changedGapNode = GetGapNodeRespondingToSpecifiedBearing(solver.GapNodeList, _dataModel.Bearings[iniChosenBearingIndex - 1]);
                        if (changedGapNode != null)
                        {
                            // Update all bearings displacements after jacking.
                            for (var i = 0; i < unloadBearingDisplacements.Count; i++)
                            {
                                var gapNode = GetGapNodeRespondingToSpecifiedBearing(solver.GapNodeList, _dataModel.Bearings[i]);
                                if (gapNode != null)
                                {
                                    // Linear update of bearing displacements and reactions by the
                                    // step, using this pass's per-unit response; the results
                                    // become the base for the next pass.
                                    unloadBearingDisplacements[i] += ((gapNode.Displacement[1, 0] - unloadBearingDisplacements[i]) / 1 * jackUpValue);
                                }
                            }

                            for (var i = 0; i < currentReactions.Count; i++)
                            {
                                currentReactions[i] = bearingReactionForces[i] + (currentDisplacements[i] * jackUpValue);
                            }

                            // bearingReactionForces now refers to the same list as
                            // currentReactions, and jackIniForceRecord likewise takes over the
                            // jakHeight list.
                            bearingReactionForces = currentReactions;

                            // One load and one lift entry per recorded pass, matching the label
                            // added earlier in the pass.
                            jackLoadRecord.Add(jackForceTotal);
                            jackUpRecord.Add(displacement);
                            jackIniForceRecord = jakHeight;

                            // A gap that reached its bottom gets its original stiffness back, and
                            // the bearing leaves the unloaded list.
                            if (chosenBearingGetNegClearance)
                            {
                                changedGapNode.SpringStiffness[0] = originalSpringStiffness[iniChosenBearingIndex - 1];
                                unloadBearings.Remove(iniChosenBearingIndex);
                            }
                            else if (chosenBearingReachTop)
                            {
                                // A top contact before any nearest-bearing result means no load is
                                // measured for this jack, so a zero result with the status is
                                // stored and written.
                                if (!chosenSupportBecomeZeroWhenReachBottom)
                                {
                                    nearestBearingStatus = unloadBearings.Contains(nearestBearingIndex) ? "UnloadedBeforeJacking" : "OtherReachTop";

                                    var posForNearestBearing = _dataModel.Bearings[nearestBearingIndex - 1].Position.ConvertTo(Length.Meter);
                                    if (_dataModel.Bearings[nearestBearingIndex - 1].HasConditionalInput(_oc))
                                    {
                                        posForNearestBearing += _dataModel.Bearings[nearestBearingIndex - 1].conditionalInput![_dataModel.Bearings[nearestBearingIndex - 1].ConditionalInputIndex(_oc)].PositionReactionPointCorrection.ConvertTo(Length.Meter);
                                    }

                                    jackResult.Positions.Add(jackingNode.Coordinate.X);
                                    jackResult.NearestBearingStatus.Add(nearestBearingStatus);
                                    jackResult.NearestBearingPos.Add(posForNearestBearing);
                                    jackResult.NearestBearingLoad.Add(0);
                                    jackResult.JackLoads.Add(0);
                                    jackResult.JackLoadsMelvenix.Add(0);
                                    jackResult.JackCorrFactors.Add(0);
                                    jackResult.JackCorrFactorsMelvenix.Add(0);
                                    jackResult.InitialOffsets.Add(0);
                                    jackResult.NewOffsets.Add(0);

                                    resultSw.WriteLine(
                                        "<Jack Index=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture)
                                        + "\" Position=\"" + jackingNode.Coordinate.X.ToString(CultureInfo.InvariantCulture)
                                        + "\" NearestBearingStatus=\"" + nearestBearingStatus
                                        + "\" JackLoad=\"       0" + "\" JackingLoadMELVENIX=\"       0\" CorrectionFactor=\"       0\" CorrectionFactorMELVENIX=\"       0\" Offset=\"       0\" InitialOffset=\"       0\" JackUp=\"       0"
                                        + "\" />");

                                    resultSw.WriteLine(
                                        "<JackedBearing Index=\"" + nearestBearingIndex.ToString(CultureInfo.InvariantCulture)
                                        + "\" JackedBearingPosition=\"" + posForNearestBearing.ToString(CultureInfo.InvariantCulture)
                                        + "\" BearingLoad=\"       0" + "\" InitialLoad=\"       0" + "\" />");
                                }

                                // Either jacking continues with the bearing's original stiffness
                                // restored and its top limit widened on later passes, or it stops
                                // after this pass.
                                if (jackingNode.CalculateAfterReachTop)
                                {
                                    changedGapNode.SpringStiffness[0] = originalSpringStiffness[iniChosenBearingIndex - 1];
                                    reachTopBearingId = iniChosenBearingIndex;
                                }
                                else
                                {
                                    chosenMagneticReachBottomLast = true;
                                }
                            }
                            else if (!chosenMagneticReachBottom)
                            {
                                // An unloading bearing's gap node gets stiffness 1 and joins the
                                // unloaded list. Later passes then give it infinity in UPMU and
                                // check its gap instead.
                                changedGapNode.SpringStiffness[0] = 1;
                                unloadBearings.Add(iniChosenBearingIndex);

                                // When the nearest bearing unloads on a valid jack, the bearing
                                // reactions at that moment go to the third file. Unloaded bearings
                                // are written as 0, and the jack's own line is placed before the
                                // first bearing with a larger X.
                                if (showResultThisCycle && valid[iJ])
                                {
                                    var unloadAppearForce = false;
                                    for (var i = 0; i < currentReactions.Count; i++)
                                    {
                                        var posStr = shaftOriginalPositions[i].ToString(CultureInfo.InvariantCulture);

                                        if (unloadBearings.Contains(i + 1))
                                        {
                                            currentReactions[i] = 0;
                                        }

                                        var bearingForceStr = currentReactions[i].ToString(CultureInfo.InvariantCulture);
                                        // The written offset adds the conditional thermal, hull
                                        // and correction values to the bearing's vertical offset;
                                        // without conditional input they stay 0.
                                        double temperature = 0, hullCorrection = 0, offsetCorrection = 0;
                                        if (_dataModel.Bearings[i].HasConditionalInput(_oc))
                                        {
                                            temperature = _dataModel.Bearings[i].conditionalInput![_dataModel.Bearings[i].ConditionalInputIndex(_oc)].ThermalExpansionVertical.ConvertTo(Length.Meter);
                                            hullCorrection = _dataModel.Bearings[i].conditionalInput![_dataModel.Bearings[i].ConditionalInputIndex(_oc)].HullDeflection.ConvertTo(Length.Meter);
                                            offsetCorrection = _dataModel.Bearings[i].conditionalInput![_dataModel.Bearings[i].ConditionalInputIndex(_oc)].VerticalOffsetCorrection.ConvertTo(Length.Meter);
                                        }

                                        var offsetStr = (_dataModel.Bearings[i].OffsetVertical.Amount + temperature + hullCorrection + offsetCorrection).ToString(CultureInfo.InvariantCulture);

                                        // Deflection is written with the same text as Offset.
                                        var deltaStr = offsetStr;
                                        if (!unloadAppearForce && shaftOriginalPositions[i] > jackingNode.Coordinate.X)
                                        {
                                            unloadAppearForce = true;
                                            resultSw3.WriteLine(
                                                "<Section Index=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture)
                                                + "\" SupportIndex=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture)
                                                + "\" Position=\"" + jackingNode.Coordinate.X.ToString(CultureInfo.InvariantCulture)
                                                + "\" Load=\"" + jackForceTotal.ToString(CultureInfo.InvariantCulture)
                                                + "\" Deflection=\"" + (0).ToString(CultureInfo.InvariantCulture)
                                                + "\" Offset=\"" + displacement.ToString(CultureInfo.InvariantCulture)
                                                + "\" />");
                                        }

                                        resultSw3.WriteLine(
                                            "<Section Index=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture)
                                            + "\" BearingIndex=\"" + (i + 1).ToString(CultureInfo.InvariantCulture)
                                            + "\" Position=\"" + posStr
                                            + "\" Load=\"" + bearingForceStr
                                            + "\" Deflection=\"" + deltaStr
                                            + "\" Offset=\"" + offsetStr
                                            + "\" />");
                                    }

                                    // If no bearing lies beyond the jack by X, the jack's line
                                    // goes last.
                                    if (!unloadAppearForce)
                                    {
                                        resultSw3.WriteLine(
                                            "<Section Index=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture)
                                            + "\" SupportIndex=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture)
                                            + "\" Position=\"" + jackingNode.Coordinate.X.ToString(CultureInfo.InvariantCulture)
                                            + "\" Load=\"" + jackForceTotal.ToString(CultureInfo.InvariantCulture)
                                            + "\" Deflection=\"" + (0).ToString(CultureInfo.InvariantCulture)
                                            + "\" Offset=\"" + displacement.ToString(CultureInfo.InvariantCulture)
                                            + "\" />");
                                    }

                                    showResultThisCycle = false;
                                }
                            }

                            // Iteration times, end after 50 loops.
                            iteration++;
                            // With magnetic force in play, each recorded pass also checks the
                            // model with the jack released; a singular result or a negative jack
                            // load ends jacking.
                            if ((_dataModel.ConsiderMagneticForce && _dataModel.ReferenceCondition != null && dicMagneticForceNode.Count > 0) & withMagneticForce)
                            {
                                // Set the node to free to get jack load after applying magnetic force.
                                jackingNode.BoundaryCondition[1].UC = BoundaryConditionType.Free;
                                if (!DoubleHelper.AreEqual(originalForceJack[iJ], 0))
                                {
                                    jackingNode.BoundaryCondition[1].SpringStiffness = originalForceJack[iJ];
                                }

                                if (StiffnessMatrixIsSingular(solver, dicMagneticForceNode, withMagneticForce) || jackForceTotal < 0)
                                {
                                    isSingular = true;
                                    chosenMagneticReachBottomLast = true;

                                    // Without a recorded nearest-bearing result, the jack is
                                    // invalid and its curve is discarded. With one, it stays
                                    // valid, and only a negative-load step is dropped.
                                    if (!chosenSupportBecomeZeroWhenReachBottom)
                                    {
                                        valid[iJ] = false;
                                        jackUpRecord.Clear();
                                        jackLoadRecord.Clear();
                                        jackSequenceNameRecord.Clear();
                                        LogWarningIfNotExists(warningLogCannotComplete);
                                        LogWarningIfNotExists(warningLogAbandon);
                                    }
                                    else
                                    {
                                        valid[iJ] = true;
                                        var warningNonBalanceReached = "The jack at position (" + jackPointPosStrInM + " m) calculation process is not completed due to excessively high UPM values at the rotor positions.";
                                        LogWarningIfNotExists(warningNonBalanceReached);

                                        if (jackForceTotal < 0)
                                        {
                                            jackUpRecord.RemoveAt(jackUpRecord.Count - 1);
                                            jackLoadRecord.RemoveAt(jackLoadRecord.Count - 1);
                                            jackSequenceNameRecord.RemoveAt(jackSequenceNameRecord.Count - 1);
                                        }
                                    }
                                }

                                // Restores this pass's forced lift; the next pass replaces it with
                                // its own value.
                                jackingNode.BoundaryCondition[1].UC = BoundaryConditionType.ForcedDisplacement;
                                jackingNode.BoundaryCondition[1].ForcedDisplacement = jackForce;
                                if (!DoubleHelper.AreEqual(originalForceJack[iJ], 0))
                                {
                                    jackingNode.BoundaryCondition[1].SpringStiffness = originalForceJack[iJ];
                                }
                            }

                            // Reaching this limit invalidates the jack and ends its loop.
                            if (iteration > 50)
                            {
                                valid[iJ] = false;
                                chosenMagneticReachBottomLast = true;
                                var warningNotValidCoef = "The jack at position (" + jackPointPosStrInM + " m) calculation process cannot get a valid jack correction factor.";
                                LogWarningIfNotExists(warningNotValidCoef);
                            }
                        }
                    }
                    while (!chosenMagneticReachBottomLast);

                    // Reset the boundary condition of the jacking node.
                    jackingNode.BoundaryCondition[1].UC = BoundaryConditionType.Free;

                    // Curves are written only for valid jacks with at least one step. The header
                    // point announces Mode 2n+1 with one point more than the records, starting at
                    // the origin.
                    if (jackUpRecord.Count > 0 && valid[iJ])
                    {
                        var jackMode1 = (2 * nSection) + 1;
                        var jackX = jackUpRecord.Count + 1;
                        string loadSequence;

                        if (nearestBearingStatus == "UnloadedBeforeJacking")
                        {
                            loadSequence = _dataModel.Bearings[nearestBearingIndex - 1].Description.ToString(CultureInfo.InvariantCulture) + " unloaded";
                        }
                        else
                        {
                            loadSequence = _dataModel.Bearings[nearestBearingIndex - 1].Description.ToString(CultureInfo.InvariantCulture) + " loaded";
                        }

                        // Write the result to XML.
                        resultSw2.WriteLine("<Point JackIndex=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture) + "\" Mode=\"" + jackMode1.ToString() + "\" Points=\"" + jackX.ToString() + "\" X=\"       0\" Y=\"0.0000E+00\" JackSequence=\"" + loadSequence + "\" NearestBearingStatus=\"" + nearestBearingStatus + "\" IsSingular=\"" + isSingular + "\" />");

                        // Write all the jacking record.
                        for (int i = 0; i < jackSequenceNameRecord.Count; i++)
                        {
                            loadSequence = jackSequenceNameRecord[i];
                            // F15 keeps fifteen decimals for each curve point.
                            resultSw2.WriteLine("<Point JackIndex=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture) + "\" X=\"" + jackLoadRecord[i].ToString("F15", CultureInfo.InvariantCulture) + "\" Y=\"" + jackUpRecord[i].ToString("F15", CultureInfo.InvariantCulture) + "\" JackSequence=\"" + loadSequence + "\" />");
                        }

                        // The record lists themselves are stored under the 1-based jack number;
                        // Dictionary.Add throws if that key already exists.
                        jackResult.JackUpSequence.Add(iJ + 1, jackUpRecord);
                        jackResult.JackLoadSequence.Add(iJ + 1, jackLoadRecord);
                        // The second mode is a three-point line: the extrapolated load at zero
                        // lift, the recorded load and lift, and the recorded load at zero lift.
                        jackMode1 = (2 * nSection) + 2;
                        jackX = 3;

                        resultSw2.WriteLine("<Point JackIndex=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture) + "\" Mode=\"" + jackMode1.ToString() + "\" Points=\"" + jackX.ToString() + "\" X=\"" + jackSz.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (0).ToString(CultureInfo.InvariantCulture) + "\" NearestBearingStatus=\"" + nearestBearingStatus + "\"  />");

                        resultSw2.WriteLine("<Point JackIndex=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture) + "\" X=\"" + jackSx.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + jackSy.ToString(CultureInfo.InvariantCulture) + "\"  />");
                        resultSw2.WriteLine("<Point JackIndex=\"" + (iJ + 1).ToString(CultureInfo.InvariantCulture) + "\" X=\"" + jackSx.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (0).ToString(CultureInfo.InvariantCulture) + "\"  />");

                        // Only written jacks advance the section count.
                        nSection++;
                    }
                }
            }
        }

        // The closing tags are written before the using declarations dispose of the streams.
        resultSw.WriteLine("</JackResult>");
        resultSw2.WriteLine("</JackResult>");
        resultSw3.WriteLine("</JackResult>");

        // Entries are false for jacks that were skipped, failed or exceeded the pass limit.
        return valid;
    }
}
