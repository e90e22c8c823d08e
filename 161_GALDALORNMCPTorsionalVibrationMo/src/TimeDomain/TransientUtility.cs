/*
 * Provides helpers for the time-domain torsional vibration simulation. They cover crank kinematics
 * (tangential pressure and an oscillating-mass factor), accumulation of a reference crank angle
 * per time step, plain-text file output, and checks run before a transient calculation starts. The
 * validators collect every failing reason into one message string rather than stopping at the
 * first problem, and return false if any check failed. Several methods read TvcDataModel.Current
 * alongside, or instead of, the model passed in, so they depend on that current model being set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain
{
    public static class TransientUtility
    {
       /// <summary>
       /// Takes the crank angle in degrees and converts it to radians. The connecting-rod angle is
       /// asin(ratio·sin φ), and the tangential pressure is p·sin(φ+β)/cos β. For example, at 0°
       /// the result is 0. At 90° with ratio 0.25, β ≈ 0.253 rad, and sin(90°+β)/cos β = 1, so the
       /// result equals the pressure. Math.Asin yields NaN when ratio·sin φ falls outside [-1, 1].
       /// </summary>
       public static double ConvertCylinderPressureToTangentialPressure(double pressure, double crankAngle, double connectingRodRatio)
        {
            double cranckAngleRad = crankAngle * Math.PI / 180;
            double coneRodAngle = Math.Asin(connectingRodRatio * Math.Sin(cranckAngleRad));
            double tangentialPressure = pressure * Math.Sin(coneRodAngle + cranckAngleRad) / Math.Cos(coneRodAngle);

            return tangentialPressure;
        }

        /// <summary>
        /// Returns the engine's NormalFiringPath unchanged; a null engine throws.
        /// </summary>
        public static string GetHarmonicData(DieselEngine engine)
        {
            return engine.NormalFiringPath;
        }
           
        /// <summary>
        /// Advances the reference crank angle by one time step and records it at index timePoint of
        /// the caller-owned list. The result is not wrapped at 360°, so it keeps growing. A null
        /// list is replaced by a new list holding one 0, and the caller sees it through ref.
        /// </summary>
        public static double CalculateReferenceAngle(double t, int timePoint, double referenceRpm, double timeStep, ref List<double> recordedAngles)
        {
            double timeRefAngle = 0;
            double crankAngle = 0;
            if (recordedAngles == null)
            {
                recordedAngles = new List<double> { 0};
            }

            // Reads the previous angle only for timePoint ≥ 2 within the list. For timePoint 1 the
            // base stays 0, which matches the 0 stored at index 0.
            if (timePoint - 1 < recordedAngles.Count && recordedAngles.Count > 0 && timePoint - 1 > 0)
            {
                timeRefAngle = recordedAngles[timePoint - 1];
            }

            if (timePoint > 0)
            {
                // Degrees advanced per step are rpm/60·360·Δt. For example, 600 rpm with Δt =
                // 0.001 s gives 10 rev/s · 360 · 0.001 = 3.6° per step, so timePoint 1 returns 3.6
                // and timePoint 2 returns 7.2.
                crankAngle = timeRefAngle + (referenceRpm / 60 * 360 * timeStep);
            }

            // Add lands at index timePoint only when the list holds exactly timePoint entries, so
            // calls are expected in increasing timePoint order.
            if (recordedAngles.Count <= timePoint)
            {
                recordedAngles.Add(crankAngle);
            }
            else
            {
                recordedAngles[timePoint] = crankAngle;
            }

            return crankAngle;
        }

        /// <summary>
        /// Unlike the pressure conversion, crankAngle is used directly as radians here. It returns
        /// sin(φ+β)/cos²β · (cos(φ+β) + ratio·cos²φ/cos²β), with β = asin(ratio·sin φ). At φ = 0
        /// the result is 0.
        /// </summary>
        public static double TangentialOscillatingMass(double crankAngle, double connectingRodRatio)
        {
            double coneRodAngle = Math.Asin(connectingRodRatio * Math.Sin(crankAngle));
            double tangentialOscillatingMass = Math.Sin(coneRodAngle + crankAngle) / Math.Pow(Math.Cos(coneRodAngle), 2) * (Math.Cos(coneRodAngle + crankAngle) + connectingRodRatio * Math.Pow(Math.Cos(crankAngle), 2) / Math.Pow(Math.Cos(coneRodAngle), 2));

            return tangentialOscillatingMass;
        }

        /// <summary>
        /// A null or empty path writes nothing and raises no error. An existing file is
        /// overwritten, using the platform's default encoding.
        /// </summary>
        public static void SaveStringBuilderToFile(StringBuilder sb, string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                using (var sw = new StreamWriter(path, false, Encoding.Default))
                {
                    sw.Write(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Writes one value per line, formatted with the current culture, and overwrites any
        /// existing file. There is no path check, so a null or empty path throws from StreamWriter.
        /// </summary>
        public static void SaveToFile(List<double> data, string path)
        {
            using (StreamWriter str = new StreamWriter(path, false))
            {
                foreach (double dou in data)
                {
                    str.WriteLine(dou);
                }
            }
        }

        /// <summary>
        /// The balance is checked only when the model is a TvcDataModel; any other model passes.
        /// The runtime power values are discarded. Unlike the other validators, this one replaces
        /// message rather than appending to it.
        /// </summary>
        public static bool ValidatePowerBalance(ITvcModel model, OperatingMode om, ref string message)
        {
            bool pass = true;

            bool isPowerBalance = true;

            var tvcModel = model as TvcDataModel;
            if (tvcModel != null)
            {
                RateOfEnergy runtimePwrOut, runtimePwrIn;
                isPowerBalance = tvcModel.IsPowerBalance(om, out runtimePwrOut, out runtimePwrIn);
            }

            if (!isPowerBalance)
            {
                message = "Warning: The system is not in power balance in this operating mode! \n";
                pass = false;
            }

            return pass;
        }

        /// <summary>
        /// Appends to the caller's message instead of starting a header. The propeller is read from
        /// the passed model, but the power-generating inertias come from TvcDataModel.Current.
        /// </summary>
        public static bool ValidateOmTimeDomain(ITvcModel model, ref string message)
        {
            bool pass = true;
            var prop = model.Data.Elements.OfType<Propeller>().FirstOrDefault();
            var isLoadZero = true;

            var pgIs = TvcDataModel.Current.Data.Elements.OfType<PowerGenerateInertia>();
            // Materializes the OfType sequence once, so it is not enumerated twice by Any and
            // foreach.
            var lstPgIs = pgIs as List<PowerGenerateInertia> ?? pgIs.ToList();
            if (lstPgIs.Any())
            {
                foreach (PowerGenerateInertia pgi in lstPgIs)
                {
                    // Any mover with an actual power magnitude above 1e-6 counts as loaded. With
                    // no movers at all, isLoadZero stays true and the check fails.
                    if (Math.Abs(pgi.ActualPower.Amount) > 0.000001)
                    {
                        isLoadZero = false;
                        break;
                    }
                }
            }

            if (isLoadZero)
            {
                message += "- Time domain calculation is not supported when the mover(s) are not working (Load percent in operating mode = 0%) \n";
                pass = false;
            }

            if (prop != null && prop.IsCustomLoad)
            {
                message += "- Time domain calculation is not supported when the propeller curve is custom defined \n";
                pass = false;
            }

            return pass;
        }

        /// <summary>
        /// Starts message with a header and appends one line per failed check. All checks run, so
        /// the message lists every problem. Within the coupling, shaft and inertia loops, only the
        /// first offending element is reported.
        /// </summary>
        public static bool ValidateTimeDomainGeneral(ITvcModel model, out string message)
        {
            bool pass = true;
            message = "Error(s) in time domain calculation:\n";

            var prop = model.Data.Elements.OfType<Propeller>().FirstOrDefault();
            var elm = model.Data.Elements.OfType<ElectricMotor>().FirstOrDefault();
            var dieselEngine = model.Data.Elements.OfType<DieselEngine>().FirstOrDefault();
            var couplings = model.Data.Elements.OfType<Coupling>();
            var speedRefMass = model.GetSpeedSignalRefMass();
            var inertias = model.Data.Elements.OfType<Inertia>();
            var stiffnesses = model.Data.Elements.OfType<Stiffness>();
            var IsAllMassLinked = TvcDataModelHelper.IsAllMassLinked(model);

            // A null result of the continuity check is treated the same as "not continuous".
            if (IsAllMassLinked == null || !(bool)IsAllMassLinked)
            {
                message += "-The system is not continous! \n";
                pass = false;
            }

            // A model with no propeller fails this check as well as one whose propeller has no ice
            // class.
            if (prop == null || !Utility.IsIceClass(prop))
            {
                message += "- Ice Class is not specified on the propeller! \n";
                pass = false;
            }


            if (speedRefMass == null)
            {
                message += "- Speed reference mass is not specifid! \n";
                pass = false;
            }

            // The curve path is required only when the motor uses the torque-curve method at index
            // 1 of ElectricMotorTorqueCurveMethod.
            if (elm != null && elm.TorqueCurveMethod == Utility.ElectricMotorTorqueCurveMethod[1] &&
                string.IsNullOrEmpty(elm.TorqueCurvePath))
            {
                message += "- The torque capacity curve of the electric motor is not specified! \n";
                pass = false;
            }

            if (dieselEngine != null && string.IsNullOrEmpty(dieselEngine.TorqueCurvePath))
            {
                message += "- The torque capacity curve of the diesel engine is not specified! \n";
                pass = false;
            }

            if (prop != null && prop.SpeedBollardCondition.Amount <= 0)
            {
                message += "- Bollard condition speed is not specified! \n";
                pass = false;
            }

            if (prop != null && (prop.DiameterPropeller.Amount <= 0 || prop.DiameterBoss.Amount <= 0))
            {
                message += "- Propeller diameter or propeller boss diameter is not specified! \n";
                pass = false;
            }

            foreach (Coupling cou in couplings)
            {
                // CouplingType[1] is the progressive type, the same test
                // ModelWithProgressiveCoupling uses.
                if (cou.Type == Utility.CouplingType[1])
                {
                    message += "- Progressive type coupling is not supported! \n";
                    pass = false;
                    break;
                }
            }

            foreach (Stiffness stiffness in stiffnesses)
            {
                if (stiffness.TorsionalStiffness.Amount <= 0)
                {
                    message = message + "- Shaft " + stiffness.Index + " has a zero or negative Stiffness! \n";
                    pass = false;
                    break;
                }
            }

            foreach (Inertia ine in inertias)
            {
                if (ine.MomentOfInertia.Amount <= 0)
                {
                    message = message + "- Inertia " + ine.Index + " has a zero or negative MomentOfInertia! \n";
                    pass = false;
                    break;
                }
            }

            return pass;
        }

        /// <summary>
        /// Starts its own header and appends a line per failed setting. TotalPropellerRevolutions
        /// below 2 rejects both 0 and 1.
        /// </summary>
        public static bool ValidateTimeDomainSpecificLc(LoadCase lc, out string message)
        {
            bool pass = true;
            message = "Ice class calculation in time domain is omitted due to: \n";

            if (lc.IceCalculationAnalysisMethod != "Time domain")
            {
                message += "-Ice class calculation method is steady-state method! \n";
                pass = false;
            }

            if (lc.LoadCaseIce.IceCommonDataLC.IceExcitationPattern == "No Case")
            {
                message += "-Ice excitation pattern is not specified! \n";
                pass = false;
            }

            if (lc.TvcTransientDataLc.TimeStep <= 0)
            {
                message += "-Time step for time domain analysis is not specified! \n";
                pass = false;
            }

            if (lc.TvcTransientDataLc.TotalPropellerRevolutions < 2)
            {
                message += "-Total propeller revolutions is not specified! \n";
                pass = false;
            }

            // The phase-angle step and the reference-shaft check apply only when the worst
            // excitation angle search is enabled. The shaft lookup uses TvcDataModel.Current, not
            // the load case.
            if (lc.TvcTransientDataLc.IsFindWorstExciAngle && lc.TvcTransientDataLc.PhaseAngleStep <= 0)
            {
                message += "-Phase angle step is not specified! \n";
                pass = false;
            }

            if (lc.TvcTransientDataLc.IsFindWorstExciAngle && TvcDataModelHelper.GetWorstPhaseAngleRefShaft(TvcDataModel.Current) == null)
            {
                message += "-Worst phase angle criteria reference shaft is not specified! \n";
                pass = false;
            }

            // Exactly one speed setting is checked: a fixed free-water speed when no speed range
            // is run, otherwise the range's lower RPM bound.
            if (!lc.TvcTransientDataLc.IsRunSimulationForSpeedRange && lc.TvcTransientDataLc.FreeWaterRunningRpm <= 0)
            {
                message += "-The 'FreeWaterRunningSpeed' is not specified! \n";
                pass = false;
            }

            if (lc.TvcTransientDataLc.IsRunSimulationForSpeedRange && lc.TvcTransientDataLc.MinPropellerRpm <= 0)
            {
                message += "-The low boundary RPM is less or equal than zero in 'Run simulation for Propeller speed range'! \n";
                pass = false;
            }

            // Only the load type at index 0 of LoadCaseSettings passes. Firing statuses at indices
            // 1 and 2 of FiringStatusDescription are rejected below.
            if (lc.Type != Utility.LoadCaseSettings[0])
            {
                message += "-Time domain calculation is only supported for the load type 'Propeller law - full pitch' \n";
                pass = false;
            }

            if (lc.FiringStatus == Utility.FiringStatusDescription[1])
            {
                message += "-Misfiring load cases are not supported in time domain calculation! \n";
                pass = false;
            }

            if (lc.FiringStatus == Utility.FiringStatusDescription[2])
            {
                message += "-Partial firing load cases are not supported in time domain calculation! \n";
                pass = false;
            }

            return pass;
        }

        /// <summary>
        /// The model holds a progressive coupling; its speed-dependent stiffness leaves only the
        /// dominating order damping method.
        /// </summary>
        public static bool ModelWithProgressiveCoupling()
        {
            // Returns false when no current model is loaded.
            return TvcDataModel.Current != null &&
                   TvcDataModel.Current.Data.Elements.OfType<Coupling>().Any(c => c.Type == Utility.CouplingType[1]);
        }

        /// <summary>
        /// Initial running speed of a transient simulation in rpm: the propeller's MCR speed for an
        /// ice class calculation, else the first generator's; 0 when the model has neither.
        /// </summary>
        public static double GetDefaultInitialRunningSpeed(ITvcModel model, bool isIceClassCalculation)
        {
            PoweredInertia inertia = isIceClassCalculation
                ? model?.Data.Elements.OfType<Propeller>().FirstOrDefault()
                : model?.Data.Elements.OfType<Generator>().FirstOrDefault();
            // The MCR speed is converted to rpm. A null model reaches this point through the ?.
            // operators as a null inertia and yields 0.
            return inertia == null ? 0 : inertia.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
        }

        /// <summary>
        /// Compares two values by orgValue's runtime type and marks the model dirty when they
        /// differ. IsDirty is only ever set to true here, never cleared. A null orgValue throws at
        /// GetType, and a newValue of another type throws when unboxed.
        /// </summary>
        public static bool IsDirty(object orgValue, object newValue, ITvcModel model)
        {
            bool isDirty = false;

            Type type = orgValue.GetType();
            if (ReflectionHelper.IsDouble(type))
            {
                double tmpOrgValue = (double)orgValue;
                double tmpNewValue = (double)newValue;
                // Doubles that differ by at most 1e-9 count as unchanged. For example, 1.0 and
                // 1.0000000005 do not mark the model dirty.
                if (Math.Abs(tmpOrgValue - tmpNewValue) > 0.000000001)
                {
                    model.IsDirty = true;
                    isDirty = true;
                }
            }
            else if (ReflectionHelper.IsBoolean(type))
            {
                bool tmpOrgValue = (bool)orgValue;
                bool tmpNewValue = (bool)newValue;
                if (tmpOrgValue != tmpNewValue)
                {
                    model.IsDirty = true;
                    isDirty = true;
                }
            }
            else if (ReflectionHelper.IsInteger(type))
            {
                int tmpOrgValue = (int)orgValue;
                int tmpNewValue = (int)newValue;
                if (tmpOrgValue != tmpNewValue)
                {
                    model.IsDirty = true;
                    isDirty = true;
                }
            }
            else if (ReflectionHelper.IsString(type))
            {
                // Strings are compared through ToString, so a null newValue throws here.
                if (orgValue.ToString() != newValue.ToString())
                {
                    model.IsDirty = true;
                    isDirty = true;
                }
            }
            else
            {
                // Any type other than double, bool, int or string always counts as changed,
                // without comparing the values.
                model.IsDirty = true;
                isDirty = true;
            }

            return isDirty;
        }
    }
}
