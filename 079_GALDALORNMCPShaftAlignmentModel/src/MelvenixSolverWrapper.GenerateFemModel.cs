/*
 * Builds the beam finite element model of a shaft line for one operating condition and hands it to
 * a new BeamFiniteElementAnalysis. PrepareAlignmentSolver first collects bearing positions in
 * millimetres, plus extra gravity acting points for gap-sag shrink fits and for a propeller mass
 * with a gravity offset. It then walks ElementsByPosition in order, appending nodes and beams for
 * each shaft, flange, spacer ring, joint or shrink fit and writing loads into the nodes'
 * ExternalForce entries. Next, each bearing becomes a NodeWithRadialGap that replaces the mesh
 * node at its position, both in the node list and in every beam that referenced that node.
 * Finally, degrees of freedom are released and the solver is constructed from the finished lists.
 */
using System.Collections.Generic;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using MathNet.Numerics.LinearAlgebra.Double;
using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        #region Generate FEM model

        /// <summary>
        /// alignmentData is always replaced by a fresh FemData, and alignmentSolver is only
        /// assigned at the end, so the incoming solver value is never read. Most element branches
        /// take the last node in NodeList as the aft end of their first beam, so the order in which
        /// nodes are appended matters. Bearing conditional inputs are looked up with the instance
        /// field _oc, while the other conditional inputs use the oc parameter.
        /// </summary>
        private void PrepareAlignmentSolver(DataModel dataModel, OperatingCondition oc, out FemData alignmentData, ref BeamFiniteElementAnalysis alignmentSolver, AlignmentAnalysisType type)
        {
            // Every node and beam built below goes into this object's NodeList and BeamList, and
            // the solver is later built from exactly these two lists.
            alignmentData = new FemData();
            // The same Direction instance is passed to every Beam and JointBeam created in this
            // method.
            var direction = new Direction(0, 1, 0);

            //create first node
            alignmentData.NodeList.Add(new Node { Coordinate = new Coordinate(dataModel.ElementsByPosition[0].Position.Amount, 0, 0) });

            // i is only ever decremented, once for each element that has a temporary support, and
            // becomes the Id of that support's NodeWithRadialGap; the first such support gets -1,
            // the next -2.
            int i = 0;
            // Holds, in millimetres, each bearing position plus each nonzero
            // reaction-point-corrected position; the shaft branch checks it to keep load nodes off
            // support nodes.
            List<double> supportPositions = new List<double>();
            // Only corrected positions go here; a shaft element that contains one strictly inside
            // its span gets an extra node there, which the bearing loop later finds through
            // rpcOffset.
            List<double> additionalNodePositions = new List<double>(); //For added node due to bearing reactionPointCorrection

            List<ShrinkFit> shrinkFits;
            Dictionary<double, double> shrinkFitGravityActingPoints;
            Dictionary<double, double> propellerGravityActingPoints;

            //foreach bearing add position to list
            foreach (var bearing in dataModel.Bearings)
            {
                // Example: a bearing at 4000 mm with a correction of -150 mm adds 4000 and 3850 to
                // supportPositions and adds 3850 to additionalNodePositions.
                supportPositions.Add(bearing.Position.ConvertTo(Length.Millimeter));
                if (bearing.HasConditionalInput(_oc))
                {
                    // This reads the same PositionReactionPointCorrection that the bearing loop
                    // later uses as rpcOffset in metres, so the extra node and the bearing's
                    // corrected node line up.
                    double supportCorrection = bearing.conditionalInput[bearing.ConditionalInputIndex(_oc)].PositionReactionPointCorrection.ConvertTo(Length.Millimeter);
                    // A zero correction adds nothing beyond the nominal bearing position.
                    if (supportCorrection != 0.0)
                    {
                        supportPositions.Add(bearing.Position.ConvertTo(Length.Millimeter) + supportCorrection);
                        additionalNodePositions.Add(bearing.Position.ConvertTo(Length.Millimeter) + supportCorrection);
                    }
                }
            }
            // The list is used here only for open-shaft analysis; the ShrinkFit branch in the
            // element loop computes its own weights again.
            shrinkFits = dataModel.GetShrinkFits();
            // this dictionary is used to gather the position of the attached concentrated mass force possibly required by the finite element analysis
            shrinkFitGravityActingPoints = new Dictionary<double, double>();
            // Gap-sag shrink fit forces are only gathered for open-shaft analysis, and the
            // null-conditional count makes a null list skip the block.
            if (type == AlignmentAnalysisType.OpenShaft && shrinkFits?.Count > 0)
            {
                foreach (var shrinkFit in shrinkFits)
                {
                    if (shrinkFit.HasConditionalInput(oc))
                    {
                        if (shrinkFit.ConditionalInput[shrinkFit.ConditionalInputIndex(oc)].GapSag)
                        {
                            double skfGravityForce;
                            double skfActingPoint;
                            // The acting point returned here is later compared after multiplying
                            // by 1000 against millimetre positions, so it is in metres while
                            // supportPositions is in millimetres.
                            CalculateSkfGravityMass(shrinkFit, out skfGravityForce, out skfActingPoint);
                            // Do not add the shrink fit attached concentrated mass force to the added concentrated forces list. 
                            // The attached concentrated mass force is calculated in the finite element analysis and 
                            // has to be removed to avoid applying the corresponding force twice.
                            if (shrinkFit.MassConcentrated?.Amount > 0)
                            {
                                skfGravityForce += -shrinkFit.MassConcentrated.Amount * BeamFiniteElementAnalysis.G;
                            }
                            // Acting points of zero or less are dropped. If two shrink fits share
                            // an acting point, only the first one's force is kept, because the key
                            // already exists when the second arrives.
                            if (skfActingPoint > 0 && !shrinkFitGravityActingPoints.ContainsKey(skfActingPoint))
                            {
                                shrinkFitGravityActingPoints.Add(skfActingPoint, skfGravityForce);
                            }
                        }
                    }
                }
            }

            // to support the calculation of propeller gravity result ...
            // this dictionary is used to gather the propeller mass concentrated force
            propellerGravityActingPoints = new Dictionary<double, double>();
            // At most one propeller shaft is read, so this dictionary holds at most one entry.
            var ps = dataModel.GetPropellerShaft();
            if (ps != null)
            {
                if (ps.Propeller != null)
                {
                    // the propeller concentrated mass is applied on the propeller shaft node at FWD end if entered ...
                    double propellerForce = -ps.Propeller.MassInAir.ConvertTo(Mass.Kilogram) * BeamFiniteElementAnalysis.G;

                    if (ps.HasConditionalInput(oc))
                    {
                        // A positive MassInWater for this condition replaces the in-air value;
                        // zero or negative keeps the in-air force.
                        if (ps.conditionalInput[ps.ConditionalInputIndex(oc)].MassInWater.Amount > 0)
                        {
                            propellerForce = -ps.conditionalInput[ps.ConditionalInputIndex(oc)].MassInWater.ConvertTo(Mass.Kilogram) * BeamFiniteElementAnalysis.G;
                        }

                        // The conditional-input index is looked up again on each access; it is the
                        // same entry used for MassInWater just above.
                        var gravityOffset = ps.conditionalInput[ps.ConditionalInputIndex(oc)].GravityOffset.ConvertTo(Length.Millimeter);
                        // An acting point is only recorded when GravityOffset is nonzero. With no
                        // entry, the shaft loop instead adds the propeller force to the owning
                        // element's concentrated gravity.
                        if (gravityOffset != 0.0)
                        {
                            // The key is in millimetres: PositionFwd 8000 mm with GravityOffset
                            // -600 mm gives 7400 mm, which the shaft branch later turns into a
                            // node at 7.4 after dividing by 1000.
                            var offset = ps.PositionFwd.ConvertTo(Length.Millimeter) + gravityOffset;
                            propellerGravityActingPoints.Add(offset, propellerForce);
                        }
                    }
                }
            }

            //foreach element
            foreach (Shaft element in dataModel.ElementsByPosition)
            {
                //set material properties
                var material = Material.Steel;
                // Elements without MaterialProperties use the values of Material.Steel; otherwise
                // E, density and shear modulus are taken from the element's amounts.
                if (element.MaterialProperties != null)
                {
                    material.E = element.MaterialProperties.ElasticModulus.Amount;
                    material.Density = element.MaterialProperties.Density.Amount;
                    material.G = element.MaterialProperties.ShearModulus.Amount;
                }

                #region a lot of intializations

                // All loads start at zero, so an element with no conditional input for this
                // condition contributes only its own gravity and buoyancy.
                double externalLoadVertical = 0;
                double externalLoadHorizontal = 0;
                double externalMomentVertical = 0;
                double externalMomentHorizontal = 0;
                double distributedLoadVertical = 0;
                double concentratedForce = 0;
                double tsOffset = 0;

                //Buoyancy transfoms negative distributed load to FEM
                double aftDistributedBuoyancyLoad = GetDistributedBuoyancyLoad(element, element.DiameterOuterAft.Amount);
                double fwdDistributedBuoyancyLoad = GetDistributedBuoyancyLoad(element, element.DiameterOuterFwd.Amount);

                bool withTs = false;
                double tsPositiveMaximumShift = 0;
                bool hasPropellerGravityOffset = false;

                //Add propeller to last element
                if (element.Propeller != null)
                {
                    // When the propeller has a gravity acting point, its force is kept out of this
                    // element's loads because it is applied on propellerGravityCenterNode.
                    // Otherwise it is computed here in the same way as before the loop.
                    if (propellerGravityActingPoints.Count > 0)
                    {
                        hasPropellerGravityOffset = true;
                        concentratedForce = 0.0;
                    }
                    else
                    {
                        hasPropellerGravityOffset = false;
                        concentratedForce = -element.Propeller.MassInAir.ConvertTo(Mass.Kilogram) * BeamFiniteElementAnalysis.G;

                        // Without conditional input for this condition, the in-air force computed
                        // above stays in place.
                        if (element.HasConditionalInput(oc))
                        {
                            if (element.conditionalInput[element.ConditionalInputIndex(oc)].MassInWater.Amount > 0)
                            {
                                concentratedForce = -element.conditionalInput[element.ConditionalInputIndex(oc)].MassInWater.ConvertTo(Mass.Kilogram) * BeamFiniteElementAnalysis.G;
                            }
                        }
                    }
                }

                //load attachment to element
                if (element.HasConditionalInput(oc))
                {
                    // Vertical and horizontal loads, the horizontal moment and the distributed
                    // load take the opposite sign of their input, while the vertical moment keeps
                    // its entered sign.
                    externalLoadVertical = -element.conditionalInput[element.ConditionalInputIndex(oc)].ExternalLoadVertical.Amount;
                    externalLoadHorizontal = -element.conditionalInput[element.ConditionalInputIndex(oc)].ExternalLoadHorizontal.Amount;
                    externalMomentVertical = element.conditionalInput[element.ConditionalInputIndex(oc)].ExternalMomentVertical.Amount;
                    externalMomentHorizontal = -element.conditionalInput[element.ConditionalInputIndex(oc)].ExternalMomentHorizontal.Amount;
                    distributedLoadVertical = -element.conditionalInput[element.ConditionalInputIndex(oc)].DistributedLoadVertical.Amount;
                    // tsOffset is measured from the element's forward end in metres; later checks
                    // multiply it by 1000 to compare with millimetre supports, and the flange
                    // branch places a node at PositionFwd plus tsOffset.
                    tsOffset = element.conditionalInput[element.ConditionalInputIndex(oc)].ExternalForceOffset.Amount;

                    if (element.conditionalInput[element.ConditionalInputIndex(oc)].TemporarySupport)
                    {
                        withTs = true;
                        // This value is later passed in the same argument position as a bearing's
                        // vertical offset when the support node is built.
                        tsPositiveMaximumShift = element.conditionalInput[element.ConditionalInputIndex(oc)].TemporarySupportOffset.Amount;

                        i--; //trick! to go back to add the support
                    }
                }
                // Despite the name, this is the force from the element's own MassConcentrated.
                // gravity adds the propeller force only when the propeller has no separate acting
                // node; for example, 500 kg of element mass and a 20000 kg propeller without
                // offset give -20500·G.
                var sumPropellerGravityForce = -element.MassConcentrated.Amount * BeamFiniteElementAnalysis.G;
                var gravity = hasPropellerGravityOffset ? sumPropellerGravityForce : sumPropellerGravityForce + concentratedForce;

                // previousNode is the last node appended so far. It must be read before this
                // element adds nodes, because the non-shaft branches start their first beam from
                // it.
                var previousNode = alignmentData.NodeList[alignmentData.NodeList.Count - 1];
                #endregion a lot of intializations

                // These are exact type checks, so an element whose runtime type is none of Shaft,
                // Flange, Spacerring or Joint, and is not a ShrinkFit, adds no nodes or beams.
                if (element.GetType() == typeof(Shaft))
                {
                    Shaft shaft = element;

                    // This is the forward-end node of the shaft element; in open-shaft analysis
                    // with a temporary support, it is replaced by a radial-gap node.
                    Node startNode = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount, 0, 0) };

                    if (type == AlignmentAnalysisType.OpenShaft)
                    {
                        if (withTs)
                        {
                            // The temporary support is a NodeWithRadialGap with zero curvature,
                            // rigid stiffness in both directions, tsPositiveMaximumShift as
                            // vertical offset and zero horizontal offset. The arguments follow the
                            // same order as the bearing nodes built after the loop.
                            startNode = new NodeWithRadialGap(new Coordinate(element.PositionFwd.Amount, 0, 0), 0, CoordinateAxis.X, NodeBoundaryCondition.RigidStiffness, NodeBoundaryCondition.RigidStiffness, tsPositiveMaximumShift, 0)
                            {
                                Id = i
                            };
                        }
                    }
                    Node lastShaftNode = null;
                    // Both flags require a vertical load or moment: isConcentrated means the load
                    // acts at the forward end (zero offset), and isConcentratedLoad means it acts
                    // inside the element (nonzero offset).
                    bool isConcentrated = (Math.Abs(externalLoadVertical) > 0 || Math.Abs(externalMomentVertical) > 0) && Math.Abs(tsOffset) <= 0;
                    bool isConcentratedLoad = (Math.Abs(externalLoadVertical) > 0 || Math.Abs(externalMomentVertical) > 0) && Math.Abs(tsOffset) > 0;


                    // When a load sits at the forward end and that end coincides with a support
                    // within 1e-5 mm, the loads go on a separate node 1 mm aft. The bearing loop
                    // replaces the support's node without copying its ExternalForce, so loads
                    // placed on it would be lost. Example: PositionFwd 6.0 and a bearing at 6000
                    // mm give a load node at 5.999.
                    if (Math.Abs(sumPropellerGravityForce) > 0 || Math.Abs(externalLoadHorizontal) > 0 || Math.Abs(externalMomentHorizontal) > 0 || isConcentrated)
                    {
                        foreach (var item in supportPositions)
                        {
                            if (Math.Abs(shaft.PositionFwd.ConvertTo(Length.Millimeter) - item) < 0.00001)
                            {
                                lastShaftNode = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount - 0.001, 0, 0) };
                                break;
                            }
                        }
                    }

                    // If the offset load point lands on a support, tsOffset is moved by 1 mm.
                    // Example: with Length 2.5 m, tsOffset 0.8 becomes 0.799. Once the offset is
                    // within 2 mm of the length (2.498 or more), 0.001 is added instead.
                    if (isConcentratedLoad)
                    {
                        foreach (var support in supportPositions)
                        {
                            if (Math.Abs(shaft.PositionFwd.ConvertTo(Length.Millimeter) - Math.Abs(tsOffset) * 1000.0 - support) < 0.00001)
                            {
                                if (Math.Abs(tsOffset) < shaft.Length.ConvertTo(Length.Meter) - 0.002)
                                {
                                    tsOffset = tsOffset - 0.001;
                                }
                                else
                                {
                                    tsOffset = tsOffset + 0.001;
                                }
                                break;
                            }
                        }
                    }

                    //Check whether the concentrated load is actured at bearing or the shaft node located in the middle of two bearings
                    if (lastShaftNode != null)
                    {
                        // Horizontal load, horizontal moment and gravity go on lastShaftNode when
                        // it exists, otherwise on the forward node. The vertical load and moment
                        // are passed to MeshShaft instead.
                        lastShaftNode.ExternalForce[2, 0] = externalLoadHorizontal;
                        lastShaftNode.ExternalForce[4, 0] = externalMomentHorizontal;
                        lastShaftNode.ExternalForce[1, 0] = gravity;
                        // lastShaftNode is appended before startNode, so the node list keeps
                        // increasing X.
                        alignmentData.NodeList.Add(lastShaftNode);
                    }
                    else
                    {
                        startNode.ExternalForce[2, 0] = externalLoadHorizontal;
                        startNode.ExternalForce[4, 0] = externalMomentHorizontal;
                        startNode.ExternalForce[1, 0] = gravity;
                    }

                    //check if the node is on the additional node position - based on shrink fit or bearing reaction point correction
                    Node additionalNode = null;
                    // Both bounds are in millimetres to match additionalNodePositions.
                    double elementPosition = shaft.Position.ConvertTo(Length.Millimeter);
                    double elementPositionFwd = shaft.PositionFwd.ConvertTo(Length.Millimeter);
                    foreach (var additionalPosition in additionalNodePositions)
                    {
                        // The test is strict at both ends, so a corrected position exactly at an
                        // element end gets no new node here; only the first matching position is
                        // used per element.
                        if (additionalPosition > elementPosition && additionalPosition < elementPositionFwd)
                        {
                            additionalNode = new Node { Coordinate = new Coordinate(additionalPosition / 1000.0, 0, 0) };//additional node from bearing reaction point correction
                            break;
                        }
                    }

                    Node additionalGroupNode = null;
                    // This stays 0 when no shrink fit acting point falls inside this element, and
                    // is passed to MeshShaft unchanged.
                    double shrinkFitMassForce = 0;
                    // by convention in the shrinkFitGravityActingPoints dictionary the skfActingPoint is always > 0
                    // skip skfActingPoint = 0
                    if (shrinkFitGravityActingPoints.Count > 0)
                    {
                        foreach (var pair in shrinkFitGravityActingPoints)
                        {
                            double skfActingPoint = pair.Key;
                            double skfGravityForce = pair.Value;

                            // Both sides are rounded to 6 decimals in millimetres. The range is
                            // inclusive at both ends, so a point on a shared boundary goes to the
                            // first element that reaches it and is then removed.
                            double pairSkfActingPointRounded = Math.Round(skfActingPoint * 1000.0, 6);

                            // check if the nearest FWD side node is the one attached to the shrink fit ...
                            if (skfActingPoint > 0 && Math.Round(elementPositionFwd, 6) >= pairSkfActingPointRounded && Math.Round(elementPosition, 6) <= pairSkfActingPointRounded)
                            {
                                shrinkFitMassForce = skfGravityForce;
                                // FirstOrDefault returns 0 when no support lies within 1e-5 mm, so
                                // the positive test means a support was found; a support at
                                // exactly 0 counts as no match.
                                var existingNodePosition = supportPositions.FirstOrDefault(position => Math.Abs(skfActingPoint * 1000.0 - position) < 0.00001);
                                if (existingNodePosition > 0)
                                {
                                    // If the support is more than 2 mm forward of the element's
                                    // aft end, the node goes 1.5 mm aft of the point, otherwise
                                    // 1.5 mm forward. Example: point 4.0, element start 3000 mm,
                                    // support 4000 mm gives a node at 3.9985.
                                    if (existingNodePosition > elementPosition + 2.0)
                                    {
                                        additionalGroupNode = new Node { Coordinate = new Coordinate(skfActingPoint - 0.0015, 0, 0) };
                                    }
                                    else
                                    {
                                        additionalGroupNode = new Node { Coordinate = new Coordinate(skfActingPoint + 0.0015, 0, 0) };
                                    }
                                }
                                else
                                {
                                    // With no support at the acting point, the node sits exactly
                                    // on it.
                                    additionalGroupNode = new Node { Coordinate = new Coordinate(skfActingPoint, 0, 0) };
                                }
                                // remove the concentrated mass force already processed ...
                                shrinkFitGravityActingPoints.Remove(skfActingPoint);
                                // Removing the entry and breaking at once ends the enumeration
                                // before the modified dictionary is advanced, which would throw.
                                // It also means each acting point is consumed by one element only.
                                break;
                            }
                        }
                    }

                    // get the propeller gravity acting point if any ...
                    Node propellerGravityCenterNode = null;
                    if (propellerGravityActingPoints != null)
                    {
                        if (propellerGravityActingPoints.Count > 0)
                        {
                            foreach (var pair in propellerGravityActingPoints)
                            {
                                double propellerGravityActingPoint = pair.Key;
                                double propellerGravityForce = pair.Value;

                                // The propeller acting point is in millimetres and the range is
                                // half-open, so a point on a boundary belongs to the element that
                                // starts there. Unlike the shrink fit entries, this entry is not
                                // removed.
                                if (Math.Round(propellerGravityActingPoint, 6) >= Math.Round(elementPosition, 6) && Math.Round(propellerGravityActingPoint, 6) < Math.Round(elementPositionFwd, 6))
                                {
                                    // The key is converted to metres, and the node carries the
                                    // whole propeller force computed before the loop.
                                    propellerGravityCenterNode = new Node { Coordinate = new Coordinate(propellerGravityActingPoint / 1000.0, 0, 0) };
                                    propellerGravityCenterNode.ExternalForce[1, 0] = propellerGravityForce;
                                    break;
                                }
                            }
                        }
                    }

                    //add fwd node
                    alignmentData.NodeList.Add(startNode);
                    // startNode is appended before MeshShaft is called with the lists and the
                    // optional extra nodes. Each extra node is null when unused, and
                    // shrinkFitMassForce is 0 when no acting point matched.
                    MeshShaft(dataModel, shaft, tsOffset, externalLoadVertical, externalMomentVertical, distributedLoadVertical, material, direction, alignmentData.NodeList, alignmentData.BeamList, lastShaftNode, additionalNode, propellerGravityCenterNode, additionalGroupNode, shrinkFitMassForce);
                }
                else if (element.GetType() == typeof(Flange))
                {
                    Flange flange = element as Flange;
                    // This is the flange's forward node; in open-shaft analysis with a temporary
                    // support, it is replaced by a radial-gap node using the same constructor
                    // arguments as the shaft branch.
                    Node currentNode = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount, 0, 0) };

                    #region addNode
                    if (type == AlignmentAnalysisType.OpenShaft)
                    {
                        if (withTs)
                        {
                            currentNode = new NodeWithRadialGap(new Coordinate(element.PositionFwd.Amount, 0, 0), 0, CoordinateAxis.X, NodeBoundaryCondition.RigidStiffness, NodeBoundaryCondition.RigidStiffness, tsPositiveMaximumShift, 0)
                            {
                                Id = i
                            };
                        }
                    }
                    #endregion addNode
                    //add fwd node
                    if (flange != null)
                    {
                        // The flange is modelled as one circular beam of its aft outer diameter
                        // and inner diameter, with a shear factor computed from those same
                        // diameters.
                        var flangeShearFactor = GetShearFactor(flange.DiameterOuterAft.Amount, flange.DiameterInner.Amount, material);
                        CrossSection element1Crosssec = new Circular(flange.DiameterOuterAft.Amount, flange.DiameterInner.Amount, flangeShearFactor);
                        var flangeBeam = new Beam(previousNode, currentNode, element1Crosssec, material, direction);
                        currentNode.ExternalForce[2, 0] = externalLoadHorizontal;
                        currentNode.ExternalForce[4, 0] = externalMomentHorizontal;
                        // The distributed load varies from the aft value at PStart to the forward
                        // value at PEnd, and each end includes buoyancy.
                        flangeBeam.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                        flangeBeam.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                        #region concentratedLoad
                        // The vertical load is placed according to tsOffset. An offset equal to
                        // the element length (within 1e-4) puts it on the aft node, a zero offset
                        // puts it on the forward node, and any other offset splits the beam at a
                        // new node. Gravity always goes on the forward node.
                        if (Math.Abs(Math.Abs(tsOffset) - Math.Abs(element.Length.Amount)) <= 0.0001)
                        {
                            // These values are added to previousNode's existing forces, so they
                            // combine with whatever the previous element left on its forward node.
                            previousNode.ExternalForce[1, 0] = previousNode.ExternalForce[1, 0] + externalLoadVertical;
                            previousNode.ExternalForce[5, 0] = previousNode.ExternalForce[5, 0] + externalMomentVertical;
                            currentNode.ExternalForce[1, 0] = currentNode.ExternalForce[1, 0] + gravity;
                        }
                        else if (Math.Abs(tsOffset) <= 0.0001)
                        {
                            currentNode.ExternalForce[1, 0] = currentNode.ExternalForce[1, 0] + externalLoadVertical + gravity;
                            currentNode.ExternalForce[5, 0] = currentNode.ExternalForce[5, 0] + externalMomentVertical;
                        }
                        else
                        {
                            currentNode.ExternalForce[1, 0] = gravity;
                            // Example: PositionFwd 10.20 and tsOffset -0.05 give a load node at
                            // 10.15. beam1 then covers previousNode to 10.15, and flangeBeam
                            // covers 10.15 to 10.20, both with the same section and distributed
                            // load.
                            var node = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount + tsOffset, 0, 0) };
                            node.ExternalForce[1, 0] = externalLoadVertical;
                            node.ExternalForce[5, 0] = externalMomentVertical;
                            var beam1 = new Beam(previousNode, node, element1Crosssec, material, direction);
                            beam1.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beam1.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                            // Reassigning the start node shortens flangeBeam to the forward
                            // segment. The split node is appended before currentNode, so the list
                            // stays ordered for negative offsets.
                            flangeBeam.StartNode = node;
                            alignmentData.NodeList.Add(node);
                            alignmentData.BeamList.Add(beam1);
                        }
                        #endregion concentratedLoad
                        alignmentData.NodeList.Add(currentNode);
                        alignmentData.BeamList.Add(flangeBeam);
                    }

                    if (type == AlignmentAnalysisType.OpenShaft && flange != null)
                    {
                        // An open-shaft flange with gap sag gets a second node at the same X when
                        // no spacer ring lies between it and the next flange.
                        if (flange.HasConditionalInput(oc) && flange.ConditionalInput[flange.ConditionalInputIndex(oc)].GapSag)
                        {
                            bool isBetweenFlange = true;
                            // This finds the first flange after this one in ElementsByPosition
                            // order; a spacer ring between the two flanges suppresses the extra
                            // node.
                            var nextFlange = dataModel.ElementsByPosition.OfType<Flange>().FirstOrDefault(s => s.Position > flange.Position);
                            if (nextFlange != null)
                            {
                                var spacerRing = dataModel.ElementsByPosition.OfType<Spacerring>().FirstOrDefault(s => s.Position > flange.Position && s.Position < nextFlange.Position);
                                if (spacerRing != null)
                                {
                                    isBetweenFlange = false;
                                }
                            }
                            if (isBetweenFlange)
                            {
                                // No beam attaches to this node here. It becomes the last node in
                                // the list, so the next element reads it as previousNode, and
                                // beams built from previousNode start here rather than at the
                                // flange's forward node.
                                Node singleNode = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount, 0, 0) };
                                alignmentData.NodeList.Add(singleNode);
                            }
                        }
                    }
                }
                else if (element.GetType() == typeof(Spacerring))
                {
                    Spacerring spacerring = element as Spacerring;
                    Node currentNode = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount, 0, 0) };
                    // The spacer ring's forward node is appended before its beam is created.
                    alignmentData.NodeList.Add(currentNode);
                    //add fwd node
                    if (spacerring != null)
                    {
                        var shearFactor = GetShearFactor(spacerring.DiameterOuterAft.Amount, spacerring.DiameterInner.Amount, material);
                        CrossSection element1Crosssec = new Circular(spacerring.DiameterOuterAft.Amount, spacerring.DiameterInner.Amount, shearFactor);
                        var beam = new Beam(previousNode, currentNode, element1Crosssec, material, direction);
                        alignmentData.BeamList.Add(beam);
                        // All loads, including the vertical load and moment, go directly on the
                        // forward node, and no offset handling applies.
                        currentNode.ExternalForce[1, 0] = gravity + externalLoadVertical;
                        currentNode.ExternalForce[2, 0] = externalLoadHorizontal;
                        currentNode.ExternalForce[4, 0] = externalMomentHorizontal;
                        currentNode.ExternalForce[5, 0] = externalMomentVertical;
                        beam.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                        beam.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                    }

                    // Add outer diameter beam with two nodes from Spacerring to FWD
                    // Get flange left of the spacerring. But the search will fail if multiple spacerrings are placed
                    // between flanges.
                    if (type == AlignmentAnalysisType.OpenShaft)
                    {
                        // This takes the last flange positioned before the spacer ring; it is the
                        // only flange checked for being open.
                        var leftFlange = dataModel.ElementsByPosition.OfType<Flange>().LastOrDefault(s => s.Position < spacerring.Position);
                        if (leftFlange != null)
                        {
                            bool leftFlangeIsOpen = leftFlange.IsOpenInCondition(oc);
                            if (leftFlangeIsOpen)
                            {
                                // This subtracts exactly what was assigned above and leaves the
                                // vertical force at zero, while the horizontal load and both
                                // moments stay.
                                currentNode.ExternalForce[1, 0] = currentNode.ExternalForce[1, 0] - (gravity + externalLoadVertical);

                                // In OpenShaft analysis remove last added shaft
                                if (alignmentData.BeamList.Count - 1 >= 0)
                                {
                                    // The last beam in the list is the spacer ring's own beam
                                    // added above, so the spacer ring node stays in the list
                                    // without that beam; the count check only guards an empty
                                    // list.
                                    alignmentData.BeamList.RemoveAt(alignmentData.BeamList.Count - 1);
                                }
                            }
                        }
                    }
                }
                else if (element.GetType() == typeof(Joint))
                {
                    Joint joint = element as Joint;
                    Node currentNode = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount, 0, 0) };

                    #region addNode
                    if (type == AlignmentAnalysisType.OpenShaft)
                    {
                        if (withTs)
                        {
                            currentNode = new NodeWithRadialGap(new Coordinate(element.PositionFwd.Amount, 0, 0), 0, CoordinateAxis.X, NodeBoundaryCondition.RigidStiffness, NodeBoundaryCondition.RigidStiffness, tsPositiveMaximumShift, 0)
                            {
                                Id = i
                            };
                        }
                    }
                    #endregion addNode
                    alignmentData.NodeList.Add(currentNode);
                    if (joint != null)
                    {
                        // Both diameters are divided by 1000 and the shear factor is 0 for this
                        // section. The shear and bending stiffnesses, converted to N/m and
                        // N·m/rad, are passed to JointBeam.
                        CrossSection element1Crosssec = new Circular(joint.DiameterOuterAft.Amount / 1000.0, joint.DiameterInner.Amount / 1000.0, 0);
                        var kx = joint.ShearStiffness.ConvertTo(TranslationalStiffness.NewtonPerMeter);
                        var kry = joint.BendingStiffness.ConvertTo(RotationalStiffness.NewtonMeterPerRadian);
                        var beam = new JointBeam(previousNode, currentNode, element1Crosssec, material, direction, kx, kry);
                        alignmentData.BeamList.Add(beam);
                        // Loads are placed as for the spacer ring: everything on the forward node,
                        // with buoyancy added to the distributed load at each end.
                        currentNode.ExternalForce[1, 0] = gravity + externalLoadVertical;
                        currentNode.ExternalForce[2, 0] = externalLoadHorizontal;
                        currentNode.ExternalForce[4, 0] = externalMomentHorizontal;
                        currentNode.ExternalForce[5, 0] = externalMomentVertical;
                        beam.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                        beam.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                    }
                }
                else if (element is ShrinkFit shrinkFit)
                {
                    // The outer diameter is taken from the preceding element's forward outer
                    // diameter, read from the instance field _dataModel. For the first element, or
                    // when IndexOf returns -1, the shrink fit's own aft outer diameter is kept.
                    var surroundingElementDiameter = shrinkFit.DiameterOuterAft.Amount;
                    var shaftIndex = _dataModel.ElementsByPosition.IndexOf(element);
                    if (shaftIndex > 0)
                    {
                        surroundingElementDiameter = _dataModel.ElementsByPosition[shaftIndex - 1].DiameterOuterFwd.Amount;
                    }
                    double shrinkFitWeight;
                    double shrinkFitWeightActingPoint;
                    CalculateSkfGravityMass(shrinkFit, out shrinkFitWeight, out shrinkFitWeightActingPoint);

                    // Gap sag only applies in open-shaft analysis and only when this condition's
                    // input sets GapSag.
                    var gapSag = type == AlignmentAnalysisType.OpenShaft && shrinkFit.HasConditionalInput(oc) && shrinkFit.ConditionalInput[shrinkFit.ConditionalInputIndex(oc)].GapSag;

                    // Example: Length 1.0, AftLength 0.3 and ForwardLength 0.2 give a hole-fill
                    // length of 0.5.
                    var holefilllength = shrinkFit.Length.Amount - shrinkFit.AftLength.Amount - shrinkFit.ForwardLength.Amount;

                    var shrinkFitShearFactor = GetShearFactor(shrinkFit.DiameterOuterAft.Amount, shrinkFit.DiameterInner.Amount, material);
                    // The section uses the surrounding diameter as its outer diameter, while the
                    // shear factor is computed from the shrink fit's own aft outer diameter.
                    CrossSection element1Crosssec = new Circular(surroundingElementDiameter, shrinkFit.DiameterInner.Amount, shrinkFitShearFactor);
                    if (!gapSag)
                    {
                        // With no hole fill, or when a spacer ring is contained, the shrink fit is
                        // modelled as two beams meeting at mid-length.
                        if (Math.Abs(holefilllength) < 0.000001 || shrinkFit.ContainSpacerRing)
                        {
                            var middlePoint = new Node { Coordinate = new Coordinate(element.Position.Amount + 0.5 * shrinkFit.Length.Amount, 0, 0) };
                            alignmentData.NodeList.Add(middlePoint);
                            var beam = new Beam(previousNode, middlePoint, element1Crosssec, material, direction);
                            alignmentData.BeamList.Add(beam);
                            beam.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beam.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                            // The mid-length node carries the shrink fit weight together with the
                            // element's own gravity.
                            middlePoint.ExternalForce[1, 0] = shrinkFitWeight + gravity;

                            var fwdPoint = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount, 0, 0) };
                            alignmentData.NodeList.Add(fwdPoint);
                            var beam1 = new Beam(middlePoint, fwdPoint, element1Crosssec, material, direction);
                            alignmentData.BeamList.Add(beam1);
                            fwdPoint.ExternalForce[1, 0] = externalLoadVertical;
                            fwdPoint.ExternalForce[2, 0] = externalLoadHorizontal;
                            fwdPoint.ExternalForce[4, 0] = externalMomentHorizontal;
                            // The offset load is moved onto the forward node as a moment of load
                            // times tsOffset; for example, -1000 N at 0.2 m adds -200 N·m to the
                            // vertical moment.
                            fwdPoint.ExternalForce[5, 0] = externalMomentVertical + externalLoadVertical * tsOffset;
                            beam1.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beam1.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                        }
                        else
                        {
                            // The weight is split by length share. Example: weight -3000 N, Length
                            // 1.0, AftLength 0.3 and ForwardLength 0.2 give -900 N on aftPoint and
                            // -600 N on groupCenter.
                            var firstWeight = shrinkFitWeight * shrinkFit.AftLength.Amount / shrinkFit.Length.Amount;
                            var secondWeight = shrinkFitWeight * shrinkFit.ForwardLength.Amount / shrinkFit.Length.Amount;
                            // aftPoint sits at the middle of the aft length, and middlePoint at
                            // the end of the aft length.
                            var aftPoint = new Node { Coordinate = new Coordinate(element.Position.Amount + 0.5 * shrinkFit.AftLength.Amount, 0, 0) };
                            alignmentData.NodeList.Add(aftPoint);
                            var beam = new Beam(previousNode, aftPoint, element1Crosssec, material, direction);
                            alignmentData.BeamList.Add(beam);
                            beam.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beam.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                            aftPoint.ExternalForce[1, 0] = firstWeight;

                            var middlePoint = new Node { Coordinate = new Coordinate(element.Position.Amount + shrinkFit.AftLength.Amount, 0, 0) };
                            alignmentData.NodeList.Add(middlePoint);
                            var beam1 = new Beam(aftPoint, middlePoint, element1Crosssec, material, direction);
                            alignmentData.BeamList.Add(beam1);
                            beam1.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beam1.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;

                            var secondPoint = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount - shrinkFit.ForwardLength.Amount, 0, 0) };
                            alignmentData.NodeList.Add(secondPoint);

                            // The element's gravity is moved from mid-length to secondPoint as a
                            // force plus moment, with lever 0.5·L − (L − ForwardLength). With L
                            // 1.0 and ForwardLength 0.2, the lever is -0.3, so the moment is
                            // -0.3·gravity.
                            if (Math.Abs(gravity) > 0)
                            {
                                var shrinkfitGravityGap = 0.5 * shrinkFit.Length.Amount - (shrinkFit.Length.Amount - shrinkFit.ForwardLength.Amount);
                                var gravityMoment = gravity * shrinkfitGravityGap;

                                secondPoint.ExternalForce[1, 0] = gravity;
                                secondPoint.ExternalForce[5, 0] = gravityMoment;
                            }

                            // Only the hole-fill span uses this section, built from the shrink
                            // fit's outer diameter and the surrounding diameter; the other spans
                            // use element1Crosssec.
                            var element1CrosssecHolefill = GetCrossSection(shrinkFit.DiameterOuterAft.Amount, shrinkFit.DiameterOuterAft.Amount, surroundingElementDiameter, surroundingElementDiameter, material);
                            var beamHolefill = new Beam(middlePoint, secondPoint, element1CrosssecHolefill, material, direction);
                            alignmentData.BeamList.Add(beamHolefill);
                            beamHolefill.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beamHolefill.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;

                            // groupCenter sits at the middle of the forward length and carries the
                            // forward weight share; nodes are appended in increasing X.
                            var groupCenter = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount - 0.5 * shrinkFit.ForwardLength.Amount, 0, 0) };
                            alignmentData.NodeList.Add(groupCenter);
                            var fwdPoint = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount, 0, 0) };
                            alignmentData.NodeList.Add(fwdPoint);
                            var beam2 = new Beam(secondPoint, groupCenter, element1Crosssec, material, direction);
                            alignmentData.BeamList.Add(beam2);
                            beam2.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beam2.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                            groupCenter.ExternalForce[1, 0] = secondWeight;
                            var beam3 = new Beam(groupCenter, fwdPoint, element1Crosssec, material, direction);
                            alignmentData.BeamList.Add(beam3);
                            // The forward node gets the same external loads and offset moment as
                            // in the two-beam case.
                            fwdPoint.ExternalForce[1, 0] = externalLoadVertical;
                            fwdPoint.ExternalForce[2, 0] = externalLoadHorizontal;
                            fwdPoint.ExternalForce[4, 0] = externalMomentHorizontal;
                            fwdPoint.ExternalForce[5, 0] = externalMomentVertical + externalLoadVertical * tsOffset;
                            beam3.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beam3.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                        }
                    }
                    else
                    {
                        //shrinkfit with gap sag
                        #region Gap Sag, otherwise it is simple two beams
                        //shrinkit gap sag: position(the current shrinkfit position), diameter (outer shaft)
                        var shrinkFitActingPoint = shrinkFit.PositionFwd.Amount - 0.5 * shrinkFit.Length.Amount + shrinkFit.Shift.Amount;
                        var firstWeight = shrinkFitWeight;
                        // Contact means a hole fill exists and the acting point lies within it,
                        // between Position+AftLength and PositionFwd−ForwardLength inclusive.
                        var holefillContact = holefilllength > 0.000001 && (shrinkFitActingPoint >= shrinkFit.Position.Amount + shrinkFit.AftLength.Amount && shrinkFitActingPoint <= shrinkFit.PositionFwd.Amount - shrinkFit.ForwardLength.Amount);

                        // Every beam in the gap-sag branch uses this section, built from the
                        // surrounding diameter and the shrink fit inner diameter.
                        var element1CrosssecHolefill = GetCrossSection(surroundingElementDiameter, surroundingElementDiameter, shrinkFit.DiameterInner.Amount, shrinkFit.DiameterInner.Amount, material);

                        // Here aftPoint is at the end of the aft length, and this branch creates
                        // no beam between aftPoint and secondPoint.
                        var aftPoint = new Node { Coordinate = new Coordinate(element.Position.Amount + shrinkFit.AftLength.Amount, 0, 0) };
                        alignmentData.NodeList.Add(aftPoint);

                        var secondPoint = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount - shrinkFit.ForwardLength.Amount, 0, 0) };
                        alignmentData.NodeList.Add(secondPoint);

                        var fwdPoint = new Node { Coordinate = new Coordinate(element.PositionFwd.Amount, 0, 0) };
                        alignmentData.NodeList.Add(fwdPoint);
                        var shrinkFitActingPointRounded = Math.Round(shrinkFitActingPoint, 6);
                        if (!holefillContact)
                        {
                            // The weight is only applied when the shifted point stays within the
                            // element on the side of its shift; a zero Shift fails both tests.
                            if ((shrinkFit.Shift.Amount < 0 && shrinkFitActingPointRounded >= Math.Round(shrinkFit.Position.Amount, 6)) || (shrinkFit.Shift.Amount > 0 && shrinkFitActingPointRounded <= Math.Round(shrinkFit.PositionFwd.Amount, 6)))
                            {
                                // The whole node list is searched for a node within 1 mm of the
                                // acting point, so a node from an earlier element can be reused.
                                var shrinkFitTempNode = alignmentData.NodeList.FirstOrDefault(t => Math.Abs(t.Coordinate.X - shrinkFitActingPoint) <= 0.001);
                                //Check (near?) the shrinkfit position if there exist a node or not, if not create it.
                                if (shrinkFitTempNode == null)
                                {
                                    shrinkFitTempNode = new Node { Coordinate = new Coordinate(shrinkFitActingPoint, 0, 0) };
                                    alignmentData.NodeList.Add(shrinkFitTempNode);
                                    // The new node was appended after fwdPoint although its X lies
                                    // elsewhere, so the list is sorted by X again. List.Sort is
                                    // not stable, so nodes sharing an X may swap their relative
                                    // order.
                                    alignmentData.NodeList.Sort((t1, t2) => t1.Coordinate.X.CompareTo(t2.Coordinate.X));
                                }
                                // The force is added to the node's existing value, so a reused
                                // node keeps its earlier loads.
                                shrinkFitTempNode.ExternalForce[1, 0] = shrinkFitTempNode.ExternalForce[1, 0] + (firstWeight + gravity);
                                // With a negative shift, the point lies aft of aftPoint, so the
                                // chain is previousNode, then the acting node, then aftPoint. Each
                                // beam is skipped when its ends are within 0.1 mm, which avoids
                                // zero-length beams.
                                if (shrinkFit.Shift.Amount < 0)
                                {
                                    if (Math.Abs(previousNode.Coordinate.X - shrinkFitTempNode.Coordinate.X) > 0.0001)
                                    {
                                        var beamtempfwd = new Beam(previousNode, shrinkFitTempNode, element1CrosssecHolefill, material, direction);
                                        alignmentData.BeamList.Add(beamtempfwd);
                                        beamtempfwd.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                                        beamtempfwd.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                                    }
                                    if (Math.Abs(aftPoint.Coordinate.X - shrinkFitTempNode.Coordinate.X) > 0.0001)
                                    {
                                        var beamtemp = new Beam(shrinkFitTempNode, aftPoint, element1CrosssecHolefill, material, direction);
                                        alignmentData.BeamList.Add(beamtemp);
                                        beamtemp.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                                        beamtemp.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                                    }
                                    var beam1 = new Beam(secondPoint, fwdPoint, element1CrosssecHolefill, material, direction);
                                    alignmentData.BeamList.Add(beam1);
                                    beam1.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                                    beam1.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                                }
                                else
                                {
                                    // With a positive shift, the point lies forward of
                                    // secondPoint, so the forward chain runs secondPoint, then the
                                    // acting node, then fwdPoint.
                                    var beamtempaft = new Beam(previousNode, aftPoint, element1CrosssecHolefill, material, direction);
                                    alignmentData.BeamList.Add(beamtempaft);
                                    beamtempaft.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                                    beamtempaft.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                                    if (Math.Abs(secondPoint.Coordinate.X - shrinkFitTempNode.Coordinate.X) > 0.0001)
                                    {
                                        var beam1 = new Beam(secondPoint, shrinkFitTempNode, element1CrosssecHolefill, material, direction);
                                        alignmentData.BeamList.Add(beam1);
                                        beam1.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                                        beam1.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                                    }
                                    if (Math.Abs(fwdPoint.Coordinate.X - shrinkFitTempNode.Coordinate.X) > 0.0001)
                                    {
                                        var beamtempfwd = new Beam(shrinkFitTempNode, fwdPoint, element1CrosssecHolefill, material, direction);
                                        alignmentData.BeamList.Add(beamtempfwd);
                                        beamtempfwd.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                                        beamtempfwd.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                                    }
                                }
                            }
                            else
                            {
                                // When the point falls outside the element, or the shift is zero,
                                // only the two end beams are built and the weight is not applied
                                // anywhere.
                                var beam = new Beam(previousNode, aftPoint, element1CrosssecHolefill, material, direction);
                                alignmentData.BeamList.Add(beam);
                                beam.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                                beam.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                                var beam1 = new Beam(secondPoint, fwdPoint, element1CrosssecHolefill, material, direction);
                                alignmentData.BeamList.Add(beam1);
                                beam1.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                                beam1.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                            }
                        }
                        else
                        {
                            var beam = new Beam(previousNode, aftPoint, element1CrosssecHolefill, material, direction);
                            alignmentData.BeamList.Add(beam);
                            beam.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beam.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;
                            var beam1 = new Beam(secondPoint, fwdPoint, element1CrosssecHolefill, material, direction);
                            alignmentData.BeamList.Add(beam1);
                            beam1.PStart.FY = distributedLoadVertical + aftDistributedBuoyancyLoad;
                            beam1.PEnd.FY = distributedLoadVertical + fwdDistributedBuoyancyLoad;

                            // Example: Position 11.0, AftLength 0.2, ForwardLength 0.2 and acting
                            // point 11.6 put secondPoint at 11.8. The lever is then -0.2, and the
                            // force plus -0.2 times it as moment go on secondPoint.
                            if (shrinkFit.Shift.Amount > 0)
                            {
                                var shrinkfitGravityGap = shrinkFitActingPoint - (shrinkFit.PositionFwd.Amount - shrinkFit.ForwardLength.Amount);
                                var gravityMoment = (firstWeight + gravity) * shrinkfitGravityGap; // take into account aftlength + shift
                                secondPoint.ExternalForce[1, 0] = firstWeight + gravity;
                                secondPoint.ExternalForce[5, 0] = gravityMoment;
                            }
                            else
                            {
                                // For zero or negative shift, the force and moment go on aftPoint,
                                // with the lever measured from the end of the aft length to the
                                // acting point.
                                var shrinkfitGravityGap = shrinkFitActingPoint - (shrinkFit.Position.Amount + shrinkFit.AftLength.Amount);
                                var gravityMoment = (firstWeight + gravity) * shrinkfitGravityGap; // take into account aftlength + shift
                                aftPoint.ExternalForce[1, 0] = firstWeight + gravity;
                                aftPoint.ExternalForce[5, 0] = gravityMoment;
                            }
                        }
                        #endregion
                    }
                }
            }

            // Assign link between NodeWithRadialGap and Bearings
            var nodeGroupsIndicesToFix = new List<Node>();
            // nodesWithRadialGap and nodeGroupsIndicesToFix gain one entry per bearing in the same
            // order, and a bearing without a node throws, so index k in one list matches index k
            // in the other.
            var nodesWithRadialGap = new List<NodeWithRadialGap>();
            foreach (var bearing in dataModel.Bearings)
            {
                Coordinate coordinate = new Coordinate(bearing.Position.ConvertTo(Length.Meter), 0, 0);

                // The clearance includes this condition's wear, and the radial-gap curvature is
                // half of that total.
                var clearance = bearing.Clearance.ConvertTo(Length.Meter);
                double oilFilmWear = 0;
                double verticalExpansion = 0;
                double horizontalExpansion = 0;
                double hullSag = 0;
                double rpcOffset = 0;

                if (bearing.HasConditionalInput(_oc))
                {
                    clearance += bearing.conditionalInput[bearing.ConditionalInputIndex(_oc)].Wear.ConvertTo(Length.Meter);
                    verticalExpansion = bearing.conditionalInput[bearing.ConditionalInputIndex(_oc)].ThermalExpansionVertical.ConvertTo(Length.Meter);
                    horizontalExpansion = bearing.conditionalInput[bearing.ConditionalInputIndex(_oc)].ThermalExpansionHorizontal.ConvertTo(Length.Meter);
                    hullSag = bearing.conditionalInput[bearing.ConditionalInputIndex(_oc)].HullDeflection.ConvertTo(Length.Meter);
                    rpcOffset = bearing.conditionalInput[bearing.ConditionalInputIndex(_oc)].PositionReactionPointCorrection.ConvertTo(Length.Meter);
                    oilFilmWear = bearing.conditionalInput[bearing.ConditionalInputIndex(_oc)].VerticalOffsetCorrection.ConvertTo(Length.Meter);
                }

                // Example: clearance 0.0006 m plus wear 0.0001 m gives a curvature of 0.00035 m.
                double curvature = clearance * 0.5;

                var bearingStiffnessVertical = bearing.StiffnessStructuralVertical.ConvertTo(TranslationalStiffness.NewtonPerMeter);
                // The vertical offset sums the entered offset, thermal expansion, hull deflection
                // and the vertical offset correction, all in metres.
                var bearingOffsetVertical = bearing.OffsetVertical.ConvertTo(Length.Meter) + verticalExpansion + hullSag + oilFilmWear;
                if (dataModel.UseShaftCenterAsBearingVerticalOffsetRef)
                {
                    // Half of the base clearance, without wear, is added; for example, 0.0006 m
                    // clearance adds 0.0003 m.
                    bearingOffsetVertical += 0.5 * bearing.Clearance.ConvertTo(Length.Meter);
                }
                var bearingStiffnessHorizontal = bearing.StiffnessStructuralHorizontal.ConvertTo(TranslationalStiffness.NewtonPerMeter);
                var bearingOffsetHorizontal = bearing.OffsetHorizontal.ConvertTo(Length.Meter) + horizontalExpansion;
                NodeWithRadialGap node = new NodeWithRadialGap(coordinate,
                                            curvature,
                                            CoordinateAxis.X,
                                            bearingStiffnessVertical,
                                            bearingStiffnessHorizontal,
                                            bearingOffsetVertical,
                                            bearingOffsetHorizontal)
                { Id = bearing.Index };

                nodesWithRadialGap.Add(node);

                Node actualBearingNode = null;
                Node actualCorrectedBearingNode = null;
                // There is no break, so if several nodes match a position, the last one in list
                // order is kept.
                foreach (var element in alignmentData.NodeList)
                {
                    if (IsSamePosition(element.Coordinate.X, coordinate.X))
                    {
                        actualBearingNode = element;
                    }
                    if (IsSamePosition(element.Coordinate.X, coordinate.X + rpcOffset))
                    {
                        actualCorrectedBearingNode = element;
                    }
                }
                // The nominal bearing position must have a node, even when a node at the corrected
                // position exists.
                if (actualBearingNode == null)
                {
                    throw new NmcpException(bearing.Name + " is not put to the correct position.");
                }
                else
                {
                    // The node at the corrected position is preferred; the nominal node is used
                    // only when there is no correction or no node was built at it.
                    Node searchedNode = actualCorrectedBearingNode ?? actualBearingNode;

                    nodeGroupsIndicesToFix.Add(searchedNode);
                    // Beams are repointed from the mesh node to the bearing node. The mesh node's
                    // ExternalForce is not transferred to the bearing node.
                    foreach (var element in alignmentData.BeamList)
                    {
                        if (element.StartNode == searchedNode)
                        {
                            element.StartNode = node;
                        }
                        if (element.EndNode == searchedNode)
                        {
                            element.EndNode = node;
                        }
                    }
                }
                coordinate.X += rpcOffset;
            }
            // Each bearing node is inserted at the replaced node's index before that node is
            // removed, so it takes the same place in the list order.
            for (int element = 0; element < nodeGroupsIndicesToFix.Count; element++)
            {
                int index = alignmentData.NodeList.IndexOf(nodeGroupsIndicesToFix[element]);
                alignmentData.NodeList.Insert(index, nodesWithRadialGap[element]);
                alignmentData.NodeList.Remove(nodeGroupsIndicesToFix[element]);
            }

            foreach (var element in alignmentData.NodeList)
            {
                // Degrees of freedom 0 and 3 are released on every node, bearing nodes included,
                // before the solver is built.
                element.BoundaryCondition[0].UC = BoundaryConditionType.Free;
                element.BoundaryCondition[3].UC = BoundaryConditionType.Free;
            }
            // The static Gravity flag is set before construction, so it is already in effect when
            // the solver is created from these lists.
            BeamFiniteElementAnalysis.Gravity = true;
            alignmentSolver = new BeamFiniteElementAnalysis(alignmentData.NodeList, alignmentData.BeamList, ConditionResultPath);

            // For a 2D alignment, entries 2 and 4 are also released; these are the entries that
            // carry the horizontal load and horizontal moment above.
            if (alignmentSolver.Is2DShaftAlignment)
            {
                foreach (var element in alignmentData.NodeList)
                {
                    element.BoundaryCondition[2].UC = BoundaryConditionType.Free;
                    element.BoundaryCondition[4].UC = BoundaryConditionType.Free;
                }
            }
        }
        #endregion
    }
}
