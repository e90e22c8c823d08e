/*
 * Computes the final HULS results for one cross section, but only when an earlier step has set the
 * CalculationOK flag. The activity takes the ship, both cross-section objects, the HDF5 target and
 * the error list from the execution context. It fills three HULSInput records (sagging, hogging
 * and shear) with gamma factors from startup commands and with load magnitudes read off stored
 * curves at the section's position. It then passes them to the cross section's own final
 * calculation. Section properties copied from the hull-girder cross section are written to HDF5
 * with the results, and the results are published in the root context.
 */
using System;
using System.Collections.Generic;
using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Common;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.Activities
{
    /// <summary>
    /// Runs as one atomic step. All work happens in ExecuteActivity, and the class keeps no fields
    /// between runs.
    /// </summary>
    public class FinalHULSCalculations : AtomicTaskActivity
    {
        /// <summary>
        /// Inputs are read by string key from the local context. The success flag and the published
        /// result live in the root context, so this step depends on a prior step having set
        /// CalculationOK there.
        /// </summary>
        protected override void ExecuteActivity(ITask spawningTask, IExecutionContext context)
        {
            Console.WriteLine("Calculating final HULS-data");

            // When the flag is false, only the start message is printed: nothing is computed,
            // written to file or stored in the context.
            if ((bool)context.RootContext["CalculationOK"])
            {
                // Each as cast gives null instead of throwing when the stored value has another
                // type.
                Model.Ship ship = context["Ship"] as Model.Ship;
                HULSCrossSection myHULSCrossSection = context["hulsCrossSection"] as HULSCrossSection;
                HgCrossSection myHgCrossSection = context["HgCalcCrossSection"] as HgCrossSection;
                string filePath = context["HDF5Path"] as string;
                string groupPath = context["HDF5Group"] as string;
                RuleErrorList myErrorList = context["ErrorList"] as RuleErrorList;
                // The gamma fields of these three records come from startup commands and their
                // load fields from curve lookups below.
                HULSInput sagging = new HULSInput();
                HULSInput hogging = new HULSInput();
                HULSInput shear = new HULSInput();

                // Commands are matched by exact, case-sensitive name, and unknown names are
                // ignored. If a name repeats, the last occurrence overwrites earlier ones. A
                // failed parse still overwrites the field with 0, because double.TryParse sets its
                // out value to 0 on failure, so an argument such as "x" leaves that gamma at 0.
                foreach (AppCommand command in context["StartupCommands"] as List<AppCommand>)
                {
                    // Commands named with Hog fill the sagging record and those named with Sag
                    // fill the hogging record. The curve lookups further down pair the records the
                    // same way, so each record draws its factors and its loads from the same
                    // label.
                    if (command.Command == "Gamma_Hog_M_m")
                        double.TryParse(command.Argument, NumberStyles.Any, CultureInfo.InvariantCulture, out sagging.Gamma_capacity);
                    else if (command.Command == "Gamma_Hog_M_s")
                        double.TryParse(command.Argument, NumberStyles.Any, CultureInfo.InvariantCulture, out sagging.Gamma_SW);
                    else if (command.Command == "Gamma_Hog_M_w")
                        double.TryParse(command.Argument, NumberStyles.Any, CultureInfo.InvariantCulture, out sagging.Gamma_wave);
                    else if (command.Command == "Gamma_Sag_M_m")
                        double.TryParse(command.Argument, NumberStyles.Any, CultureInfo.InvariantCulture, out hogging.Gamma_capacity);
                    else if (command.Command == "Gamma_Sag_M_s")
                        double.TryParse(command.Argument, NumberStyles.Any, CultureInfo.InvariantCulture, out hogging.Gamma_SW);
                    else if (command.Command == "Gamma_Sag_M_w")
                        double.TryParse(command.Argument, NumberStyles.Any, CultureInfo.InvariantCulture, out hogging.Gamma_wave);
                    else if (command.Command == "Gamma_Shear_Q_m")
                        double.TryParse(command.Argument, NumberStyles.Any, CultureInfo.InvariantCulture, out shear.Gamma_capacity);
                    else if (command.Command == "Gamma_Shear_Q_s")
                        double.TryParse(command.Argument, NumberStyles.Any, CultureInfo.InvariantCulture, out shear.Gamma_SW);
                    else if (command.Command == "Gamma_Shear_Q_w")
                        double.TryParse(command.Argument, NumberStyles.Any, CultureInfo.InvariantCulture, out shear.Gamma_wave);
                }
                // These six existence checks only add warnings to the error list. The method
                // carries on regardless and still asks for values from the same curves below.
                if (FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Hogging, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater) == null)
                    myErrorList.Add(new Message("Still water bending moment curve, seagoing, hogging, was not found. Please enter the " + '\u0022' + "Hull Girder Loads" + '\u0022'
                                      + " tool and save on exit to create the curve", "", MessageType.Warning, null));

                if (FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Hogging, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave) == null)
                    myErrorList.Add(new Message("Wave bending moment curve, seagoing, hogging, was not found. Please enter the " + '\u0022' + "Hull Girder Loads" + '\u0022'
                                      + " tool and save on exit to create the curve", "", MessageType.Warning, null));

                if (FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Sagging, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater) == null)
                    myErrorList.Add(new Message("Still water bending moment curve, seagoing, sagging, was not found. Please enter the " + '\u0022' + "Hull Girder Loads" + '\u0022'
                                     + " tool and save on exit to create the curve", "", MessageType.Warning, null));

                if (FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Sagging, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave) == null)
                    myErrorList.Add(new Message("Wave bending moment curve, seagoing, sagging, was not found. Please enter the " + '\u0022' + "Hull Girder Loads" + '\u0022'
                                      + " tool and save on exit to create the curve", "", MessageType.Warning, null));

                if (FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Shear, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Positive, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater) == null)
                    myErrorList.Add(new Message("Still water shear force curve, seagoing, positive, was not found. Please enter the " + '\u0022' + "Hull Girder Loads" + '\u0022'
                                    + " tool and save on exit to create the curve", "", MessageType.Warning, null));

                if (FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Shear, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Positive, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave) == null)
                    myErrorList.Add(new Message("Wave shear force curve, seagoing, positive, was not found. Please enter the " + '\u0022' + "Hull Girder Loads" + '\u0022'
                                     + " tool and save on exit to create the curve", "", MessageType.Warning, null));

                // The same scale of 1 is passed to every one of the six value lookups.
                int mscale = 1;

                // Each load is the absolute value of the curve at the section's XPosition divided
                // by 1000, so only the magnitude reaches the calculation. For example, a curve
                // value of -2500 at that position becomes Load_SW = 2500.
                sagging.Load_SW = Math.Abs(FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Hogging, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater, myHULSCrossSection.XPosition / 1000, mscale));
                sagging.Load_wave = Math.Abs(FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Hogging, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave, myHULSCrossSection.XPosition / 1000, mscale));
                hogging.Load_SW = Math.Abs(FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Sagging, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater, myHULSCrossSection.XPosition / 1000, mscale));
                hogging.Load_wave = Math.Abs(FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Sagging, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave, myHULSCrossSection.XPosition / 1000, mscale));
                shear.Load_SW = Math.Abs(FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Shear, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Positive, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater, myHULSCrossSection.XPosition / 1000, mscale));
                shear.Load_wave = Math.Abs(FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Shear, (string)(StringEnum)CSRCurveCondition.Seagoing,
                    (string)(StringEnum)CSRCurveHogOrSag.Positive, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave, myHULSCrossSection.XPosition / 1000, mscale));

                // The cross section's FinalHULSCalculations fills myResults through the out
                // parameter. It also receives the error list, so its own messages join the curve
                // warnings above.
                HULSresults myResults = null;
                myHULSCrossSection.FinalHULSCalculations(sagging, hogging, shear, out myResults, myErrorList);

                // Set centroid and I_y from net cross section data
                HgCrossSectionalSelectedData hgData = new HgCrossSectionalSelectedData(myHULSCrossSection.MCrossSection);
                // Only the Z coordinate of the centroid is copied from the hull-girder cross
                // section, along with its area and moment.
                hgData.Centroid = new MPoint();
                hgData.Centroid.Z = myHgCrossSection.Centroid.Z;
                hgData.Area = myHgCrossSection.Area;
                // Iy is multiplied by 10^8 before storage, so an Iy of 2.5 gives MomentY = 2.5e8.
                // Area and centroid Z are copied without rescaling.
                hgData.MomentY = myHgCrossSection.Iy * Math.Pow(10, 8);
                // This is called after Centroid, Area and MomentY are all assigned, with D and B
                // taken from the HULS cross section's Inshipgen.
                hgData.CompleteCalculation(myHULSCrossSection.Inshipgen.D, myHULSCrossSection.Inshipgen.B);

                HULSCalcHDF5 hulsHDF5Calc = new HULSCalcHDF5();
                // The write runs after the lookups and the final calculation. It therefore stores
                // the gamma factors and loads that were actually used, together with the results
                // and the section data.
                hulsHDF5Calc.WriteResults2HDF5(myHULSCrossSection.XPosition, hgData, sagging, hogging, shear, myResults, filePath, groupPath);
                // Storing the results under HULSResBuilt in the root context makes them visible to
                // steps outside this activity's local context.
                context.RootContext["HULSResBuilt"] = myResults;
                Console.WriteLine("Finished calculating final HULS-data");
            }

           
        }
    }
}
