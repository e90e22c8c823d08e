/*
 * Turns container stack forces into finite-element point loads on the deck for two cases. The
 * first is stacks standing beyond the hatch cover's transverse width, whose forces go to three
 * stanchion points at the deck corner on each side. The second is containers stowed directly on
 * deck, whose forces go to four or six corner points in each container-length segment. Both load
 * routines build force vectors per stack from FEMCommands_Containers sums and snap each support
 * position to a model point through a cached lookup (GetCachedLoadPoint, then
 * GetLoadApplicationPoint). They merge forces that land on the same point into one point load, and
 * end by calling CreateXMLPointLoads, LogPointLoads and ClearPointLoads in that order. A helper
 * sorts stacks into the two side lists by y, and another applies per-corner forces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GRAPI;

namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        #region Deck Arrangement

        /// <summary>
        /// CreateXmlHatchCoverLoadPillars - Create to loads for cargo supported (weakly) on exposed weatherdeck
        /// </summary>
        /// <param name="hatchCoverArr">The arrangement</param>
        /// <param name="containerArr">The containers</param>
        protected void CreateXmlHatchCoverLoadPillars(CHatchCoverArr hatchCoverArr, CContainerArr containerArr)
        {
            // ReSharper disable CompareOfFloatsByEqualityOperator
            if (hatchCoverArr == null)
                return;
            // With no container arrangement the method returns before anything is written or
            // logged, just as it does for a missing hatch cover arrangement.
            if (containerArr == null)
                return;

            // Stack numbers of containers lying beyond the negative-y edge of the hatch cover
            // (half its total width). The helper only appends, so the list must start empty here.
            List<int> stacksOutsideSb = new List<int>();
            // Same for containers beyond the positive-y edge.
            List<int> stacksOutsidePo = new List<int>();

            // First we identify if there is containers that are located outside the extreme width of the hatch 
            GetStacksOutsideTransverseExtentOfHatchCover(hatchCoverArr, containerArr, stacksOutsideSb, stacksOutsidePo);

            // With no stack outside on either side the method returns early, so no point loads are
            // created, written or logged.
            if (stacksOutsideSb.Count <= 0 && stacksOutsidePo.Count <= 0)
                return;
            //Calculate loads
            for (int i = 0; i <= 1; i++)
            {
                List<int> curStacksOutside = null;

                // Pass 0 handles the SB (negative-y) list and pass 1 the PO (positive-y) list. The
                // pass index also sets the sign of the reaction force and of the deck-corner y
                // below.
                switch (i)
                {
                    case 0:
                        curStacksOutside = stacksOutsideSb;
                        break;
                    case 1:
                        curStacksOutside = stacksOutsidePo;
                        break;
                }

                if (curStacksOutside == null)
                    continue;

                if (curStacksOutside.Count <= 0)
                    continue;

                // Aft, mid and forward stanchion forces for this side, summed over all its stacks.
                // Because they are declared inside the loop, each side starts from zero.
                Vector[] posOfStanchions = {new Vector(), new Vector(), new Vector()};

                foreach (int stackNo in curStacksOutside)
                {
                    List<CContainer> contInStack = new List<CContainer>();

                    // The stack's length type is read from its first container only, and an empty
                    // stack adds nothing.
                    FEMCommands_Containers.GetContainersInStack(containerArr, stackNo, contInStack);
                    if (contInStack.Count <= 0)
                        continue;
                    // 20 ft stacks spread over all three stanchions. Other stacks load only the
                    // aft and forward ones, so index 1 gets no force from them.
                    if (FEMCommands_Containers.GetContainerLengthType(contInStack[0]) ==
                        (int) MELVENIXContainerLengthEnum.ft20)
                    {
                        //Longitude forces are distribuited to 3 points
                        double fxAft = FEMCommands_Containers.GetContainersFxAft(contInStack)/2;
                        // Each longitudinal component is halved, then each end gets half of its
                        // own part and the mid point half the sum. FxAft 80 and FxFwd 60 give 40
                        // and 30, so 20, 35 and 15 are added, 70 in all, half of the stack's 140.
                        double fxFwd = FEMCommands_Containers.GetContainersFxFwd(contInStack)/2;
                        posOfStanchions[0].x += (fxAft)/2;
                        posOfStanchions[1].x += (fxAft + fxFwd)/2;
                        posOfStanchions[2].x += (fxFwd)/2;
//= Knuckle points = = = = = = = = = = == = = = = = = = = = = = = = = = = = = = = = = =
                        //Transverse forces are distribuited to 3 points following deck geometry 
                        double fyAft1 = FEMCommands_Containers.GetContainersFyAft(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fyFwd1 = FEMCommands_Containers.GetContainersFyFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fyAft0 = FEMCommands_Containers.GetContainersFyAft(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;
                        double fyFwd0 = FEMCommands_Containers.GetContainersFyFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;
                        // 20 ft transverse parts are shared like the longitudinal ones. The
                        // already halved 40 ft parts go whole to the aft or forward stanchion
                        // matching their end.
                        posOfStanchions[0].y += (fyAft1)/2 + fyAft0;
                        posOfStanchions[1].y += (fyAft1 + fyFwd1)/2;
                        posOfStanchions[2].y += (fyFwd1)/2 + fyFwd0;
//= Compression = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                        //Vertical forces
                        double fzAft1 = FEMCommands_Containers.GetContainersFzAft(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fzFwd1 = FEMCommands_Containers.GetContainersFzFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fzAft0 = FEMCommands_Containers.GetContainersFzAft(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;
                        double fzFwd0 = FEMCommands_Containers.GetContainersFzFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;
                        // - Secure upper
                        double fzlAftSec1 = FEMCommands_Containers.GetContainersFzlAft(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fzlFwdSec1 = FEMCommands_Containers.GetContainersFzlFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fzlAftSec0 = FEMCommands_Containers.GetContainersFzlAft(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;
                        double fzlFwdSec0 = FEMCommands_Containers.GetContainersFzlFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;

                        // - reaction force from lower
                        double fztAftRect1 = FEMCommands_Containers.GetContainersFztAft(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/(1.0*curStacksOutside.Count);
                        double fztFwdRect1 = FEMCommands_Containers.GetContainersFztFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/(1.0*curStacksOutside.Count);
                        double fztAftRect0 = FEMCommands_Containers.GetContainersFztAft(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/(1.0*curStacksOutside.Count);
                        double fztFwdRect0 = FEMCommands_Containers.GetContainersFztFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/(1.0*curStacksOutside.Count);


                        // 20 ft compression is split like the transverse load, while the 40 ft
                        // compression and the securing (Fzl) parts land only on the end
                        // stanchions.
                        posOfStanchions[0].z += (fzAft1)/2 + fzAft0 + fzlAftSec1 + fzlAftSec0;
                        posOfStanchions[1].z += (fzAft1 + fzFwd1)/2;
                        posOfStanchions[2].z += (fzFwd1)/2 + fzFwd0 + fzlFwdSec1 + fzlFwdSec0;

                        // The reaction parts above were divided by the number of outside stacks on
                        // this side instead of halved, so with 2 stacks a reaction of 50 adds 25.
                        // They are subtracted on the SB pass and added on the PO pass.
                        if (i == 0)
                        {
                            posOfStanchions[0].z -= (fztAftRect1)/2 + fztAftRect0;
                            posOfStanchions[1].z -= (fztAftRect1 + fztFwdRect1)/2;
                            posOfStanchions[2].z -= (fztFwdRect1)/2 + fztFwdRect0;
                        }
                        else
                        {
                            posOfStanchions[0].z += (fztAftRect1)/2 + fztAftRect0;
                            posOfStanchions[1].z += (fztAftRect1 + fztFwdRect1)/2;
                            posOfStanchions[2].z += (fztFwdRect1)/2 + fztFwdRect0;
                        }
                    }
                    else
                    {
                        // Non-20 ft stack: a quarter of the total Fx and of the total Fy goes to
                        // each end stanchion, so this side takes half of each and the mid
                        // stanchion none.
                        double fx = FEMCommands_Containers.GetContainersFx(contInStack);
                        posOfStanchions[0].x += (fx)/4;
                        posOfStanchions[2].x += (fx)/4;

                        double fy = FEMCommands_Containers.GetContainersFy(contInStack);
                        posOfStanchions[0].y += (fy)/4;
                        posOfStanchions[2].y += (fy)/4;
//= Compression = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                        //Vertical forces
                        double fz = FEMCommands_Containers.GetContainersFz(contInStack);
                        // - Secure upper
                        double fzlAft = FEMCommands_Containers.GetContainersFzlAft(contInStack);
                        double fzlFwd = FEMCommands_Containers.GetContainersFzlFwd(contInStack);
                        // - reaction force from lower
                        double fztAft =
                            FEMCommands_Containers.GetContainersFztAft(contInStack)/(1.0*curStacksOutside.Count);
                        double fztFwd =
                            FEMCommands_Containers.GetContainersFztFwd(contInStack)/(1.0*curStacksOutside.Count);

                        // Each end gets a quarter of Fz plus half of its own securing part. For
                        // example, Fz 400 and FzlAft 40 add 120 to the aft stanchion before the
                        // reaction is subtracted (SB) or added (PO).
                        posOfStanchions[0].z += (fz)/4 + fzlAft/2;
                        posOfStanchions[2].z += (fz)/4 + fzlFwd/2;
                        if (i == 0)
                        {
                            posOfStanchions[0].z -= fztAft;
                            posOfStanchions[2].z -= fztFwd;
                        }
                        else
                        {
                            posOfStanchions[0].z += fztAft;
                            posOfStanchions[2].z += fztFwd;
                        }
                    }
                }

                // Support points are resolved only when at least one stanchion on this side
                // carries a force above IsZeroTolerance.
                if (posOfStanchions[0].length() > IsZeroTolerance ||
                    posOfStanchions[1].length() > IsZeroTolerance ||
                    posOfStanchions[2].length() > IsZeroTolerance)
                {
                    Vector[] supportPos = {new Vector(), new Vector(), new Vector()};

                    // Stanchions sit at the arrangement's aft and forward x and midway between.
                    // Their y and z come from the cross-section deck corner at each x, with y
                    // mirrored to negative on the SB pass.
                    supportPos[0].x = FEMCommands_HatchCovers.GetHatchCoverArrangementXAft(hatchCoverArr);
                    supportPos[2].x = FEMCommands_HatchCovers.GetHatchCoverArrangementXFwd(hatchCoverArr);
                    supportPos[1].x = (supportPos[0].x + supportPos[2].x)/2;
                    for (int j = 0; j <= 2; j++)
                    {
                        CrossSecCmd.GetCrossSectionDeckCorner(supportPos[j].x, ref supportPos[j].y, ref supportPos[j].z);
                        if (i == 0)
                            supportPos[j].y *= -1.0;
                    }
                    // User-specified stanchion positions replace the deck-corner y with the given
                    // magnitudes, negative for SB and positive for PO. z stays at the deck corner
                    // height.
                    if (FEMCommands_HatchCovers.GetHatchCoverArrangementStanchionsPosInput(hatchCoverArr) ==
                        StanchionsPosEnum.UserSpecified) //POS_AT_D
                    {
                        switch (i)
                        {
                            case 0: //SB
                                supportPos[0].y =
                                    -Math.Abs(FEMCommands_HatchCovers.GetHatchCoverArrangementStanchionPosAft(
                                        hatchCoverArr));
                                supportPos[1].y =
                                    -Math.Abs(FEMCommands_HatchCovers.GetHatchCoverArrangementStanchionPosMid(
                                        hatchCoverArr));
                                supportPos[2].y =
                                    -Math.Abs(FEMCommands_HatchCovers.GetHatchCoverArrangementStanchionPosFwd(
                                        hatchCoverArr));
                                break;
                            case 1:
                                supportPos[0].y =
                                    Math.Abs(FEMCommands_HatchCovers.GetHatchCoverArrangementStanchionPosAft(
                                        hatchCoverArr));
                                supportPos[1].y =
                                    Math.Abs(FEMCommands_HatchCovers.GetHatchCoverArrangementStanchionPosMid(
                                        hatchCoverArr));
                                supportPos[2].y =
                                    Math.Abs(FEMCommands_HatchCovers.GetHatchCoverArrangementStanchionPosFwd(
                                        hatchCoverArr));
                                break;
                        }
                    }
                    Vector minPos = new Vector();
                    Vector maxPos = new Vector();
                    for (int j = 0; j <= 2; j++)
                    {
                        if (j == 0)
                        {
                            minPos.copy(supportPos[j]);
                            maxPos.copy(supportPos[j]);
                        }
                        else
                        {
                            minPos.x = Math.Min(minPos.x, supportPos[j].x);
                            minPos.y = Math.Min(minPos.y, supportPos[j].y);
                            minPos.z = Math.Min(minPos.z, supportPos[j].z);
                            maxPos.x = Math.Max(maxPos.x, supportPos[j].x);
                            maxPos.y = Math.Max(maxPos.y, supportPos[j].y);
                            maxPos.z = Math.Max(maxPos.z, supportPos[j].z);
                        }
                    }
                    minPos.add(-PointLoadPosTolerance, -PointLoadPosTolerance, -PointLoadPosTolerance);
                    maxPos.add(PointLoadPosTolerance, PointLoadPosTolerance, PointLoadPosTolerance);

                    for (int j = 0; j <= 2; j++)
                    {
                        // Only stanchions with a non-zero force get a load point.
                        if (posOfStanchions[j].length() > IsZeroTolerance)
                        {
                            // Resolved points are cached by requested position, so a repeated
                            // request for the same position reuses the first lookup instead of
                            // searching again.
                            Vector loadPos = GetCachedLoadPoint(supportPos[j]);

                            if (loadPos == null)
                            {
                                // No plate or stiffener candidates are passed here, unlike in
                                // AddPointLoadsForContainer. Only a point that is actually found
                                // gets cached.
                                bool calcShearCap = false;

                                // Note, we don't send in the masterLoadPoints,
                                // because we don't need them
                                loadPos = GetLoadApplicationPoint(null, null, supportPos[j], PointLoadPosTolerance,
                                    ref calcShearCap);

                                if (loadPos != null)
                                    AddCachedLoadPoint(supportPos[j], loadPos);
                            }

                            // Forces that land on a model point already holding a point load are
                            // added to it, so both sides or several stanchions at one point
                            // combine into a single load.
                            PointLoad pload = GetPointLoad(loadPos);

                            if (pload != null)
                                pload.AddForce(posOfStanchions[j].x, posOfStanchions[j].y, posOfStanchions[j].z);
                            else
                            {
                                //Point Load does not exist. Create a new point load
                                pload = new PointLoad(loadPos, "");
                                pload.SetForce(posOfStanchions[j].x, posOfStanchions[j].y, posOfStanchions[j].z);
                                AddPointLoad(pload);
                            }
                        }
                    }
                }
            }
            
			// Writing and logging run before ClearPointLoads so they see the loads gathered in
			// this call.
			CreateXMLPointLoads();
            // The log text lists every outside stack from both sides, each as 50% of the stack, in
            // line with the halving of the horizontal forces above.
            var tmpStacks = new List<int>();
            tmpStacks.AddRange(stacksOutsideSb);
            tmpStacks.AddRange(stacksOutsidePo);

            var tmpLoadGenerationInfo =
                "Point loads applied to deck corner representing containers supported by pillars";

            if (tmpStacks.Count > 0)
            {
                tmpLoadGenerationInfo += " (Stacks: ";

                for (int i = 0; i < tmpStacks.Count; i++)
                {
                    if (i > 0)
                        tmpLoadGenerationInfo += ", ";
                    // For two stacks the text ends with " (Stacks: 50% of A, 50% of B)", where A
                    // and B are the names returned by GetContainerStackName.
                    tmpLoadGenerationInfo += "50% of " + FEMCommands_Containers.GetContainerStackName(tmpStacks[i]);
                }
                tmpLoadGenerationInfo += ")";
            }
            LogPointLoads(tmpLoadGenerationInfo);
            ClearPointLoads();

        }

        /// <summary>
        /// CreateXmlContainerOnDeckLoads - Create loads for cargo supported on exposed weatherdeck
        /// </summary>
        /// <param name="contOnDeckLoad">Load on arrangement</param>
        /// <param name="contOnDeckArr">The arrangement</param>
        /// <param name="containerArr">The containers</param>
        protected void CreateXmlContainerOnDeckLoads(CHatchCoverLoad contOnDeckLoad, // Load on arrangement  
            CHatchCoverArr contOnDeckArr, // The arrangement
            CContainerArr containerArr) // The containers
        {

            // Only the first container row is checked for a length. An empty arrangement, or one
            // whose first row has no length, produces no loads and no log entry.
            CContainer[] dataRows = containerArr.GetCContainerRows();

            //Container type must be valid
            if (dataRows.Length == 0 || dataRows[0].IsmLengthNull())
                return;

            // Arrangement x limits are divided by 1000, the same scaling applied to the container
            // coordinates further down.
            double xAft = contOnDeckArr.mXAft/1000.0;
            double xFwd = contOnDeckArr.mXFwd/1000.0;
            double containerLength = FEMCommands_Containers.GetContainerLength(1);
            // The segment count is the number of whole container lengths across the arrangement,
            // and Convert.ToInt32 rounds to nearest with ties to even. A 12.5 span with 6.1
            // lengths gives 2.05, so 2 segments, and a ratio of exactly 2.5 also gives 2.
            int numSegments = Convert.ToInt32((Math.Abs(xFwd - xAft)/containerLength));

            double rYMax = 0;
            double rZMax = 0;

            // The deck corner at mid-length supplies the half breadth and the lower z of the
            // search box.
            CrossSecCmd.GetCrossSectionDeckCorner((xAft + xFwd)/2, ref rYMax, ref rZMax);

            // The fallback box height is 45 and is used only when the cross-section min/max search
            // does not succeed.
            double cHeight = 45;

            // When the min/max search succeeds, the section's maximum z divided by 1000 becomes
            // the box top instead of the fallback.
            MMinMax minMax = new MMinMax();
            double loc = (xAft + xFwd)/2;
            MCrossSection location = CrossSecCmd.GetCrossSectionAtX(loc);
            if (location.FindMinMax(ref minMax) == MEnumError.MSuccess)
                cHeight = minMax.maxZ/1000.0;

            //= Get the xml helpers for locating where to add the loads
            Vector minPos = new Vector(xAft, -rYMax, rZMax);
            // The box runs from the deck corner, mirrored to both sides, at the aft end up to the
            // section top at the forward end. It is then widened by PointLoadPosTolerance in every
            // direction.
            Vector maxPos = new Vector(xFwd, rYMax, cHeight);
            minPos.add(-PointLoadPosTolerance, -PointLoadPosTolerance, -PointLoadPosTolerance);
            maxPos.add(PointLoadPosTolerance, PointLoadPosTolerance, PointLoadPosTolerance);

            List<PlatesType> xmlPlates = new List<PlatesType>();
            List<BeamsType> xmlStiffeners = new List<BeamsType>();
            // Plates and stiffeners inside or crossing the box are the candidates later used to
            // snap each corner point to the model.
            PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(minPos, maxPos, xmlPlates);
            StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(minPos, maxPos, xmlStiffeners);

            //= Find for each segment the result of the containers stowed directly onnthe segment
            List<int> stacks = new List<int>();
            // The stacks to load come from GetValidStacksForNewContainerOnHatch. When there are
            // none, every segment is skipped.
            int noOfStacks = FEMCommands_Containers.GetValidStacksForNewContainerOnHatch(contOnDeckArr, containerArr,
                stacks);

            // Every valid stack is applied in every segment. x comes from the segment start, while
            // y and z come from the stack's first container, so with 2 segments each stack is
            // loaded twice, at x offsets 0 and one container length.
            for (int i = 0; i < numSegments; i++)
            {
                double curSegX = xAft + containerLength* i;

                if (noOfStacks <= 0)
                    continue;

                foreach (var stack in stacks)
                {
                    Vector[] force;

                    List<CContainer> contInStack = new List<CContainer>();
                    FEMCommands_Containers.GetContainersInStack(containerArr, stack, contInStack);

                    if (contInStack.Count <= 0)
                        continue;


                    // Get the coordinate of the stack
                    if (FEMCommands_Containers.GetContainerLengthType(contInStack[0]) ==
                        (int) MELVENIXContainerLengthEnum.ft20)
                    {
                        //2.2.1 When 3-high and above containers are to be stowed, the longitudinal forces are to be distributed to 3 points.
                        force = new[]
                        {
                            new Vector(), new Vector(), new Vector(), new Vector(),
                            new Vector(), new Vector()
                        };

                        //Longitude forces are distribuited to 3 points
                        double fxAft = FEMCommands_Containers.GetContainersFxAft(contInStack)/2;
                        double fxFwd = FEMCommands_Containers.GetContainersFxFwd(contInStack)/2;

                        // Indices 0 to 2 are the aft, mid and forward points on the stack's
                        // minimum-y side, and 3 to 5 the same points on its maximum-y side. The
                        // longitudinal split is the same three-point share used for the pillar
                        // loads.
                        force[0].x += (fxAft)/2;
                        force[1].x += (fxAft + fxFwd)/2;
                        force[2].x += (fxFwd)/2;

                        // Both sides receive identical longitudinal forces, and below identical
                        // transverse forces and compression.
                        force[3].x = force[0].x;
                        force[4].x = force[1].x;
                        force[5].x = force[2].x;

                        //= Knuckle points = = = = = = = = = = == = = = = = = = = = = = = = = = = = = = = = = =


                        //Transverse forces are distribuited to 3 points following deck geometry 
                        double fyAft1 = FEMCommands_Containers.GetContainersFyAft(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fyFwd1 = FEMCommands_Containers.GetContainersFyFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fyAft0 = FEMCommands_Containers.GetContainersFyAft(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;
                        double fyFwd0 = FEMCommands_Containers.GetContainersFyFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;

                        force[0].y += (fyAft1)/2 + fyAft0;
                        force[1].y += (fyAft1 + fyFwd1)/2;
                        force[2].y += (fyFwd1)/2 + fyFwd0;

                        force[3].y = force[0].y;
                        force[4].y = force[1].y;
                        force[5].y = force[2].y;

                        //= Compression = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                        //Vertical forces
                        double fzAft1 = FEMCommands_Containers.GetContainersFzAft(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fzFwd1 = FEMCommands_Containers.GetContainersFzFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fzAft0 = FEMCommands_Containers.GetContainersFzAft(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;
                        double fzFwd0 = FEMCommands_Containers.GetContainersFzFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;
                        // - Secure upper
                        double fzlAftSec1 = FEMCommands_Containers.GetContainersFzlAft(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fzlFwdSec1 = FEMCommands_Containers.GetContainersFzlFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fzlAftSec0 = FEMCommands_Containers.GetContainersFzlAft(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;
                        double fzlFwdSec0 = FEMCommands_Containers.GetContainersFzlFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft40)/2;

                        // - reaction force from lower
                        double fztAftRect1 = FEMCommands_Containers.GetContainersFztAft(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;
                        double fztFwdRect1 = FEMCommands_Containers.GetContainersFztFwd(contInStack,
                            MELVENIXContainerLengthEnum.ft20)/2;

                        // The 40 ft reaction parts are used whole here, while the 20 ft ones are
                        // halved.
                        double fztAftRect0Fond =
                            FEMCommands_Containers.GetContainersFztAft(contInStack,
                                MELVENIXContainerLengthEnum.ft40);
                        double fztFwdRect0Fond =
                            FEMCommands_Containers.GetContainersFztFwd(contInStack,
                                MELVENIXContainerLengthEnum.ft40);

                        force[0].z += (fzAft1)/2 + fzAft0 + fzlAftSec1 + fzlAftSec0;
                        force[1].z += (fzAft1 + fzFwd1)/2;
                        force[2].z += (fzFwd1)/2 + fzFwd0 + fzlFwdSec1 + fzlFwdSec0;

                        // Both sides share the compression, then the reaction lightens the
                        // minimum-y side and loads the maximum-y side by the same amount. For
                        // example, compression 100 and reaction 30 give 70 and 130.
                        force[3].z = force[0].z;
                        force[4].z = force[1].z;
                        force[5].z = force[2].z;

                        force[0].z -= (fztAftRect1 + fztAftRect0Fond);
                        force[1].z -= (fztAftRect1 + fztFwdRect1);
                        force[2].z -= (fztFwdRect1 + fztFwdRect0Fond);

                        force[3].z += (fztAftRect1 + fztAftRect0Fond);
                        force[4].z += (fztAftRect1 + fztFwdRect1);
                        force[5].z += (fztFwdRect1 + fztFwdRect0Fond);

                        // Only the aft and mid forces on the minimum-y side decide whether this
                        // stack is skipped. AddPointLoadsForContainer still drops any single zero
                        // force.
                        if (force[0].length() <= IsZeroTolerance && force[1].length() <= IsZeroTolerance)
                            continue;

                        Vector[] posSupports = {new Vector(), new Vector(), new Vector(), new Vector(),
                            new Vector(), new Vector()};
                        // The points lie at the segment start, middle and end in x, at minimum y
                        // for 0 to 2 and maximum y for 3 to 5, and all at the first container's
                        // minimum z divided by 1000.
                        posSupports[0].x = curSegX;

                        posSupports[1].x = (curSegX) + containerLength* 0.5;
                        posSupports[2].x = (curSegX) + containerLength;
                        posSupports[3].x = curSegX;

                        posSupports[4].x = (curSegX) + containerLength* 0.5;
                        posSupports[5].x = (curSegX) + containerLength;

                        posSupports[0].y = contInStack[0].mMinY/1000.0;
                        posSupports[1].y = posSupports[0].y;
                        posSupports[2].y = posSupports[0].y;

                        posSupports[3].y = contInStack[0].mMaxY/1000.0;
                        posSupports[4].y = posSupports[3].y;
                        posSupports[5].y = posSupports[3].y;

                        posSupports[0].z = contInStack[0].mMinZ/1000.0;
                        posSupports[1].z = posSupports[0].z;
                        posSupports[2].z = posSupports[0].z;

                        posSupports[3].z = contInStack[0].mMinZ/1000.0;
                        posSupports[4].z = posSupports[3].z;
                        posSupports[5].z = posSupports[3].z;

                        AddPointLoadsForContainer(force, posSupports, xmlPlates, xmlStiffeners);
                    }
                    else
                    {
                        // Other lengths use four corners: 0 and 1 are aft and forward on the
                        // minimum-y side, 2 and 3 aft and forward on the maximum-y side. Each
                        // corner takes a quarter of Fx and of Fy.
                        force = new[] {new Vector(), new Vector(), new Vector(), new Vector()};

                        double fx = FEMCommands_Containers.GetContainersFx(contInStack);
                        force[0].x += (fx)/4;
                        force[1].x += (fx)/4;
                        force[2].x += (fx)/4;
                        force[3].x += (fx)/4;

                        double fy = FEMCommands_Containers.GetContainersFy(contInStack);
                        force[0].y += (fy)/4;
                        force[1].y += (fy)/4;
                        force[2].y += (fy)/4;
                        force[3].y += (fy)/4;

                        //= Compression = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                        //Vertical forces
                        double fz = FEMCommands_Containers.GetContainersFz(contInStack);
                        // - Secure upper
                        double fzlAft = FEMCommands_Containers.GetContainersFzlAft(contInStack);
                        double fzlFwd = FEMCommands_Containers.GetContainersFzlFwd(contInStack);

                        // - reaction force from lower
                        double fztAft = FEMCommands_Containers.GetContainersFztAft(contInStack);
                        double fztFwd = FEMCommands_Containers.GetContainersFztFwd(contInStack);

                        // Each corner gets a quarter of Fz plus half the securing part of its end.
                        // The end's reaction is then taken off the minimum-y corners and added to
                        // the maximum-y ones, so Fz 400, FzlAft 40 and FztAft 30 give 90 and 150
                        // at the two aft corners.
                        force[0].z += (fz)/4 + fzlAft/2;
                        force[1].z += (fz)/4 + fzlFwd/2;
                        force[2].z += (fz)/4 + fzlAft/2;
                        force[3].z += (fz)/4 + fzlFwd/2;

                        force[0].z -= fztAft;
                        force[1].z -= fztFwd;
                        force[2].z += fztAft;
                        force[3].z += fztFwd;

                        // Same skip test as for 20 ft stacks, based on corners 0 and 1 only.
                        if (force[0].length() <= IsZeroTolerance && force[1].length() <= IsZeroTolerance)
                            continue;

                        // The corners sit at the segment start and end in x, at the first
                        // container's minimum and maximum y, and at its minimum z.
                        Vector[] posSupports = {new Vector(), new Vector(), new Vector(), new Vector()};
                        posSupports[0].x = (curSegX);
                        posSupports[1].x = (curSegX) + containerLength;
                        posSupports[2].x = (curSegX);
                        posSupports[3].x = (curSegX) + containerLength;

                        posSupports[0].y = contInStack[0].mMinY/1000.0;
                        posSupports[1].y = contInStack[0].mMinY/1000.0;
                        posSupports[2].y = contInStack[0].mMaxY/1000.0;
                        posSupports[3].y = contInStack[0].mMaxY/1000.0;

                        posSupports[0].z = contInStack[0].mMinZ/1000.0;
                        posSupports[1].z = contInStack[0].mMinZ/1000.0;
                        posSupports[2].z = contInStack[0].mMinZ/1000.0;
                        posSupports[3].z = contInStack[0].mMinZ/1000.0;

                        AddPointLoadsForContainer(force, posSupports, xmlPlates, xmlStiffeners);
                    }
                }
            }

            // As in the pillar routine, writing and logging run before the loads are cleared.
            CreateXMLPointLoads();
            string tmpLoadGenerationInfo =
                "Point loads applied to deck area for containers stored on deck";

            LogPointLoads(tmpLoadGenerationInfo);
            ClearPointLoads();
        }

		
		/// <summary>
		/// Places force[i] at supportPos[i] for each index of supportPos, so force must be at least
		/// that long, and skips zero forces. Each position is snapped to a model point once through
		/// the cache, using the given plates and stiffeners as candidates. The force is then added
		/// to a point load already at that point, or it starts a new one named after its corner
		/// index.
		/// </summary>
		private void AddPointLoadsForContainer(Vector[] force, Vector[] supportPos, List<PlatesType> xmlPlates,
            List<BeamsType> xmlStiffeners)
        {

            int length = supportPos.Length;
            for (int i = 0; i < length; i++)
            {
                if (force[i].length() <= IsZeroTolerance)
                    continue;
                Vector posSupports = GetCachedLoadPoint(supportPos[i]);

                if (posSupports == null)
                {
                    bool calcShearCap = false;

                    // Note, we don't send in the masterLoadPoints,
                    // because we don't need them
                    posSupports = GetLoadApplicationPoint(xmlPlates, xmlStiffeners, supportPos[i], PointLoadPosTolerance,
                        ref calcShearCap);

                    if (posSupports != null)
                        AddCachedLoadPoint(supportPos[i], posSupports);
                }
                if (posSupports != null)
                {
                    PointLoad pload = GetPointLoad(posSupports);

                    if (pload != null)
                        pload.AddForce(force[i].x, force[i].y, force[i].z);
                    else
                    {
                        //Point Load does not exist. Create a new point load
                        pload = new PointLoad(posSupports, "Corner pos " + i);
                        pload.SetForce(force[i].x, force[i].y, force[i].z);
                        AddPointLoad(pload);
                    }
                }
                else
                {
                    // A force whose position cannot be resolved is not applied anywhere; only its
                    // requested coordinates go to the log file.
                    LogFileText("Error: Could not find point for container on deck loads at " +
                                supportPos[i].x + ", " + supportPos[i].y + ", " +
                                supportPos[i].z);
                }
            }
        }


        #endregion Deck Arrangement
        #region Utilities

        /// <summary>
        /// Collects, for each side, the distinct stack numbers of containers whose y lies beyond
        /// half the hatch cover's total width, appending them to the caller's lists without
        /// clearing them. A null argument makes it return without change. For example, a width of
        /// 20 gives a range from -1000000 to -10 for the SB list and from 10 to 1000000 for the PO
        /// list.
        /// </summary>
        protected static void GetStacksOutsideTransverseExtentOfHatchCover(CHatchCoverArr hatchCoverArr,
            CContainerArr containerArr,
            List<int> stacksOutsideSb, List<int> stacksOutsidePo)
        {
            if (hatchCoverArr == null)
                return;
            if (containerArr == null)
                return;
            if (stacksOutsideSb == null)
                return;
            if (stacksOutsidePo == null)
                return;

            // First we identify if there is containers that are located outside the extreme width of the hatch 
            double hatchWidth = FEMCommands_HatchCovers.GetHatchCoverArrangementTotalWidth(hatchCoverArr);

            for (int i = 0; i <= 1; i++)
            {
                double minY = 0;
                double maxY = 0;

                switch (i)
                {
                    case 0:
                        // The ±1000000 values serve as the outer limit of each side's range.
                        minY = -1000000;
                        maxY = -hatchWidth/2;
                        break;
                    case 1:
                        minY = hatchWidth/2;
                        maxY = 1000000;
                        break;
                }
                List<CContainer> cInSegment = new List<CContainer>();
                FEMCommands_Containers.GetContainersInsideYRange(containerArr, minY, maxY,
                    cInSegment);

                if (cInSegment.Count > 0)
                {
                    //Some containers are located outside to port orstarboard
                    List<int> hasStacksOutside = new List<int>();
                    foreach (var container in cInSegment)
                    {
                        int stackNo = FEMCommands_Containers.GetContainerStack(container);
                        // Duplicates are removed within one side only, so a stack with containers
                        // beyond both edges appears in both lists.
                        if (!hasStacksOutside.Contains(stackNo))
                            hasStacksOutside.Add(stackNo);
                    }
                    if (i == 0)
                        stacksOutsideSb.AddRange(hasStacksOutside);
                    else
                        stacksOutsidePo.AddRange(hasStacksOutside);
                }
            }
        }

        #endregion
        #region Flags

        /// <summary>
        /// The base class answers false, and derived classes may override it.
        /// </summary>
        protected virtual bool IsEnvelopeAccApplicableForDeckLoads => false;
        #endregion
    }
}
