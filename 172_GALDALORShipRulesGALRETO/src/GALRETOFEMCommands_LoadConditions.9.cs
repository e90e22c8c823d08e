/*
 * Builds finite-element loads for one load condition: crane point loads, container inertia and
 * tipping forces, hatch cover line loads for bulk carriers, and ballast-tank liquid loads for bulk
 * and container carriers. Point loads and line loads are collected in shared lists on the
 * instance, written out with CreateXMLPointLoads or CreateXMLLineLoads, and for crane loads
 * cleared again afterwards. Container forces are stored on the container rows themselves: the
 * array-level CalculateContainerLoads resets, sorts and logs, then calls the per-container
 * overload for each container. Ballast tanks are picked by a content bitmask and an 80 %
 * longitudinal-overlap rule before CreateCSISLiquidLoad is called.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.Nauticus.Hull.CsisModel;
using GRAPI;

namespace GALDALOR.ShipRules.GALRETO
{
  public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
  {
    /// <summary>
    /// Turns each crane load row into a point load. The position is converted from mm to m, and an
    /// existing point load at that position is reused so that coincident cranes add up. Otherwise
    /// an application point on nearby plates or stiffeners is looked up from the cache or searched
    /// for. The vertical SWL force and its moments are then added. The shared point-load list is
    /// cleared before and after, so that loads from other conditions are not written with these.
    /// </summary>
    private void CreateXmlCraneLoads(CLoadCondition csisLoadCond)
    {
      // handle lc without point loads ...
      if (null == csisLoadCond)
        return;

      // Without this clear, point loads left from an earlier call would be written again together
      // with the crane loads.
      ClearPointLoads();

      IncrementProgressBar();

      // create point loads from grillage crane loads
      foreach (CCraneLoadsRow cl in csisLoadCond.GetCCraneLoadsRows())
      {
        // A row that lacks any one coordinate is skipped entirely, even if it has an SWL force.
        if (!cl.IsmXPosNull() && !cl.IsmYPosNull() && !cl.IsmZPosNull())
        {
          // csis = mm -> xml = m
          Vector pos = new Vector(cl.mXPos / 1000.0, cl.mYPos / 1000.0, cl.mZPos / 1000.0);
          // Returns the point load already created at this position in this pass, so that a second
          // crane at the same spot adds to it instead of creating a duplicate.
          PointLoad pl = GetPointLoad(pos);
          if (null == pl)
          {
            // The cache is keyed by the original crane position, so the geometric search below
            // runs only once per position across calls.
            Vector eff = GetCachedLoadPoint(pos);

            if (null == eff)
            {
              // find relevant plates/beams (in the vicinity of the loading point)
              // start with the nearest position to the node: position - tolerance
              // try to find a relevant plate or beam inside the tolerance range.
              // find the effective application point (position on plate or beam).
              // add this new find to pointload list.

              Vector bboxMin = new Vector(pos.x - PointLoadPosTolerance, pos.y - PointLoadPosTolerance, pos.z - PointLoadPosTolerance);
              // The search box is a cube of edge 2 × PointLoadPosTolerance centred on the crane
              // position; elements only partly inside still count.
              Vector bboxMax = new Vector(pos.x + PointLoadPosTolerance, pos.y + PointLoadPosTolerance, pos.z + PointLoadPosTolerance);
              List<PlatesType> plts = new List<PlatesType>();
              PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(bboxMin, bboxMax, plts);
              List<BeamsType> bms = new List<BeamsType>();
              StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(bboxMin, bboxMax, bms);

              bool oneSideLoaded = false;
              // The effective point can differ from pos, because it is moved onto a plate or beam
              // found within the tolerance.
              eff = GetLoadApplicationPoint(plts, bms, pos, PointLoadPosTolerance, ref oneSideLoaded);
              AddCachedLoadPoint(pos, eff);
            }

            // create new pointload from querypoints and association
            pl = new PointLoad(eff, "");
            AddPointLoad(pl);
          }

          // Downward force from the SWL; a missing SWL gives zero force, but the point load is
          // still created. Example: SWL 10 with Gravity 9.81 gives fz = -98.1.
          double fz = (cl.IsmSwlForceNull() ? 0.0 : (double)cl.mSwlForce) * -Gravity;
          pl.AddForce(0, 0, fz);
          double momentArm = (cl.IsmMomentArmNull() ? 0.0 : (double)cl.mMomentArm) / 1000.0; // csis mm -> xml m
          // The moment is fz times the arm in m. Example: fz -98.1 and arm 2000 mm give my =
          // -196.2.
          double my = fz * momentArm;
          // The direction angle is converted from degrees to radians for Sin and Cos.
          double angle = (cl.IsmDirectionAngleNull() ? 0.0 : (double)cl.mDirectionAngle) * Math.PI / 180.0;
          // The moment magnitude is split by the direction angle and rounded to one decimal. At
          // angle 0, mx = 0 and mz = 196.2 for the example above; at 90°, mx = -196.2 and mz
          // rounds to 0. mx and mz are passed as the first two arguments of AddMoment.
          double mx = Math.Round(my * Math.Sin(angle), 1);
          double mz = Math.Round(my * -Math.Cos(angle), 1);
          pl.AddMoment(mx, mz, 0);
        }
      }

      // Writes all accumulated crane point loads, then logs them before the final clear empties
      // the list.
      CreateXMLPointLoads();
      LogPointLoads("Point loads and moments from crane loads, [mm], [kN] and [kNm]", true, true);
      ClearPointLoads();
    }

    /// <summary>
    /// Computes the aft and forward end forces of one container from rule accelerations at its CG.
    /// A 40 ft container uses one CG and splits each force equally between its ends. Other lengths
    /// evaluate the aft and forward halves separately, each with its own CG and weight, and give
    /// each end the full force of its half. Tipping forces use the lever from the container CG down
    /// to a bottom level; on deck this level is the MinZ of the lowest containers in the stack.
    /// </summary>
    private void CalculateContainerLoads (
      CContainer container,
      double arrangementAftX,
      double arrangementBottomZ,
      bool includeTippingMoment,
      bool log,
      CLoadCondition csisLoadCondition,
      bool isOnDeckArea)
    {
      // A null container returns with nothing reset or computed.
      if (null == container) return;

      // All ten force fields are zeroed because every branch below adds to them with +=.
      container.mFxAft = 0.0;
      container.mFxFwd = 0.0;
      container.mFyAft = 0.0;
      container.mFyFwd = 0.0;
      container.mFzAft = 0.0;
      container.mFzFwd = 0.0;
      container.mFzlAft = 0.0;
      container.mFzlFwd = 0.0;
      container.mFztAft = 0.0;
      container.mFztFwd = 0.0;

      // accelerations
      double axConstant = 0.0;
      // Both constants are zero, so only the rule accelerations drive fx and fy; any non-zero
      // value here would shift every longitudinal and transverse force and tipping term.
      double ayConstant = 0.0;
      int stack = FEMCommands_Containers.GetContainerStack(container);
      string stackName = FEMCommands_Containers.GetContainerStackName(container);
      string tierName = FEMCommands_Containers.GetContainerTierName(container);
      CContainerArr containerArr = container.CContainerArr;

      CContainer containerBottom = null;
      CContainer containerDeck = null;
      int stackBottom = -1;
      int stackDeck = -1;

      int type = FEMCommands_Containers.GetContainerHeightType(container);
      int lengthType = FEMCommands_Containers.GetContainerLengthType(container);

      // A 40 ft container is treated as a single unit; all other lengths go to the aft/forward
      // split in the else branch.
      if (lengthType == (int)MELVENIXContainerLengthEnum.ft40)
      {
        double cgx = FEMCommands_Containers.GetContainerCGx(container, arrangementAftX);
        double cgy = FEMCommands_Containers.GetContainerCGy(container);
        double cgz = FEMCommands_Containers.GetContainerCGz(container);
        double ax = 0.0;
        double ay = 0.0;
        double az = 0.0;
        GetAccelerationsRuleLoad(csisLoadCondition,
          cgx,
          cgy,
          cgz,
          ref ax,
          ref ay,
          ref az);
        double weight = FEMCommands_Containers.GetContainerWeight(container);

        // Example: weight 30 and ax 2 give fx = -60, so -30 goes to each end.
        double fx = -weight * (ax + axConstant);
        container.mFxAft += fx / 2.0;
        container.mFxFwd += fx / 2.0;
        double fy = -weight * (ay + ayConstant);
        container.mFyAft += fy / 2.0;
        container.mFyFwd += fy / 2.0;
        // Gravity is included only in the vertical force. Example: weight 30, Gravity 9.81 and az
        // 1 give fz = -324.3, so -162.15 goes to each end.
        double fz = -weight * (Gravity + az);
        container.mFzAft += fz / 2.0;
        container.mFzFwd += fz / 2.0;

        if (includeTippingMoment)
        {
          if (isOnDeckArea)
          {
            // On deck, the lever is measured from the bottom of the lowest container in this
            // stack. arrangementBottomZ is a by-value parameter, so the replacement (mm to m) only
            // affects this call.
            FEMCommands_Containers.GetBottomContainersInStack(containerArr,
													  stack,
													  out containerBottom,
													  out containerDeck,
													  out stackBottom,
													  out stackDeck);
            if (null != containerBottom)
            {
              if (!containerBottom.IsmMinZNull())
                arrangementBottomZ = containerBottom.mMinZ / 1000.0; // csis: mm, xml: m
            }
          }

          // Longitudinal tipping is a force couple of equal size and opposite sign at the two
          // ends. Example: weight 30, ax 2, lever 5 m and length 12 m give -25 aft and +25
          // forward. The transverse term is halved onto each end; with ay 1 and breadth 2.5, each
          // end gets 30.
          container.mFzlAft += -weight * (ax + axConstant) * (cgz - arrangementBottomZ) / FEMCommands_Containers.GetContainerLength(container);
          container.mFzlFwd += weight * (ax + axConstant) * (cgz - arrangementBottomZ) / FEMCommands_Containers.GetContainerLength(container);
          container.mFztAft += 0.5 * weight * (ay + ayConstant) * (cgz - arrangementBottomZ) / FEMCommands_Containers.GetContainerBreadth();
          container.mFztFwd += 0.5 * weight * (ay + ayConstant) * (cgz - arrangementBottomZ) / FEMCommands_Containers.GetContainerBreadth();

        }

        // One log row is written for the whole 40 ft container, using the total fx, fy and fz
        // before halving.
        if (log)
        {
          LogContainerLoads(stackName, tierName, lengthType, type, weight, cgx, cgy, cgz, ax, ay, az, fx, fy, fz);
        }
      }
      else
      {
        // The stack lookup is done once, before the halves. The aft half later uses
        // containerBottom and the forward half uses containerDeck.
        if (includeTippingMoment)
        {
          if (isOnDeckArea)
          {
            FEMCommands_Containers.GetBottomContainersInStack(containerArr,
  													  stack,
							  						  out containerBottom,
										  			  out containerDeck,
									  				  out stackBottom,
							  						  out stackDeck);
          }
        }

        // The full aft-half forces go to the aft end without halving. If the aft half is not
        // relevant, the aft fields stay at zero.
        if (FEMCommands_Containers.GetContainerRelevantAft(container))
        {
          double cgx = FEMCommands_Containers.GetContainerCGxAft(container, arrangementAftX);
          double cgy = FEMCommands_Containers.GetContainerCGyAft(container);
          double cgz = FEMCommands_Containers.GetContainerCGzAft(container);
          double ax = 0.0;
          double ay = 0.0;
          double az = 0.0;
          GetAccelerationsRuleLoad(csisLoadCondition,
            cgx,
            cgy,
            cgz,
            ref ax,
            ref ay,
            ref az);
          double weight = FEMCommands_Containers.GetContainerWeightAft(container);

          double fx = -weight * (ax + axConstant);
          container.mFxAft += fx;
          double fy = -weight * (ay + ayConstant);
          container.mFyAft += fy;
          double fz = -weight * (Gravity + az);
          container.mFzAft += fz;

          if (includeTippingMoment)
          {
            if (isOnDeckArea)
            {
              if (null != containerBottom)
              {
                if (!containerBottom.IsmMinZNull())
                  arrangementBottomZ = containerBottom.mMinZ / 1000.0; // csis: mm, xml: m
              }
            }

            // The longitudinal couple of each half is divided by twice the container length. Added
            // over both halves, this gives the same couple as the 40 ft formula when the weights
            // and accelerations match. The transverse term of the aft half goes only to the aft
            // end.
            container.mFzlAft += -weight * (ax + axConstant) * (cgz - arrangementBottomZ) / (2.0 * FEMCommands_Containers.GetContainerLength(container));
            container.mFzlFwd += weight * (ax + axConstant) * (cgz - arrangementBottomZ) / (2.0 * FEMCommands_Containers.GetContainerLength(container));
            container.mFztAft += weight * (ay + ayConstant) * (cgz - arrangementBottomZ) / FEMCommands_Containers.GetContainerBreadth();
          }

          // Each relevant half gets its own log row, so a split container can produce two rows.
          if (log)
          {
            LogContainerLoads(stackName, tierName, lengthType, type, weight, cgx, cgy, cgz, ax, ay, az, fx, fy, fz);
          }
        }
        // The forward half repeats the aft computation with its own CG, weight and accelerations,
        // writing only to the Fwd force fields except for the shared longitudinal couple.
        if (FEMCommands_Containers.GetContainerRelevantFwd(container))
        {
          double cgx = FEMCommands_Containers.GetContainerCGxFwd(container, arrangementAftX);
          double cgy = FEMCommands_Containers.GetContainerCGyFwd(container);
          double cgz = FEMCommands_Containers.GetContainerCGzFwd(container);
          double ax = 0.0;
          double ay = 0.0;
          double az = 0.0;
          GetAccelerationsRuleLoad(csisLoadCondition,
            cgx,
            cgy,
            cgz,
            ref ax,
            ref ay,
            ref az);
          double weight = FEMCommands_Containers.GetContainerWeightFwd(container);

          double fx = -weight * (ax + axConstant);
          container.mFxFwd += fx;
          double fy = -weight * (ay + ayConstant);
          container.mFyFwd += fy;
          double fz = -weight * (Gravity + az);
          container.mFzFwd += fz;

          if (includeTippingMoment)
          {
            if (isOnDeckArea)
            {
              // If containerDeck gives no MinZ, arrangementBottomZ keeps whatever value the aft
              // branch may already have set from containerBottom.
              if (null != containerDeck)
              {
                if (!containerDeck.IsmMinZNull())
                  arrangementBottomZ = containerDeck.mMinZ / 1000.0; // csis: mm, xml: m
              }
            }
            container.mFzlAft += -weight * (ax + axConstant) * (cgz - arrangementBottomZ) / (2.0 * FEMCommands_Containers.GetContainerLength(container));
            container.mFzlFwd += weight * (ax + axConstant) * (cgz - arrangementBottomZ) / (2.0 * FEMCommands_Containers.GetContainerLength(container));
            container.mFztFwd += weight * (ay + ayConstant) * (cgz - arrangementBottomZ) / FEMCommands_Containers.GetContainerBreadth();
          }

          if (log)
          {
            LogContainerLoads(stackName, tierName, lengthType, type, weight, cgx, cgy, cgz, ax, ay, az, fx, fy, fz);
          }
        }
      }
    }

    /// <summary>
    /// Computes the loads of every container in one arrangement. Loads are reset first, the
    /// containers are gathered and sorted, and an optional log table gets a header, one row per
    /// container (or per half) and a totals row. The totals are read only after every container has
    /// been computed.
    /// </summary>
    private void CalculateContainerLoads(CContainerArr containerArr,
      double arrangementAftX,
      double arrangementBottomZ,
      bool includeTippingMoment,
      bool log,
      CLoadCondition csisLoadCondition,
      bool isOnDeckArea)
    {
      if (null == containerArr)
        return;

      // first reset all loads in containerArr
      ResetContainerLoads(containerArr);

      // then sort the containers
      List<CContainer> allContainers = new List<CContainer>();
      // Sorting fixes the order of the log rows. Each container's forces are computed from its own
      // data.
      FEMCommands_Containers.GetContainersInContainerArr(containerArr, allContainers);
      FEMCommands_Containers.SortContainers(allContainers);

      if (log && allContainers.Count > 0)
      {
        LogFileNewLine(1);
        LogFileText("Container loads:", 0);
        // The column widths 6, 6, 8, 8, 8, 10, 10, 10, 8 ×6 match the padding used in
        // LogContainerLoads, so headers line up with data rows.
        LogFileText("Stack".PadLeft(6) +
              "Tier".PadLeft(6) +
              "Lenght".PadLeft(8) +
              "Height".PadLeft(8) +
              "Weight".PadLeft(8) +
              "CG x".PadLeft(10) +
              "CG y".PadLeft(10) +
              "CG z".PadLeft(10) +
              "ax".PadLeft(8) +
              "ay".PadLeft(8) +
              "az".PadLeft(8) +
              "Fx".PadLeft(8) +
              "Fy".PadLeft(8) +
              "Fz".PadLeft(8), 0);
      }

      // then loop through the containers and calculate their loads
      foreach (CContainer container in allContainers)
      {
        CalculateContainerLoads(container, arrangementAftX, arrangementBottomZ, includeTippingMoment, log, csisLoadCondition, isOnDeckArea);
      }

      // show total
      if (log && allContainers.Count > 0)
      {
        // The totals are summed from the force fields just written. Despite their names,
        // totalAx/Ay/Az hold force sums, which is why they fill the Fx, Fy and Fz columns while
        // the acceleration columns stay blank.
        double totalWeight = FEMCommands_Containers.GetContainersWeight(allContainers);
        double totalCGx = FEMCommands_Containers.GetContainersCGx(allContainers, arrangementAftX);
        double totalCGy = FEMCommands_Containers.GetContainersCGy(allContainers);
        double totalCGz = FEMCommands_Containers.GetContainersCGz(allContainers);
        double totalAx = FEMCommands_Containers.GetContainersFx(allContainers);
        double totalAy = FEMCommands_Containers.GetContainersFy(allContainers);
        double totalAz = FEMCommands_Containers.GetContainersFz(allContainers);

        string totalLine = "";
        totalLine += "Total:".PadLeft(6);
        totalLine += "".PadLeft(6);
        totalLine += "".PadLeft(8);
        totalLine += "".PadLeft(8);
        // AwayFromZero makes 12.5 round to 13 rather than to the even 12.
        totalWeight = Math.Round(totalWeight, 0, MidpointRounding.AwayFromZero);
        totalLine += (totalWeight.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(8);
        // The CG is logged in whole mm. Example: 45.1234 m becomes 45123.
        totalCGx = Math.Round(totalCGx * 1000.0, 0, MidpointRounding.AwayFromZero); // csis m =>MELVENIX mm
        totalLine += (totalCGx.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
        totalCGy = Math.Round(totalCGy * 1000.0, 0, MidpointRounding.AwayFromZero);
        totalLine += (totalCGy.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
        totalCGz = Math.Round(totalCGz * 1000.0, 0, MidpointRounding.AwayFromZero);
        totalLine += (totalCGz.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
        totalLine += "".PadLeft(8);
        totalLine += "".PadLeft(8);
        totalLine += "".PadLeft(8);
        totalAx = Math.Round(totalAx, 0, MidpointRounding.AwayFromZero);
        totalLine += (totalAx.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(8);
        totalAy = Math.Round(totalAy, 0, MidpointRounding.AwayFromZero);
        totalLine += (totalAy.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(8);
        totalAz = Math.Round(totalAz, 0, MidpointRounding.AwayFromZero);
        totalLine += (totalAz.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(8);


        LogFileText(totalLine, 0);
      }
    }

    /// <summary>
    /// Formats one container row with the same column widths as the header in
    /// CalculateContainerLoads. CGs are converted to whole mm, accelerations are shown to three
    /// decimals, and weight and forces to one decimal.
    /// </summary>
    private void LogContainerLoads(
      string stackName,
      string tierName,
      int length,
      int height,
      double weight,
      double cgx,
      double cgy,
      double cgz,
      double ax,
      double ay,
      double az,
      double fx,
      double fy,
      double fz)
    {
      string line = "";
      line += stackName.PadLeft(6);
      line += tierName.PadLeft(6);
      line += MELVENIXContainerLength.ShortText(length).PadLeft(8);
      string heightText = MELVENIXContainerHeight.ShortText(height);
      // A bracketed suffix in the height text is cut off so that it fits the 8-character column;
      // the > 0 test leaves text that starts with " (" unchanged.
      if (heightText.IndexOf(" (") > 0)
      {
        heightText = heightText.Remove(heightText.IndexOf(" ("));
      }
      line += heightText.PadLeft(8);
      weight = Math.Round(weight, 1, MidpointRounding.AwayFromZero);
      line += (weight.ToString("F01")).PadLeft(8);
      cgx = Math.Round(cgx * 1000.0, 0, MidpointRounding.AwayFromZero); // csis m =>MELVENIX mm
      line += (cgx.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
      cgy = Math.Round(cgy * 1000.0, 0, MidpointRounding.AwayFromZero);
      line += (cgy.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
      cgz = Math.Round(cgz * 1000.0, 0, MidpointRounding.AwayFromZero);
      line += (cgz.ToString(System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
      ax = Math.Round(ax, 3, MidpointRounding.AwayFromZero);
      line += (ax.ToString("F03")).PadLeft(8);
      ay = Math.Round(ay, 3, MidpointRounding.AwayFromZero);
      line += (ay.ToString("F03")).PadLeft(8);
      az = Math.Round(az, 3, MidpointRounding.AwayFromZero);
      line += (az.ToString("F03")).PadLeft(8);
      fx = Math.Round(fx, 1, MidpointRounding.AwayFromZero);
      line += (fx.ToString("F01")).PadLeft(8);
      fy = Math.Round(fy, 1, MidpointRounding.AwayFromZero);
      line += (fy.ToString("F01")).PadLeft(8);
      fz = Math.Round(fz, 1, MidpointRounding.AwayFromZero);
      line += (fz.ToString("F01")).PadLeft(8);

      LogFileText(line, 0);
    }

    /// <summary>
    /// Builds hatch cover line loads for each dry bulk cargo hold. The hatch area is divided into
    /// cells from x and y stations; cells whose centre lies inside the hatch outline get a deck
    /// pressure interpolated from the grid. These are converted by
    /// GetExternalSeaPressuresHatchCover, summed as area × pressure into a total force, and spread
    /// evenly along the hatch perimeter as line loads at hatch height.
    /// </summary>
    private void CreateXmlHatchCoverLineLoads(int midHoldNo, List<double> xPos,
      List<double> yPos, List<double> zPos, List<double> pressuresDeckAll)
    {
      if (xPos == null || yPos == null || zPos == null || pressuresDeckAll == null)
        return;
      // The pressure list must hold one value per grid node. Example: 3 x, 4 y and 2 z positions
      // need 24 pressures; otherwise nothing is created.
      if ((xPos.Count * yPos.Count * zPos.Count) != pressuresDeckAll.Count)
        return;

      if (!IsBulkCarrier) return;

      // Clears line loads from earlier calls so that only this condition's hatch loads are written
      // at the end.
      ClearLineLoads();

      List<CCompartment> allSpaces = new List<CCompartment>();
      CompCmd.GetCSISCompartments(allSpaces, (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.DryBulkCargoHold);

      foreach (CCompartment space in allSpaces)
      {
        CompartmentType XMLSpace = CompCmd.GetXMLCompartment(space);

        double xStart = 0;
        double xMid = 0;
        double xEnd = 0;
        double yStart = 0;
        double yMid = 0;
        double yEnd = 0;
        double zHatch = 0;
        bool halfBrdth = false;

        if (XMLSpace != null)
        {
          // Holds without an XML compartment or without hatch dimensions produce no load.
          if (CompCmd.GetCompartmentHatcDimensions(space, XMLSpace, out xStart, out xMid, out xEnd, out yStart, out yMid, out yEnd, out zHatch, out halfBrdth))
          {
            List<double> hcxPos = new List<double>();
            // Eleven evenly spaced stations from xStart to xEnd. Example: xStart 10 and xEnd 30
            // give a step of 2 and stations 10, 12, … 30.
            double dcx = (xEnd - xStart) / 10.0;
            double xtemp = xStart;
            for (int i = 0; i <= 10; i++)
            {
              hcxPos.Add(xtemp);
              xtemp += dcx;
            }

            // xStart and xEnd are added again; DoubleListDeleteIdentical later removes such
            // repeats.
            hcxPos.Add(xStart);
            hcxPos.Add(xEnd);

            // add hcxpos from load grid
            foreach (double x in xPos)
            {
              // Only grid x positions strictly inside the hatch are added, so the cell edges also
              // follow the pressure grid.
              if (x > xStart && x < xEnd)
                hcxPos.Add(x);
            }

            // sort list
            Common.FEMCommands_Parent.DoubleListSort(true, hcxPos);
            // delete doubles
            Common.FEMCommands_Parent.DoubleListDeleteIdentical(0.01, hcxPos);

            double draught = GetDraught();
            List<double> waterlineY = new List<double>();
            List<double> hdeckZ = new List<double>();
            List<double> areaWet = new List<double>();

            // Fills per-station lists in hcxPos order. hdeckZ must hold one entry per station,
            // because the cell loop reads hdeckZ[i + 1].
            GetWaterlineAndDeckCornerData(hcxPos, draught, waterlineY, areaWet, hdeckZ);

            double hbMax = Math.Max(yStart, yEnd);
            double hbMin = -hbMax;

            // The y stations run symmetrically across the full breadth using the wider
            // half-breadth. Example: hbMax 8 gives -8 to 8 in steps of 1.6.
            double dyCTB = (hbMax - hbMin) / 10.0;
            List<double> hbyPos = new List<double>();
            double ytemp = hbMin;
            for (int i = 0; i <= 10; i++)
            {
              hbyPos.Add(ytemp);
              ytemp += dyCTB;
            }

            List<double> midPosx = new List<double>();
            List<double> midPosp = new List<double>();
            for (int i = 0; i < hcxPos.Count - 1; i++)
            {
              for (int j = 0; j < hbyPos.Count - 1; j++)
              {
                double midPosxTmp = (hcxPos[i + 1] + hcxPos[i]) / 2.0;
                double midPosyTmp = (hbyPos[j + 1] + hbyPos[j]) / 2.0;
                // The cell's deck height is the mean of the deck heights at its two bounding x
                // stations.
                double midZ = (hdeckZ[i + 1] + hdeckZ[i]) / 2.0;


                double yMax;
                // The hatch half-breadth is interpolated linearly from start to mid, or from mid
                // to end, depending on which side of xMid the cell centre lies.
                if (midPosxTmp < xMid)
                  yMax = InterpolateValue(xStart, xMid, yStart, yMid, midPosxTmp);
                else
                  yMax = InterpolateValue(xMid, xEnd, yMid, yEnd, midPosxTmp);

                // Only cells whose centre is inside the outline count. midPosx stores the cell
                // areas, in the same order as the pressures in midPosp.
                if (Math.Abs(midPosyTmp) < Math.Abs(yMax))
                {
                  double As = (hcxPos[i + 1] - hcxPos[i]) * (hbyPos[j + 1] - hbyPos[j]);
                  midPosx.Add(As);
                  Vector p = new Vector(midPosxTmp, midPosyTmp, midZ);
                  double psi = InterpolatePressureFromGrid(xPos, yPos, zPos, pressuresDeckAll, p);
                  midPosp.Add(psi);
                }
              }
            }

            List<double> resPiT = new List<double>();
            // interpolate pressure from table, delete internal
            GetExternalSeaPressuresHatchCover(midPosp, zHatch, ShipHM.MainDimensions.D, resPiT);
            double hcF = 0;
            for (int i = 0; i < resPiT.Count; i++)
            {
              hcF += midPosx[i] * resPiT[i];
            }

            if (Math.Abs(hcF) > 0.0)
            {
              Vector line1 = new Vector(xMid - xStart, yMid - yStart, 0);
              Vector line2 = new Vector(xEnd - xMid, yEnd - yMid, 0);
              // The denominator is the hatch perimeter: two sides of length |line1| + |line2| plus
              // transverse ends of 2·yStart and 2·yEnd. Example: both side segments 10 m and
              // yStart = yEnd = 5 give 60 m; hcF 600 gives -10 per metre, downward.
              Vector zvalue = new Vector(0, 0, -hcF / (2.0 * (line1.length() + line2.length() + yStart + yEnd)));
              zvalue.z = Math.Round(zvalue.z, 6, MidpointRounding.AwayFromZero);
              Vector pTrans = new Vector(xStart, -yStart, zHatch);
              Vector psTrans = new Vector(xStart, yStart, zHatch);
              Vector pMid = new Vector(xMid, -yMid, zHatch);
              Vector psMid = new Vector(xMid, yMid, zHatch);
              Vector paftTrans = new Vector(xEnd, -yEnd, zHatch);
              Vector psAftTrans = new Vector(xEnd, yEnd, zHatch);

              // With halfBrdth the outline is four corner-to-corner edges; otherwise the sides are
              // split at the mid station into six edges. Every edge carries the same load per
              // length.
              if (halfBrdth)
              {
                AddLineLoad(new LineLoad(pTrans, paftTrans, zvalue));
                AddLineLoad(new LineLoad(psTrans, psAftTrans, zvalue));
                AddLineLoad(new LineLoad(pTrans, psTrans, zvalue));
                AddLineLoad(new LineLoad(paftTrans, psAftTrans, zvalue));
              }
              else
              {
                AddLineLoad(new LineLoad(pTrans, pMid, zvalue));
                AddLineLoad(new LineLoad(psTrans, psMid, zvalue));
                AddLineLoad(new LineLoad(pMid, paftTrans, zvalue));
                AddLineLoad(new LineLoad(psMid, psAftTrans, zvalue));
                AddLineLoad(new LineLoad(pTrans, psTrans, zvalue));
                AddLineLoad(new LineLoad(paftTrans, psAftTrans, zvalue));
              }
            }
          }
        }
      }

      // Line loads from all holds are written together after the loop.
      CreateXMLLineLoads();
    }


    /// <summary>
    /// Applies liquid loads to the ballast tanks of a bulk carrier cargo hold. A tank is selected
    /// when its content matches the tankContent bitmask and its longitudinal overlap with the hold
    /// exceeds 80 % of either the hold or the tank length. A tank that meets the same test against
    /// the master hold is excluded.
    /// </summary>
    public void CreateBallastCompartmentLoadsBulkCarrier(
      CLoadCondition csisLoadCondition,
      CCompartment csisCargoHold,
      CCompartment csisMasterHold,
      List<CCompartment> ballastTanks,
      int tankContent)
    {
      if (null == csisLoadCondition)
        return;

      if (null == csisCargoHold)
        return;

      // A zero bitmask matches no content, so the method returns early.
      if (0 == tankContent)
        return;

      double cargoHoldXBBLength = FEMCommands_Compartments.GetCSISCompartmentBoundingBoxLength(csisCargoHold);
      // A non-positive hold length would make the overlap ratio below meaningless, so the method
      // stops here.
      if (cargoHoldXBBLength <= 0.0)
        return;

      for (int i = 0; i < ballastTanks.Count; i++)
      {
        CCompartment tank = ballastTanks[i];
        bool isLFL = ShipHM.ApplicableRules.IsLFL;
        CompLoadTypeEnum tankCompLoadType = (CompLoadTypeEnum)FEMCommands_Compartments.GetCSISCompartmentContent(tank, isLFL);

        // tankContent is a bitmask; the tank passes if its content flag is one of the set bits.
        if ((tankContent & (int)(tankCompLoadType)) > 0)
        {
          double tankXBBLength = FEMCommands_Compartments.GetCSISCompartmentBoundingBoxLength(tank);
          double localAftX = 0.0, localForeX = 0.0, localLength = 0.0;
          FEMCommands_Compartments.GetCSISCompartmentsBoundingBoxOverlap(
            csisCargoHold,
            tank,
            ref localLength,
            ref localAftX,
            ref localForeX);

          // Example: hold 30 m, tank 20 m and overlap 18 m give ratios 0.6 and 0.9, so the tank is
          // included.
          if (localLength / cargoHoldXBBLength > 0.8 || localLength / tankXBBLength > 0.8)
          {
            bool inMasterHold = false;
            if (null != csisMasterHold)
            {
              double masterHoldXBBLength = FEMCommands_Compartments.GetCSISCompartmentBoundingBoxLength(csisMasterHold);
              if (masterHoldXBBLength > 0.0)
              {
                // The overlap outputs are reset before the second comparison, because they are
                // passed by ref and still hold the cargo-hold values.
                localLength = 0.0;
                localAftX = 0.0;
                localForeX = 0.0;
                FEMCommands_Compartments.GetCSISCompartmentsBoundingBoxOverlap(
                  csisMasterHold,
                  tank,
                  ref localLength,
                  ref localAftX,
                  ref localForeX);

                if (localLength / masterHoldXBBLength > 0.8 || localLength / tankXBBLength > 0.8)
                  inMasterHold = true;
              }
            }

            if (!inMasterHold)
            {
              // The factor defaults to _rho_seawater; WB tanks use 0.8 and the 25 kN/m2 boundary
              // offset instead.
              double perc = _rho_seawater;
              double kout = 0.0;

              if (tankCompLoadType == CompLoadTypeEnum.WB)
              {
                perc = 0.8;
                kout = 25.0; // Offset [kN/m2] Tank boundary overpressure
              }

              double localMinY = 0.0, localMinZ = 0.0, localMaxY = 0.0, localMaxZ = 0.0, boxAftX = 0.0, boxForeX = 0.0;
              // Of this call's outputs, only boxForeX is passed on to CreateCSISLiquidLoad.
              FEMCommands_Compartments.GetCSISCompartmentBoundingBox(tank,
                ref localMinY, ref localMinZ, ref localMaxY, ref localMaxZ, ref boxAftX, ref boxForeX);

              CreateCSISLiquidLoad(csisLoadCondition, tank, tankCompLoadType, perc, kout, boxForeX);
            }
          }
        }
      }
    }

    /// <summary>
    /// Container-carrier version of the ballast selection. It uses the container bay's x extent and
    /// the same 80 % rule, has no master-hold exclusion and no pressure offset, and passes the
    /// tank's top z as the last argument of CreateCSISLiquidLoad.
    /// </summary>
    public void CreateBallastCompartmentLoadsContainerCarrier(
      CLoadCondition csisLoadCondition,
      CContainerBay csisContainerBay,
      List<CCompartment> ballastTanks,
      int tankContent,
      bool isFatigue)
    {
      if (null == csisLoadCondition)
        return;

      if (null == csisContainerBay)
        return;

      if (0 == tankContent)
        return;

      double containerBayExtentMinX = FEMCommands_Compartments.GetCSISContainerBayXAft(csisContainerBay);
      double containerBayExtentMaxX = FEMCommands_Compartments.GetCSISContainerBayXFwd(csisContainerBay);
      double containerBayExtentLength = containerBayExtentMaxX - containerBayExtentMinX;
      // A zero or negative bay length returns before it is used as a divisor.
      if (containerBayExtentLength <= 0.0)
        return;

      for (int i = 0; i < ballastTanks.Count; i++)
      {
        CCompartment tank = ballastTanks[i];
        bool isLFL = ShipHM.ApplicableRules.IsLFL;
        CompLoadTypeEnum tankCompLoadType = (CompLoadTypeEnum)FEMCommands_Compartments.GetCSISCompartmentContent(tank, isLFL);

        if ((tankContent & (int)(tankCompLoadType)) > 0)
        {
          Vector tankExtentMin = new Vector();
          Vector tankExtentMax = new Vector();
          FEMCommands_Compartments.GetCSISCompartmentBoundingBox(tank, tankExtentMin, tankExtentMax);
          double tankExentLength = tankExtentMax.x - tankExtentMin.x;

          // The overlap is computed from the x ranges of the bay and the tank's bounding box.
          double overlap = FEMCommands_Parent.GetOverlapLength(
              containerBayExtentMinX,
              containerBayExtentMaxX,
              tankExtentMin.x,
              tankExtentMax.x);

          // Selected if the overlap exceeds 80 % of the bay or of the tank length. Example: a 12 m
          // bay and a 14 m tank overlapping by 10 m give 0.83, so the tank is included.
          if (overlap / containerBayExtentLength > 0.8 || overlap / tankExentLength > 0.8)
          {
            double perc = _rho_seawater;
            if (tankCompLoadType == CompLoadTypeEnum.WB)
            {
              perc = 0.8;
            }

            CreateCSISLiquidLoad(csisLoadCondition, tank, tankCompLoadType, perc, 0.0, tankExtentMax.z);
          }
        }
      }
    }
  }
}
