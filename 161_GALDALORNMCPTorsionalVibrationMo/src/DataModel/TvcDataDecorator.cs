/*
 * Builds a plain-text model summary for one load case. PrepareModelSummary sorts the model's
 * elements by Index, resets the load case to the default MCR speed, and appends the per-element
 * inertia, stiffness and component lines. It then adds a column header naming each engaged power
 * element and a table with one row per speed or percent step. Each part method creates fresh
 * StringBuilders as out parameters, and each repeats its own Enagaged and type tests to decide
 * which elements it writes.
 */
using System;
using System.Linq;
using System.Text;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public class TvcDataDecorator
    {
        /// <summary>
        /// This method prepare data for model summary
        /// </summary>
        public void PrepareInertiaStiffnesAndComponentPart(ITvcModel myModel, LoadCase lc,
            out StringBuilder inertiaPart, out StringBuilder stiffnessPart, out StringBuilder componentPart)
        {
            inertiaPart = new StringBuilder();
            stiffnessPart = new StringBuilder();
            componentPart = new StringBuilder();

            foreach (Element element in myModel.Data.Elements)
            {
                // The flag is true only for a propeller when the load case type equals
                // Utility.LoadCaseSettings[1].
                bool elementIsPropellerAndResGreaterThanLimit = (element is Propeller) && lc.Type == Utility.LoadCaseSettings[1];
                if (element is Propeller)
                {
                    // Propellers are written whether engaged or not, through the overload that
                    // also takes the flag and the load case.
                    element.GetParameterLine(inertiaPart, stiffnessPart, componentPart, elementIsPropellerAndResGreaterThanLimit, lc);
                }
                else if (element.Enagaged)
                {
                    element.GetParameterLine(inertiaPart, stiffnessPart, componentPart);
                }
            }

        }

        public void PrepareColumns(ITvcModel myModel, LoadCase lc, out StringBuilder columns)
        {
            // Prepare new part  columns
            columns = new StringBuilder();
            columns.AppendLine("LOADCASE");
            columns.Append("RPM".PadRight(15));

            StringBuilder stringColumns = new StringBuilder();
            StringBuilder indexColumns = new StringBuilder();

            // Fifteen blanks match the padded "RPM" label, so each 20-wide index sits under its
            // 20-wide type name.
            indexColumns.Append("".PadRight(15));
            foreach (Element element in myModel.Data.Elements)
            {
                if (element.Enagaged)
                {
                    // Only engaged elements of these three kinds are considered, and of these only
                    // the six listed types add a column.
                    if (element is PowerConsumerInertia || element is PowerGenerateInertia ||
                        element is DieselEngine)
                    {
                        if (element is ElectricMotor)
                        {
                            stringColumns.Append("ELECTRICMOTOR".PadRight(20));
                            indexColumns.Append(element.Index.ToString().PadRight(20));
                        }
                        if (element is Propeller)
                        {
                            stringColumns.Append("PROPELLER".PadRight(20));
                            indexColumns.Append(element.Index.ToString().PadRight(20));
                        }
                        if (element is DieselEngine)
                        {
                            stringColumns.Append("DIESEL".PadRight(20));
                            indexColumns.Append(element.Index.ToString().PadRight(20));
                        }
                        if (element is Generator)
                        {
                            stringColumns.Append("GENERATOR".PadRight(20));
                            indexColumns.Append(element.Index.ToString().PadRight(20));
                        }
                        if (element is SteamTurbine)
                        {
                            stringColumns.Append("STEAMTURBINE".PadRight(20));
                            indexColumns.Append(element.Index.ToString().PadRight(20));
                        }
                        if (element is GasTurbine)
                        {
                            stringColumns.Append("GASTURBINE".PadRight(20));
                            indexColumns.Append(element.Index.ToString().PadRight(20));
                        }
                    }
                }
            }
            columns.AppendLine(stringColumns.ToString());
            columns.AppendLine(indexColumns.ToString());

        }

        public void CalculatePowerRPM(ITvcModel myModel,LoadCase lc,out StringBuilder calculationResults)
        {
            calculationResults = new StringBuilder();

            //don't care pitch ratio in CPP engine limit case.
            if (lc.Type == Utility.LoadCaseSettings[4] && !TvcDataModelHelper.IsUsePitchRatioForAxis())
            {
                // The 1e-8 margin keeps the last step despite floating-point drift, e.g.
                // MinPercent 0, MaxPercent 1 and StepValue 0.1 reach 0.9999999999999999, which
                // still passes, so the 1.0 row is written.
                for (double percent = lc.MinPercent; percent <= lc.MaxPercent + 0.00000001; percent += lc.StepValue)
                {
                    double currentSpeed = lc.ConstSpeed;
                    // Every value is written in E4 format with the US culture and followed by
                    // three spaces.
                    calculationResults.Append(currentSpeed.ToString("E4", Utility.UsCulture)
                        .PadRight(currentSpeed.ToString("E4", Utility.UsCulture).Length + 3));

                    foreach (Element element in myModel.Data.Elements)
                    {
                        if (!element.Enagaged) continue;
                        if (!(element is PowerConsumerInertia || element is PowerGenerateInertia || element is DieselEngine)) continue;
                        if (element is Cylinder) continue;

                        double power = TvcDataModelHelper.GetPowerConstantSpeed(lc, percent, currentSpeed, element as IPowered);
                        calculationResults.Append(power.ToString("E4", Utility.UsCulture)
                            .PadRight(power.ToString("E4", Utility.UsCulture).Length + 3));
                    }
                    calculationResults.AppendLine();
                }

            }
            else
            {
                //Get available output power at the engine
                foreach (Element element in myModel.Data.Elements)
                {
                    //Get available power
                    if (!element.Enagaged) continue;
                    if (!(element is PowerConsumerInertia || element is PowerGenerateInertia || element is DieselEngine)) continue;
                    if (element is Cylinder) continue;

                    // Sets the limited power on every powered element before any row is computed,
                    // so the power balance below works with those limits.
                    TvcDataModelHelper.SetLimitedPowerForIPowered(lc, element as IPowered);
                }

                //Calculate power
                for (double currentSpeed = lc.MinSpeed; currentSpeed <= lc.MaxSpeed + 0.00000001; currentSpeed += lc.StepSpeed)
                {
                    double speedUsePitchRatio = currentSpeed;

                    // For type Utility.LoadCaseSettings[2] the speed column shows
                    // GetConstantSpeed, while power is still computed from the unconverted loop
                    // speed.
                    if (lc.Type == Utility.LoadCaseSettings[2])
                    {
                        double speedMCR = TvcDataModelHelper.GetConstantSpeed();

                        calculationResults.Append(speedMCR.ToString("E4", Utility.UsCulture)
                            .PadRight(speedMCR.ToString("E4", Utility.UsCulture).Length + 3));
                    }
                    else
                    {
                        if (TvcDataModelHelper.IsUsePitchRatioForAxis())
                        {
                            speedUsePitchRatio = TvcDataModelHelper.GetSpeedFromPitchRatio(currentSpeed);
                        }
                        calculationResults.Append(speedUsePitchRatio.ToString("E4", Utility.UsCulture)
                            .PadRight(speedUsePitchRatio.ToString("E4", Utility.UsCulture).Length + 3));
                    }
                    foreach (Element element in myModel.Data.Elements)
                    {
                        if (!element.Enagaged) continue;
                        if (!(element is PowerConsumerInertia || element is PowerGenerateInertia || element is DieselEngine)) continue;
                        if (element is Cylinder) continue;

                        double power = 0;
                        Propeller propeller = element as Propeller;
                        // A propeller with IsUsePitchRatioOm gets the raw loop speed and 0 as its
                        // fourth argument; other elements get the possibly converted speed and the
                        // raw speed.
                        if (propeller != null && propeller.IsUsePitchRatioOm)
                        {
                            power = TvcDataModelHelper.GetPowerRpmWithPowerBalance(lc, currentSpeed,
                                element as IPowered, 0, neglectPowerLimit: false);
                        }
                        else
                        {
                            power = TvcDataModelHelper.GetPowerRpmWithPowerBalance(lc, speedUsePitchRatio,
                                element as IPowered, currentSpeed, neglectPowerLimit: false);
                        }

                        calculationResults.Append(power.ToString("E4", Utility.UsCulture)
                            .PadRight(power.ToString("E4", Utility.UsCulture).Length + 3));
                    }
                    calculationResults.AppendLine();
                }
            }
        }

        public StringBuilder PrepareModelSummary(ITvcModel myModel, LoadCase lc)
        {
            StringBuilder myStringBuilder = new StringBuilder();
            // Sorts the model's own element list in place, so the new order persists after this
            // call.
            myModel.Data.Elements.Sort((s1, s2) => s1.Index.CompareTo(s2.Index));
            StringBuilder inertiaPart;
            StringBuilder stiffnessPart;
            StringBuilder componentPart;
            StringBuilder columns;
            StringBuilder calculationResults;
            // Any failure while getting the MCR speed or resetting is swallowed and the summary is
            // built from the load case as it stands.
            try
            {
                //Reset AvailablePower for pitch ratio display
                double speedMCR = TvcDataModelHelper.GetDefaultSpeedMCR(myModel);
                lc.Reset(speedMCR);
                
            }
            catch
            {
            }

            // Output order is inertia, stiffness, a blank line, components, a blank line, column
            // headers, then the result rows.
            this.PrepareInertiaStiffnesAndComponentPart(myModel, lc, out inertiaPart, out stiffnessPart, out componentPart);
            myStringBuilder.Append(inertiaPart);
            myStringBuilder.Append(stiffnessPart);
            myStringBuilder.AppendLine();
            myStringBuilder.Append(componentPart);
            myStringBuilder.AppendLine();
            this.PrepareColumns(myModel, lc, out columns);
            myStringBuilder.Append(columns);
            this.CalculatePowerRPM(myModel, lc, out calculationResults);
            myStringBuilder.Append(calculationResults);
            return myStringBuilder;
        }
    }
}
