/*
 * Writes the results of a converged beam finite element run to XML-style text files, one file per
 * call, and fills the wrapper's result collections from the same values. Each method runs only
 * when both the solver and this wrapper report convergence. It then overwrites the target file and
 * walks one solver collection: GapNodeList for bearing reactions, DicMagneticForceNode for
 * generators, or BeamList for curves along the shaft. Every result object is reset before it is
 * refilled, and some objects are filled by two methods, so the call that runs last decides their
 * content. The plot methods write only the closing Values and plane tags, so the matching opening
 * tags have to come from WriteXmlHeader.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    using System;
    using System.Globalization;
    using System.IO;
    using Brix.Units;
    using ShaftAlignment.BeamFEMSolver;

    /// <summary>
    /// FEM solver wrapper
    /// </summary>
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// Output Alignment Bearing Vertical Reaction Force for opne shaft.
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentOpenShaftBearingVerticalReaction(BeamFiniteElementAnalysis solver, string fileName)
        {
            // Both convergence flags must be true. If either is false, no file is created or
            // truncated, and the result collections keep whatever an earlier call left in them,
            // because Reset is never reached.
            if (solver.IsConvergence && this.IsConvergence)
            {
                // The append argument is false, so an existing file is overwritten. The using
                // block disposes the writer, which flushes the text even when a later line throws.
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    outputWriter.WriteLine("<?xml version=\"1.0\" ?>");
                    outputWriter.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputWriter.WriteLine("<!-- Open shaftline -->");
                    outputWriter.WriteLine("<!-- All numbers are in SI-units -->");
                    // The root element opened here stays open through both the Section loop and
                    // the Generator loop and is closed only after them.
                    outputWriter.WriteLine("<GapSagResult>");

                    // The four lists of this result are parallel. Resetting first makes index i in
                    // each list describe the i-th Section element written below.
                    this.VerticalBearingLoadOpen.Reset();

                    // Sort the loads (write information in bearing number order)
                    int bearingIndex = 0;

                    // bearingIndex counts only nodes with a non-negative Id, so it walks
                    // _dataModel.Bearings in the order bearings appear in GapNodeList. The
                    // clearance correction depends on those two orders matching.
                    foreach (var item in solver.GapNodeList)
                    {
                        // This finds the first shaft section whose end position is at or beyond
                        // the node's X. For example, with ends [2.0, 5.0, 9.0] and X = 6.1, the
                        // index moves 0 → 1 → 2 and stops, because 6.1 is not greater than 9.0. X
                        // = 5.0 stays in section index 1, so a boundary belongs to the lower
                        // section.
                        int shaftSectionIndex = 0;
                        // A for statement with no initializer or increment works as a while loop.
                        // The index is advanced inside the body only after the last-section check.
                        for (; item.Coordinate.X > this._openShaftSectionEndPosition[shaftSectionIndex];)
                        {
                            // Stopping at the last section clamps nodes that lie past every end
                            // position. For X = 12 with the ends above, the index stays 2 instead
                            // of indexing past the list. An empty list throws on the first
                            // comparison.
                            if (shaftSectionIndex == this._openShaftSectionEndPosition.Count - 1)
                            {
                                break;
                            }

                            shaftSectionIndex++;
                        }

                        // Component 0 of RadialGapCenterOffset is taken as the vertical offset
                        // here. The horizontal method uses component 1.
                        double verticalOffset = item.RadialGapCenterOffset[0];

                        // The section number is written 1-based, so index 2 becomes "3".
                        string position = (shaftSectionIndex + 1).ToString(CultureInfo.InvariantCulture);

                        string bearingOrSupportIndex = "BearingIndex";

                        // A negative Id marks a support. It is written under SupportIndex, it gets
                        // no clearance correction, and it does not advance bearingIndex.
                        if (item.Id < 0)
                        {
                            bearingOrSupportIndex = "SupportIndex";
                        }
                        else
                        {
                            // When the data model asks for the shaft centre as the reference, half
                            // the bearing clearance in meters is subtracted. For example, an
                            // offset of 0.0010 and a clearance of 0.0006 give 0.0010 − 0.0003 =
                            // 0.0007. A null model or more gap nodes than bearings leaves the
                            // offset unchanged.
                            if (this._dataModel != null && this._dataModel.UseShaftCenterAsBearingVerticalOffsetRef && bearingIndex < this._dataModel.Bearings.Count)
                            {
                                verticalOffset = verticalOffset - (0.5 * this._dataModel.Bearings[bearingIndex].Clearance.ConvertTo(Length.Meter));
                            }

                            // The index advances whether or not the correction was applied, which
                            // keeps it aligned with the bearing list for later nodes.
                            bearingIndex++;
                        }

                        // The absolute value is written, so a support with Id −3 appears as
                        // SupportIndex="3".
                        string bearingOrSupportId = Math.Abs(item.Id).ToString(CultureInfo.InvariantCulture);
                        string xCoordinate = item.Coordinate.X.ToString(CultureInfo.InvariantCulture);
                        // Row 1 of the node's reaction and displacement matrices is used as the
                        // vertical component. The horizontal method reads row 2.
                        string magnitude = item.ReactionForce[1, 0].ToString(CultureInfo.InvariantCulture);
                        string deflection = item.Displacement[1, 0].ToString(CultureInfo.InvariantCulture);
                        string offset = verticalOffset.ToString(CultureInfo.InvariantCulture);

                        // The stored offset is the corrected verticalOffset, so the collection
                        // matches the Offset attribute rather than the raw gap centre offset.
                        this.VerticalBearingLoadOpen.Loads.Add(item.ReactionForce[1, 0]);
                        this.VerticalBearingLoadOpen.Positions.Add(item.Coordinate.X);
                        this.VerticalBearingLoadOpen.Deflections.Add(item.Displacement[1, 0]);
                        this.VerticalBearingLoadOpen.Offsets.Add(verticalOffset);

                        // The line is built by string concatenation. Each number was formatted
                        // with the invariant culture, so decimals always use '.' whatever the
                        // machine locale.
                        outputWriter.WriteLine(
                            "<Section Index=\"" + position + "\" " + bearingOrSupportIndex + "=\"" + bearingOrSupportId +
                            "\" Position=\"" + xCoordinate + "\" Load=\"" + magnitude + "\" Deflection=\"" + deflection + "\" Offset=\"" +
                            offset + "\" />");
                    }

                    // VerticalMagneticForceNodeResultOpen is also reset and refilled by
                    // OutputAlignmentOpenShaftGeneratorVerticalReaction, so whichever of the two
                    // runs later owns its content.
                    this.VerticalMagneticForceNodeResultOpen.Reset();

                    // Here the Generator Index is a 1-based counter in enumeration order. The
                    // generator-only methods write the node's own Id instead.
                    int generatorIndex = 1;

                    // Only the dictionary values are read, so output order follows the
                    // dictionary's enumeration order and the keys play no part.
                    foreach (var item in solver.DicMagneticForceNode)
                    {
                        string position = generatorIndex.ToString(CultureInfo.InvariantCulture);
                        string xCoordinate = item.Value.Coordinate.X.ToString(CultureInfo.InvariantCulture);

                        string magnetectStiffness = item.Value.MagneticStiffness.ToString(CultureInfo.InvariantCulture);
                        string balanceOffset = item.Value.VerticalBalanceOffset.ToString(CultureInfo.InvariantCulture);
                        string deflection = item.Value.Displacement[1, 0].ToString(CultureInfo.InvariantCulture);
                        string eccentricity = item.Value.VerticalEccentricity.ToString(CultureInfo.InvariantCulture);
                        string magneticForce = item.Value.VerticalMagneticForce.ToString(CultureInfo.InvariantCulture);

                        outputWriter.WriteLine(
                            "<Generator Index=\"" + position + "\" Position=\"" + xCoordinate + "\" MagneticStiffness=\"" +
                            magnetectStiffness + "\" BalanceOffset=\"" + balanceOffset + "\" Deflection=\"" + deflection + "\" Eccentricity=\"" +
                            eccentricity + "\" MagneticForce=\"" + magneticForce + "\" />");

                        this.VerticalMagneticForceNodeResultOpen.Positions.Add(item.Value.Coordinate.X);
                        this.VerticalMagneticForceNodeResultOpen.MagneticStiffness.Add(item.Value.MagneticStiffness);
                        this.VerticalMagneticForceNodeResultOpen.BalanceOffsets.Add(item.Value.VerticalBalanceOffset);
                        this.VerticalMagneticForceNodeResultOpen.Deflections.Add(item.Value.Displacement[1, 0]);
                        this.VerticalMagneticForceNodeResultOpen.Eccentricities.Add(item.Value.VerticalEccentricity);
                        this.VerticalMagneticForceNodeResultOpen.MagneticForces.Add(item.Value.VerticalMagneticForce);

                        generatorIndex++;
                    }

                    // The root is closed after both loops, so Section and Generator elements share
                    // one GapSagResult element.
                    outputWriter.WriteLine("</GapSagResult>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Basic Bearing Horizontal Reaction Force
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentBasicBearingHorizontalReaction(BeamFiniteElementAnalysis solver, string fileName)
        {
            // This uses the same convergence gate as the other writers. When it fails,
            // HorizontalBearingLoadResult and HorizontalMagneticForceNodeResult keep their
            // previous values.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    outputWriter.WriteLine("<?xml version=\"1.0\" ?>");
                    outputWriter.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputWriter.WriteLine("<!-- Bearing loads in vertical plane -->");
                    outputWriter.WriteLine("<!-- All numbers are in SI-units -->");
                    outputWriter.WriteLine("<BearingLoadHorizontal>");
                    outputWriter.WriteLine("<Static>");

                    // The four bearing lists are cleared, then refilled in GapNodeList order.
                    this.HorizontalBearingLoadResult.Reset();

                    foreach (var item in solver.GapNodeList)
                    {
                        // For a node that is not in contact, zero is written into its horizontal
                        // reaction entry before formatting. Both the Load attribute and the stored
                        // load are then 0. The vertical writer has no such step.
                        if (!item.IsContacting)
                        {
                            item.ReactionForce[2, 0] = 0;
                        }

                        // The raw Id is written here, so supports keep their negative number, and
                        // every gap node uses a Bearing element.
                        string id = item.Id.ToString(CultureInfo.InvariantCulture);
                        string position = item.Coordinate.X.ToString(CultureInfo.InvariantCulture);
                        string magnitude = item.ReactionForce[2, 0].ToString(CultureInfo.InvariantCulture);
                        string deflection = item.Displacement[2, 0].ToString(CultureInfo.InvariantCulture);
                        // The eccentricity is the in-plane distance between the node's
                        // displacement and the gap centre offset. For example, (0.0004 − 0.0001,
                        // 0.0002 − (−0.0002)) = (0.0003, 0.0004) gives 0.0005. It goes only to the
                        // file.
                        string eccentricity = Math.Sqrt(Math.Pow(item.Displacement[1, 0] - item.RadialGapCenterOffset[0], 2) + Math.Pow(item.Displacement[2, 0] - item.RadialGapCenterOffset[1], 2)).ToString(CultureInfo.InvariantCulture);
                        // The horizontal offset is component 1 of the gap centre offset, with no
                        // clearance correction.
                        string offset = item.RadialGapCenterOffset[1].ToString(CultureInfo.InvariantCulture);

                        outputWriter.WriteLine(
                            "<Bearing Index=\"" + id + "\" Position=\"" + position + "\" Load=\"" + magnitude + "\" Deflection=\"" + deflection + "\" Offset=\"" +
                            offset + "\" Eccentricity=\"" + eccentricity + "\" />");

                        // Loads, Positions, Deflections and Offsets stay parallel. The
                        // eccentricity computed above is not kept in the result object.
                        this.HorizontalBearingLoadResult.Loads.Add(item.ReactionForce[2, 0]);
                        this.HorizontalBearingLoadResult.Positions.Add((item.Coordinate.X));
                        this.HorizontalBearingLoadResult.Deflections.Add(item.Displacement[2, 0]);

                        this.HorizontalBearingLoadResult.Offsets.Add(item.RadialGapCenterOffset[1]);
                    }

                    // OutputAlignmentBasicShaftGeneratorHorizontalReaction resets and refills the
                    // same object, so the later of the two calls decides its content.
                    this.HorizontalMagneticForceNodeResult.Reset();

                    // As in the open vertical writer, this counter gives 1-based Index values in
                    // enumeration order, independent of node Ids.
                    int generatorIndex = 1;

                    // Horizontal quantities are used throughout: the horizontal balance offset,
                    // eccentricity and force, and row 2 of the displacement.
                    foreach (var item in solver.DicMagneticForceNode)
                    {
                        string position = generatorIndex.ToString(CultureInfo.InvariantCulture);
                        string xCoordinate = item.Value.Coordinate.X.ToString(CultureInfo.InvariantCulture);

                        string magnetectStiffness = item.Value.MagneticStiffness.ToString(CultureInfo.InvariantCulture);
                        string balanceOffset = item.Value.HorizontalBalanceOffset.ToString(CultureInfo.InvariantCulture);
                        string deflection = item.Value.Displacement[2, 0].ToString(CultureInfo.InvariantCulture);
                        string eccentricity = item.Value.HorizontalEccentricity.ToString(CultureInfo.InvariantCulture);
                        string magneticForce = item.Value.HorizontalMagneticForce.ToString(CultureInfo.InvariantCulture);

                        outputWriter.WriteLine(
                            "<Generator Index=\"" + position + "\" Position=\"" + xCoordinate + "\" MagneticStiffness=\"" +
                            magnetectStiffness + "\" BalanceOffset=\"" + balanceOffset + "\" Deflection=\"" + deflection + "\" Eccentricity=\"" +
                            eccentricity + "\" MagneticForce=\"" + magneticForce + "\" />");

                        this.HorizontalMagneticForceNodeResult.Positions.Add(item.Value.Coordinate.X);
                        this.HorizontalMagneticForceNodeResult.MagneticStiffness.Add(item.Value.MagneticStiffness);
                        this.HorizontalMagneticForceNodeResult.BalanceOffsets.Add(item.Value.HorizontalBalanceOffset);
                        this.HorizontalMagneticForceNodeResult.Deflections.Add(item.Value.Displacement[2, 0]);
                        this.HorizontalMagneticForceNodeResult.Eccentricities.Add(item.Value.HorizontalEccentricity);
                        this.HorizontalMagneticForceNodeResult.MagneticForces.Add(item.Value.HorizontalMagneticForce);

                        generatorIndex++;
                    }

                    // Both elements opened in the header are closed in reverse order so the
                    // nesting stays balanced.
                    outputWriter.WriteLine("</Static>");
                    outputWriter.WriteLine("</BearingLoadHorizontal>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Basic Shaft Generator Vertical Reaction Force
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentBasicShaftGeneratorVerticalReaction(BeamFiniteElementAnalysis solver, string fileName)
        {
            // When convergence fails, VerticalMagneticForceNodeResult is left untouched and no
            // file is written.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    outputWriter.WriteLine("<?xml version=\"1.0\" ?>");
                    outputWriter.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputWriter.WriteLine("<!-- Shaft generator reactions in vertical plane -->");
                    outputWriter.WriteLine("<!-- All numbers are in SI-units -->");
                    outputWriter.WriteLine("<ShaftGeneratorVertical>");
                    outputWriter.WriteLine("<Static>");

                    // Among the methods here, only this one fills VerticalMagneticForceNodeResult.
                    // Resetting first keeps its six lists parallel to the Generator lines.
                    this.VerticalMagneticForceNodeResult.Reset();

                    foreach (var item in solver.DicMagneticForceNode)
                    {
                        // The Index attribute takes the node's own Id rather than a running
                        // counter.
                        string id = item.Value.Id.ToString(CultureInfo.InvariantCulture);
                        string xCoordinate = item.Value.Coordinate.X.ToString(CultureInfo.InvariantCulture);

                        string magnetectStiffness = item.Value.MagneticStiffness.ToString(CultureInfo.InvariantCulture);
                        string balanceOffset = item.Value.VerticalBalanceOffset.ToString(CultureInfo.InvariantCulture);
                        // Row 1 of the displacement is the vertical deflection, which matches the
                        // vertical balance offset, eccentricity and force written beside it.
                        string deflection = item.Value.Displacement[1, 0].ToString(CultureInfo.InvariantCulture);
                        string eccentricity = item.Value.VerticalEccentricity.ToString(CultureInfo.InvariantCulture);
                        string magneticForce = item.Value.VerticalMagneticForce.ToString(CultureInfo.InvariantCulture);

                        outputWriter.WriteLine(
                            "<Generator Index=\"" + id + "\" Position=\"" + xCoordinate + "\" MagneticStiffness=\"" +
                            magnetectStiffness + "\" BalanceOffset=\"" + balanceOffset + "\" Deflection=\"" + deflection + "\" Eccentricity=\"" +
                            eccentricity + "\" MagneticForce=\"" + magneticForce + "\" />");

                        // The same six values go to the result lists in the same order as the XML
                        // line, so list position i matches the i-th Generator element.
                        this.VerticalMagneticForceNodeResult.Positions.Add(item.Value.Coordinate.X);
                        this.VerticalMagneticForceNodeResult.MagneticStiffness.Add(item.Value.MagneticStiffness);
                        this.VerticalMagneticForceNodeResult.BalanceOffsets.Add(item.Value.VerticalBalanceOffset);
                        this.VerticalMagneticForceNodeResult.Deflections.Add(item.Value.Displacement[1, 0]);
                        this.VerticalMagneticForceNodeResult.Eccentricities.Add(item.Value.VerticalEccentricity);
                        this.VerticalMagneticForceNodeResult.MagneticForces.Add(item.Value.VerticalMagneticForce);
                    }

                    // Static and then the root are closed, matching the two elements opened after
                    // the comments.
                    outputWriter.WriteLine("</Static>");
                    outputWriter.WriteLine("</ShaftGeneratorVertical>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Shaft Generator Horizontal Reaction Force
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentBasicShaftGeneratorHorizontalReaction(BeamFiniteElementAnalysis solver, string fileName)
        {
            // This uses the same gate as the other writers. A failed check leaves
            // HorizontalMagneticForceNodeResult as the earlier call left it.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    outputWriter.WriteLine("<?xml version=\"1.0\" ?>");
                    outputWriter.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputWriter.WriteLine("<!-- Shaft generator reactions in horizontal plane -->");
                    outputWriter.WriteLine("<!-- All numbers are in SI-units -->");
                    outputWriter.WriteLine("<ShaftGeneratorHorizontal>");
                    outputWriter.WriteLine("<Static>");

                    // The bearing horizontal writer also resets this object. Calling this method
                    // after it replaces the generator lists that the bearing writer filled.
                    this.HorizontalMagneticForceNodeResult.Reset();

                    foreach (var item in solver.DicMagneticForceNode)
                    {
                        // Generator elements carry the node Id here, while the bearing horizontal
                        // writer numbers them 1, 2, 3 and so on.
                        string id = item.Value.Id.ToString(CultureInfo.InvariantCulture);
                        string xCoordinate = item.Value.Coordinate.X.ToString(CultureInfo.InvariantCulture);

                        string magnetectStiffness = item.Value.MagneticStiffness.ToString(CultureInfo.InvariantCulture);
                        string balanceOffset = item.Value.HorizontalBalanceOffset.ToString(CultureInfo.InvariantCulture);
                        // Row 2 of the displacement is the horizontal deflection, which matches
                        // the horizontal quantities next to it.
                        string deflection = item.Value.Displacement[2, 0].ToString(CultureInfo.InvariantCulture);
                        string eccentricity = item.Value.HorizontalEccentricity.ToString(CultureInfo.InvariantCulture);
                        string magneticForce = item.Value.HorizontalMagneticForce.ToString(CultureInfo.InvariantCulture);

                        outputWriter.WriteLine(
                            "<Generator Index=\"" + id + "\" Position=\"" + xCoordinate + "\" MagneticStiffness=\"" +
                            magnetectStiffness + "\" BalanceOffset=\"" + balanceOffset + "\" Deflection=\"" + deflection + "\" Eccentricity=\"" +
                            eccentricity + "\" MagneticForce=\"" + magneticForce + "\" />");

                        // The six lists are appended together so that they keep equal lengths and
                        // a shared index.
                        this.HorizontalMagneticForceNodeResult.Positions.Add(item.Value.Coordinate.X);
                        this.HorizontalMagneticForceNodeResult.MagneticStiffness.Add(item.Value.MagneticStiffness);
                        this.HorizontalMagneticForceNodeResult.BalanceOffsets.Add(item.Value.HorizontalBalanceOffset);
                        this.HorizontalMagneticForceNodeResult.Deflections.Add(item.Value.Displacement[2, 0]);
                        this.HorizontalMagneticForceNodeResult.Eccentricities.Add(item.Value.HorizontalEccentricity);
                        this.HorizontalMagneticForceNodeResult.MagneticForces.Add(item.Value.HorizontalMagneticForce);
                    }

                    // The closing order matches the opening order in reverse.
                    outputWriter.WriteLine("</Static>");
                    outputWriter.WriteLine("</ShaftGeneratorHorizontal>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Open Shaft Generator Vertical Reaction Force
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentOpenShaftGeneratorVerticalReaction(BeamFiniteElementAnalysis solver, string fileName)
        {
            // Without convergence, VerticalMagneticForceNodeResultOpen keeps its content from any
            // earlier call.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    outputWriter.WriteLine("<?xml version=\"1.0\" ?>");
                    outputWriter.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    outputWriter.WriteLine("<!-- Shaft generator reactions in vertical plane -->");
                    outputWriter.WriteLine("<!-- All numbers are in SI-units -->");
                    // The root name separates this open-shaft file from the ShaftGeneratorVertical
                    // file, although the element content has the same form.
                    outputWriter.WriteLine("<OpenShaftGeneratorVertical>");
                    outputWriter.WriteLine("<Static>");

                    // This is the same object the open bearing writer fills with counter-based
                    // generator entries. Whichever method runs later decides what it holds.
                    this.VerticalMagneticForceNodeResultOpen.Reset();

                    // The vertical values and row 1 of the displacement are read, the same as in
                    // the basic vertical generator writer.
                    foreach (var item in solver.DicMagneticForceNode)
                    {
                        string id = item.Value.Id.ToString(CultureInfo.InvariantCulture);
                        string xCoordinate = item.Value.Coordinate.X.ToString(CultureInfo.InvariantCulture);

                        string magnetectStiffness = item.Value.MagneticStiffness.ToString(CultureInfo.InvariantCulture);
                        string balanceOffset = item.Value.VerticalBalanceOffset.ToString(CultureInfo.InvariantCulture);
                        string deflection = item.Value.Displacement[1, 0].ToString(CultureInfo.InvariantCulture);
                        string eccentricity = item.Value.VerticalEccentricity.ToString(CultureInfo.InvariantCulture);
                        string magneticForce = item.Value.VerticalMagneticForce.ToString(CultureInfo.InvariantCulture);

                        outputWriter.WriteLine(
                            "<Generator Index=\"" + id + "\" Position=\"" + xCoordinate + "\" MagneticStiffness=\"" +
                            magnetectStiffness + "\" BalanceOffset=\"" + balanceOffset + "\" Deflection=\"" + deflection + "\" Eccentricity=\"" +
                            eccentricity + "\" MagneticForce=\"" + magneticForce + "\" />");

                        // The six parallel lists are filled in the order the Generator lines are
                        // written.
                        this.VerticalMagneticForceNodeResultOpen.Positions.Add(item.Value.Coordinate.X);
                        this.VerticalMagneticForceNodeResultOpen.MagneticStiffness.Add(item.Value.MagneticStiffness);
                        this.VerticalMagneticForceNodeResultOpen.BalanceOffsets.Add(item.Value.VerticalBalanceOffset);
                        this.VerticalMagneticForceNodeResultOpen.Deflections.Add(item.Value.Displacement[1, 0]);
                        this.VerticalMagneticForceNodeResultOpen.Eccentricities.Add(item.Value.VerticalEccentricity);
                        this.VerticalMagneticForceNodeResultOpen.MagneticForces.Add(item.Value.VerticalMagneticForce);
                    }

                    outputWriter.WriteLine("</Static>");
                    outputWriter.WriteLine("</OpenShaftGeneratorVertical>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Basic Vertical Deflection
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentBasicVerticalDeflection(BeamFiniteElementAnalysis solver, string fileName)
        {
            // Only plot points are written here. No result collection is reset or filled.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    // The header call has to open the VerticalPlane and Values elements, because
                    // only their closing tags are written after the loop.
                    this.WriteXmlHeader(outputWriter, "Deflection", "VerticalPlane");

                    // JointBeam elements are skipped. Points of the remaining beams are written
                    // beam by beam in BeamList order, which gives one continuous curve along X.
                    foreach (var item in solver.BeamList)
                    {
                        if (!(item is JointBeam))
                        {
                            // BeamPointDisplacement is read with the same index as
                            // BeamPointCoordinate, so each beam needs at least as many
                            // displacements as coordinates.
                            for (int i = 0; i < item.BeamPointCoordinate.Count; i++)
                            {
                                // The vertical deflection is the displacement's DeltaY, written
                                // under the Y attribute.
                                outputWriter.WriteLine(
                                "<Point X=\"" + item.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + item.BeamPointDisplacement[i].DeltaY.ToString(CultureInfo.InvariantCulture) + "\" />");
                            }
                        }
                    }

                    // The closing tags come in the reverse of the order the header is expected to
                    // open them.
                    outputWriter.WriteLine("</Values>");
                    outputWriter.WriteLine("</VerticalPlane>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Open Shaft Vertical Deflection
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentOpenShaftVerticalDeflection(BeamFiniteElementAnalysis solver, string fileName)
        {
            // The body is the same as the basic vertical deflection writer. Only the solver and
            // file passed in differ.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    // The element names are the same as in the basic file, so a reader cannot tell
                    // the two apart by their tags.
                    this.WriteXmlHeader(outputWriter, "Deflection", "VerticalPlane");

                    foreach (var item in solver.BeamList)
                    {
                        // Joint beams are left out here as well, so the two deflection files list
                        // the same kind of points.
                        if (!(item is JointBeam))
                        {
                            for (int i = 0; i < item.BeamPointCoordinate.Count; i++)
                            {
                                outputWriter.WriteLine(
                                "<Point X=\"" + item.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + item.BeamPointDisplacement[i].DeltaY.ToString(CultureInfo.InvariantCulture) + "\" />");
                            }
                        }
                    }

                    outputWriter.WriteLine("</Values>");
                    outputWriter.WriteLine("</VerticalPlane>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Basic Horizontal Deflection
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentBasicHorizontalDeflection(BeamFiniteElementAnalysis solver, string fileName)
        {
            // Without convergence, nothing is written and the file is not created or truncated.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    // The header is opened for the horizontal plane, and the matching closing tags
                    // follow the loop.
                    this.WriteXmlHeader(outputWriter, "Deflection", "HorizontalPlane");

                    foreach (var item in solver.BeamList)
                    {
                        if (!(item is JointBeam))
                        {
                            for (int i = 0; i < item.BeamPointCoordinate.Count; i++)
                            {
                                // The horizontal deflection DeltaZ is still written under the Y
                                // attribute, which holds the plotted value whatever the plane.
                                outputWriter.WriteLine(
                                "<Point X=\"" + item.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + item.BeamPointDisplacement[i].DeltaZ.ToString(CultureInfo.InvariantCulture) + "\" />");
                            }
                        }
                    }

                    outputWriter.WriteLine("</Values>");
                    outputWriter.WriteLine("</HorizontalPlane>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Basic Vertical Shear Force
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentBasicVerticalShearForce(BeamFiniteElementAnalysis solver, string fileName)
        {
            // This is the same gate and overwrite pattern as the deflection writers.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    // The header opens ShearForce for the vertical plane, closed at the end of the
                    // method.
                    this.WriteXmlHeader(outputWriter, "ShearForce", "VerticalPlane");

                    foreach (var item in solver.BeamList)
                    {
                        if (!(item is JointBeam))
                        {
                            for (int i = 0; i < item.BeamPointCoordinate.Count; i++)
                            {
                                // The shear force is negated before writing. For example, a stored
                                // value of 1200 appears as Y="-1200".
                                outputWriter.WriteLine(
                                "<Point X=\"" + item.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (-item.BeamPointShearingForceY[i]).ToString(CultureInfo.InvariantCulture) + "\" />");
                            }
                        }
                    }

                    outputWriter.WriteLine("</Values>");
                    outputWriter.WriteLine("</VerticalPlane>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Open Shaft Vertical Shear Force
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentOpenShaftVerticalShearForce(BeamFiniteElementAnalysis solver, string fileName)
        {
            // The body matches the basic vertical shear writer. Only the solver and file passed in
            // differ.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    this.WriteXmlHeader(outputWriter, "ShearForce", "VerticalPlane");

                    foreach (var item in solver.BeamList)
                    {
                        if (!(item is JointBeam))
                        {
                            for (int i = 0; i < item.BeamPointCoordinate.Count; i++)
                            {
                                // The same sign flip applies, so the open and basic shear curves
                                // share one convention.
                                outputWriter.WriteLine(
                                "<Point X=\"" + item.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (-item.BeamPointShearingForceY[i]).ToString(CultureInfo.InvariantCulture) + "\" />");
                            }
                        }
                    }

                    outputWriter.WriteLine("</Values>");
                    outputWriter.WriteLine("</VerticalPlane>");
                }
            }
        }

        /// <summary>
        /// Output Alignment Basic Horizontal Shear Force
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentBasicHorizontalShearForce(BeamFiniteElementAnalysis solver, string fileName)
        {
            // Nothing is written unless both runs converged.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    this.WriteXmlHeader(outputWriter, "ShearForce", "HorizontalPlane");

                    foreach (var item in solver.BeamList)
                    {
                        if (!(item is JointBeam))
                        {
                            for (int i = 0; i < item.BeamPointCoordinate.Count; i++)
                            {
                                // The horizontal curve uses the negated Z shear force under the Y
                                // attribute.
                                outputWriter.WriteLine(
                                "<Point X=\"" + item.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + (-item.BeamPointShearingForceZ[i]).ToString(CultureInfo.InvariantCulture) + "\" />");
                            }
                        }
                    }

                    outputWriter.WriteLine("</Values>");
                    outputWriter.WriteLine("</HorizontalPlane>");
                }
            }
        }

        /// <summary>
        /// Output shaft bending moment (vertical plane) along shaft
        /// </summary>
        /// <param name="solver">BeamFiniteElementAnalysis</param>
        /// <param name="fileName">Output file name</param>
        private void OutputAlignmentBasicVerticalMoment(BeamFiniteElementAnalysis solver, string fileName)
        {
            // This follows the same gate and file handling as the other curve writers.
            if (solver.IsConvergence && this.IsConvergence)
            {
                using (StreamWriter outputWriter = new StreamWriter(fileName, false))
                {
                    // The header opens Moment for the vertical plane, and the closing Values and
                    // VerticalPlane tags follow the loop.
                    this.WriteXmlHeader(outputWriter, "Moment", "VerticalPlane");

                    foreach (var item in solver.BeamList)
                    {
                        if (!(item is JointBeam))
                        {
                            for (int i = 0; i < item.BeamPointCoordinate.Count; i++)
                            {
                                // The vertical-plane moment is read from BeamPointBendingMomentZ
                                // and written without a sign change, unlike the shear values.
                                outputWriter.WriteLine(
                                "<Point X=\"" + item.BeamPointCoordinate[i].X.ToString(CultureInfo.InvariantCulture) + "\" Y=\"" + item.BeamPointBendingMomentZ[i].ToString(CultureInfo.InvariantCulture) + "\" />");
                            }
                        }
                    }

                    outputWriter.WriteLine("</Values>");
                    outputWriter.WriteLine("</VerticalPlane>");
                }
            }
        }
    }
}
