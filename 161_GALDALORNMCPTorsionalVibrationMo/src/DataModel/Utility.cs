/*
 * Shared lookup tables and helpers for the torsional vibration data model. The option arrays hold
 * the display strings that properties store, and other code checks a choice by comparing it with a
 * fixed index of these arrays. The constants give property-grid category names and validation
 * texts. The methods read binary result files as doubles, pick local maxima, scale values for
 * display, fold firing angles into one engine cycle, and answer model-wide questions about
 * engines, propellers and ice class through TvcDataModel.Current. One method writes a cylinder
 * pressure table as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public partial class Utility
    {
        /// <summary>
        /// Public and not readonly, so any code can replace this shared culture object.
        /// </summary>
        public static CultureInfo UsCulture = new CultureInfo("en-US");

        /// <summary>
        /// Entries are matched by position elsewhere, for example DampingModel[0] to [4] in the Is…
        /// helpers below and VeeFiringType[0] and [1] in Cylinder. Reordering an array changes what
        /// a stored string is taken to mean.
        /// </summary>
        public static readonly string[] ExcitationTableState = { "Not specified", "Specified" };
        public static readonly string[] EntrainedWaterModel = { "Manual", "Schwaneke" };
        public static readonly string[] ElectricMotorExcitationType = { "Excitation speed related", "Excitation constant frequency" };
        public static readonly string[] DampingModel = { "Manual", "Schwaneke", "Archer", "Frahm", "Variable" };
        public static readonly string[] LoadCaseSettings = { "Propeller law - full pitch", "Propeller law - zero pitch", "Generator set - variable torque load and MIP", "Generator set - constant torque load and MIP", "Generator set - constant speed and variable MIP" };
        public static readonly string[] VeeFiringType = { "Consecutive", "NonConsecutive", "Mixed" };
        public static readonly string[] CouplingType = { "Linear", "Progressive", "Geislinger Coupling" };
        public static readonly string[] CouplingDampingType = { "Geislinger damping", "General damping" };
        public static readonly string[] CouplingOilSupplyType = { "With pressurized oil supply", "Without pressurized oil supply" };
        public static readonly string[] CouplingDesignType = { "Classic (Multi-spring) design", "Conical (Dual-spring) design" };
        /// <summary>
        /// Index 0, "Normal firing", is the default set by Cylinder.InitFiringStatus and restored
        /// by ResetCylinderFiringStatusToNormalFiring.
        /// </summary>
        public static readonly string[] FiringStatus = { "Normal firing", "Only compression", "Exhaust valve open", "Piston removed", "Partial firing" };
        public static readonly string[] FiringStatusDescription = { "NormalFiring...", "MisFiring...", "PartialFiring..." };
        public static readonly string[] IceExcitationCaseDescription = { "No ice excitation...", "Case 1 ice excitation...", "Case 2 ice excitation...", "Case 3 ice excitation...", "Case 4 ice excitation..." };

        public static readonly string[] AcceptanceCriteriaMethodType = { "Fixed", "IACS UR M68", "Custom" };
        public static readonly string[] AcceptanceCriteriaMethodWithoutIacs = { "Fixed", "Custom" };
        public static readonly string[] FixedAcceptanceCriteriaType = { "MaxVibratoryStress", "MaxDissipatedHeat", "MaxVibratoryTorque", "MaxDampingTorque" };
        public static readonly string[] CustomAcceptanceCriteriaType = { "VibratoryStressLimit", "DissipatedHeatLimit", "VibratoryTorqueLimit", "DampingTorqueLimit" };

        public static readonly string[] ElectricMotorTorqueCurveType = { "KnucklePoint", "TorqueCurvePath" };
        public static readonly string[] ElectricMotorTorqueCurveMethod = { "Standard", "Custom" };

        public static readonly string[] ShaftType = { "Intermediate shafts", "Thrust shafts external to engines", "Propeller shafts (aft of inbord seal)", "Propeller shafts (fwd of inbord seal)" };

        public static readonly string[] DesignFeature_1or4 = { "Integral coupling flange and straight sections", "Shrink fit coupling", "Keyway, tapered connection", "Keyway, cylindrical connection", "Radial hole", "Longitudinal slot" };
        public static readonly string[] DesignFeature_2 = { "On both sides of thrust collar", "In way of bearing when a roller bearing is used" };
        public static readonly string[] DesignFeature_3 = { "Flange mounted or keyless taper fitted propellers", "Key fitted propellers", "Between forward end of aft most bearing and forward stern tube seal" };

        public static readonly string[] PitchType = { "Fixed pitch", "Controllable pitch" };

        public static readonly string[] ExcitationOrderNumber = { "0", "1", "2", "3", "4" };

        public static readonly string[] TMRValues = {"0 s", "10 s"};

        /// <summary>
        /// Index 0 means no ice class for IsIceClass. Indices 5 to 11, PC1 to PC7, are the classes
        /// IsPolarIceClass accepts.
        /// </summary>
        public static readonly string[] IceClass = { "No ice class", "ICE-1C", "ICE-1B", "ICE-1A", "ICE-1A*", "PC1", "PC2", "PC3", "PC4", "PC5", "PC6", "PC7" };

        /// <summary>
        /// The leading carriage returns are part of the name, so a category written out elsewhere
        /// must match exactly, as Cylinder's literal "\r\r\rGeneral rating data" matches
        /// GeneralRatingDataCategory.
        /// </summary>
        public const string MassDataCategory = "\r\r\rGeneral mass data";

        public const string ShaftDataCategory = "\r\r\rGeneral shaft data";

        public const string PropellerDataCategory = "\r\r\rGeneral propeller data";

        public const string GeneralDataCategory = "\r\r\r\r\r\r\r\r\r\rGeneral data";

        public const string GeneralCategory = "\r\r\rGeneral";

        public const string BasisCategory = "\r\r\r\r\r\r\r\r\r\r\rBasis";

        public const string DieselEngineDataCategory = "\r\r\rDiesel engine data";

        public const string CylindersSpecificDataCategory = "\r\r\rCylinder specific data";

        public const string OperatingMdeDataCategory = "\r\r\rOperating mode data";

        public const string GeneralRatingDataCategory = "\r\r\rGeneral rating data";

        public const string LoadcaseSettingsCategory = "\r\r\rLoad case settings";

        public const string PropellerExcitationCategory = "\r\r\rPropeller excitation";

        public const string CouplingDataCategory = "\r\r\rGeneral Coupling data";

        public const string ElasticCouplingDataCategory = "\r\r\rElastic coupling data";

        public const string Acceptancecriteria = "Acceptance criteria";

        public const string MiscDataCategory = "\r\r\rMisc";

        public const string ExcitationDataCategory = "\rExcitation";

        public const string IceClassCategory = "\rTimeDomainRelatedData";

        public const string BladeNumberErrorMessage = "BladeNumber must be larger than zero";

        public const string DiameterPropellerErrorMessage = "DiameterPropeller must be larger than zero";

        public const string DiameterBossErrorMessage = "DiameterBoss must be larger than zero";

        public const string PitchRatioErrorMessage = "PitchRatio must be larger than zero";

        public const string LoadCaseNumberErrorMessage = "LoadCaseNumber must be larger than zero";

        public const string DiamInnerErrorMessage = "DiamInner must be larger than or equal to zero";

        public const string DiamOuterErrorMessage = "DiamOuter must be larger than or equal to zero";

        public const string RpmRatioErrorMessage = "RpmRatio must be larger than zero";

        public const string StepSpeedErrorMessage = "StepSpeed must be larger than zero";

        public const string StepSpeedErrorMessage2 = "StepSpeed must be between 0 and 150";

        public const string MinSpeedErrorMessage = "MinSpeed must be between 0 and 150";

        public const string MinPitchRatioErrorMessage = "Min pitch ratio must be between 0 and 10";

        public const string MaxPitchRatioErrorMessage = "Max pitch ratio must be between 0 and 10";

        public const string MaxSpeedErrorMessage = @"MaxSpeed must be between 0 and 150";

        public const string MinPercentErrorMessage = @"MinPercentMin must be between 0 and 1";

        public const string MaxPercentErrorMessage = @"MinPercentMin must be between 0 and 1";

        public const string DiamInnerOuterErrorMessage = "Should not be possible to have inner diameter greater than outer diameter";

        public const string ElectricMotorConstExcitationErrorMessage = "Constant frequency must be greater than zero";

        public const string PitchPercentErrorMessage = "PitchPercent must be between 0 and 100";

        public const string FrahmNumberErrorMessage = "FrahmNumber must be between 1 and 5";

        public const string ArcherNumberErrorMessage = "ArcherNumber must be between 20 and 50";

        public const string KnuclePointErrorMessage = "Knuckle point must be between 0 and 1";

        public const string ConnectingRodRatiotErrorMessage = "ConnectingRodRatio must be between 0 and 1";

        public const string MinBarredSpeedErrorMessage = "MinBarredSpeed must be between 0 and MaxBarredSpeed";

        public const string PowerMCRErrorMessage = "PowerMCR must be larger than 0.0";

        public const string SpeedMCRErrorMessage = "SpeedMCR must be larger than 0.0";

        public const string TotalRevolutionsErrorMessage = "Total propeller revolutions should be greater than revolutions before ice impact.";

        public const string MaxPropellerRpmErrorMessage = "Max propeller rpm speed should be greater than min propeller rpm speed.";

        public const string MaxBarredRpmErrorMessage = "Max barred rpm speed should be greater than min barred rpm speed.";

        public const string OutOfRangeBarredRpmErrorMessage = "Barred speed range is out of propeller rpm range.";

        public const string PropellerRpmStepErrorMessage = "The propeller speed step should be greater than 0.";

        public const string PartialFiringErrorMessage = "Firing percent for partial firing must be between 40% and 100%";

        public const string PropellerDefineErrorMessage =
            "Please define the Blade number, Propeller diameter, Boss diameter and Pitch ratio in propeller property";

        public const string IceClassDefineErrorMessage = "Please define the Ice Class";

        /// <summary>
        /// Looks first in the per-load-case folder that ResultHelper.GetResultFolder builds from
        /// the mode and load case indices. If that folder does not exist, it uses resultFolder
        /// itself. Returns null for an empty or null folder and for a missing file; otherwise it
        /// returns the whole file as bytes.
        /// </summary>
        public static byte[] LoadResultFromFileToByte(string resultFolder, int omIndex, int loadCaseIndex, string fileName)
        {
            if (string.IsNullOrEmpty(resultFolder))
            {
                return null;
            }

            string resultPath = ResultHelper.GetResultFolder(resultFolder, omIndex, loadCaseIndex, 0);
            if (!Directory.Exists(resultPath))
            {
                resultPath = resultFolder;
            }

            string filePath = Path.Combine(resultPath, fileName);
            if (!File.Exists(filePath))
            {
                return null;
            }

            return File.ReadAllBytes(filePath);
        }

        public static double[] LoadResultFromFileToDouble(string resultFolder, int omIndex, int loadCaseIndex, string fileName)
        {
            var stream = LoadResultFromFileToByte(resultFolder, omIndex, loadCaseIndex, fileName);

            if (stream == null)
            {
                return null;
            }

            // Reinterprets the bytes as doubles in the machine's byte order, eight bytes per
            // value. The file must hold a whole number of values, because otherwise the byte count
            // passed to BlockCopy exceeds the array and the copy throws.
            double[] doubleResult = new double[stream.Length/sizeof (double)];
            Buffer.BlockCopy(stream, 0, doubleResult, 0, stream.Length);
            return doubleResult;
        }

        /// <summary>
        /// Treats the keys in the dictionary's enumeration order as a sequence and returns the
        /// entries greater than both neighbours. Returns null for null input and an empty result
        /// for empty input. With no such entry, it returns a single endpoint instead.
        /// </summary>
        public static Dictionary<double, double> FindLocalMaxValues(Dictionary<double, double> data)
        {
            if (data == null)
            {
                return null;
            }

            var result = new Dictionary<double, double>();

            if (data.Count == 0)
            {
                return result;
            }

            var originalKeys = data.Keys.ToList();

            var tempList = new List<double>();
            // Only interior positions can be peaks, since they need a neighbour on each side. With
            // one or two entries this list stays empty.
            for (var i = 1; i < data.Count - 1; i ++)
            {
                tempList.Add(originalKeys[i]);
            }

            // Strictly greater on both sides, so a flat top such as 5, 5 is not counted. Example:
            // values 1, 3, 2, 5, 4 give the entries holding 3 and 5.
            var localMaxValueList = tempList.FindAll(key => data[key] > data[originalKeys[originalKeys.IndexOf(key) - 1]] && data[key] > data[originalKeys[originalKeys.IndexOf(key) + 1]]);

            // No interior peak, as with rising values 1, 2, 3: the larger endpoint is returned
            // (here 3), and the first one wins a tie.
            if (localMaxValueList.Count <= 0)
            {
                if (data[originalKeys[0]] >= data[originalKeys[originalKeys.Count - 1]])
                {
                    result.Add(originalKeys[0], data[originalKeys[0]]);
                }
                else
                {
                    result.Add(originalKeys[originalKeys.Count - 1], data[originalKeys[originalKeys.Count - 1]]);
                }
            }
            else
            {
                foreach (var localMaxKey in localMaxValueList)
                {
                    result.Add(localMaxKey, data[localMaxKey]);
                }
            }

            return result;
        }

        /// <summary>
        /// Divides by 1000 for "[kN*m]", "[lbf*in]", "[kW]" and "[horsepower]", and by 1,000,000
        /// for "[N/mm^2]" and "[PoundPerSquareInch]". Any other unit string, including the four
        /// angle and speed units listed, leaves the value unchanged. The match is exact, brackets
        /// included. Example: 2500 with "[kW]" gives 2.5.
        /// </summary>
        public static double GetDisplayValue(double val, string unit)
        {
            if (unit == "[kN*m]")
            {
                val = val / 1000;
            }
            else if (unit == "[lbf*in]")
            {
                val = val / 1000;
            }
            else if (unit == "[N/mm^2]")
            {
                val = val / 1000000;
            }
            else if (unit == "[PoundPerSquareInch]")
            {
                val = val / 1000000;
            }
            else if (unit == "[kW]")
            {
                val = val / 1000;
            }
            else if (unit == "[horsepower]")
            {
                val = val / 1000;
            }
            else if (unit == "[mrad]")
            {
                val = val / 1;
            }
            else if (unit == "[rad/s]")
            {
                val = val / 1;
            }
            else if (unit == "[rad/s2]")
            {
                val = val / 1;
            }
            else if (unit == "[deg]")
            {
                val = val / 1;
            }

            return val;
        }

        /// <summary>
        /// Returns degrees. Above 360° on a "2" stroke engine or above 720° on a "4" stroke engine,
        /// whole cycles are removed: 750° on a two-stroke engine gives k = 2 and 30°; 800° on a
        /// four-stroke engine gives k = 1 and 80°. Exactly 360° or 720°, negative angles, other
        /// stroke strings and a null engine leave the value as it is.
        /// </summary>
        public static double AdjustFiringAngle(Angle originalAngle, DieselEngine diesel)
        {
            var degreeAngle = originalAngle.ConvertTo(Angle.Degree);
            if (diesel != null)
            {
                if (diesel.NumberOfStrokes == "2" && degreeAngle > 360)
                {
                    var k = (int)(degreeAngle / 360);
                    degreeAngle = degreeAngle - (360 * k);
                }
                else if (diesel.NumberOfStrokes == "4" && degreeAngle > 720)
                {
                    var k = (int)(degreeAngle / 720);
                    degreeAngle = degreeAngle - (720 * k);
                }
            }

            return degreeAngle;
        }

        /// <summary>
        /// True only when the model holds exactly one diesel engine and one propeller. The engine
        /// argument is checked only for null.
        /// </summary>
        public static bool ShowCheckPassBSR(DieselEngine diesel)
        {
            var dteselCount = TvcDataModel.Current.GetElements<DieselEngine>().Count;
            var propellerCount = TvcDataModel.Current.GetElements<Propeller>().Count;
            var propeller = TvcDataModel.Current.GetElements<Propeller>().FirstOrDefault() as Propeller;
            if (diesel != null && propeller != null && dteselCount == 1 && propellerCount == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for a stiffness that is not in the first diesel engine's ListStiffness, and only in
        /// the one-engine, one-propeller case of ShowCheckPassBSR.
        /// </summary>
        public static bool ShowtMR(Stiffness stiffness)
        {
            var diesel = TvcDataModel.Current.GetElements<DieselEngine>().FirstOrDefault() as DieselEngine;
            if (stiffness != null && diesel != null && Utility.ShowCheckPassBSR(diesel))
            {
                if (!diesel.ListStiffness.Contains(stiffness))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsSpeedSignalRefMass(Inertia interia)
        {
            // False for a null inertia.
            return interia != null && interia.IsSpeedSignalRefMass;
        }

        /// <summary>
        /// A dual-fuel engine carries a tuning mode setting in at least one operating mode; its
        /// misfiring excitation then follows the tuning mode.
        /// </summary>
        public static bool IsDualFuelExcitationForMisfiring(DieselEngine engine)
        {
            // A null property list counts as not dual-fuel.
            return engine.OperatingModeDependentPropertieses != null &&
                   engine.OperatingModeDependentPropertieses.Any(p => p.TuningModeSetting != null);
        }

        /// <summary>
        /// The engine's harmonic excitation holds no misfiring harmonic component data.
        /// </summary>
        public static bool NoHarmonicDataForMisfiring(DieselEngine engine)
        {
            // True when the harmonics method, its misfiring data, or every element of that data is
            // missing, since an empty array also counts.
            return engine.HarmonicsMethod == null || engine.HarmonicsMethod.MisfiringData == null ||
                   engine.HarmonicsMethod.MisfiringData.Length == 0;
        }

        /// <summary>
        /// Misfiring harmonic data is given, but not as dual-fuel excitation.
        /// </summary>
        public static bool IsSingleFuelExcitationForMisfiring(DieselEngine engine)
        {
            return !NoHarmonicDataForMisfiring(engine) && !IsDualFuelExcitationForMisfiring(engine);
        }

        /// <summary>
        /// The model holds a dual-fuel engine, one with a tuning mode setting.
        /// </summary>
        public static bool ContainDualFuelEngine()
        {
            // False when no model is loaded.
            return TvcDataModel.Current != null &&
                   TvcDataModel.Current.GetElements<DieselEngine>().OfType<DieselEngine>().Any(IsDualFuelExcitationForMisfiring);
        }

        /// <summary>
        /// The propeller data an ice class calculation needs are given: blade number, propeller and
        /// boss diameter and pitch ratio (see PropellerDefineErrorMessage).
        /// </summary>
        public static bool IsValidIceClassSetting(Propeller propeller)
        {
            return propeller != null && propeller.BladeNumber > 0 && propeller.DiameterPropeller.Amount > 0 &&
                   propeller.DiameterBoss.Amount > 0 && propeller.PitchRatio > 0;
        }

        public static bool IsIceClass(Propeller propeller)
        {
            // A null propeller, an empty class string and "No ice class" all count as no ice
            // class.
            return propeller != null && !string.IsNullOrEmpty(propeller.IceClass) && propeller.IceClass != IceClass[0];
        }

        public static bool IsPolarIceClass(Propeller propeller)
        {
            // Only the PC1 to PC7 entries of IceClass count as polar.
            return IsIceClass(propeller) &&
                   (propeller.IceClass == IceClass[5] ||
                    propeller.IceClass == IceClass[6] ||
                    propeller.IceClass == IceClass[7] ||
                    propeller.IceClass == IceClass[8] ||
                    propeller.IceClass == IceClass[9] ||
                    propeller.IceClass == IceClass[10] ||
                    propeller.IceClass == IceClass[11]);
        }

        /// <summary>
        /// The propeller helpers from here on read the propeller directly, so the argument must not
        /// be null. Each compares a stored string with one table entry exactly.
        /// </summary>
        public static bool IsControllablePitch(Propeller propeller)
        {
            return propeller.Type == PitchType[1];
        }

        public static bool IsManual(Propeller propeller)
        {
            return propeller.DampingModel == DampingModel[0];
        }

        public static bool IsSchwaneke(Propeller propeller)
        {
            return propeller.DampingModel == DampingModel[1];
        }

        public static bool IsArcher(Propeller propeller)
        {
            return propeller.DampingModel == DampingModel[2];
        }

        public static bool IsFrahm(Propeller propeller)
        {
            return propeller.DampingModel == DampingModel[3];
        }

        public static bool IsVariable(Propeller propeller)
        {
            return propeller.DampingModel == DampingModel[4];
        }

        public static bool IsSchwanekeEntrainedWaterModel(Propeller propeller)
        {
            return propeller.EntrainedWaterModel == EntrainedWaterModel[1];
        }

        /// <summary>
        /// Writes the stroke count, the misfiring flag, the connecting rod ratio, the MIP values in
        /// bar, and then one pressure row per crank angle, with one column per MIP.
        /// textResultsToBeDisplayed needs an inner list per MIP, each with at least one value per
        /// degree of the cycle. Numbers use the invariant culture and are padded to columPad
        /// characters.
        /// </summary>
        public static StringBuilder FormNauticusCylinderPressures(List<List<double>> textResultsToBeDisplayed, string numberOfStrokes, double connectingRodRatio, int columPad, double[] mips, bool isMisfiring)
        {
            var sb = new StringBuilder();

            // Any stroke value other than "2" is treated as a 720° cycle.
            var upLimit = numberOfStrokes == "2" ? 360 : 720;
            var mipUnits = new double[mips.Length];

            var numberOfMip = mips.Length;

            sb.AppendLine("// Stroke number 2 or 4");
            sb.AppendLine("STROKES");
            sb.AppendLine(numberOfStrokes);

            sb.AppendLine();
            sb.AppendLine("//Misfiring 'true' or 'false'");
            // bool.ToString writes "True" or "False".
            sb.AppendLine("Misfiring = " + isMisfiring);

            sb.AppendLine();
            sb.AppendLine("// Connecting rod ratio between 0 and 1.0");
            sb.AppendLine("CONNECTING ROD RATIO");
            sb.AppendLine(connectingRodRatio.ToString(CultureInfo.InvariantCulture));

            sb.AppendLine();
            sb.AppendLine("// Mean indicated pressure in unit of [bar]");
            sb.AppendLine("MIP [Bar]");
            sb.Append("           ");
            for (var index = 0; index < numberOfMip; index++)
            {
                // Each MIP is wrapped in a Pressure and converted to bar for the header row.
                var mipPressure = new Pressure(mips[index]);

                mipUnits[index] = mipPressure.ConvertTo(GALDALOR.Brix.Units.Pressure.Bar);

                // "F4" with the invariant culture keeps a '.' decimal separator on every locale.
                sb.Append(mipUnits[index].ToString("F4", CultureInfo.InvariantCulture).PadRight(columPad));
            }

            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine("// First colum is the crank angle, crank angle 0 is the first TDC. The rest colums are the cylinder pressures corresponding to MIP");
            sb.AppendLine("CYLINDER PRESSURE [Bar]");
            var crankAngle = 0;
            // Output starts at input index 180, which is written as crank angle 0, and runs to the
            // end of the cycle. For a four-stroke engine, index 719 becomes angle 539.
            for (var index = 180; index < upLimit; index++)
            {
                sb.Append(crankAngle.ToString().PadRight(columPad));
                for (var mipIndex = 0; mipIndex < numberOfMip; mipIndex++)
                {
                    sb.Append(textResultsToBeDisplayed[mipIndex][index].ToString("F4", CultureInfo.InvariantCulture).PadRight(columPad));
                }
                sb.AppendLine();
                crankAngle++;
            }

            // Then wraps to input indices 0 to 179, so in a four-stroke engine index 0 is written
            // as angle 540 and index 179 as angle 719. The table ends with upLimit rows.
            for (var index = 0; index < 180; index++)
            {
                sb.Append(crankAngle.ToString().PadRight(columPad));
                for (var mipIndex = 0; mipIndex < numberOfMip; mipIndex++)
                {
                    sb.Append(textResultsToBeDisplayed[mipIndex][index].ToString("F4", CultureInfo.InvariantCulture).PadRight(columPad));
                }
                sb.AppendLine();
                crankAngle++;
            }

            return sb;
        }

        /// <summary>
        /// Sets the cylinders of both banks back to normal firing (100 %) in the given operating mode and
        /// load case; a cylinder without an entry there is skipped.
        /// </summary>
        public static void ResetCylinderFiringStatusToNormalFiring(int omIndex, int lcIndex, IList<Element> elements)
        {
            // Elements that are not cylinders are ignored. Both banks use the [operating
            // mode][load case] layout that Cylinder.InitFiringStatus builds, and the two lists
            // must not be null.
            foreach (Cylinder cylinder in elements.OfType<Cylinder>())
            {
                foreach (var bank in new[] { cylinder.FiringStatusA, cylinder.FiringStatusB })
                {
                    if (omIndex < bank.Count && lcIndex < bank[omIndex].ListCylinderFiringStatus.Count)
                    {
                        bank[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus = FiringStatus[0];
                        bank[omIndex].ListCylinderFiringStatus[lcIndex].FiringPercent = 100;
                    }
                }
            }
        }

        /// <summary>
        /// Whether an engaged diesel engine runs mixed fuel in the operating mode (its frequency-domain
        /// tuning mode); the worst misfiring search does not support mixed fuel.
        /// </summary>
        public static bool IsMixedFuelForMisfiring(OperatingMode om)
        {
            // Only engaged engines are checked. If the mode has no properties or no tuning mode
            // setting, the null-conditional chain yields null, which never equals the mixed-fuel
            // description, so that engine does not count.
            return TvcDataModel.Current.GetElements<DieselEngine>().Where(e => e.Enagaged).Cast<DieselEngine>().Any(d =>
                OperatingModeDependentProperties.GetProperties(d.OperatingModeDependentPropertieses, om)?.TuningModeSetting?.FrequencyDomain.TuningMode
                == GALDALOR.NMCP.Common.Core.EnumHelper.Description(GALDALOR.NMCP.WorkflowManager.Models.FuelModeEnum.Mixed));
        }

        /// <summary>
        /// The barred speed passage checks apply to a system with exactly one diesel engine and one propeller.
        /// </summary>
        public static bool ShowCheckPassBSR()
        {
            // Passes the first diesel element, or null when there is none.
            return ShowCheckPassBSR(TvcDataModel.Current.GetElements<DieselEngine>().FirstOrDefault() as DieselEngine);
        }

        /// <summary>
        /// A system with diesel engines, all of them two-stroke (the propeller phase angle applies only there).
        /// </summary>
        public static bool IsTwoStrokeEngineSystem()
        {
            // False when the model has no diesel engines.
            var engines = TvcDataModel.Current.GetElements<DieselEngine>().OfType<DieselEngine>().ToList();
            return engines.Count > 0 && engines.All(engine => engine.NumberOfStrokes == "2");
        }
    }
}
