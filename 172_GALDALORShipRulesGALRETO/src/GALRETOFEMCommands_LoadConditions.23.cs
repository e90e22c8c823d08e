/*
 * Computes inputs for FEM load conditions: one helper asks a dynamic rule object for the static
 * and dynamic distributed deck load at a point, and two helpers build the x, y and z coordinate
 * lists at which external sea pressure is evaluated, on the hull and on the exposed deck. The list
 * builders fill lists owned by the caller, in place. They take their limits either from
 * cross-section bounding boxes, for Patran export, or from the XML model bounding box. They finish
 * by sorting the lists and thinning them with a tolerance. The hull builder also adds points for
 * dynamic cases, heel, and pressure heads above the draught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    //-----------------------------------------------------------------------------
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        //-----------------------------------------------------------------------------
        private void GetDistributedDeckLoad(double x, double y, bool useEnvelopeAcc, double udl, out double pStatic, out double pDynamic)
        {
            // Errors are not rethrown: any exception is logged and both pressures are set to zero,
            // so the caller gets a zero load instead of a failure.
            try
            {
                // The rule object is dynamic, so property names are resolved only at run time;
                // every input must be assigned before p_dl_s and p_dl_d are read below.
                dynamic rules = RuleClient.Rules.pExposedDeckDistributedLoad_OK;
                rules.shipHM = ShipHM;
                rules.HSRCommon = GetHSRCommon();
                rules.level1Pos = MEnumLevel1.Deck;
                rules.rlsdef = Getrlsdef(0.0);
                // udl is scaled by Gravity before building the design loads, e.g. udl 2.0 with a
                // Gravity of 9.81 gives 19.62.
                rules.HSRDesignLoads = GetHSRDesignLoadsForDeckDistributedLoad(x, y, udl * Gravity);
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                // A harbour condition is run as a non-dynamic scenario; every other condition
                // requests the dynamic part.
                rules.isDynamicLoadScenario = !GetIsHarbourCondition();
                rules.useEnvelopeAcc = useEnvelopeAcc;
                pStatic = rules.p_dl_s;
                pDynamic = rules.p_dl_d;
            }
            catch (Exception e)
            {
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetDistributedDeckLoad", 1);
                LogFileText("Error", "Error in rule pExposedDeckDistributedLoad_OK: " + e.Message, "", 2);

                pStatic = 0;
                pDynamic = 0;
            }
        }

        //-----------------------------------------------------------------------------
        private void GetExternalSeaPressureMatrix(List<double> xPositions, List<double> yPositions, List<double> zPositions, bool isDynamic, double heelAngle, double xAft, double xFwd)
        {
            // If any list is null, all three lists are left unchanged, including the non-null
            // ones.
            if (xPositions == null || yPositions == null || zPositions == null)
            {
                return;
            }

            double xMin = 0;
            double ySeaMax = 0;
            double yMin = 0;
            double yMax = 0;
            double zMinDeckCornerForPatran = 0;
            double zMaxDeckCornerForPatran = 0;

            if (IsPatranExport)
            {
                //
                // Get y-max and y-min from bounding box of model - at aft sea pressure x-position

                xMin = xAft;
                // In this branch yMax holds the forward x bound xFwd; with xMin it gives the x
                // range used for the bilge radius and the x-position generators below.
                yMax = xFwd;
                CrossSecCmd.GetCrossSectionsBoundingBoxYZ(xAft, xFwd, out yMin, out zMinDeckCornerForPatran, out ySeaMax, out zMaxDeckCornerForPatran);
                // The bounding values are shifted by 0.2; the exposed-deck builder below uses 0.01
                // for the same step.
                ySeaMax -= 0.2;
                yMin -= 0.2;
                zMinDeckCornerForPatran += 0.2;
                zMaxDeckCornerForPatran += 0.2;
            }
            else
            {
                // Outside Patran export the six limits come from the XML model bounding box
                // through ref parameters, so the zero initial values are only defaults.
                GetXMLModelBoundingBox(ref xMin, ref yMin, ref zMinDeckCornerForPatran, ref yMax, ref ySeaMax, ref zMaxDeckCornerForPatran);
            }

            // The bilge radius is read at the midpoint of the x range; a radius near zero is
            // replaced by B/20, e.g. B = 32 gives 1.6.
            double bilgeRadius = CrossSecCmd.GetCrossSectionBilgeRadius((xMin + yMax) / 2);
            if (bilgeRadius < 0.000001)     // rounded vertical side
            {
                bilgeRadius = ShipHM.MainDimensions.B / 20;
            }

            double draught = GetDraught();
            
            // Probability level 1 selects the fatigue x positions here and doubles the pressure
            // head further down.
            bool isFatigue = GetProbLevel() == 1;
            if (isFatigue)
            {
                // For the fatigue calculation with equivalent design wave load
                GetSeaPressureXPositionsFatigue(xMin, yMax, xPositions);  
            }
            else
            {
                // Normal case
                GetSeaPressureXPositions(xMin, yMax, xPositions);   
            }

            List<double> givDeckCorner = new List<double>();
            List<double> givWL = new List<double>();
            List<double> givDeckSurface = new List<double>();

            // givWL is indexed in step with xPositions in the dynamic block below, so it needs one
            // entry per x position.
            GetWaterlineAndDeckCornerData(xPositions, draught, givWL, givDeckCorner, givDeckSurface);

            // Add y-aft, y-fwd, port, starboard positions
            yPositions.Add(ySeaMax);
            // The second output of the bounding-box call is added to the y list, together with
            // ySeaMax and both sides at ±B/2.
            yPositions.Add(zMinDeckCornerForPatran);
            yPositions.Add(-ShipHM.MainDimensions.B / 2);
            yPositions.Add(ShipHM.MainDimensions.B / 2);

            //
            // Add additionally y-positions for dynamic cases

            if (isDynamic)
            {
                // Dynamic cases add the centreline and points at thirds of the bilge radius on
                // each side, e.g. B = 32, r = 1.6 gives ±15.47, ±14.93, ±14.4.
                yPositions.Add(0);
                yPositions.Add(-ShipHM.MainDimensions.B / 2 + bilgeRadius / 3);
                yPositions.Add(-ShipHM.MainDimensions.B / 2 + 2 * bilgeRadius / 3);
                yPositions.Add(-ShipHM.MainDimensions.B / 2 + bilgeRadius);

                yPositions.Add(ShipHM.MainDimensions.B / 2 - bilgeRadius / 3);
                yPositions.Add(ShipHM.MainDimensions.B / 2 - 2*bilgeRadius / 3);
                yPositions.Add(ShipHM.MainDimensions.B / 2 - bilgeRadius);

                // Three evenly spaced points on each side cover the flat bottom, e.g. (16 − 1.6)/4
                // = 3.6 gives ±3.6, ±7.2, ±10.8.
                double helpValue = (ShipHM.MainDimensions.B / 2 - bilgeRadius) / 4;
                double helpValue_y = 0;
                for (int i = 1; i < 4; i++)
                {
                    helpValue_y += helpValue;
                    yPositions.Add(helpValue_y);
                    yPositions.Add(-helpValue_y);
                }
            }

            // Add z-coordinate of girder base
            // Special for Patran
            if (IsPatranExport)
            {
                // yMin from the bounding-box call is used as a z value here.
                zPositions.Add(yMin);   // lowest altitude of bounding box
            }

            // Add z-poitions
            zPositions.Add(0);              // baseline   
            zPositions.Add(draught);        // waterline
            zPositions.Add(ShipHM.MainDimensions.D);      // machinery space deck
            zPositions.Add(zMaxDeckCornerForPatran);        // maximum z value of deck corner curves

            List<List<double>> zPositions_heeled = new List<List<double>>();

            // Any nonzero heel adds the same flat-bottom y points, which the final tolerance pass
            // can remove as duplicates, plus points on the heeled waterline and the bilge.
            if (Math.Abs(heelAngle) > 0) //Generell Bereich
            {
                int numberSteps = 4;
                double dy_heeled = (ShipHM.MainDimensions.B / 2 - bilgeRadius) / (numberSteps * 1.0);
                double y_help = 0;

                for (int i = 1; i < numberSteps; i++)
                {
                    y_help += dy_heeled;
                    yPositions.Add(y_help);
                    yPositions.Add(-y_help);
                }

                double heelAngleInRadians = heelAngle * Math.PI / 180;
                // This is the vertical rise of the waterline at half breadth, e.g. B = 32, heel 5°
                // gives 16 × 0.0875 ≈ 1.40, so with draught 10 the z values are 11.40 and 11.60.
                double maxVertHeelShift = 0.5 * ShipHM.MainDimensions.B * Math.Tan(heelAngleInRadians);
                //Berücksichtigung als vertikale Werte, damit diese wenn benötigt angepasst werden können.
                zPositions.Add(draught + maxVertHeelShift);
                zPositions.Add(draught + maxVertHeelShift + 0.2);

                double zMin = draught - maxVertHeelShift; //Schnittpunkt draught-Ebene mit Außenhaut
                // If the low-side waterline stays above the bilge radius, it is added as a z
                // level; otherwise the heeled waterline reaches the baseline inside the breadth,
                // and that crossing is added as a y position.
                if(zMin > bilgeRadius)
                {
                    zPositions.Add(zMin);
                    zPositions.Add(zMin+0.2);
                }
                else
                {
                    // draught / tan(heel) is the y where the heeled waterline meets the baseline;
                    // the second point lies 0.2 further out in the same sign direction.
                    double y_increaseTo0 = draught / Math.Tan(heelAngleInRadians);
                    double gradient_yIncrease = Math.Sign(y_increaseTo0);
                    yPositions.Add(y_increaseTo0);
                    yPositions.Add(y_increaseTo0 + gradient_yIncrease * 0.2);
                }

                yPositions.Add(ShipHM.MainDimensions.B / 2 - bilgeRadius * 0.5);
                yPositions.Add(ShipHM.MainDimensions.B / 2 - bilgeRadius);
                yPositions.Add(-ShipHM.MainDimensions.B / 2 + bilgeRadius * 0.5);
                yPositions.Add(-ShipHM.MainDimensions.B / 2 + bilgeRadius);

                zPositions.Add(bilgeRadius * 0.5);
                zPositions.Add(bilgeRadius);



                //Rule requirement für baseline
                numberSteps = 5;
                // With draught 10, zMin 8.6 and r 1.6, the condition 8.6 > 5.6 holds and dz = 1.4,
                // which adds 3.0, 4.4, 5.8 and 7.2.
                double dz = (zMin - bilgeRadius) / (numberSteps * 1.0);
                double z_help = bilgeRadius;

                if (zMin > bilgeRadius + 4 * 1.0)
                {
                    for (int i = 1; i < numberSteps; i++)
                    {
                        z_help += dz;
                        zPositions.Add(z_help);
                    }
                }

                // Above the low-side waterline, four levels are added up to D only when the step
                // exceeds 0.4, e.g. D = 20 gives dz = 2.24 and 11.04 … 17.76.
                dz = (ShipHM.MainDimensions.D - (zMin + 0.2)) / (numberSteps * 1.0);
                z_help = (zMin + 0.2);
                if (dz > 0.4 * 1.0)
                {
                    for (int i = 1; i < numberSteps; i++)
                    {
                        z_help += dz;
                        zPositions.Add(z_help);
                    }
                }

            }

            if (isDynamic)
            {
                // count starts at −1 so that, after the increment, it indexes givWL in step with
                // the current x.
                int count = -1;
                foreach (double item in xPositions)
                {
                    count++;
                    double x = item;
                    double z = draught;
                    double y_max = givWL[count];

                    // Pressure is evaluated at the draught, at plus and minus half of the
                    // waterline value, with the full value passed as the y limit.
                    foreach(double y in new double[2]{givWL[count]/ 2, -givWL[count] / 2}) {
                        double AAAA = GetExternalSeaPressure(x, y, z, y_max);
                        if (AAAA > 0)
                        {
                            double z_pressure;

                            if (isFatigue)
                            {
                                // A positive pressure is turned into a z level above the draught
                                // by dividing by the constant, doubled for fatigue, with 0.01
                                // added.
                                z_pressure = draught + 2 * AAAA / 10.05525 + 0.01;
                            }
                            else
                            {
                                z_pressure = draught + AAAA / 10.05525 + 0.01;
                            }

                            // Levels at or above zMaxDeckCornerForPatran are dropped.
                            if (z_pressure < zMaxDeckCornerForPatran)
                            {
                                zPositions.Add(z_pressure);
                            }
                        }
                    }
                }

                // Between the bilge radius and the draught, 9 intermediate levels are added, or 4
                // for Patran, e.g. draught 10, r 1.6, 10 steps gives dz = 0.84.
                int numberBetween = 10;
                if (IsPatranExport)
                {
                    numberBetween = 5;
                }
                double dz = (draught - bilgeRadius) / (numberBetween * 1.0);
                double z_help = bilgeRadius;
                for (int i = 1; i < numberBetween; i++)
                {
                    z_help += dz;
                    zPositions.Add(z_help);
                }

                // These z levels match the bilge-third y points added earlier, so the bilge arc is
                // covered in both directions.
                zPositions.Add(bilgeRadius / 3);
                zPositions.Add(2 * bilgeRadius / 3);
                zPositions.Add(bilgeRadius);
            }


            //
            // Sort and delete identical values

            FEMCommands_Parent.DoubleListSort(true, yPositions);
            // The y list is sorted and then thinned with a tolerance of 0.1; the z list is thinned
            // with 0.1 and then sorted.
            FEMCommands_Parent.DoubleListDeleteIdentical(0.1, yPositions);
            FEMCommands_Parent.DoubleListDeleteIdentical(0.1, zPositions);
            FEMCommands_Parent.DoubleListSort(true, zPositions);
        }

        //-----------------------------------------------------------------------------
        private void GetExternalSeaPressureOnExposedDeckMatrix(List<double> xPositions, List<double> yPositions, List<double> zPositions, double xAft, double xFwd)
        {
            // A null list makes the method return without touching any of the three lists.
            if (xPositions == null || yPositions == null || zPositions == null)
            {
                return;
            }

            double xMin = 0;
            double ySeaMax = 0;
            double yMin = 0;
            double yMax = 0;
            double zMinDeckCornerForPatran = 0;
            double zMaxDeckCornerForPatran = 0;

            if (IsPatranExport)
            {
                //
                // Get y-max and y-min from bounding box of model - at aft sea pressure x-position

                xMin = xAft;
                yMax = xFwd;
                CrossSecCmd.GetCrossSectionsBoundingBoxYZ(xAft, xFwd, out yMin, out zMinDeckCornerForPatran, out ySeaMax, out zMaxDeckCornerForPatran);
                // Offsets here are 0.01, finer than the 0.2 used for the hull grid.
                ySeaMax -= 0.01;
                yMin -= 0.01;
                zMinDeckCornerForPatran += 0.01;
                zMaxDeckCornerForPatran += 0.01;
            }
            else
            {
                GetXMLModelBoundingBox(ref xMin, ref yMin, ref zMinDeckCornerForPatran, ref yMax, ref ySeaMax, ref zMaxDeckCornerForPatran);
            }

            //Determine x-position on exposed deck
            GetSeaPressureXPositions(xMin, yMax, xPositions);
            // The x positions are sorted and thinned before they are used to look up deck corner
            // points.
            FEMCommands_Parent.DoubleListSort(true, xPositions);
            FEMCommands_Parent.DoubleListDeleteIdentical(0.01, xPositions);

            // Determine for x-position y-coordinates and z-coordinates
            yPositions.Add(ySeaMax);
            yPositions.Add(zMinDeckCornerForPatran);
            foreach (double helpx in xPositions)
            {
                // Deck corner points give one y pair and one z per x; a null point adds nothing
                // for that x.
                Vector deckcornerpoint = HgCmd.GetDeckCornerCurvePoint(helpx);
                if (deckcornerpoint != null)
                {

                    yPositions.Add(deckcornerpoint.y);
                    yPositions.Add(-deckcornerpoint.y);
                    zPositions.Add(deckcornerpoint.z);
                }
            }
            FEMCommands_Parent.DoubleListSort(true, yPositions);
            FEMCommands_Parent.DoubleListDeleteIdentical(0.01, yPositions);

            //Create zPositions already used for deck corner lines 
            zPositions.Add(ShipHM.MainDimensions.D);
            // If the highest deck corner lies more than 0.1 above D, it is kept as its own level;
            // otherwise levels 0.1 below and above D bracket the deck.
            if (zMaxDeckCornerForPatran - ShipHM.MainDimensions.D > 0.1)
            {
                zPositions.Add(zMaxDeckCornerForPatran);
            }
            else
            {
                zPositions.Insert(0, ShipHM.MainDimensions.D - 0.1);
                zPositions.Add(ShipHM.MainDimensions.D + 0.1);
            }

            FEMCommands_Parent.DoubleListSort(true, zPositions);
            // The tolerance of 0.05 is between the 0.01 used for x and y and the 0.1 used in the
            // hull grid.
            FEMCommands_Parent.DoubleListDeleteIdentical(0.05, zPositions);
        }
    }
}
