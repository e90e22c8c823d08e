namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfCalculation
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using Weldetec.TaskExecution;
   using GALDALOR.Nauticus.Hull.CrossSection;
   using ShearFlow.SFObjectModel;

   /// <summary>
   /// Static helpers for shear-flow section properties, point placement along panels, slope angles
   /// and cell copying; all zero tests use the shared 1e-6 tolerance.
   /// </summary>
   public static class SfUtilities
   {
      //==========================================================================================//
      //
      // This method is used to calculate the inertia moments about Y and Z dirs but also
      // Area, CogY and CogZ. The input parameters is a Cross Section excess of Shear Points.
      //
      // Part of this code is moved from HullRules.Shear.SfCrossSection.ExtractAllPointsForTotalArea()
      //  
      //==========================================================================================//
      private const double IsZeroTolerance = 1e-6;

      /// <summary>
      /// Two passes are needed because the second pass measures every point from the centre of
      /// gravity found in the first; the symmetric-half-hull branches must stay in the same order
      /// in both passes so each point is classified the same way.
      /// </summary>
      public static void CalcInertiaMomentFromSfPoints(SfCrossSection crossSect, out SfInertiaValue inertiaIy,
         out SfInertiaValue inertiaIz, out SfInertiaValue inertiaIyz, out SfLengthValue cogY,
         out SfLengthValue cogZ, out SfAreaValue area)
      {
         double sumArea = 0;
         double sumYmArea = 0;
         double sumZmArea = 0;
         int numberOfInstances;
         foreach (SfPanel currPanel in crossSect.Panels)
         {
            numberOfInstances = currPanel.NumberOfInstances;
            foreach (SfSegment currSegm in currPanel.Segments)
            {
               foreach (SfPoint currPoint in currSegm.ShearFlowPoints)
               {
                  SfAreaValue stepArea = currPoint.StepArea;
                  // A point lying on the centre line (both Ym and PosY within tolerance) is
                  // counted once, not doubled, since both halves share it.
                  if (crossSect.IsSymmetricHalfHullModel
                     && (Math.Abs(currPoint.Ym) <= IsZeroTolerance)
                     && (Math.Abs(currPoint.PosY) <= IsZeroTolerance))
                  {
                     //
                     // Point on intersection Panel edges line
                     // Point is double counted in normal summation so correct area is stepArea
                     //
                     sumArea += stepArea;
                     sumYmArea += (stepArea * currPoint.Ym);
                     sumZmArea += (stepArea * currPoint.Zm);
                  }
                  else if (crossSect.IsSymmetricHalfHullModel
                     && (Math.Abs(currPoint.PosY) <= IsZeroTolerance)
                     && currPoint.StiffAtPoint
                     && (currPoint.StepLength <= IsZeroTolerance))
                  {
                     //
                     // Stiffener on intersection Panel edges line
                     // Point is double counted in normal summation so correct area is stepArea
                     //
                     sumArea += stepArea;
                     sumYmArea += (stepArea * currPoint.Ym);
                     sumZmArea += (stepArea * currPoint.Zm);
                  }
                  else if (crossSect.IsSymmetricHalfHullModel &
                     (numberOfInstances == 2))
                  {
                     //
                     // Need to double up on the area and the location area products 
                     // because the a symetric hull calc takes half the area but both sides of the moments
                     // cancel each other out, so they have to be added twice
                     //
                     sumArea += (stepArea * 2);
                     // The two Ym terms cancel, so a doubled instance adds nothing to sumYmArea
                     // and keeps the centre of gravity on the centre line; for example stepArea
                     // 0.01 at Ym 3 adds +0.03 and -0.03.
                     sumYmArea += (stepArea * currPoint.Ym);
                     sumYmArea += (stepArea * (-currPoint.Ym));
                     // Zm keeps its sign on both sides, so the doubled area gives twice the moment
                     // about the horizontal axis.
                     sumZmArea += (stepArea * 2 * currPoint.Zm);
                  }
                  else
                  {
                     sumArea += stepArea;
                     sumYmArea += (stepArea * currPoint.Ym);
                     sumZmArea += (stepArea * currPoint.Zm);
                  }
               }
            }
         }
         // An empty section, or one whose step areas sum to zero, divides by zero here and gives
         // NaN or infinity for both centre-of-gravity values.
         cogY = sumYmArea / sumArea;
         cogZ = sumZmArea / sumArea;

         inertiaIy = 0.00;
         inertiaIz = 0.00;
         inertiaIyz = 0.00;

         foreach (SfPanel currPanel in crossSect.Panels)
         {
            numberOfInstances = currPanel.NumberOfInstances;
            foreach (SfSegment currSegm in currPanel.Segments)
            {
               foreach (SfPoint currPoint in currSegm.ShearFlowPoints)
               {
                  // Scales the self-inertia area the same way the centre-line case halves
                  // stepArea; it stays 1.0 for every other point.
                  double areaUsed = 1.0;
                  double deltaY = currPoint.Ym - cogY;
                  double deltaZ = currPoint.Zm - cogZ;
                  SfAreaValue stepArea = currPoint.StepArea;
                  SfLengthValue stepLength = currPoint.StepLength;
                  if (crossSect.IsSymmetricHalfHullModel &&
                     (Math.Abs(currPoint.Ym) <= IsZeroTolerance) &&
                     (Math.Abs(currPoint.PosY) <= IsZeroTolerance))
                  {
                     stepArea = stepArea / 2;
                     areaUsed = 0.5;
                  }
                  else if (crossSect.IsSymmetricHalfHullModel
                     && (Math.Abs(currPoint.PosY) <= IsZeroTolerance) && currPoint.StiffAtPoint
                     && (currPoint.StepLength <= IsZeroTolerance))
                  {
                     // A pure stiffener on the centre line (no step length) is halved here.
                     stepArea = stepArea / 2;
                  }
                  else if (crossSect.IsSymmetricHalfHullModel
                     && (numberOfInstances == 1))
                  {
                     // addresses problems found with Centre Bottoms on 
                     // symetric hulls. This code is seperate to the normal stiffener on symmetric
                     // hulls and it was causing the single skins to have their area halfed as well.
                     //
                     stepArea = stepArea / 2;
                  }
                  // Parallel-axis (Steiner) terms: each point's area times the squared or mixed
                  // distance from the centre of gravity.
                  inertiaIy += (stepArea * deltaZ * deltaZ);
                  inertiaIz += (stepArea * deltaY * deltaY);
                  inertiaIyz += (stepArea * deltaY * deltaZ);
                  // Only points with a positive step length get a plate self-inertia term; flat
                  // points and pure stiffeners contribute only their Steiner term.
                  if (stepLength > 0)
                  {
                     // Non flat part
                     //
                     double slope = currPoint.Slope.ValueInRadians;
                     double cosAngle = Math.Pow(Math.Cos(slope), 2);
                     double sinAngle = Math.Pow(Math.Sin(slope), 2);
                     // Self-inertia of a rotated thin rectangle, A/12 times (L² sin² + t² cos²)
                     // for Iy and the swapped form for Iz; e.g. A 0.01, L 1, t 0.01 at slope 0
                     // gives Iy about 8.3e-8 and Iz about 8.3e-4.
                     double localArea = (currPoint.StepArea * areaUsed) / 12;
                     double inertiaSelf1 = localArea * ((currPoint.StepLength * currPoint.StepLength * sinAngle)
                        + (currPoint.EffectivePlateThickness * currPoint.EffectivePlateThickness * cosAngle));
                     double inertiaSelf2 = localArea * ((currPoint.StepLength * currPoint.StepLength * cosAngle)
                        + (currPoint.EffectivePlateThickness * currPoint.EffectivePlateThickness * sinAngle));
                     inertiaIy += inertiaSelf1;
                     inertiaIz += inertiaSelf2;
                  }
               }
            }
         }

         // The half model holds one side only, so inertia is doubled to cover the full hull, and
         // the product of inertia is taken as zero by symmetry.
         if (crossSect.IsSymmetricHalfHullModel)
         {
            inertiaIy = inertiaIy * 2;
            inertiaIz = inertiaIz * 2;
            inertiaIyz = 0;
         }

         area = new SfAreaValue(sumArea);
      }


      //==========================================================================================//
      //
      public static SfPoint CurNewPoint(SfPanel currPanel, double distance, 
                                   double stepLength, bool isMidPoint, out double addedDistance)
      {
         addedDistance = 0;
         // No segments in the panel
         //
         if (currPanel == null || (currPanel.Segments.Count() == 0))
         {
            return null;
         }
         int i = 0;
         SfSegment currSegm = currPanel.Segments.Item(i);
         SfPoint currNewPoint = new SfPoint();

         double currYp = currSegm.StartNode.GetY.ValueInMeter;
         double currZp = currSegm.StartNode.GetZ.ValueInMeter;
         double distanceRest = distance;
         bool isFound = false;
         do
         {
            double endYp = currSegm.EndNode.GetY.ValueInMeter;
            double endZp = currSegm.EndNode.GetZ.ValueInMeter;
            double currRadius = currSegm.Radius.ValueInMeter;
            double segmLength;
            if ((currSegm.RotationDirection == MEnumRotationDirection.NoRotation) || (currRadius <= IsZeroTolerance))
            {
               //
               // Simple, normal part
               //
               segmLength = Math.Sqrt((endYp - currYp) * (endYp - currYp)
                  + (endZp - currZp) * (endZp - currZp));
            }
            else
            {
               //
               // A big bent thingy..with a rotation direction etc.
               //
               segmLength = currSegm.ArcAngle.ValueInRadians * currRadius;
            }
            // Only on the last segment and not for mid-points: a remaining gap under 20% of the
            // step length is absorbed into this point, and addedDistance reports the stretch; e.g.
            // segment 10, remainder 9.9, step 1 gives addedDistance 0.1.
            if (!isMidPoint && ((i == currPanel.Segments.Count() - 1) && Math.Abs(segmLength - distanceRest) < 0.2 * stepLength))
            {
               // Extend to the end of the panel when within 20% of the step length
               addedDistance = segmLength - distanceRest;
               distanceRest = segmLength;
            }
            // The tolerance lets a target that falls exactly on a segment end be placed on that
            // segment and not the next one.
            if (segmLength >= (distanceRest - IsZeroTolerance))
            {
               if ((currSegm.RotationDirection == MEnumRotationDirection.NoRotation) 
                  || (currRadius <= IsZeroTolerance))
               {
                  //
                  // Simple, normal part
                  //
                  if (segmLength > IsZeroTolerance)
                  {
                     currNewPoint.PosY = currYp + (endYp - currYp) * distanceRest / segmLength;
                     currNewPoint.PosZ = currZp + (endZp - currZp) * distanceRest / segmLength;
                  }
                  else
                  {
                     currNewPoint.PosY = currYp;
                     currNewPoint.PosZ = currZp;
                  }
               }
               else
               {
                  //
                  // Special with arc
                  //
                  // Find center of radius radius
                  //
                  double radiCentreY;
                  double radCentreZ;
                  currSegm.RadiusCentrePoint(out radiCentreY, out radCentreZ);
                  //
                  // vector from center radius centre to inital point 
                  //
                  double startRdvY = currSegm.StartNode.GetY.ValueInMeter - radiCentreY;
                  double startRdvZ = currSegm.StartNode.GetZ.ValueInMeter - radCentreZ;
                  double alfa1 = CalculateVectorAngle(startRdvY, startRdvZ);
                  double alfa2;
                  // Arc length divided by radius gives the swept angle; a negative rotation
                  // direction sweeps clockwise from the start angle.
                  double alfa3 = distanceRest / currRadius;
                  if (currSegm.RotationDirection == MEnumRotationDirection.Clockwise)
                  {
                     alfa2 = alfa1 - alfa3;
                  }
                  else
                  {
                     alfa2 = alfa1 + alfa3;
                  }
                  //
                  // Calc point on arc
                  //
                  currNewPoint.PosY = radiCentreY + currRadius * Math.Cos(alfa2);
                  currNewPoint.PosZ = radCentreZ + currRadius * Math.Sin(alfa2);
               }
               isFound = true;
            }
            // The loop reads the next segment even after a hit; when Item returns null past the
            // end, the loop stops.
            i = i + 1;
            currSegm = currPanel.Segments.Item(i);
            currYp = endYp;
            currZp = endZp;
            distanceRest -= segmLength;
         }
         while ((!isFound) && (currSegm != null));

         //--
         if (!isFound)
         {
            SfNode tmp = currPanel.Segments.Item(currPanel.Segments.Count() - 1).EndNode;
            currNewPoint.PosY = tmp.GetY;
            currNewPoint.PosZ = tmp.GetZ;
         }
         return currNewPoint;
      }

      //==========================================================================================//
      //
      internal static double CalcSlope(SfSegment currSegm, SfPoint currPoint)
      {
         double vectorY;
         double vectorZ;
         if ((currSegm.RotationDirection == MEnumRotationDirection.NoRotation)
            || ((double)currSegm.Radius <= IsZeroTolerance))
         {
            //
            // Simple, normal part
            //
            SfLengthValue startY = currSegm.StartNode.GetY;
            SfLengthValue startZ = currSegm.StartNode.GetZ;
            SfLengthValue endY = currSegm.EndNode.GetY;
            SfLengthValue endZ = currSegm.EndNode.GetZ;
            vectorY = endY - startY;
            vectorZ = endZ - startZ;
         }
         else
         {
            double centerY;
            double centerZ;
            currSegm.RadiusCentrePoint(out centerY, out centerZ);
            double vecOrigY = currPoint.PosY - centerY;
            double vecOrigZ = currPoint.PosZ - centerZ;
            //
            // Now calculate the vector pointing 90 degree up from this position '
            // This is done by just changing place on the coordinates and change sign on one of them
            //
            if (currSegm.RotationDirection == MEnumRotationDirection.Clockwise)
            {
               vectorY = vecOrigZ;
               vectorZ = -vecOrigY;
            }
            else
            {
               vectorY = -vecOrigZ;
               vectorZ = vecOrigY;
            }
         }

         // Now calculate the angle of the vector from 0 to 2 * Pi
         //
         return CalculateVectorAngle(vectorY, vectorZ);
      }

      //==========================================================================================//
      //
      // Creates a list of copies of all cells in cell list
      //
      internal static SfCells CopyAllCells(SfCells oldCells, ref RuleErrorList errorList)
      {
         SfCells newCells = new SfCells();
         Dictionary<SfCell, SfCell> newCellByOldCell = new Dictionary<SfCell, SfCell>();
         foreach (SfCell currOldCell in oldCells)
         {
            SfCell currNewCell = new SfCell();
            currNewCell.CopyFrom(currOldCell);
            newCells.AddAtTail(currNewCell);
            newCellByOldCell.Add(currOldCell, currNewCell);
         }
         // Then update the references
         foreach (SfCell currNewCell in newCells)
         {
            foreach (SfSegment currNewSegm in currNewCell.Segments)
            {
               SfCell newLeft = currNewSegm.LeftCell;
               // LeftCell and RightCell are read from the copied segment; the mapped copy is
               // written to the slitted-cell properties, and a cell not in the input list is
               // logged and set to null.
               if (newLeft != null)
               {
                  if (newCellByOldCell.ContainsKey(newLeft))
                  {
                     SfCell currOldNewCell = newCellByOldCell[newLeft];
                     currNewSegm.LeftSlittedCell = currOldNewCell;
                  }
                  else
                  {
                     errorList.AddMessage("Debug-info: Segment found with reference to deleted closed cell",
                        "Debug-info: Segment " + currNewSegm.ToString() + 
                        " has reference to cell: " + newLeft.ToString());
                     currNewSegm.LeftSlittedCell = null;
                  }
               }
               SfCell newRight = currNewSegm.RightCell;
               if (newRight != null)
               {
                  if (newCellByOldCell.ContainsKey(newRight))
                  {
                     SfCell currOldNewCell = newCellByOldCell[newRight];
                     currNewSegm.RightSlittedCell = currOldNewCell;
                  }
                  else
                  {
                     errorList.AddMessage("Debug-info: Segments found with reference to deleted closed cell",
                        "Debug-info: Segment " + currNewSegm.ToString() + 
                        " has reference to cell: " + newRight.ToString());
                     currNewSegm.RightSlittedCell = null;
                  }
               }
            }
         }
         newCellByOldCell.Clear();
         return newCells;
      }


      //==========================================================================================//
      //
      // The vector is to be given in the global coord system to get the right angle
      //
      private static double CalculateVectorAngle(double vectorY, double vectorZ)
      {
         // Calc Vector length
         //
         double vecLength = Math.Sqrt(vectorY * vectorY + vectorZ * vectorZ);
         if (vecLength <= IsZeroTolerance)
         {
            return 0;
         }
         else
         {
            //
            // Normal the vector to length 1, and then calculate the cosinus to the angle
            // knowing the Y component
            //
            double cosAngle = Math.Acos(vectorY / vecLength);
            // Acos only covers 0 to π, so a negative Z component mirrors the angle into π to 2π;
            // e.g. (0, -1) gives 3π/2.
            if (vectorZ < 0)
            {
               // The component with the negative angle selects a angle fight in x-axis
               //
               cosAngle = (2 * Math.PI) - cosAngle;
            }
            return cosAngle;
         }
      }
   }
}
