/*
 * Builds the beam finite-element mesh for one shaft element and runs the shaft alignment and
 * whirling/axial vibration calculations. MeshShaft adds interior nodes and load nodes after a
 * shaft's start node, re-sorts the shared node list by X, and appends one Beam per gap between
 * nodes. Each Beam gets a tapered section from GetCrossSection and GetShearFactor and a buoyancy
 * load from GetDistributedBuoyancyLoad. PrepareAlignmentSolver stores the data model and operating
 * condition in _dataModel and _oc, which the buoyancy helper and ConditionResultPath read later.
 * CalculateAlignment runs, in order: preparation, massless-shaft buoyancy warnings, the basic
 * solve and its output, the optional open-shaft solve, then optimization.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.Solver.DoubleHelper;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;
using MathNet.Numerics.LinearAlgebra.Double;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {


        /// <summary>
        /// Reads _oc through GetDistributedBuoyancyLoad, so _oc must already be set, for example by
        /// PrepareAlignmentSolver. The node list and beam list passed in are changed in place.
        /// </summary>
        private void MeshShaft(DataModel dataModel, GALDALOR.NMCP.ShaftAlignment.Model.Shaft shaft
            , double verticalLoadOffset, double verticalLoad, double verticalMoment
            , double distributedLoad
            , GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver.Material material, GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver.Direction directionY
            , List<Node> nodeList, List<Beam> beamList
            , Node nodeOneMm2FwdNode, Node nodeAtCorrectedSupportPosition, Node nodeAtPropellerGravityPosition, Node nodeAtSkfActingPosition = null, double skfMassLoad = 0)
        {
            double totalLength = dataModel.TotalLength;
            // Looks up the shaft's start node with a 1e-6 tolerance on X. If nothing matches, Find
            // returns null and IndexOf returns -1, so the duplicate check below is skipped.
            Node firstNode = nodeList.Find(t => Math.Abs(t.Coordinate.X - shaft.Position.ConvertTo(Length.Meter)) < 0.000001);
            int firstNodeIndex = nodeList.IndexOf(firstNode);
            // The upper bound keeps index+1 inside the list and away from the final node. When two
            // nodes share the start X, the later one becomes the first beam's start node.
            if (firstNodeIndex >= 0 && firstNodeIndex < nodeList.Count - 2)
            {
                var nextNode = nodeList[firstNodeIndex + 1];
                if (Math.Abs(nextNode.Coordinate.X - firstNode.Coordinate.X) < 0.000001)
                    firstNode = nextNode;
            }

            var endNode = nodeList[nodeList.Count - 1];

            // The 1 mm offset shortens the range over which interior nodes are spread, so that
            // range stops 0.001 before the one-millimetre node.
            double getOnmm2Offset = 0;
            if (nodeOneMm2FwdNode != null)
            {
                getOnmm2Offset = 0.001;
                nodeList.Remove(nodeOneMm2FwdNode);
            }

            // endNode and the one-millimetre node are taken out before preCount is read and added
            // back afterwards. This makes them count as new nodes in count at 138, so they join
            // this shaft's beam chain.
            nodeList.Remove(endNode);
            var preCount = nodeList.Count;
            // 没有机加精度或者垂荷长度和元素长度不一致
            if (Math.Abs(verticalLoadOffset) > 0.0001 && Math.Abs(Math.Abs(verticalLoadOffset) - Math.Abs(shaft.Length.Amount)) > 0.0001)
            {
                // Both offsets assume verticalLoadOffset is negative. For example, with length 3
                // and offset -1, aftOffset is 2 and fwdOffset is 1, or 0.999 with the
                // one-millimetre node.
                double fwdOffset = (-verticalLoadOffset) - getOnmm2Offset;
                double aftOffset = shaft.Length.Amount + verticalLoadOffset;
                int fwdSegments = GetPointNumber(totalLength, fwdOffset);
                int aftSegments = GetPointNumber(totalLength, aftOffset);
                // Only interior points are added, i=1..n-2. The segment ends are the start node,
                // the load node and the later forward nodes.
                for (int i = 1; i < aftSegments - 1; i++)
                {
                    var node = new Node(new Coordinate(shaft.Position.Amount + i * aftOffset / (aftSegments - 1), 0.0, 0.0));
                    nodeList.Add(node);
                }
                double addPiston = shaft.PositionFwd.Amount + verticalLoadOffset;
                var addPistonNode = new Node(new Coordinate(addPiston, 0.0, 0.0));
                // Row 1 of ExternalForce carries the vertical load and row 5 the moment, the same
                // rows used in every branch below. The rows are assigned here rather than
                // accumulated, because the node is new.
                addPistonNode.ExternalForce[1, 0] = verticalLoad;
                addPistonNode.ExternalForce[5, 0] = verticalMoment;
                nodeList.Add(addPistonNode);
                for (int i = 1; i < fwdSegments - 1; i++)
                {
                    var node = new Node(new Coordinate(addPiston + i * (fwdOffset) / (fwdSegments - 1), 0.0, 0.0));
                    nodeList.Add(node);
                }
            }
            else
            {
                // This branch runs when the offset is about zero or its magnitude matches the
                // shaft length. In both cases the load goes on an existing node and no separate
                // load node is created.
                var lengthEqual = Math.Abs(Math.Abs(verticalLoadOffset) - Math.Abs(shaft.Length.Amount)) <= 0.0001;

                // optima-14973 optima-12999
                // 垂荷长和找中设置的错一毫米
                // 垂向力放在垂荷长度的最后一个节点
                if (lengthEqual)
                {
                    // An offset whose magnitude equals the shaft length places the load at the
                    // shaft's start node. The load is added to whatever force the node already
                    // holds.
                    firstNode.ExternalForce[1, 0] += verticalLoad;
                    firstNode.ExternalForce[5, 0] += verticalMoment;
                }
                else if (Math.Abs(verticalLoadOffset) <= 0.0001)// 垂荷长度为0,关联找中0.001m
                {
                    // optima-16591 垂荷长为0
                    if (nodeOneMm2FwdNode != null)
                    {
                        nodeOneMm2FwdNode.ExternalForce[1, 0] += verticalLoad;
                        nodeOneMm2FwdNode.ExternalForce[5, 0] += verticalMoment;
                    }
                    else
                    {
                        // With a zero offset and no one-millimetre node, the load sits on the last
                        // node of the original list.
                        endNode.ExternalForce[1, 0] += verticalLoad;
                        endNode.ExternalForce[5, 0] += verticalMoment;
                    }
                }
                // Interior nodes are spread evenly over the shaft length minus any 1 mm offset.
                // For example, with totalLength 50 and length 3.4, GetPointNumber returns 4, which
                // adds nodes at 1/3 and 2/3 of the span.
                int curNum = GetPointNumber(totalLength, shaft.Length.Amount - getOnmm2Offset);
                for (int i = 1; i < curNum - 1; i++)
                {
                    var node = new Node(new Coordinate(shaft.Position.Amount + i * ((shaft.Length.Amount) - getOnmm2Offset) / (curNum - 1), 0.0, 0.0));
                    nodeList.Add(node);
                }
            }

            if (nodeOneMm2FwdNode != null)
            {
                nodeList.Add(nodeOneMm2FwdNode);
            }

            // The corrected support node is dropped when any node already lies within 1e-6 of its
            // X. That existing node then stands in for it.
            if (nodeAtCorrectedSupportPosition != null && !nodeList.Any(n => Math.Abs(n.Coordinate.X - nodeAtCorrectedSupportPosition.Coordinate.X) <= 0.000001))
                nodeList.Add(nodeAtCorrectedSupportPosition);
            if (nodeAtPropellerGravityPosition != null)
            {
                // If a node already sits at the propeller gravity position, only the propeller's
                // vertical force (row 1) is merged into it. No second node is added.
                var findSame = nodeList.FirstOrDefault(t => Math.Abs(t.Coordinate.X - nodeAtPropellerGravityPosition.Coordinate.X) <= 0.000001);
                if (findSame == null)
                    nodeList.Add(nodeAtPropellerGravityPosition);
                else
                    findSame.ExternalForce[1, 0] += nodeAtPropellerGravityPosition.ExternalForce[1, 0];
            }

            nodeList.Add(endNode);
            if (nodeAtSkfActingPosition != null)
            {
                // The SKF node is matched with a wider 1 mm tolerance. A new node has its row 1
                // overwritten with skfMassLoad, while a matched node has skfMassLoad added to what
                // it already carries.
                var findSame = nodeList.FirstOrDefault(t => Math.Abs(t.Coordinate.X - nodeAtSkfActingPosition.Coordinate.X) <= 0.001);
                if (findSame == null)
                {
                    nodeAtSkfActingPosition.ExternalForce[1, 0] = skfMassLoad;
                    nodeList.Add(nodeAtSkfActingPosition);
                }
                else
                {
                    findSame.ExternalForce[1, 0] += skfMassLoad;
                }
            }

            // Sorting is required because the end, support, propeller and SKF nodes were appended
            // after the interior nodes. The beam loop pairs neighbours by position in the list.
            nodeList.Sort((t1, t2) => t1.Coordinate.X.CompareTo(t2.Coordinate.X));
            // count is the number of nodes added since preCount plus one for the start node. Beams
            // are built over the last count entries of the sorted list, which relies on every
            // added node lying forward of the nodes that were there before.
            var count = nodeList.Count - preCount + 1;
            double diaAftOut = shaft.DiameterOuterAft.Amount;
            double diaFwdOut = shaft.DiameterOuterFwd.Amount;
            double diaAftIn = shaft.DiameterInner.Amount;
            // A forward inner diameter of zero means the inner bore keeps the aft value along the
            // whole shaft.
            double diaFwdIn = shaft.DiameterInnerFwd.Amount != 0.0 ? shaft.DiameterInnerFwd.Amount : diaAftIn;
            for (int i = 0; i < count - 1; i++)
            {
                var beg = nodeList[nodeList.Count - count + i];
                if (i == 0)
                {
                    // The first beam starts at firstNode, which may be the later of two nodes that
                    // share the start X.
                    beg = firstNode;
                }
                var end = nodeList[nodeList.Count - count + i + 1];
                double begCoordinateX = beg.Coordinate.X - shaft.Position.Amount;
                double endCoordinateX = end.Coordinate.X - shaft.Position.Amount;

                // Diameters are interpolated linearly from aft to forward. For example, with aft
                // 0.5, fwd 0.4 and length 2, a node 1 m in gets 0.5 - 0.1*1/2 = 0.45.
                double curDiameterOutBeg = diaAftOut - (diaAftOut - diaFwdOut) * begCoordinateX / shaft.Length.Amount;
                double curDiameterOutEnd = diaAftOut - (diaAftOut - diaFwdOut) * endCoordinateX / shaft.Length.Amount;
                double curDiameterInBeg = diaAftIn - (diaAftIn - diaFwdIn) * begCoordinateX / shaft.Length.Amount;
                double curDiameterInEnd = diaAftIn - (diaAftIn - diaFwdIn) * endCoordinateX / shaft.Length.Amount;
                var crossSection = GetCrossSection(curDiameterOutBeg, curDiameterOutEnd, curDiameterInBeg, curDiameterInEnd, material);
                var beamTemp = new Beam(beg, end, crossSection, material, directionY);
                var curDistributedLoadBegin = GetDistributedBuoyancyLoad(shaft, curDiameterOutBeg);
                var curDistributedLoadEnd = GetDistributedBuoyancyLoad(shaft, curDiameterOutEnd);
                // Each beam end carries the uniform distributed load plus the buoyancy load for
                // the outer diameter at that end. On a tapered beam the two ends therefore differ.
                beamTemp.PStart.FY = distributedLoad + curDistributedLoadBegin;
                beamTemp.PEnd.FY = distributedLoad + curDistributedLoadEnd;
                beamList.Add(beamTemp);
            }
        }

        /// <summary>
        /// Returns density times G times the area of a full circle of the outer diameter, so the
        /// inner bore is not subtracted. For example, with a 0.5 diameter in a medium of density
        /// 1025, the result is about 201.2 times G.
        /// </summary>
        private double GetDistributedBuoyancyLoad(GALDALOR.NMCP.ShaftAlignment.Model.Shaft element, double sectionDiameter)
        {
            double buoyancyDensity = 0.0;
            // Only one density applies, because the element's Buoyancy has a single value. If the
            // matching omit flag is set, the density stays zero and no buoyancy load is added.
            if (!_oc.OmitBuoyancy && element.MaterialProperties.Buoyancy == MaterialProperties.BuoyancyEnum.InWater)
            {
                buoyancyDensity = element.MaterialProperties.WaterDensity.Amount;
            }
            if (!_oc.OmitBuoyancyInOil && element.MaterialProperties.Buoyancy == MaterialProperties.BuoyancyEnum.InOil)
            {
                buoyancyDensity = element.MaterialProperties.OilDensity.Amount;
            }

            var curRadius = 0.5 * sectionDiameter;
            return buoyancyDensity * BeamFiniteElementAnalysis.G * Math.PI * Math.Pow(curRadius, 2);
        }

        /// <summary>
        /// Logic based on pQuilt
        /// </summary>
        private static int GetPointNumber(double totalLength, double shaftLength)
        {
            // The target element size is 2% of the total model length.
            var meshSize = 0.02 * totalLength;

            // The result counts points including both ends, with a minimum of 2 and a cap of 6.
            // With mesh size 1, a length of 0.5 gives 2, a length of 3.4 gives 4, and a length of
            // 10 gives 11, which is capped to 6.
            var numSegments = Math.Floor(shaftLength / meshSize) + 1 > 2 ? (int)(shaftLength / meshSize) + 1 : 2;
            if (numSegments > 6)
            {
                numSegments = 6;
            }
            return numSegments;
        }

        private static CrossSection GetCrossSection(double outerDiameterAft, double outerDiameterFwd, double innerDiameterAft, double innerDiameterFwd, BeamFEMSolver.Material material)
        {
            // The shear factor uses diameters averaged over the two beam ends. The section type
            // depends on whether the ends differ.
            var tempDouter = 0.5 * (outerDiameterAft + outerDiameterFwd);
            var tempDInner = 0.5 * (innerDiameterAft + innerDiameterFwd);
            var shearFactor = GetShearFactor(tempDouter, tempDInner, material);

            CrossSection curCrossSection;
            // Ends that match within DoubleHelper's tolerance give a uniform Circular section. Any
            // taper in the inner or outer diameter gives a Cone.
            if (DoubleHelper.AreEqual(outerDiameterAft, outerDiameterFwd) && DoubleHelper.AreEqual(innerDiameterAft, innerDiameterFwd))
                curCrossSection = new Circular(outerDiameterAft, innerDiameterAft, shearFactor);
            else
            {
                curCrossSection = new Cone(outerDiameterAft, innerDiameterAft, outerDiameterFwd, innerDiameterFwd, shearFactor);
            }
            return curCrossSection;
        }

        private static double GetShearFactor(double dOuter, double dInner, BeamFEMSolver.Material material)
        {
            // kappaAlpha is 1 for a solid section (dInner 0) and rises toward 1.5 as the inner
            // diameter approaches the outer. If both diameters are zero the division gives NaN.
            var kappaAlpha = (dOuter * dOuter + dOuter * dInner + dInner * dInner) / (dOuter * dOuter + dInner * dInner);
            var nu = material.Nu;
            // With Poisson ratio 0.3, a solid shaft gives 7.8/8.8 ≈ 0.886. A very thin wall gives
            // about 0.591.
            return 6.0 * (1.0 + nu) / ((7.0 + 6.0 * nu) * kappaAlpha);
        }
        #region Alignment 
        public static bool IsSamePosition(double x1, double x2)
        {
            // Uses the same 1e-6 tolerance that MeshShaft uses to match node coordinates.
            return Math.Abs(x1 - x2) < 0.000001;
        }

        private void PrepareAlignmentSolver(DataModel dataModel, OperatingCondition oc)
        {
            // These fields are stored before validation, so later calls read this model and
            // condition even when the solvers are not prepared.
            _dataModel = dataModel;
            _oc = oc;

            if (IsBasicAlignmentDataCorrect(dataModel, oc))
            {
                PrepareAlignmentSolver(dataModel, oc, out _alignmentBasicData, ref _alignmentBasicSolver, AlignmentAnalysisType.Basic);
                _is2DShaftAlignment = _alignmentBasicSolver.Is2DShaftAlignment;

                // The open-shaft solver is prepared only after valid basic data, and only when the
                // model has an open flange and its own data checks pass.
                if (ModelUtilities.HasOpenFlange(dataModel, oc) && IsOpenShaftAlignmentDataCorrect(dataModel, oc))
                {
                    PrepareAlignmentSolver(dataModel, oc, out _alignmentOpenShaftData, ref _alignmentOpenShaftSolver, AlignmentAnalysisType.OpenShaft);
                }
            }
        }

        private bool HasJacking(DataModel dataModel, OperatingCondition oc)
        {
            var hasJacking = false;
            // Every element is checked without stopping early. The result is true if any element
            // with conditional input for this condition has Jack set.
            foreach (var element in dataModel.ElementsByPosition)
            {
                if (element.HasConditionalInput(oc) && element.conditionalInput[element.ConditionalInputIndex(oc)].Jack)
                {
                    hasJacking = true;
                }
            }
            return hasJacking;
        }

        /// <summary>
        /// Uses _resultFolderBase when it is non-empty and ResultPath otherwise. The condition
        /// index is formatted with the invariant culture so folder names do not depend on locale.
        /// </summary>
        private string ConditionResultPath => Path.Combine(string.IsNullOrEmpty(_resultFolderBase) ? ResultPath : _resultFolderBase, ResultFolderPrefix + _oc.Index.ToString(CultureInfo.InvariantCulture));

        #endregion Alignment 

        #region Whirling Axial Vibration
        /// <summary>
        /// calculation
        /// </summary>
        /// <param name="dataModel"></param>
        /// <param name="oc"></param>
        public void CalculateWhirlingAxialVibration(DataModel dataModel, OperatingCondition oc)
        {
            _dataModel = dataModel;
            var propeller = _dataModel.Propeller;
            // A model with no propeller is treated as having one blade.
            var numberOfBlade = propeller != null ? propeller.NumberOfBlades : 1;
            PrepareWhirlingAxialSolver(oc, _dataModel.FrequencyStepWhirlingAndAxial);
            _whirlingAxialSolver.CalculateWhrilingAxial(numberOfBlade, oc.showCampbellDiagram, oc.OperationSpeed);
            OutputWhirlingAxialResults(ConditionResultPath, oc.showCampbellDiagram, numberOfBlade, oc.OperationSpeed);
        }
        #endregion Whirling Axial Vibration

        private void WeightlessShaftWithBuoyancySetting(DataModel dataModel, OperatingCondition oc)
        {
            // Elements with zero or negative density that are marked for water or oil buoyancy
            // correction are collected separately. Each group gets its own warning.
            var weightlessShaftToWater = dataModel.Elements.Where(shaft => shaft.Density.Amount <= 0 && shaft.BuoyancyCorrection == MaterialProperties.BuoyancyEnum.InWater).ToList();
            var weightlessShaftToOil = dataModel.Elements.Where(shaft => shaft.Density.Amount <= 0 && shaft.BuoyancyCorrection == MaterialProperties.BuoyancyEnum.InOil).ToList();

            ShowWeightlessShaftBuoyancyWarning(weightlessShaftToWater, oc, _buoyancyMedium[0]);
            ShowWeightlessShaftBuoyancyWarning(weightlessShaftToOil, oc, _buoyancyMedium[1]);
        }

        private void ShowWeightlessShaftBuoyancyWarning(List<GALDALOR.NMCP.ShaftAlignment.Model.Shaft> shafts, OperatingCondition oc, string buoyancy)
        {
            // && binds tighter than ||, so the warning is suppressed only when the medium string
            // matches the label whose omit flag is set. Index 0 pairs with OmitBuoyancy and index
            // 1 with OmitBuoyancyInOil.
            if (buoyancy == _buoyancyMedium[0] && oc.OmitBuoyancy || buoyancy == _buoyancyMedium[1] && oc.OmitBuoyancyInOil)
                return;

            if (shafts != null && shafts.Count() > 0)
            {
                // Names are trimmed and de-duplicated. Two distinct names produce "elements A, B
                // are", and one name produces "element A is".
                var names = shafts.Select(shaft => shaft.Name.Trim()).Distinct().ToList();
                var strnames = string.Join(", ", names);
                var strElement = names.Count > 1 ? "elements " : "element ";
                var strCorresponding = names.Count > 1 ? " are " : " is ";
                var warningMessage = $"Massless shaft " + strElement + strnames + strCorresponding + $"buoyancy in {buoyancy}";
                _logger.Log(warningMessage, LogCategory.Warning);
            }
        }

        #region Calculation
        /// <summary>
        /// Calculation 
        /// </summary>
        /// <param name="dataModel"></param>
        /// <param name="oc"></param>
        public void CalculateAlignment(DataModel dataModel, OperatingCondition oc)
        {
            // The reference flag is read before preparation, then passed to both the basic solve
            // and its output.
            bool isReferenceCondition = dataModel.IsReferenceCondition(oc);
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            PrepareAlignmentSolver(dataModel, oc);
            // Nothing else runs without a basic solver. Optimization still runs after the basic
            // step even when that step did not converge.
            if (AlignmentBasicSolver != null)
            {
                WeightlessShaftWithBuoyancySetting(dataModel, oc);
                CalculateAlignmentBasic(isReferenceCondition);
                OutputAlignmentBasicResults(_alignmentBasicSolver, dataModel.IsCalculateWithRIN, isReferenceCondition);
                stopwatch.Stop();
                stopwatch.Start();
                if (AlignmentOpenShaftSolver != null)
                {
                    CalculateAlignmentOpenShaft();
                    OutputAlignmentOpenShaftResutls(_alignmentOpenShaftSolver);
                }
                stopwatch.Stop();
                stopwatch.Start();
                CalculateAlignmentOptimization();
                stopwatch.Stop();
            }
        }

        private void CalculateAlignmentOpenShaft()
        {
            // Analysis runs only if Initialize succeeds. A failed initialization passes without a
            // log message.
            if (AlignmentOpenShaftSolver != null && AlignmentOpenShaftSolver.Initialize())
            {
                AlignmentOpenShaftSolver.Analysis();

                // In a 2D alignment a non-converged result stops here, so the magnetic-force step
                // is skipped. Otherwise the magnetic-force step below can still run.
                if (!AlignmentOpenShaftSolver.IsConvergence && AlignmentOpenShaftSolver.Is2DShaftAlignment)
                {
                    _logger.Log($"Open shaft calculation fails to convergence.", LogCategory.Error);
                    _logger.Log($"At least one bearing has zero or negative load. Please check the model.", LogCategory.Error);
                    return;
                }
                // The magnetic-force recalculation also needs a reference condition in the data
                // model.
                if (_dataModel.ConsiderMagneticForce && _dataModel.ReferenceCondition != null)
                {
                    CalculateAlignmentConsideringMagneticForce(AlignmentOpenShaftSolver, AlignmentAnalysisType.OpenShaft);
                }
            }
        }

        private void CalculateAlignmentBasic(bool isReferenceCondition = false)
        {
            if (AlignmentBasicSolver.Initialize())
            {
                AlignmentBasicSolver.Analysis();
                // IsConvergence is published before the result is checked, so callers see the
                // outcome even on the failure paths.
                IsConvergence = AlignmentBasicSolver.IsConvergence;
                if (!AlignmentBasicSolver.IsConvergence)
                {
                    _logger.Log($"Shaft alignment calculation fails to converge.", LogCategory.Error);

                    if (AlignmentBasicSolver.Is2DShaftAlignment)
                    {
                        _logger.Log($"At least one bearing has zero or negative load. Please check the model.", LogCategory.Error);
                        return;
                    }
                }
                else
                {
                    // The magnetic-force recalculation runs only after a converged basic solve,
                    // and only when a reference condition exists.
                    if (_dataModel.ConsiderMagneticForce && _dataModel.ReferenceCondition != null)
                    {
                        CalculateAlignmentConsideringMagneticForce(AlignmentBasicSolver, AlignmentAnalysisType.Basic);
                        return;
                    }
                }

            }
            else
            {
                _logger.Log("Shaft alignment solver fails to initialize.", LogCategory.Error);
            }
        }
        #endregion Calculation
    }
}
