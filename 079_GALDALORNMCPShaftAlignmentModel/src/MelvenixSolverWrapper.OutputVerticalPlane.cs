/*
 * Writes converged beam finite-element results to XML-style text files and, in the same pass,
 * copies the same numbers into in-memory result containers held by the wrapper. Each method checks
 * that both the solver and the wrapper report convergence. It then overwrites the target file,
 * writes a fixed header, resets its result container or containers, and walks the solver's beams
 * or nodes in their list order. Each record written to the file is paired with matching appends to
 * the container lists, so file order and list order agree. Shared inputs are `_dataModel` and
 * `_openShaftSectionEndPosition`. The solver must already have run, because the methods only read
 * its per-point and per-node results.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// Writes vertical-plane deflection, slope, moment, shear force and stresses for every
        /// point of every non-joint beam, as one `Load` element per point. `resultType` chooses
        /// which in-memory container receives the values, by exact, case-sensitive string match.
        /// "State of vertical plane - optimization" fills the optimization container and "State of
        /// vertical plane" fills the plain one. Any other string still writes the file but fills
        /// neither container.
        /// </summary>
        private void OutputAlignmentBasicVerticalPlane(BeamFiniteElementAnalysis solver, string fileName, string resultType)
        {
            // When either side has not converged, nothing happens at all. The file is not created
            // or truncated and the containers are not reset, so results from an earlier call
            // remain.
            if (solver.IsConvergence && this.IsConvergence)
            {
                // The `false` append flag truncates an existing file. The `using` block closes and
                // flushes the writer even if a write throws partway through.
                using (StreamWriter outputFile = new StreamWriter(fileName, false))
                {
                    outputFile.WriteLine("<?xml version=\"1.0\" ?>");
                    outputFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputFile.WriteLine("<!-- State quantities in vertical plane -->");
                    outputFile.WriteLine("<!-- All numbers are in SI-units -->");
                    outputFile.WriteLine("<StateQuantities.VerticalPlane>");
                    outputFile.WriteLine("<Static>");

                    // Both containers are cleared whatever `resultType` is. A call for the
                    // optimization result therefore also empties the plain vertical-plane
                    // container, and the reverse.
                    VerticalPlaneShaft.Reset();
                    VerticalPlaneShaftOptimization.Reset();

                    foreach (Beam beam in solver.BeamList)
                    {
                        // Joint beams are skipped entirely, so their points appear neither in the
                        // file nor in the lists.
                        if (!(beam is JointBeam))
                        {
                            for (int j = 0; j < beam.BeamPointCoordinate.Count; j++)
                            {
                                // Values use the invariant culture so the decimal separator is
                                // always a dot, whatever the machine locale. Shear force and shear
                                // stress are written with their sign flipped, and the same flipped
                                // values go into the lists below.
                                outputFile.WriteLine(
                                    "<Load "
                                    + "Position=\"" + beam.BeamPointCoordinate[j].X.ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Deflection=\"" + beam.BeamPointDisplacement[j].DeltaY.ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Slope=\"" + beam.BeamPointSlopeZ[j].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Moment=\"" + beam.BeamPointBendingMomentZ[j].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "ShearForce=\"" + (-beam.BeamPointShearingForceY[j]).ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Stress=\"" + beam.BeamPointBendingStressZ[j].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "ShearStress=\"" + (-beam.BeamPointShearStressY[j]).ToString(CultureInfo.InvariantCulture) + "\" />");

                                // The `continue` only skips the second string test. Because the
                                // two strings differ, at most one container is filled per point.
                                if (resultType == "State of vertical plane - optimization")
                                {
                                    VerticalPlaneShaftOptimization.Positions.Add(beam.BeamPointCoordinate[j].X);
                                    VerticalPlaneShaftOptimization.Deflections.Add(beam.BeamPointDisplacement[j].DeltaY);
                                    VerticalPlaneShaftOptimization.Slopes.Add(beam.BeamPointSlopeZ[j]);
                                    VerticalPlaneShaftOptimization.Moments.Add(beam.BeamPointBendingMomentZ[j]);
                                    VerticalPlaneShaftOptimization.Stresses.Add(beam.BeamPointBendingStressZ[j]);
                                    VerticalPlaneShaftOptimization.ShearForces.Add(-beam.BeamPointShearingForceY[j]);
                                    VerticalPlaneShaftOptimization.ShearStresses.Add(-beam.BeamPointShearStressY[j]);
                                    continue;
                                }

                                if (resultType == "State of vertical plane")
                                {
                                    VerticalPlaneShaft.Positions.Add(beam.BeamPointCoordinate[j].X);
                                    VerticalPlaneShaft.Deflections.Add(beam.BeamPointDisplacement[j].DeltaY);
                                    VerticalPlaneShaft.Slopes.Add(beam.BeamPointSlopeZ[j]);
                                    VerticalPlaneShaft.Moments.Add(beam.BeamPointBendingMomentZ[j]);
                                    VerticalPlaneShaft.Stresses.Add(beam.BeamPointBendingStressZ[j]);
                                    VerticalPlaneShaft.ShearForces.Add(-beam.BeamPointShearingForceY[j]);
                                    VerticalPlaneShaft.ShearStresses.Add(-beam.BeamPointShearStressY[j]);
                                    continue;
                                }
                            }
                        }
                    }
                    outputFile.WriteLine("</Static>");
                    outputFile.WriteLine("</StateQuantities.VerticalPlane>");
                }
            }
        }


        /// <summary>
        /// Writes `Section` records only at beam ends that coincide with shaft-element boundaries,
        /// not at interior beam points. Each non-joint beam is first given a one-based section
        /// index from `_openShaftSectionEndPosition`. Its first and last points are then compared
        /// with the boundaries of every element in `_dataModel.Elements`. One beam can yield
        /// several records if it matches several boundaries, and the records come out in
        /// element-list order.
        /// </summary>
        private void OutputAlignmentOpenShaftShaftSectionsVerticalPlane(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputFile = new StreamWriter(fileName, false))
                {
                    outputFile.WriteLine("<?xml version=\"1.0\" ?>");
                    outputFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputFile.WriteLine("<!-- Open shaft state quantities -->");
                    outputFile.WriteLine("<!-- All numbers are in SI-units -->");
                    outputFile.WriteLine("<OpenShaft.ShaftSections.VerticalPlane>");

                    // Only the open-shaft section container is cleared here, and it is filled in
                    // the same order as the file records.
                    VerticalPlaneShaftSectionOpen.Reset();

                    foreach (Beam beam in solver.BeamList)
                    {
                        if (!(beam is JointBeam))
                        {
                            // Linear search for the first section whose end position is not below
                            // the beam's end X, clamped to the last section. For ends [2.0, 5.0,
                            // 9.0] and a beam ending at 3.5: 3.5 > 2.0 moves i to 1, then 3.5 >
                            // 5.0 fails, so i = 1. A beam ending at 10.0 reaches i = 2, where the
                            // break stops it. Because the comparison is strict, an end exactly at
                            // 5.0 stays in section index 1. The list must hold at least one entry,
                            // or the first indexer access throws.
                            int i = 0;
                            for (; beam.EndNode.Coordinate.X > _openShaftSectionEndPosition[i]; i++)
                            {
                                if (i == _openShaftSectionEndPosition.Count - 1)
                                { break; }
                            }
                            // Converts the zero-based search result to the one-based index written
                            // to the file, so the example above writes "2".
                            string sectionIndex = (i + 1).ToString(CultureInfo.InvariantCulture);

                            // Index of the beam's last point, used for the forward-end comparisons
                            // below.
                            int lastIdx = beam.BeamPointCoordinate.Count - 1;

                            foreach (Shaft shaft in this._dataModel.Elements)
                            {
                                // The beam's aft point matches the element's aft position.
                                // Positions are compared through `IsSamePosition` rather than
                                // `==`, so floating-point coordinates that differ slightly can
                                // still match.
                                if (IsSamePosition(beam.BeamPointCoordinate[0].X, shaft.Position.Amount))
                                {
                                    outputFile.WriteLine(
                                    "<Section "
                                    + "Index=\"" + sectionIndex + "\" "
                                    + "Position=\"" + beam.BeamPointCoordinate[0].X.ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Deflection=\"" + beam.BeamPointDisplacement[0].DeltaY.ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Slope=\"" + beam.BeamPointSlopeZ[0].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Moment=\"" + beam.BeamPointBendingMomentZ[0].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "ShearForce=\"" + (-beam.BeamPointShearingForceY[0]).ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Stress=\"" + beam.BeamPointBendingStressZ[0].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "ShearStress=\"" + (-beam.BeamPointShearStressY[0]).ToString(CultureInfo.InvariantCulture) + "\" />");


                                    // These appends mirror exactly the values just written,
                                    // including the flipped shear signs, so each list index lines
                                    // up with a file record.
                                    VerticalPlaneShaftSectionOpen.Positions.Add(beam.BeamPointCoordinate[0].X);
                                    VerticalPlaneShaftSectionOpen.Deflections.Add(beam.BeamPointDisplacement[0].DeltaY);
                                    VerticalPlaneShaftSectionOpen.Slopes.Add(beam.BeamPointSlopeZ[0]);
                                    VerticalPlaneShaftSectionOpen.Moments.Add(beam.BeamPointBendingMomentZ[0]);
                                    VerticalPlaneShaftSectionOpen.Stresses.Add(beam.BeamPointBendingStressZ[0]);
                                    VerticalPlaneShaftSectionOpen.ShearForces.Add(-beam.BeamPointShearingForceY[0]);
                                    VerticalPlaneShaftSectionOpen.ShearStresses.Add(-beam.BeamPointShearStressY[0]);
                                }

                                // Shrink fits add two inner boundaries. The end of the aft part is
                                // at Position + AftLength, and the start of the forward part is at
                                // PositionFwd − ForwardLength. For Position 4.0 with AftLength
                                // 0.3, the first is 4.3. For PositionFwd 6.0 with ForwardLength
                                // 0.25, the second is 5.75.
                                if (shaft is ShrinkFit sh)
                                {
                                    // Matched against the beam's last point, so this record uses
                                    // the beam's values at its forward end.
                                    if (IsSamePosition(beam.BeamPointCoordinate[lastIdx].X, sh.Position.Amount + sh.AftLength.Amount))
                                    {
                                        outputFile.WriteLine(
                                        "<Section "
                                        + "Index=\"" + sectionIndex + "\" "
                                        + "Position=\"" + beam.BeamPointCoordinate[lastIdx].X.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Deflection=\"" + beam.BeamPointDisplacement[lastIdx].DeltaY.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Slope=\"" + beam.BeamPointSlopeZ[lastIdx].ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Moment=\"" + beam.BeamPointBendingMomentZ[lastIdx].ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "ShearForce=\"" + (-beam.BeamPointShearingForceY[lastIdx]).ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Stress=\"" + beam.BeamPointBendingStressZ[lastIdx].ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "ShearStress=\"" + (-beam.BeamPointShearStressY[lastIdx]).ToString(CultureInfo.InvariantCulture) + "\" />");


                                        VerticalPlaneShaftSectionOpen.Positions.Add(beam.BeamPointCoordinate[lastIdx].X);
                                        VerticalPlaneShaftSectionOpen.Deflections.Add(beam.BeamPointDisplacement[lastIdx].DeltaY);
                                        VerticalPlaneShaftSectionOpen.Slopes.Add(beam.BeamPointSlopeZ[lastIdx]);
                                        VerticalPlaneShaftSectionOpen.Moments.Add(beam.BeamPointBendingMomentZ[lastIdx]);
                                        VerticalPlaneShaftSectionOpen.Stresses.Add(beam.BeamPointBendingStressZ[lastIdx]);
                                        VerticalPlaneShaftSectionOpen.ShearForces.Add(-beam.BeamPointShearingForceY[lastIdx]);
                                        VerticalPlaneShaftSectionOpen.ShearStresses.Add(-beam.BeamPointShearStressY[lastIdx]);
                                    }
                                    // At the start of the forward part, position, deflection and
                                    // slope come from the beam. Moment, shear force, bending
                                    // stress and shear stress are written as zero, both to the
                                    // file and to the lists.
                                    if (IsSamePosition(beam.BeamPointCoordinate[0].X, sh.PositionFwd.Amount - sh.ForwardLength.Amount))
                                    {
                                        outputFile.WriteLine(
                                        "<Section "
                                        + "Index=\"" + sectionIndex + "\" "
                                        + "Position=\"" + beam.BeamPointCoordinate[0].X.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Deflection=\"" + beam.BeamPointDisplacement[0].DeltaY.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Slope=\"" + beam.BeamPointSlopeZ[0].ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Moment=\"" + 0.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "ShearForce=\"" + 0.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Stress=\"" + 0.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "ShearStress=\"" + 0.ToString(CultureInfo.InvariantCulture) + "\" />");


                                        VerticalPlaneShaftSectionOpen.Positions.Add(beam.BeamPointCoordinate[0].X);
                                        VerticalPlaneShaftSectionOpen.Deflections.Add(beam.BeamPointDisplacement[0].DeltaY);
                                        VerticalPlaneShaftSectionOpen.Slopes.Add(beam.BeamPointSlopeZ[0]);
                                        VerticalPlaneShaftSectionOpen.Moments.Add(0.0);
                                        VerticalPlaneShaftSectionOpen.Stresses.Add(0.0);
                                        VerticalPlaneShaftSectionOpen.ShearForces.Add(0.0);
                                        VerticalPlaneShaftSectionOpen.ShearStresses.Add(0.0);
                                    }

                                }

                                // Forward end of any element, shrink fits included. A beam ending
                                // at a shrink fit's PositionFwd can therefore get this record in
                                // addition to the shrink-fit records above.
                                if (IsSamePosition(beam.BeamPointCoordinate[lastIdx].X, shaft.PositionFwd.Amount))
                                {
                                    outputFile.WriteLine(
                                    "<Section "
                                    + "Index=\"" + sectionIndex + "\" "
                                    + "Position=\"" + beam.BeamPointCoordinate[lastIdx].X.ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Deflection=\"" + beam.BeamPointDisplacement[lastIdx].DeltaY.ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Slope=\"" + beam.BeamPointSlopeZ[lastIdx].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Moment=\"" + beam.BeamPointBendingMomentZ[lastIdx].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "ShearForce=\"" + (-beam.BeamPointShearingForceY[lastIdx]).ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Stress=\"" + beam.BeamPointBendingStressZ[lastIdx].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "ShearStress=\"" + (-beam.BeamPointShearStressY[lastIdx]).ToString(CultureInfo.InvariantCulture) + "\" />");


                                    VerticalPlaneShaftSectionOpen.Positions.Add(beam.BeamPointCoordinate[lastIdx].X);
                                    VerticalPlaneShaftSectionOpen.Deflections.Add(beam.BeamPointDisplacement[lastIdx].DeltaY);
                                    VerticalPlaneShaftSectionOpen.Slopes.Add(beam.BeamPointSlopeZ[lastIdx]);
                                    VerticalPlaneShaftSectionOpen.Moments.Add(beam.BeamPointBendingMomentZ[lastIdx]);
                                    VerticalPlaneShaftSectionOpen.Stresses.Add(beam.BeamPointBendingStressZ[lastIdx]);
                                    VerticalPlaneShaftSectionOpen.ShearForces.Add(-beam.BeamPointShearingForceY[lastIdx]);
                                    VerticalPlaneShaftSectionOpen.ShearStresses.Add(-beam.BeamPointShearStressY[lastIdx]);
                                }

                            }
                        }
                    }
                    outputFile.WriteLine("</OpenShaft.ShaftSections.VerticalPlane>");
                }
            }
        }


        /// <summary>
        /// Writes every point of every non-joint beam as a `Section` record tagged with its section
        /// index. It uses the same clamped search as the section-boundary output. The one exception
        /// is a shrink fit's forward-part start point. That point gets a single record with zero
        /// moment, shear force and stresses instead of the beam's values. Everything written is
        /// mirrored into the open-shaft container.
        /// </summary>
        private void OutputAlignmentOpenShaftVerticalPlane(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputFile = new StreamWriter(fileName, false))
                {
                    outputFile.WriteLine("<?xml version=\"1.0\" ?>");
                    outputFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputFile.WriteLine("<!-- Open shaft state quantities -->");
                    outputFile.WriteLine("<!-- All numbers are in SI-units -->");
                    outputFile.WriteLine("<GapSagResult>");

                    VerticalPlaneShaftOpen.Reset();

                    foreach (var beam in solver.BeamList)
                    {
                        // The owning shaft is looked up at the beam's midpoint, for example a beam
                        // from 1.0 to 1.4 is looked up at 1.2. This runs for joint beams too,
                        // though only non-joint beams use the result. A null result simply fails
                        // the `is ShrinkFit` test below.
                        Shaft currentShaft = this._dataModel.FindShaftAtPosition(
                            0.5 * (beam.StartNode.Coordinate.X + beam.EndNode.Coordinate.X));

                        if (!(beam is JointBeam))
                        {
                            int i = 0;
                            // Same clamped section search as in the section-boundary output. A
                            // beam end beyond the last section end position is assigned to the
                            // last section.
                            for (; beam.EndNode.Coordinate.X > _openShaftSectionEndPosition[i]; i++)
                            {
                                if (i == _openShaftSectionEndPosition.Count - 1)
                                { break; }
                            }
                            string sectionIndex = (i + 1).ToString(CultureInfo.InvariantCulture);

                            for (int j = 0; j < beam.BeamPointCoordinate.Count; j++)
                            {
                                if (currentShaft is ShrinkFit sh)
                                {
                                    // Matching here uses `Solver.DoubleHelper.AreEqual` on every
                                    // beam point, not `IsSamePosition` on the beam ends only.
                                    if (Solver.DoubleHelper.AreEqual(beam.BeamPointCoordinate[j].X, sh.PositionFwd.Amount - sh.ForwardLength.Amount))
                                    {
                                        outputFile.WriteLine(
                                        "<Section "
                                        + "Index=\"" + sectionIndex + "\" "
                                        + "Position=\"" + beam.BeamPointCoordinate[j].X.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Deflection=\"" + beam.BeamPointDisplacement[j].DeltaY.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Slope=\"" + beam.BeamPointSlopeZ[j].ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Moment=\"" + 0.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "ShearForce=\"" + 0.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "Stress=\"" + 0.ToString(CultureInfo.InvariantCulture) + "\" "
                                        + "ShearStress=\"" + 0.ToString(CultureInfo.InvariantCulture) + "\" />");

                                        VerticalPlaneShaftOpen.Positions.Add(beam.BeamPointCoordinate[j].X);
                                        VerticalPlaneShaftOpen.Deflections.Add(beam.BeamPointDisplacement[j].DeltaY);
                                        VerticalPlaneShaftOpen.Slopes.Add(beam.BeamPointSlopeZ[j]);
                                        VerticalPlaneShaftOpen.Moments.Add(0.0);
                                        VerticalPlaneShaftOpen.Stresses.Add(0.0);
                                        VerticalPlaneShaftOpen.ShearForces.Add(0.0);
                                        VerticalPlaneShaftOpen.ShearStresses.Add(0.0);
                                        // Skips the regular record, so the matching point is
                                        // written once, with zeroed loads only.
                                        continue;
                                    }
                                }

                                // Regular record for all other points, with shear force and shear
                                // stress sign-flipped as in the other vertical outputs.
                                outputFile.WriteLine(
                                    "<Section "
                                    + "Index=\"" + sectionIndex + "\" "
                                    + "Position=\"" + beam.BeamPointCoordinate[j].X.ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Deflection=\"" + beam.BeamPointDisplacement[j].DeltaY.ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Slope=\"" + beam.BeamPointSlopeZ[j].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Moment=\"" + beam.BeamPointBendingMomentZ[j].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "ShearForce=\"" + (-beam.BeamPointShearingForceY[j]).ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "Stress=\"" + beam.BeamPointBendingStressZ[j].ToString(CultureInfo.InvariantCulture) + "\" "
                                    + "ShearStress=\"" + (-beam.BeamPointShearStressY[j]).ToString(CultureInfo.InvariantCulture) + "\" />");


                                VerticalPlaneShaftOpen.Positions.Add(beam.BeamPointCoordinate[j].X);
                                VerticalPlaneShaftOpen.Deflections.Add(beam.BeamPointDisplacement[j].DeltaY);
                                VerticalPlaneShaftOpen.Slopes.Add(beam.BeamPointSlopeZ[j]);
                                VerticalPlaneShaftOpen.Moments.Add(beam.BeamPointBendingMomentZ[j]);
                                VerticalPlaneShaftOpen.Stresses.Add(beam.BeamPointBendingStressZ[j]);
                                VerticalPlaneShaftOpen.ShearForces.Add(-beam.BeamPointShearingForceY[j]);
                                VerticalPlaneShaftOpen.ShearStresses.Add(-beam.BeamPointShearStressY[j]);
                            }
                        }
                    }
                    outputFile.WriteLine("</GapSagResult>");
                }
            }
        }


        /// <summary>
        /// Writes horizontal-plane results for every point of every non-joint beam and always fills
        /// `HorizontalPlaneShaft`, with no result-type switch. Deflection is the Z displacement and
        /// slope is about Y. Moment, shear force, bending stress and shear stress are all
        /// sign-flipped, while slope is written unchanged.
        /// </summary>
        private void OutputAlignmentBasicHorizontalPlane(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputFile = new StreamWriter(fileName, false))
                {
                    outputFile.WriteLine("<?xml version=\"1.0\" ?>");
                    outputFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputFile.WriteLine("<!-- State quantities in vertical plane -->");
                    outputFile.WriteLine("<!-- All numbers are in SI-units -->");
                    outputFile.WriteLine("<StateQuantities.HorizontalPlane>");
                    outputFile.WriteLine("<Static>");

                    // Cleared only after the convergence check passes, so a failed solve leaves
                    // earlier horizontal results in place.
                    HorizontalPlaneShaft.Reset();

                    foreach (Beam beam in solver.BeamList)
                    {
                        if (!(beam is JointBeam))
                        {
                            for (int j = 0; j < beam.BeamPointCoordinate.Count; j++)
                            {
                                outputFile.WriteLine(
                                "<Load "
                                + "Position=\"" + beam.BeamPointCoordinate[j].X.ToString(CultureInfo.InvariantCulture) + "\" "
                                + "Deflection=\"" + beam.BeamPointDisplacement[j].DeltaZ.ToString(CultureInfo.InvariantCulture) + "\" "
                                + "Slope=\"" + beam.BeamPointSlopeY[j].ToString(CultureInfo.InvariantCulture) + "\" "
                                + "Moment=\"" + (-beam.BeamPointBendingMomentY[j]).ToString(CultureInfo.InvariantCulture) + "\" "
                                + "ShearForce=\"" + (-beam.BeamPointShearingForceZ[j]).ToString(CultureInfo.InvariantCulture) + "\" "
                                + "Stress=\"" + (-beam.BeamPointBendingStressY[j]).ToString(CultureInfo.InvariantCulture) + "\" "
                                + "ShearStress=\"" + (-beam.BeamPointShearStressZ[j]).ToString(CultureInfo.InvariantCulture) + "\" />");

                                // The lists receive the same negated values as the file, keeping
                                // file and memory consistent.
                                HorizontalPlaneShaft.Positions.Add(beam.BeamPointCoordinate[j].X);
                                HorizontalPlaneShaft.Deflections.Add(beam.BeamPointDisplacement[j].DeltaZ);
                                HorizontalPlaneShaft.Slopes.Add(beam.BeamPointSlopeY[j]);
                                HorizontalPlaneShaft.Moments.Add(-beam.BeamPointBendingMomentY[j]);
                                HorizontalPlaneShaft.Stresses.Add(-beam.BeamPointBendingStressY[j]);
                                HorizontalPlaneShaft.ShearForces.Add(-beam.BeamPointShearingForceZ[j]);
                                HorizontalPlaneShaft.ShearStresses.Add(-beam.BeamPointShearStressZ[j]);
                            }
                        }
                    }
                    outputFile.WriteLine("</Static>");
                    outputFile.WriteLine("</StateQuantities.HorizontalPlane>");
                }
            }
        }


        /// <summary>
        /// Writes vertical bearing reactions from the solver's gap nodes, then generator
        /// magnetic-force data from its magnetic-force nodes, both inside one `Static` element.
        /// Bearing results go to `BearingLoad` and `VerticalBearingLoadResult`, and generator
        /// results go to `VerticalMagneticForceNodeResult`. `BearingLoad` is replaced with a new
        /// list on every converged call, before the file is opened.
        /// </summary>
        private void OutputAlignmentBasicBearingVerticalReaction(BeamFiniteElementAnalysis solver, string fileName)
        {
            if (solver.IsConvergence && this.IsConvergence)
            {
                BearingLoad = new List<double>();

                using (StreamWriter outputFile = new StreamWriter(fileName, false))
                {
                    outputFile.WriteLine("<?xml version=\"1.0\" ?>");
                    outputFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputFile.WriteLine("<!-- Bearing loads in vertical plane -->");
                    outputFile.WriteLine("<!-- All numbers are in SI-units -->");
                    outputFile.WriteLine("<BearingLoadVertical>");
                    outputFile.WriteLine("<Static>");

                    VerticalBearingLoadResult.Reset();

                    // Counts gap nodes so each one can be paired by list position with
                    // `_dataModel.Bearings` for the clearance correction.
                    int gapIdx = 0;
                    foreach (NodeWithRadialGap node in solver.GapNodeList)
                    {
                        // This writes zero into the solver node's own reaction array, not a copy.
                        // Anything reading that node's vertical reaction afterwards also sees zero
                        // for non-contacting bearings.
                        if (!node.IsContacting)
                        { node.ReactionForce[1, 0] = 0; }

                        // The bearing index written is the node's Id, not its position in the
                        // list.
                        string bearingIndex = node.Id.ToString(CultureInfo.InvariantCulture);
                        string position = node.Coordinate.X.ToString(CultureInfo.InvariantCulture);
                        string load = node.ReactionForce[1, 0].ToString(CultureInfo.InvariantCulture);
                        string deflection = node.Displacement[1, 0].ToString(CultureInfo.InvariantCulture);
                        // Eccentricity is the radial distance of the shaft from the gap center:
                        // sqrt((dy − oy)² + (dz − oz)²). With dy = 0.0003, dz = 0.0004 and both
                        // offsets zero, it gives 0.0005.
                        string eccentricity =
                            Math.Pow(Math.Pow(node.Displacement[1, 0] - node.RadialGapCenterOffset[0], 2)
                                + Math.Pow(node.Displacement[2, 0] - node.RadialGapCenterOffset[1], 2), 0.5)
                            .ToString(CultureInfo.InvariantCulture);

                        double offsetVal = node.RadialGapCenterOffset[0];
                        // The correction applies only when a data model exists, its shaft-center
                        // flag is set, and a bearing exists at this position in the list.
                        // Otherwise the raw gap-center offset is kept.
                        if (_dataModel != null && _dataModel.UseShaftCenterAsBearingVerticalOffsetRef &&
                            gapIdx < _dataModel.Bearings.Count)
                        {
                            // Half the bearing clearance, converted to metres, is subtracted. An
                            // offset of 0.001 with a clearance of 0.0004 m becomes 0.0008.
                            offsetVal -= 0.5 * _dataModel.Bearings[gapIdx].Clearance.ConvertTo(Length.Meter);
                        }

                        string offset = offsetVal.ToString(CultureInfo.InvariantCulture);

                        // The reaction is read after any zeroing above, so non-contacting bearings
                        // contribute 0 here and in the container.
                        BearingLoad.Add(node.ReactionForce[1, 0]);

                        outputFile.WriteLine(
                            $"<Bearing Index=\"{bearingIndex}\" Position=\"{position}\" Load=\"{load}\" Deflection=\"{deflection}\" Offset=\"{offset}\" Eccentricity=\"{eccentricity}\" />");

                        VerticalBearingLoadResult.Loads
                            .Add(node.ReactionForce[1, 0]);
                        VerticalBearingLoadResult.Positions.Add(node.Coordinate.X);
                        VerticalBearingLoadResult.Deflections.Add(node.Displacement[1, 0]);
                        // The container stores the corrected offset, the same value written to the
                        // file.
                        VerticalBearingLoadResult.Offsets.Add(offsetVal);

                        gapIdx++;

                    }

                    // Cleared only here, after the bearing loop, so an exception in the bearing
                    // loop leaves the previous generator results intact.
                    VerticalMagneticForceNodeResult.Reset();

                    // The counter is reused as a one-based generator index. Numbering follows the
                    // dictionary's enumeration order, not the dictionary keys or node Ids.
                    gapIdx = 1;
                    foreach (var node in solver.DicMagneticForceNode)
                    {
                        string bearingIndex = gapIdx.ToString(CultureInfo.InvariantCulture);
                        string position = node.Value.Coordinate.X.ToString(CultureInfo.InvariantCulture);
                        string magneticStiffness =
                            node.Value.MagneticStiffness.ToString(CultureInfo.InvariantCulture);
                        string generatorOffset =
                            node.Value.VerticalBalanceOffset.ToString(CultureInfo.InvariantCulture);
                        string deflection =
                            node.Value.Displacement[1, 0].ToString(CultureInfo.InvariantCulture);
                        string verticalEccentricity =
                            node.Value.VerticalEccentricity.ToString(CultureInfo.InvariantCulture);
                        string magneticForce =
                            node.Value.VerticalMagneticForce.ToString(CultureInfo.InvariantCulture);

                        // Generator records follow the bearing records inside the same `Static`
                        // element. Each record carries stiffness, balance offset, vertical
                        // deflection, eccentricity and force, all taken directly from the node.
                        outputFile.WriteLine(
                                $"<Generator Index=\"{bearingIndex}\" Position=\"{position}\" MagneticStiffness=\"{magneticStiffness}\" BalanceOffset=\"{generatorOffset}\" Deflection=\"{deflection}\" Eccentricity=\"{verticalEccentricity}\" MagneticForce=\"{magneticForce}\" />");

                        VerticalMagneticForceNodeResult.Positions.Add(node.Value.Coordinate.X);
                        VerticalMagneticForceNodeResult.MagneticStiffness.Add(node.Value.MagneticStiffness);
                        VerticalMagneticForceNodeResult.BalanceOffsets.Add(node.Value.VerticalBalanceOffset);
                        VerticalMagneticForceNodeResult.Deflections.Add(node.Value.Displacement[1, 0]);
                        VerticalMagneticForceNodeResult.Eccentricities.Add(node.Value.VerticalEccentricity);
                        VerticalMagneticForceNodeResult.MagneticForces.Add(node.Value.VerticalMagneticForce);
                        gapIdx++;
                    }

                    // Closes the element opened before the bearing loop, which contains both the
                    // bearing and generator records.
                    outputFile.WriteLine("</Static>");
                    outputFile.WriteLine("</BearingLoadVertical>");
                }
            }
        }
    }
}
