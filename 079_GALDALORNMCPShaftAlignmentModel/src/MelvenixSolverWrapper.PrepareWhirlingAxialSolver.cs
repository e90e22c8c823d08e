/*
 * Builds the input for the whirling and axial vibration solver from a clone of the shaft data
 * model, then adds a helper that computes a shrink fit's weight and where it acts.
 * PrepareWhirlingAxialSolver first edits the clone: bearings in a separate whirling set split the
 * shaft at their support position, and the others are moved by a per-condition reaction point
 * offset, with the neighbouring element lengths shifted to match. It then turns every element into
 * solver context objects, splitting plain shaft segments into short pieces with their own mass.
 * Bearings and concentrated masses are added, and the list is sorted by position. The finished
 * context and the condition's settings are stored on _whirlingAxialSolver, which reads them when
 * it runs.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using Density = GALDALOR.Brix.Units.MassDensity;
using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.Solver.DoubleHelper;
using System;
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// Returns nothing; its result is the new Context, FrequencyStep, WhirlingOrder and
        /// NaturalFrequencyNumber on _whirlingAxialSolver. It needs _dataModel and
        /// _whirlingAxialSolver to be non-null, because both are dereferenced without checks.
        /// Geometry and bearing positions come from the clone, but the propeller data is read from
        /// _dataModel itself.
        /// </summary>
        private void PrepareWhirlingAxialSolver(OperatingCondition oc, double frequencyStep)
        {
            var context = new SolverContext();
            // The condition is kept in _oc for other members of the class. The context is new on
            // each call, so elements from an earlier preparation never carry over.
            _oc = oc;

            // Every length and position change in the first loop goes through
            // dataModelForWhirling. The element conversion and bearing loops further down read
            // these edited values.
            DataModel dataModelForWhirling = _dataModel.Clone();
            foreach (var brg in dataModelForWhirling.Bearings)
            {
                // From data has separate whirl path will be land bearing position  
                if (ModelUtilities.WithSeparateWhirlingSet(brg))
                {
                    // A whirling-set bearing with no group gets no edits here. The bearing loop at
                    // the end also gives it no BearingContext.
                    var brgGroup = dataModelForWhirling.FindBearingGroup(brg);
                    if (brgGroup != null)
                    {
                        // The group is matched by Index against its first bearing, so a group gets
                        // at most one split and one support, however many bearings it holds.
                        if (brg.Index == brgGroup.Bearings[0].Index)
                        {
                            //  for the first bearing only.  Create new element @support position

                            Length suuPos = brg.SupportPosition;
                            // A support position of zero or below adds no split. The bearing loop
                            // uses the same test, so such a group also gets no support element.
                            if (suuPos.Amount > 0)
                            {
                                foreach (var ele in dataModelForWhirling.Elements)
                                {
                                    // The test is strict, so a support position that already falls
                                    // on an element boundary changes nothing.
                                    if (ele.Position < suuPos && ele.PositionFwd > suuPos)
                                    {
                                        // The containing element is cut so that its length runs
                                        // from its own start to the support position.
                                        ele.Length = suuPos - ele.Position;
                                        int pos2 = dataModelForWhirling.Elements.IndexOf(ele);
                                        // If the cut element is the last one, there is no
                                        // following element to lengthen.
                                        if (pos2 < (dataModelForWhirling.Elements.Count - 1))
                                        {
                                            Shaft forwElem = dataModelForWhirling.Elements[pos2 + 1];
                                            // The following element's length becomes the span from
                                            // the support position to that element's PositionFwd,
                                            // as reported at this point.
                                            forwElem.Length = forwElem.PositionFwd - suuPos;
                                        }
                                    }
                                }
                            }

                        }

                    }


                }

                else
                {
                    // Apply offset to position of bearing load calculation only - if not zero.
                    Length brgPosOffset = new Length();
                    // Without conditional input for oc, the offset stays a default Length, and the
                    // magnitude test below decides whether anything moves.
                    if (brg.HasConditionalInput(oc))
                    {
                        brgPosOffset = brg.conditionalInput[brg.ConditionalInputIndex(oc)]
                            .PositionReactionPointCorrection;
                    }

                    // Offsets smaller than 0.001 in magnitude are treated as no correction, so
                    // tiny values do not reshape the mesh.
                    if (Math.Abs(brgPosOffset.Amount) >= 0.001)
                    {
                        Length xOffset = brg.Position + brgPosOffset;
                        // The moved Position is also where the BearingContext for this bearing is
                        // placed in the bearing loop.
                        brg.Position = xOffset; // Apply offset to position of bearing
                        foreach (var ele in dataModelForWhirling.Elements)
                        {
                            // Only an element that strictly contains the shifted point is
                            // adjusted. A shifted point on an element boundary leaves the lengths
                            // as they are.
                            if (ele.Position < xOffset && ele.PositionFwd > xOffset)
                            {
                                // Need to apply offset to connected shaft elements length
                                if (brgPosOffset.Amount > 0)
                                {
                                    // Need to increase length of shaft element AFT of bearing location
                                    // and decrease length of shaft element forward of bearing location
                                    // Test if offset is equal to or greater than forward Len.  If so then
                                    // increase this elementlen to move the bearing to end.  Then
                                    // reduce the offset by the current forward element len.
                                    // Otherwise , just add into correctly.
                                    int pos = dataModelForWhirling.Elements.IndexOf(ele);

                                    // The element at index 0 has no element before it, so a
                                    // positive shift there changes only the bearing position.
                                    if (pos > 0)
                                    {
                                        Shaft forwElem = dataModelForWhirling.Elements[pos - 1];
                                        Length toLen = brgPosOffset;
                                        if (forwElem != null)
                                        {
                                            // In both branches one element loses what the other
                                            // gains, so the combined length of the pair stays the
                                            // same. When the offset is at least the neighbour's
                                            // length, the amount moved is xOffset minus the
                                            // neighbour's PositionFwd instead of the raw offset.
                                            if (toLen >= forwElem.Length)
                                            {
                                                ele.Length = ele.Length - (xOffset - forwElem.PositionFwd);
                                                forwElem.Length = forwElem.Length + (xOffset - forwElem.PositionFwd);
                                            }
                                            else
                                            {
                                                ele.Length = ele.Length - brgPosOffset;
                                                forwElem.Length = forwElem.Length + brgPosOffset;
                                            }
                                        }
                                    }
                                }
                                else if (brgPosOffset.Amount < 0)
                                {
                                    // Need to increase length of shaft element FWD of bearing location
                                    // and decrease length of shaft element AFT of bearing location
                                    int pos = dataModelForWhirling.Elements.IndexOf(ele);
                                    // The last element has no element after it, so a negative
                                    // shift there changes only the bearing position.
                                    if (pos < (dataModelForWhirling.Elements.Count - 1))
                                    {
                                        Shaft forwElem = dataModelForWhirling.Elements[pos + 1];

                                        if (forwElem != null)
                                        {
                                            // As in the positive case, the pair's total length is
                                            // kept. With the offset at least as large as the next
                                            // element, the amount moved is the next element's
                                            // Position minus xOffset. Otherwise ele shortens by
                                            // the offset and the next element grows by the same
                                            // amount.
                                            if (Math.Abs(brgPosOffset.Amount) >= forwElem.Length.Amount)
                                            {
                                                ele.Length = ele.Length - (forwElem.Position - xOffset);
                                                forwElem.Length = forwElem.Length + (forwElem.Position - xOffset);
                                            }
                                            else
                                            {
                                                ele.Length = ele.Length + brgPosOffset;
                                                forwElem.Length = forwElem.Length - brgPosOffset;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }


            }

            // Update shaft properties
            dataModelForWhirling.UpdateShaftProperties(false);
            // The first matching type check decides the context kind. Anything that is not a
            // Flange, Spacerring, ShrinkFit or Joint falls through to the shaft branch, which is
            // the only branch that subdivides an element or adds a propeller.
            foreach (var currElement in dataModelForWhirling.Elements)
            {
                if (currElement is Flange)
                {
                    var currFlange = currElement as Flange;
                    // Unlike shaft pieces, a flange's mass is taken from MassCalculated and not
                    // computed here.
                    var p = new FlangeContext
                    {
                        Position = currFlange.Position.Amount,
                        Length = currFlange.Length.Amount,
                        DiameterOuterAft = currFlange.DiameterOuterAft.Amount,
                        DiameterInner = currFlange.DiameterInner.Amount,
                        Mass = currFlange.MassCalculated.Amount
                    };
                    // Without material properties, the MaterialProperties defaults are used for
                    // density and both moduli, as in the spacer ring, shrink fit and shaft
                    // branches.
                    if (currFlange.MaterialProperties != null)
                    {
                        p.Density = currFlange.MaterialProperties.Density.Amount;
                        p.ElasticModulus = currFlange.MaterialProperties.ElasticModulus.Amount;
                        p.ShearModulus = currFlange.MaterialProperties.ShearModulus.Amount;
                    }
                    else
                    {
                        p.Density = MaterialProperties.DefaultDensity.Amount;
                        p.ElasticModulus = MaterialProperties.DefaultElasticModulus;
                        p.ShearModulus = MaterialProperties.DefaultShearModulus;
                    }

                    context.Elements.Add(p);
                }
                else if (currElement is Spacerring)
                {
                    var currSpacerRing = currElement as Spacerring;
                    var p = new SpacerRingContext
                    {
                        Position = currSpacerRing.Position.Amount,
                        Length = currSpacerRing.Length.Amount,
                        DiameterOuterAft = currSpacerRing.DiameterOuterAft.Amount,
                        DiameterInner = currSpacerRing.DiameterInner.Amount,
                        Mass = currSpacerRing.MassCalculated.Amount
                    };

                    if (currSpacerRing.MaterialProperties != null)
                    {
                        p.Density = currSpacerRing.MaterialProperties.Density.Amount;
                        p.ElasticModulus = currSpacerRing.MaterialProperties.ElasticModulus.Amount;
                        p.ShearModulus = currSpacerRing.MaterialProperties.ShearModulus.Amount;
                    }
                    else
                    {
                        p.Density = MaterialProperties.DefaultDensity.Amount;
                        p.ElasticModulus = MaterialProperties.DefaultElasticModulus;
                        p.ShearModulus = MaterialProperties.DefaultShearModulus;
                    }

                    context.Elements.Add(p);
                }
                else if (currElement is ShrinkFit)
                {
                    var currSkf = currElement as ShrinkFit;
                    // A shrink fit also passes its aft and forward lengths to the solver, besides
                    // the fields the flange and spacer ring pass.
                    var p = new ShrinkFitContext
                    {
                        Position = currSkf.Position.Amount,
                        Length = currSkf.Length.Amount,
                        DiameterOuterAft = currSkf.DiameterOuterAft.Amount,
                        DiameterInner = currSkf.DiameterInner.Amount,
                        AftwardLength = currSkf.AftLength.Amount,
                        ForwardLength = currSkf.ForwardLength.Amount,
                        Mass = currSkf.MassCalculated.Amount
                    };

                    if (currSkf.MaterialProperties != null)
                    {
                        p.Density = currSkf.MaterialProperties.Density.Amount;
                        p.ElasticModulus = currSkf.MaterialProperties.ElasticModulus.Amount;
                        p.ShearModulus = currSkf.MaterialProperties.ShearModulus.Amount;
                    }
                    else
                    {
                        p.Density = MaterialProperties.DefaultDensity.Amount;
                        p.ElasticModulus = MaterialProperties.DefaultElasticModulus;
                        p.ShearModulus = MaterialProperties.DefaultShearModulus;
                    }

                    context.Elements.Add(p);
                }
                else if (currElement is Joint)
                {
                    var currJoint = currElement as Joint;
                    // Joint stiffnesses are converted to newton metres per radian and newtons per
                    // metre before being handed over. Density is zero and no mass or inner
                    // diameter is set, so a joint adds stiffness but no distributed mass.
                    var p = new JointContext
                    {
                        Position = currJoint.Position.Amount,
                        Length = currJoint.Length.Amount,
                        DiameterOuterAft = currJoint.DiameterOuterAft.Amount,
                        BendingStiffness = currJoint.BendingStiffness.ConvertTo(RotationalStiffness.NewtonMeterPerRadian),
                        ShearingStiffness = currJoint.ShearStiffness.ConvertTo(TranslationalStiffness.NewtonPerMeter),
                        AxialStiffness = currJoint.AxialStiffness.ConvertTo(TranslationalStiffness.NewtonPerMeter),
                        Density = 0,
                    };
                    context.Elements.Add(p);
                }
                else
                {
                    var currShaft = currElement;

                    // Splitting the shaft into smaller pieces size of 2cm for stability  
                    // Use pieces of 10 cm for a cylindrical shaft 
                    double splitSize = 0.02;
                    // Cylindrical segments use coarser 0.1 pieces and tapered ones 0.02 pieces.
                    // This check uses IsSamePosition on the two diameters, while the piece type
                    // below is chosen with DoubleHelper.AreEqual.
                    if (IsSamePosition(currShaft.DiameterOuterFwd.Amount,
                            currShaft.DiameterOuterAft.Amount))
                    {
                        splitSize = 0.1;
                    }
                    // The division is truncated and one is added, so even a zero-length segment
                    // gives one piece. Example: length 0.25 tapered gives 12 + 1 = 13 pieces of
                    // about 0.0192, and as a cylinder it gives 2 + 1 = 3 pieces of about 0.0833.
                    int numOfelement = (int)(double)(currShaft.Length / splitSize) + 1;
                    double eachLength = currShaft.Length.Amount / numOfelement;
                    // The diameter changes linearly along the segment. Example: aft 0.5, fwd 0.6
                    // and five pieces give 0.02 per piece, so piece 0 runs 0.5 to 0.52 and piece 4
                    // ends exactly at 0.6.
                    double eachDiameterOffset = (currShaft.DiameterOuterFwd.Amount - currShaft.DiameterOuterAft.Amount) / numOfelement;

                    for (int i = 0; i < numOfelement; i++)
                    {
                        // Equal end diameters give a plain ShaftContext, and any taper gives a
                        // ConeShaftContext. All pieces of one segment are of the same kind.
                        ShaftContext item = DoubleHelper.AreEqual(currShaft.DiameterOuterAft.Amount, currShaft.DiameterOuterFwd.Amount) ?
                            new ShaftContext() : new ConeShaftContext();

                        // Pieces are laid end to end from the segment's start, so they cover it
                        // with no gaps.
                        item.Position = currShaft.Position.Amount + eachLength * i;
                        item.Length = eachLength;

                        item.DiameterOuterAft = currShaft.DiameterOuterAft.Amount + eachDiameterOffset * i;
                        item.DiameterOuterFwd = currShaft.DiameterOuterAft.Amount + eachDiameterOffset * (i + 1);
                        item.DiameterInner = currShaft.DiameterInner.Amount;

                        if (currShaft.MaterialProperties != null)
                        {
                            item.Density = currShaft.MaterialProperties.Density.Amount;
                            item.ElasticModulus = currShaft.MaterialProperties.ElasticModulus.Amount;
                            item.ShearModulus = currShaft.MaterialProperties.ShearModulus.Amount;
                        }
                        else
                        {
                            item.Density = MaterialProperties.DefaultDensity.Amount;
                            item.ElasticModulus = MaterialProperties.DefaultElasticModulus;
                            item.ShearModulus = MaterialProperties.DefaultShearModulus;
                        }

                        // Calculate mass 
                        var ao = Math.Pow(item.DiameterOuterAft, 2) / 4 * Math.PI;
                        var bo = Math.Pow(item.DiameterOuterFwd, 2) / 4 * Math.PI;
                        var io = Math.Pow(item.DiameterInner, 2) / 4 * Math.PI;
                        // This is the frustum volume, length/3 times (A1 + A2 + sqrt(A1·A2)), less
                        // the bore's cylinder length times Ai, times density. For a cylinder, A1 =
                        // A2 = A and the bracket reduces to A − Ai.
                        item.Mass = item.Density * item.Length *
                                     ((1.0 / 3) * (ao + bo + Math.Pow(ao * bo, 0.5)) - io);

                        context.Elements.Add(item);
                    }

                    // For propeller element
                    if (currShaft.Propeller != null)
                    {
                        // Position and inertia come from the model's single Propeller in
                        // _dataModel. The added propeller context has zero length.
                        Propeller prop = _dataModel.Propeller;

                        var propShaft = new PropellerContext
                        {
                            Position = prop.Position.Amount,
                            Length = 0
                        };

                        // The count check against oc.Index gates the lookup by
                        // ConditionalInputIndex. A failed check or a null entry uses the in-air
                        // propeller values with no entrained water.
                        if (currShaft.ConditionalInput.Count >= oc.Index)
                        {
                            if (currShaft.ConditionalInput[currShaft.ConditionalInputIndex(oc)] != null)
                            {
                                // Lateral and axial mass both start from MassInAir but add
                                // different entrained water terms.
                                propShaft.Mass = prop.MassInAir.Amount +
                                    currShaft.ConditionalInput[currShaft.ConditionalInputIndex(oc)].EntrainedWaterMass.Amount;
                                propShaft.MassAxial = prop.MassInAir.Amount +
                                    currShaft.ConditionalInput[currShaft.ConditionalInputIndex(oc)].EntrainedWaterMassAxial.Amount;
                                propShaft.PolarMassMomentOfInertia = prop.PolarMassMomentOfInertia.Amount +
                                    currShaft.ConditionalInput[currShaft.ConditionalInputIndex(oc)].EntrainedPolarMassMoment.Amount;
                                propShaft.DiameterMassMomentOfInertia = prop.DiametralMassMomentOfInertia.Amount +
                                    currShaft.ConditionalInput[currShaft.ConditionalInputIndex(oc)].EntrainedDiametralMassMoment.Amount;
                            }
                            else
                            {
                                propShaft.Mass = prop.MassInAir.Amount;
                                propShaft.MassAxial = prop.MassInAir.Amount;
                                propShaft.PolarMassMomentOfInertia = prop.PolarMassMomentOfInertia.Amount;
                                propShaft.DiameterMassMomentOfInertia = prop.DiametralMassMomentOfInertia.Amount;
                            }
                        }
                        else
                        {
                            propShaft.Mass = prop.MassInAir.Amount;
                            propShaft.MassAxial = prop.MassInAir.Amount;
                            propShaft.PolarMassMomentOfInertia = prop.PolarMassMomentOfInertia.Amount;
                            propShaft.DiameterMassMomentOfInertia = prop.DiametralMassMomentOfInertia.Amount;
                        }

                        context.Elements.Add(propShaft);
                    }
                }

                // This runs for every element type, joints and flanges included. A non-zero
                // concentrated mass becomes a zero-length point mass at the element's forward end,
                // with the same value used as its axial mass.
                if (!DoubleHelper.AreEqual(currElement.MassConcentrated.Amount, 0))
                {
                    var massConcentrated = new ExternalMassContext
                    {
                        Position = currElement.PositionFwd.Amount,
                        Length = 0,
                        Mass = currElement.MassConcentrated.Amount,
                        DiameterMassMomentOfInertia = currElement.DiametralMassMomentOfInertia.Amount,
                        PolarMassMomentOfInertia = currElement.PolarMassMomentOfInertia.Amount,
                        MassAxial = currElement.MassConcentrated.Amount
                    };
                    context.Elements.Add(massConcentrated);
                }

            }

            foreach (var currBrg in dataModelForWhirling.Bearings)
            {
                // Stays null when a whirling-set bearing is not the first of its group, has no
                // group, or has no positive support position, and then nothing is added.
                BearingContext brgElem = null;

                // From data has separate whirl path will be land bearing position  
                if (ModelUtilities.WithSeparateWhirlingSet(currBrg))
                {
                    var brgGroup = dataModelForWhirling.FindBearingGroup(currBrg);
                    if (brgGroup != null)
                    {
                        if (currBrg.Index == brgGroup.Bearings[0].Index)
                        {
                            //  for the first bearing only.  Create new element @support position
                            Length suuPos = currBrg.SupportPosition;
                            if (suuPos.Amount > 0)
                            {
                                // A whirling-set support uses StiffnessWhirling as its oil film
                                // stiffness with zero structural stiffness, at the same support
                                // position where the first loop split the shaft.
                                brgElem = new BearingContext
                                {
                                    Position = suuPos.Amount,
                                    Length = 0,
                                    LubricationOilFilmStiffness = currBrg.StiffnessWhirling.Amount,
                                    StructuralStiffness = 0,
                                    AxialStiffness = currBrg.StiffnessAxial.Amount
                                };

                                context.Elements.Add(brgElem);
                            }
                        }
                    }
                }
                else
                {
                    // This is placed at the bearing's Position, which already includes any
                    // reaction point offset applied in the first loop.
                    brgElem = new BearingContext
                    {
                        Position = currBrg.Position.Amount,
                        Length = 0,
                        LubricationOilFilmStiffness = currBrg.StiffnessOilFilm.Amount,
                        StructuralStiffness = currBrg.StiffnessStructuralVertical.Amount,
                        AxialStiffness = currBrg.StiffnessAxial.Amount
                    };

                    context.Elements.Add(brgElem);
                }
            }

            // Elements were added grouped by kind and bearings last, so this sort puts them in
            // shaft order. LINQ ordering is stable, and SortOrder breaks ties between elements at
            // the same position, such as zero-length masses and bearings.
            context.Elements = context.Elements.OrderBy((e) => e.Position).ThenBy((e) => e.SortOrder).ToList();

            // The context must be assigned before FrequencyStep, because the step is written onto
            // the solver's Context object.
            _whirlingAxialSolver.Context = context;

            _whirlingAxialSolver.Context.FrequencyStep = frequencyStep;
            _whirlingAxialSolver.WhirlingOrder = oc.WhirlingVibrationOrder;
            _whirlingAxialSolver.NaturalFrequencyNumber = oc.NumberOfFrequencies;
        }

        /// <summary>
        /// Returns the shrink fit's weight as a negative load and the position where it acts. An
        /// acting position of 0 means "spread over nearby nodes", not a point at coordinate zero.
        /// </summary>
        private void CalculateSkfGravityMass(ShrinkFit skf, out double massLoad, out double actingPosition)
        {
            // By default the fit's own aft diameter is used, which makes the volume below zero.
            // This also covers a fit that is first in ElementsByPosition or missing from it.
            var prevDiameterOuter = skf.DiameterOuterAft.Amount;
            // The neighbour is looked up in _dataModel's position-ordered list, not in the
            // whirling clone.
            int index = _dataModel.ElementsByPosition.IndexOf(skf);
            if (index > 0)
                prevDiameterOuter = _dataModel.ElementsByPosition[index - 1].DiameterOuterFwd.Amount;

            // Only the ring between the preceding element's forward outer diameter and the fit's
            // outer diameter is counted. Its volume is length times π/4 times the difference of
            // the squared diameters, and that is multiplied by density and by
            // BeamFiniteElementAnalysis.G to give a weight.
            var v = skf.Length.Amount * (Math.PI / 4 * (Math.Pow(skf.DiameterOuterAft.Amount, 2) - Math.Pow(prevDiameterOuter, 2))) * (skf.MaterialProperties != null ? skf.MaterialProperties.Density.Amount : MaterialProperties.DefaultDensity.Amount) * BeamFiniteElementAnalysis.G;
            // The sign is flipped so the weight acts as a negative load.
            massLoad = -v;
            // This is the midpoint of the fit, computed as PositionFwd minus half the length,
            // moved by Shift. Example: PositionFwd 2.4, Length 0.4 and Shift −0.1 give 2.1.
            actingPosition = skf.PositionFwd.Amount - 0.5 * skf.Length.Amount + skf.Shift.Amount;

            // With Shift exactly zero, neither condition below holds, so the unshifted midpoint is
            // returned.
            var r1 = Math.Round(actingPosition, 6);
            // While the shifted acting point stays within the fit, the value 0 is returned instead:
            // the fit's own tie node then takes the weight. Only a point beyond the fit's ends is
            // returned. Both values are rounded to 6 decimals so that boundary points compare equal.
            if (skf.Shift.Amount < 0 && r1 >= Math.Round(skf.Position.Amount, 6) ||
                skf.Shift.Amount > 0 && r1 <= Math.Round(skf.PositionFwd.Amount, 6))
            {
                // The CoG of skf should not be on the element, so use the other method
                actingPosition = 0; // With acting position = 0, the weight of skf will be evenly distributed to nearby nodes
            }
        }
    }
}
