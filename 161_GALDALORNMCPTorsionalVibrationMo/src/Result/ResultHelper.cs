/*
 * Prepares torsional vibration results for display and printing: it turns solver output loaded
 * from per-load-case .bin files into display-unit amplitude series, resonance picks and
 * PrintResult selections, reading element counts and settings from TvcDataModel.Current
 * throughout. GetDefaultPrintResults drives the main path, adding two text results for the first
 * enabled load case and then, for each enabled load case, synthesis and single-order PrintResults
 * for stiffness elements that carry acceptance criteria. The single-order path reads component
 * counts from SystemInfo.bin and converts units in place. It then sums each component type per
 * speed, turns each group of four values into amplitude and angle, keeps the amplitudes and lets
 * GetResonancePoints pick peaks per stiffness. ReorderPrintResults sorts such a list by operating
 * mode, load case, text before graph, then category or selected object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System.IO;
using GALDALOR.Brix.Units;
using System.Windows.Forms;
using System.Text;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftFatigue.Solver;


namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public static partial class ResultHelper
    {
        #region Public Fields

        /// <summary>
        /// Key of the summed curve in the per-stiffness dictionaries built by GetResonancePoints;
        /// it is the one curve whose local maxima are all kept rather than only the largest.
        /// </summary>
        public const string Synthesis = "Synthesis";

        /// <summary>
        /// P1 and P2 name the two propeller order series; their positions 0 and 1 in the propeller
        /// header select the order offset used in GetResonancePoints.
        /// </summary>
        public const string P1 = "P1";

        public const string P2 = "P2";

        /// <summary>
        /// Key for the propeller ice series, added only when an ice result array with data was
        /// loaded.
        /// </summary>
        public const string PIce = "PIce";

        /// <summary>
        /// G1 to G4 label the generator order series; a label's position in the header (0 to 3)
        /// selects its slice of the generator array, which is read with a stride of four orders per
        /// speed.
        /// </summary>
        public const string G1 = "G1";

        public const string G2 = "G2";

        public const string G3 = "G3";

        public const string G4 = "G4";

        /// <summary>
        /// E1 to E4 play the same role for electric motor orders, with the same stride of four
        /// orders per speed.
        /// </summary>
        public const string E1 = "E1";

        public const string E2 = "E2";

        public const string E3 = "E3";

        public const string E4 = "E4";

        public const string S = "S";

        public const string Criteria = "Criteria";

        public const string MaxVibratoryTorqueCriteria = "Max. torque";

        public const string MaxDampingTorqueCriteria = "Max. damping torque";

        public const string MaxTransientElasticTorque = "Max. transient elastic torque";

        public const string MaxVibratoryStressCriteria = "Max. stress";

        public const string ContinuousCriteria = "Continuous";

        public const string TransientCriteria = "Transient";

        public const string FullPitch = "Full pitch";

        public const string ZeroPitch = "Zero pitch";

        public const string CustomPitch = "Custom";

        public const string NominalSpeedLimit = "MCR";

        public const string MinBarredSpeed = "Min. barred speed";

        public const string MaxBarredSpeed = "Max. barred speed";

        public const string MaxDissipatedHeat = "Max. dissipated heat";

        #endregion

        #region Print Result Service logic

        /// <summary>
        /// Public static and mutable, so one value is shared by every caller and any assignment is
        /// seen by all later readers.
        /// </summary>
        public static bool IsTotalTorqueInTimeDomain = false;

        /// <summary>
        /// Builds a fixed-width text table. columnData is indexed as [column][row], so every column
        /// from startColumnIndex to endColumnIndex, both inclusive, needs at least
        /// rowDescripiton.Count values. Example: label "Shaft 1" with columns 0..1 holding 12.5 and
        /// 3 and format "F2" gives "Shaft 1" padded to 28 characters, then "12.50" and "3.00", each
        /// right-aligned in a 16-character field.
        /// </summary>
        internal static string CreateTextSectionResult(List<string> rowDescripiton, List<double[]> columnData, int startColumnIndex, int endColumnIndex, string format)
        {
            StringBuilder resultStringBuilder = new StringBuilder();

            for (int rowIndex = 0; rowIndex < rowDescripiton.Count; rowIndex++)
            {
                // PadRight never truncates, so a label longer than 28 characters pushes that row's
                // numbers to the right of the other rows.
                string rowValue = rowDescripiton[rowIndex].PadRight(28);
                // Loop the columns
                for (int columnIndex = startColumnIndex; columnIndex <= endColumnIndex; columnIndex++)
                {
                    rowValue += (((columnData[columnIndex])[rowIndex])).ToString(format).PadLeft(16);
                }
                // AppendLine ends each row with the platform newline; an empty rowDescripiton
                // gives an empty string.
                resultStringBuilder.AppendLine(rowValue);
            }

            return resultStringBuilder.ToString();
        }

        /// <summary>
        /// Create the diesel single order seris header from the diesel type.
        /// </summary>
        /// <param name="mergeOrder"></param>
        /// <returns></returns>
        public static List<string> CreateDieselHeader(bool mergeOrder = false)
        {
            List<string> list = new List<string>();

            // Only the first diesel engine decides the header; with no diesel engine the list
            // comes back empty.
            IList<Element> dieselEngines = TvcDataModel.Current.GetElements<DieselEngine>();

            if (dieselEngines.Count > 0)
            {
                DieselEngine firstDiesel = dieselEngines[0] as DieselEngine;
                // Two-stroke engines get 20 whole orders (1.0 to 20.0). Any other NumberOfStrokes
                // value, or a first element that is not a DieselEngine, falls to the 24 half-order
                // branch.
                if (firstDiesel != null && firstDiesel.NumberOfStrokes == "2")
                {
                    // The non-short-circuit & evaluates ConsiderPropellerPhaseAngle even when
                    // mergeOrder is false; labels are marked only when both are true. The marked
                    // orders are the ones PostProcessingSingleOrderResults fills with propeller
                    // data: P1 at the blade number and P2 at twice it.
                    if (ConsiderPropellerPhaseAngle() & mergeOrder)
                    {
                        // Reached only after ConsiderPropellerPhaseAngle returned true, which
                        // needs at least one propeller, so the first-propeller lookup inside
                        // GetPropellerBladeNumber has an element to read.
                        int propellerBlade = GetPropellerBladeNumber();
                        for (int index = 1; index <= 20; index++)
                        {
                            // Example with 4 blades: index 4 gives "4.0 / P1", index 8 gives "8.0
                            // / P2", others stay plain such as "5.0". With more than 10 blades the
                            // P2 order passes 20 and only P1 is marked; above 20 neither is.
                            if (index == propellerBlade)
                            {
                                list.Add(index.ToString("F1") + " / P1");
                            }
                            else if (index == 2 * propellerBlade)
                            {
                                list.Add(index.ToString("F1") + " / P2");
                            }
                            else
                            {
                                list.Add(index.ToString("F1"));
                            }
                        }
                    }
                    else
                    {
                        for (int index = 1; index <= 20; index++)
                        {
                            list.Add(index.ToString("F1"));
                        }
                    }


                }
                else
                {
                    for (int index = 1; index <= 24; index++)
                    {
                        // Dividing by 2.0 forces floating division, giving 0.5, 1.0 … 12.0 for
                        // index 1 to 24.
                        list.Add((index / 2.0).ToString("F1"));
                    }
                }
            }


            return list;
        }

        /// <summary>
        /// Reports whether the diesel data per unit is ten times the propeller data per unit, with
        /// integer division throughout. Example: 8 propeller values with PropellerNumber 1 and 80
        /// diesel values with DieselNumber 1 give 80 / 1 / (8 / 1) = 10, so true; 85 values also
        /// give 10 because the remainder is dropped. The factor 10 matches the merge in
        /// PostProcessingSingleOrderResults, which sets 20 diesel order blocks against 2 propeller
        /// blocks (P1, P2) of the same size.
        /// </summary>
        public static bool IsMainClass(double[] propellerData, double[] dieselData, int PropellerNumber, int DieselNumber)
        {
            // A zero propeller count gives false before it can be used as a divisor.
            if (PropellerNumber == 0)
            {
                return false;
            }

            if (dieselData == null || propellerData == null)
            {
                return false;
            }

            // An empty propeller array or a zero diesel count gives false without dividing.
            if (propellerData.Length != 0 && DieselNumber != 0)
            {
                if (dieselData.Length / DieselNumber / (propellerData.Length / PropellerNumber) == 10)
                {
                    return true;
                }
            }

            return false;
        }

        public static List<string> CreateFreeVibrationHeader()
        {
            List<string> list = new List<string>();

            // Labels run from "1" up to NaturalFrequencyAmount - 1 because the loop starts at 1
            // and stops before the amount; an amount of 5 gives "1" to "4", and 0 or 1 gives an
            // empty list.
            for (int index = 1; index < TvcDataModel.Current.Data.NaturalFrequencyAmount; index++)
            {
                list.Add(index.ToString("F0"));
            }
            return list;
        }

        /// <summary>
        /// Copies the barred speed range of the diesel engine whose inertia list holds the
        /// reference mass. minSpeed and maxSpeed are ref parameters, so they keep the caller's
        /// values when no reference mass or no matching engine is found.
        /// </summary>
        public static void GetBarredSpeed(ref double minSpeed, ref double maxSpeed)
        {
            // Holds the default Guid until a reference mass is found below.
            Guid shaftMassID = new Guid();

            IList<Element> elements = TvcDataModel.Current.GetElements<PowerGenerateInertia>();
            for (int i = 0; i < elements.Count; i++)
            {
                var element = elements[i] as PowerGenerateInertia;
                // Only the first PowerGenerateInertia with IsReferenceMass set is used; any later
                // one is ignored.
                if (element != null && element.IsReferenceMass)
                {
                    shaftMassID = element.Oid;
                    break;
                }
            }

            var dieselEngines = TvcDataModel.Current.GetElements<DieselEngine>();
            for (int i = 0; i < dieselEngines.Count; i++)
            {
                var dieselElement = dieselEngines[i] as DieselEngine;
                if (dieselElement != null)
                {
                    // The first diesel engine whose ListInertiaOid contains the reference mass Oid
                    // wins, and the method returns right after copying both speeds.
                    if (dieselElement.ListInertiaOid.Contains(shaftMassID))
                    {
                        minSpeed = (double)dieselElement.MinBarredSpeed;
                        maxSpeed = (double)dieselElement.MaxBarredSpeed;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Builds resultFolderBase/OperatingMode{operatingMode}/LoadCase{loadcase} with the
        /// platform separator; for example base "Results" with 2 and 3 gives
        /// Results/OperatingMode2/LoadCase3 on a forward-slash system.
        /// </summary>
        internal static string GetResultFolder(string resultFolderBase, int operatingMode, int loadcase, int contextSelectLoadCaseCount = 0)
        {
            return Path.Combine(Path.Combine(resultFolderBase, "OperatingMode" + operatingMode), "LoadCase" + loadcase);
        }

        /// <summary>
        /// Get the generator excitation order amount.
        /// </summary>
        /// <returns>The highest value is in ("K1","K2","K3","K4")</returns>
        public static int GeneratorExcitationOderAmount()
        {
            // Starts at 0, which is also the result when there is no generator or every generator
            // has "0" or an unrecognised order string.
            int number = 0;

            // Keeps the highest ExcitationOrderNumber among generators, compared as the strings
            // "1" to "4". Example: generators with "2", "4" and "1" give 4.
            foreach (var element in TvcDataModel.Current.Data.Elements)
            {
                if (element is Generator)
                {
                    switch ((element as Generator).ExcitationOrderNumber)
                    {
                        // continue inside the switch moves to the next element of the foreach,
                        // which here has the same effect as break.
                        case "0":
                            continue;
                        case "1":
                            if (number < 1)
                            {
                                number = 1;
                            }
                            break;
                        case "2":
                            if (number < 2)
                            {
                                number = 2;
                            }
                            break;
                        case "3":
                            if (number < 3)
                            {
                                number = 3;
                            }
                            break;
                        case "4":
                            if (number < 4)
                            {
                                number = 4;
                            }
                            break;
                        default:
                            continue;
                    }
                }
            }

            return number;
        }

        /// <summary>
        /// Get the electric excitation order amount.
        /// </summary>
        /// <returns>The highest value is in ("Em1","Em2","Em3","Em4")</returns>
        public static int ElectricMotorExcitationOderAmount()
        {
            // Same rule as GeneratorExcitationOderAmount, applied to ElectricMotor elements only:
            // the highest of "1" to "4" wins and any other string counts as nothing.
            int number = 0;

            foreach (var element in TvcDataModel.Current.Data.Elements)
            {
                if (element is ElectricMotor)
                {
                    switch ((element as ElectricMotor).ExcitationOrderNumber)
                    {
                        case "0":
                            continue;
                        case "1":
                            if (number < 1)
                            {
                                number = 1;
                            }
                            break;
                        case "2":
                            if (number < 2)
                            {
                                number = 2;
                            }
                            break;
                        case "3":
                            if (number < 3)
                            {
                                number = 3;
                            }
                            break;
                        case "4":
                            if (number < 4)
                            {
                                number = 4;
                            }
                            break;
                        default:
                            continue;
                    }
                }
            }

            return number;
        }

        /// <summary>
        ///  Judge whether datamodel has Ice Class
        /// </summary>
        /// <returns>return the value True if the data model has ice class,Otherwise return false</returns>
        public static bool IsDataModelhasIceClass()
        {
            // Stops at the first propeller for which Utility.IsIceClass is true; elements of other
            // types are passed over.
            foreach (var element in TvcDataModel.Current.Data.Elements)
            {
                if (element is Propeller && Utility.IsIceClass(element as Propeller))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The pattern test does not depend on which propeller matched, so the result is true
        /// exactly when at least one ice-class propeller exists and the load case's
        /// IceExcitationPattern differs from "No Case". omIndex and lcIndex address OperatingModes
        /// and LoadCaseList directly, not the enabled subsets.
        /// </summary>
        public static bool IsLoadCaseHasIceClassPattern(int omIndex, int lcIndex)
        {
            foreach (var element in TvcDataModel.Current.Data.Elements)
            {
                if (element is Propeller && Utility.IsIceClass(element as Propeller))
                {
                    // String != is an ordinal, case-sensitive comparison, so any text other than
                    // exactly "No Case" counts as a pattern.
                    if (TvcDataModel.Current.Data.OperatingModes[omIndex].LoadCaseList[lcIndex].LoadCaseIce.IceExcitationPattern !=
                        "No Case")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True only when IceCalculationAnalysisMethod is exactly "Time domain" (ordinal,
        /// case-sensitive); as in the ice-pattern check, the indices address the full
        /// OperatingModes and LoadCaseList.
        /// </summary>
        public static bool IsTimeDomainCalculation(int omIndex, int lcIndex)
        {
            if (TvcDataModel.Current.Data.OperatingModes[omIndex].LoadCaseList[lcIndex].IceCalculationAnalysisMethod ==
                "Time domain")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each of these four checks answers true as soon as any element in Data.Elements is of the
        /// given type; because it uses is, subclasses count too.
        /// </summary>
        public static bool HasPropeller()
        {
            return TvcDataModel.Current.Data.Elements.Exists(item => (item is Propeller));
        }

        public static bool HasGenerator()
        {
            return TvcDataModel.Current.Data.Elements.Exists(item => (item is Generator));
        }

        public static bool HasElectricMotor()
        {
            return TvcDataModel.Current.Data.Elements.Exists(item => (item is ElectricMotor));
        }

        public static bool HasDieselEngine()
        {
            return TvcDataModel.Current.Data.Elements.Exists(item => (item is DieselEngine));
        }

        /// <summary>
        /// ResultHelper.ConsiderPropellerPhaseAngle
        /// </summary>
        /// <returns>the result</returns>
        public static bool ConsiderPropellerPhaseAngle()
        {
            IList<Element> propellers = TvcDataModel.Current.GetElements<Propeller>();
            IList<Element> dieselEngines = TvcDataModel.Current.GetElements<DieselEngine>();

            // The product of the counts is positive only when both lists are non-empty, so at
            // least one propeller and one diesel engine are required.
            if (propellers.Count * dieselEngines.Count > 0)
            {
                foreach (var item in dieselEngines)
                {
                    DieselEngine dieselEngine = item as DieselEngine;
                    // A single four-stroke diesel vetoes the phase angle, whatever the propellers
                    // are set to.
                    if (dieselEngine != null && dieselEngine.NumberOfStrokes == "4")
                    {
                        return false;
                    }
                }

                // Otherwise one propeller with ConsiderPhaseAngle set is enough. Example: a
                // "2"-stroke engine plus two propellers, one of them flagged, returns true.
                foreach (var item in propellers)
                {
                    Propeller propeller = item as Propeller;
                    if (propeller != null && propeller.ConsiderPhaseAngle)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        public static int GetPropellerBladeNumber()
        {
            // Uses the first propeller only and needs at least one to exist; callers here reach it
            // only after ConsiderPropellerPhaseAngle has shown that one does.
            Propeller propeller = TvcDataModel.Current.GetElements<Propeller>()[0] as Propeller;
            if (propeller != null)
            {
                return propeller.BladeNumber;
            }
            // Falls back to 1 when the first element is not a Propeller.
            return 1;
        }
        /// <summary>
        /// Convert double[] type data array to double[] type that consistent with the current display unit system. 
        /// </summary>
        /// <param name="array"></param>
        public static void ConvertDoubleArray<T>(this IList<double> array) where T : Quantity
        {
            // Converts the values in place, so the caller's array itself changes; double[]
            // arguments work because arrays implement IList<double> and writes go straight into
            // them. Nothing happens for a null list or when the model shows SI units, and a second
            // call on the same array applies the factor again.
            if (TvcDataModel.Current.UnitSystem.IsSiUnit || array == null)
            {
                return;
            }
            // Each value is multiplied by currentFactor / convertFactor, the two coming from
            // GetDisplayUnit<T> with true and with false. Example: currentFactor 1000 and
            // convertFactor 1 turn 2.5 into 2500.
            double currentFactor = TvcDataModel.Current.UnitSystem.GetDisplayUnit<T>(true).GetDisplayUnitAmount();
            double convertFactor = TvcDataModel.Current.UnitSystem.GetDisplayUnit<T>(false).GetDisplayUnitAmount();
            for (int i = 0; i < array.Count; i++)
            {
                double temp = array[i];
                array[i] = temp * currentFactor / convertFactor;
            }

        }

        /// <summary>
        /// Prepares inputs for ShaftFatigueSolver.CalculateIACSURM68 and hands back only its two
        /// simplified lists. Returns false with two empty lists when the stiffness outer diameter
        /// is 0; otherwise true.
        /// </summary>
        public static bool GetIACSURM68MethodData(Stiffness stiffness,
            LoadCase loadCase,
            out List<double> listTauC_Simplified,
            out List<double> listTauT_Simplified)
        {
            double left = 0;
            double temp2 = 0;
            double amplitude = 0;
            double vMaxUsedInBerekenDynLouw = 0;
            double t5 = 0;
            List<double> jList = new List<double>();
            // MCR speed of the reference mass; every ratio put into jList is a load case speed
            // divided by it.
            double MCRSpeed = TvcDataModel.Current.GetReferenceMass().SpeedMCR.Amount;

            // Collects ratios for the load case speeds up to and including MCR, stopping at the
            // first speed above it, or at once when MCR is not positive. Example: MinSpeed 20,
            // StepSpeed 20, SpeedCount 6 and MCR 100 give 0.2, 0.4, 0.6, 0.8 and 1.0; the sixth
            // speed, 120, ends the loop.
            for (int j = 0; j < loadCase.SpeedCount; j++)
            {
                double Speed = loadCase.MinSpeed + j * loadCase.StepSpeed;
                if (Speed <= MCRSpeed && MCRSpeed > 0)
                {
                    jList.Add(Speed / MCRSpeed);
                }
                else
                {
                    break;
                }
            }

            // if d = 0,does not permit calculation.
            if (stiffness.DiamOuter.Amount == 0)
            {
                // Out parameters must be assigned on every return path, so both lists are set
                // before the early exit.
                listTauC_Simplified = new List<double>();
                listTauT_Simplified = new List<double>();
                return false;
            }

            // Diameter goes in millimetres and tensile strength in N/mm², with the design feature
            // chosen by GetCurrentDesignFeature. All out values except the two lists are
            // discarded, and both t5 positions write the same local.
            ShaftFatigueSolver.CalculateIACSURM68(
                stiffness.DiamOuter.ConvertTo(Length.Millimeter),
                0,
                0,
                0,
                stiffness.TensileStrength.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared),
                false,
                0,
                0,
                jList,
                stiffness.ShaftType,
                GetCurrentDesignFeature(stiffness),
                string.Empty,
                out left, out temp2, out amplitude, out vMaxUsedInBerekenDynLouw, 100, out t5,
                out t5, out listTauC_Simplified, out listTauT_Simplified);

            return true;
        }

        /// <summary>
        /// Gives a design feature only under AcceptanceCriteriaMethodType[1]: shaft types [0] and
        /// [3] share DesignFeature1Or4, [1] maps to DesignFeature2 and [2] to DesignFeature3. Any
        /// other method or shaft type gives string.Empty.
        /// </summary>
        private static string GetCurrentDesignFeature(Stiffness stiffness)
        {
            if (stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[1])
            {
                if (stiffness.ShaftType == Utility.ShaftType[0] || stiffness.ShaftType == Utility.ShaftType[3])
                {
                    return stiffness.DesignFeature1Or4;
                }
            }

            if (stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[1] && stiffness.ShaftType == Utility.ShaftType[1])
            {
                return stiffness.DesignFeature2;
            }

            if (stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[1] && stiffness.ShaftType == Utility.ShaftType[2])
            {
                return stiffness.DesignFeature3;
            }

            return string.Empty;
        }

        /// <summary>
        /// Parses curve text into a header dictionary, which is returned, and a data dictionary,
        /// given back through lstData, by feeding lines one at a time to two CurveConverter
        /// builders via Director.Construct. isValid ends false when a header name repeats, when
        /// either dictionary is empty, or when the header count differs from the length of the
        /// first data list.
        /// </summary>
        public static Dictionary<string, List<string>> GetLstName(string curveData, out Dictionary<string, List<string>> lstData, out bool isValid)
        {
            isValid = true;
            CurveConverter headerConverter = new CurveNameCurveConverter();
            CurveConverter dataConverter = new CurveDataConverter();

            // Splitting on "\n" alone leaves a trailing "\r" on CRLF line ends, which the Trim
            // below removes. Whitespace-only lines survive RemoveEmptyEntries but are empty after
            // Trim and get skipped.
            string[] strings = curveData.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> list = new List<string>();
            for (int i = 0; i < strings.Length; i++)
            {
                string str = strings[i].Trim();
                // Each line goes through CylinderPressure.FormatLine before any prefix test, so
                // the tests see the formatted text.
                str = CylinderPressure.FormatLine(str);
                // Lines starting with "/" are skipped, together with lines left empty.
                if (str.StartsWith("/") || string.IsNullOrEmpty(str))
                {
                    continue;
                }
                else if (str.StartsWith("#"))
                {
                    // A header's identity is its first space-separated token, so "#A x" and "#A y"
                    // clash. Only the space character separates tokens; a tab stays part of the
                    // name.
                    if (!list.Contains(str.Split(new[] { ' ' })[0]))
                    {
                        list.Add(str.Split(new[] { ' ' })[0]);
                        Director.Construct(headerConverter, str);
                    }
                    else
                    {
                        // A repeated header ends parsing at once; whatever both builders collected
                        // up to that point is still returned.
                        isValid = false;
                        break;
                    }
                }
                else
                {
                    // Every other line goes to the data builder.
                    Director.Construct(dataConverter, str);
                }
            }

            Dictionary<string, List<string>> headerResult = headerConverter.GetResult();
            lstData = dataConverter.GetResult();

            // Example: two headers and a first data list of 2 items keep isValid true, while 3
            // items set it false. The short-circuit || reaches lstData.Values.First() only when
            // lstData is non-empty.
            if (headerResult.Count == 0 || lstData.Count == 0 || (headerResult.Count != lstData.Values.First().Count))
            {
                isValid = false;
            }

            return headerResult;
        }
        /// <summary>
        /// Builds the default print selection: two text results for the first enabled load case of
        /// the first enabled operating mode, then, for each enabled load case, the graph results of
        /// stiffness elements with criteria. Result files are read from resultFolder.
        /// </summary>
        public static List<PrintResult> GetDefaultPrintResults(string resultFolder)
        {
            List<PrintResult> printResults = new List<PrintResult>();

            // With no enabled operating mode, omSelected is null and the ?. operator leaves
            // lcSelected null, so the text results are skipped.
            OperatingMode omSelected = TvcDataModel.Current.Data.EnabledOperatingModes.FirstOrDefault();
            LoadCase lcSelected = omSelected?.EnabledLoadCaseList.FirstOrDefault();

            if (lcSelected != null)
            {
                var printResult = new PrintResult
                {
                    SelectedCategory = "Input data (all data)",
                    SelectedOperatingMode = omSelected,
                    IsTextResult = true
                };
                // Text results select load case 0 with data string "0#0", whichever load case
                // happens to be first enabled.
                printResult.SelectedLoadCases.Add(0, 0);
                printResult.SelectedLoadCasesList.Add(0);
                printResult.SelectedLoadCasesData.Add(0 + "#" + 0);

                var freeVibResult = new PrintResult
                {
                    SelectedCategory = "Natural frequencies and mode shapes",
                    SelectedOperatingMode = omSelected,
                    IsTextResult = true
                };
                freeVibResult.SelectedLoadCases.Add(0, 0);
                freeVibResult.SelectedLoadCasesList.Add(0);
                freeVibResult.SelectedLoadCasesData.Add(0 + "#" + 0);

                // Both go through the replace-then-append helper, so an equal entry already
                // present would be removed first.
                AddPrintResultIntoPrintResultList(printResults, printResult, true);
                AddPrintResultIntoPrintResultList(printResults, freeVibResult, true);
            }

            List<Element> stressStiffness;
            List<Element> torqueStiffness;
            List<Element> dissipateHeatStiffness;
            List<Element> dampingTorqueStiffness;

            // Each list holds the stiffness elements with a usable limit for one criterion; one
            // element can appear in several lists.
            FindStiffnessWithCriteria(out stressStiffness, out torqueStiffness, out dissipateHeatStiffness, out dampingTorqueStiffness);

            var meshes = TvcDataModel.Current.GetElements<Mesh>();
            // Load cases are walked, and their result files loaded, only when some stiffness has a
            // criterion or the model has at least one mesh.
            if (torqueStiffness.Count > 0 || stressStiffness.Count > 0 || dissipateHeatStiffness.Count > 0 ||
                dampingTorqueStiffness.Count > 0 || (meshes != null && meshes.Count > 0))
            {
                foreach (OperatingMode om in TvcDataModel.Current.Data.EnabledOperatingModes)
                {
                    // lcIndex is the position in EnabledLoadCaseList and goes into the print
                    // results, while the result files are located through the LoadCase object's
                    // own Index.
                    for (int lcIndex = 0; lcIndex < om.EnabledLoadCaseList.Count; lcIndex++)
                    {

                        Dictionary<int, Dictionary<string, Dictionary<double, double>>> stressResonanceResult;
                        Dictionary<int, Dictionary<string, Dictionary<double, double>>> torqueResonanceResult;

                        // Resonance Points
                        GetTorqueStressSingleOrderResonance(resultFolder, om.Index, om.EnabledLoadCaseList[lcIndex], out stressResonanceResult, out torqueResonanceResult);
                        // add into result
                        AddSynthesisWithSingleOrderResultIntoPrintResultList(om, lcIndex, printResults, torqueStiffness, "Torque amplitudes (synthesis)", torqueResonanceResult, "Torque amplitudes (single order and synthesis)");

                        // Torque resonances feed the torque results and stress resonances the
                        // stress results; the three categories below have no single-order view.
                        AddSynthesisWithSingleOrderResultIntoPrintResultList(om, lcIndex, printResults, stressStiffness, "Torsional stress amplitudes (synthesis)", stressResonanceResult, "Torsional stress amplitudes (single order and synthesis)");

                        AddSynthesisResultIntoPrintResultList(om, lcIndex, printResults, dissipateHeatStiffness, "Heat dissipated (synthesis)");
                        AddSynthesisResultIntoPrintResultList(om, lcIndex, printResults, dampingTorqueStiffness, "Damping torque amplitudes (synthesis)");
                        // Each mesh gets a synthesis result whether or not it has criteria.
                        AddSynthesisResultIntoPrintResultList(om, lcIndex, printResults, meshes, "Torque amplitudes (synthesis with nominal torque)");
                    }


                }
            }

            return printResults;
        }

        /// <summary>
        /// Loads the single-order torque and stress results of one load case and returns, keyed by
        /// stiffness Index, the resonance curves picked by GetResonancePoints. Torque is processed
        /// completely before stress, and both use the same counts, headers and speed list.
        /// </summary>
        private static void GetTorqueStressSingleOrderResonance(string resultFolder, int omIndex,
            LoadCase loadCase,
            out Dictionary<int, Dictionary<string, Dictionary<double, double>>> stressResonance,
            out Dictionary<int, Dictionary<string, Dictionary<double, double>>> torqueResonance)
        {
            // The number of mass 
            double[] systemInfoDouble = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "SystemInfo.bin");
            // Component and speed counts come from fixed slots of SystemInfo.bin; a null array
            // makes each getter return 0.
            int dieselNumber = ResultHelper.GetDiesel(systemInfoDouble);
            int propellerNumber = ResultHelper.GetPropeller(systemInfoDouble);
            int generatorNumber = ResultHelper.GetGenerator(systemInfoDouble);
            int electricMotorNumber = ResultHelper.GetElectricMotor(systemInfoDouble);
            // speedNumber divides every component array during post-processing, so each array must
            // hold a whole number of per-speed blocks.
            int speedNumber = ResultHelper.GetSpeed(systemInfoDouble);

            // Get the torque single order result
            double[] singleOrderPropellerTorque = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "PropellerTorque.bin");
            double[] singleOrderPropellerIceTorque = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "SynPropIceTorque.bin");
            double[] singleOrderSynthesisTorque = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "SynthesisTorque.bin");
            double[] singleOrderDieselTorque = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "DieselTorque.bin");
            double[] singleOrderGeneratorTorque = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "GeneratorTorque.bin");
            double[] singleOrderElectricMotorTorque = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "ElectricMotorTorque.bin");

            // Units are converted in place before any summing; amplitude 2·√(a²+b²) scales
            // linearly and the angle is unchanged, so for a positive factor converting before or
            // after gives the same numbers.
            ConvertDoubleArray<MomentOfForce>(singleOrderPropellerTorque);
            ConvertDoubleArray<MomentOfForce>(singleOrderPropellerIceTorque);
            ConvertDoubleArray<MomentOfForce>(singleOrderSynthesisTorque);
            ConvertDoubleArray<MomentOfForce>(singleOrderDieselTorque);
            ConvertDoubleArray<MomentOfForce>(singleOrderGeneratorTorque);
            ConvertDoubleArray<MomentOfForce>(singleOrderElectricMotorTorque);

            // The initial unit string
            string torqueUnit = "[" + Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName() + "]";
            string stressUnit = "[" + Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName() + "]";

            // Create diesel header
            List<string> propellerHeader = new List<string> { P1, P2 };

            // IsMainClass is asked with counts 1 and 1 on the raw arrays, so it compares their
            // total lengths before post-processing shrinks them. When it holds (and phase angles
            // apply), the header marks the blade orders that the merge fills with propeller data.
            List<string> dieselHeader = ResultHelper.CreateDieselHeader(IsMainClass(singleOrderPropellerTorque, singleOrderDieselTorque, 1, 1));

            List<string> generatorHeader = new List<string> { G1, G2, G3, G4 };

            List<string> electricMotorHeader = new List<string> { E1, E2, E3, E4 };

            // One speed per load case step; MinSpeed 10, StepSpeed 5 and SpeedCount 3 give 10, 15
            // and 20. GetResonancePoints uses these as dictionary keys, one per result row.
            List<double> speedList = new List<double>();
            for (int i = 0; i < loadCase.SpeedCount; i++)
            {
                speedList.Add(loadCase.MinSpeed + i * loadCase.StepSpeed);
            }

            // Details postprocessing for torque 
            PostProcessingSingleOrderResults(dieselNumber, propellerNumber, generatorNumber, electricMotorNumber, speedNumber, ref singleOrderDieselTorque, ref singleOrderPropellerTorque, ref singleOrderGeneratorTorque, ref singleOrderElectricMotorTorque);
            // Must follow PostProcessingSingleOrderResults: it keeps slot 0 of each group of four,
            // which holds the amplitude only after that step has written it there.
            PostProcessingGetTorqueStressAmplitudes(ref singleOrderDieselTorque, ref singleOrderPropellerTorque, ref singleOrderGeneratorTorque, ref singleOrderElectricMotorTorque);

            // Get the possible Torque resonance points
            torqueResonance = GetResonancePoints(singleOrderSynthesisTorque, propellerHeader, singleOrderPropellerTorque, dieselHeader, singleOrderDieselTorque, generatorHeader, singleOrderGeneratorTorque, electricMotorHeader, singleOrderElectricMotorTorque, singleOrderPropellerIceTorque, torqueUnit, speedList);

            // Get the Stress single order result
            double[] singleOrderPropellerStress = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "PropellerStress.bin");
            double[] singleOrderPropellerIceStress = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "SynPropIceStress.bin");
            double[] singleOrderSynthesisStress = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "SynthesisStress.bin");
            double[] singleOrderDieselStress = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "DieselStress.bin");
            double[] singleOrderGeneratorStress = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "GeneratorStress.bin");
            double[] singleOrderElectricMotorStress = Utility.LoadResultFromFileToDouble(resultFolder, omIndex, loadCase.Index, "ElectricMotorStress.bin");

            // Stress arrays go through the same conversion, post-processing and resonance steps as
            // torque, labelled with the VibratoryStress display unit.
            ConvertDoubleArray<VibratoryStress>(singleOrderPropellerStress);
            ConvertDoubleArray<VibratoryStress>(singleOrderPropellerIceStress);
            ConvertDoubleArray<VibratoryStress>(singleOrderSynthesisStress);
            ConvertDoubleArray<VibratoryStress>(singleOrderDieselStress);
            ConvertDoubleArray<VibratoryStress>(singleOrderGeneratorStress);
            ConvertDoubleArray<VibratoryStress>(singleOrderElectricMotorStress);

            // Details postprocessing for stress
            PostProcessingSingleOrderResults(dieselNumber, propellerNumber, generatorNumber, electricMotorNumber, speedNumber, ref singleOrderDieselStress, ref singleOrderPropellerStress, ref singleOrderGeneratorStress, ref singleOrderElectricMotorStress);
            PostProcessingGetTorqueStressAmplitudes(ref singleOrderDieselStress, ref singleOrderPropellerStress, ref singleOrderGeneratorStress, ref singleOrderElectricMotorStress);

            // Get the possible Stress resonance points
            stressResonance = GetResonancePoints(singleOrderSynthesisStress, propellerHeader, singleOrderPropellerStress, dieselHeader, singleOrderDieselStress, generatorHeader, singleOrderGeneratorStress, electricMotorHeader, singleOrderElectricMotorStress, singleOrderPropellerIceStress, stressUnit, speedList);

        }

        /// <summary>
        /// Merge these print results without the same result type and selected objects(engine/mass/shaft/... numbers).
        /// </summary>
        /// <param name="printResults"></param>
        /// <param name="pr"></param>
        public static void AddPrintResultIntoPrintResultList(IList<PrintResult> printResults, PrintResult pr, bool ignoreResultTypeCriteria = false)
        {
            // Removes the first entry that IsEqualTo the new one, then appends pr, so adding again
            // replaces the old entry and moves it to the end; only one match is removed.
            for (int i = 0; i < printResults.Count; i++)
            {
                if (printResults[i].IsEqualTo(pr, ignoreResultTypeCriteria))
                {
                    printResults.RemoveAt(i);
                    break;
                }
            }

            printResults.Add(pr);
        }

        /// <summary>
        /// Returns, for each stiffness Index whose synthesis curve has local maxima, all synthesis
        /// peaks plus the single strongest peak of the top-ranked component orders. Returns null
        /// only when synthesisResult is null; stiffness elements without a synthesis peak are left
        /// out.
        /// </summary>
        private static Dictionary<int, Dictionary<string, Dictionary<double, double>>> GetResonancePoints(double[] synthesisResult,
            IList<string> listPropellerOrders, double[] propellerResult,
            IList<string> listDieselOrders, double[] dieselResult,
            IList<string> listGeneratorOrders, double[] generatorResult,
            IList<string> listElectricOrders, double[] electricResult,
            double[] iceResult, string unit,
            List<double> speedList)
        {
            if (synthesisResult == null)
            {
                return null;
            }

            IList<Element> stiffnessElements = TvcDataModel.Current.GetElements<Stiffness>();
            // Synthesis and ice arrays hold one value per stiffness per speed, so the speed count
            // is the length over the stiffness count: 30 values and 3 stiffness elements give 10
            // speeds. speedList must have at least that many entries.
            int speedAmount = synthesisResult.Length / stiffnessElements.Count;


            // Outer key is the stiffness Index, then the curve key (Synthesis, PIce or an order
            // label), then speed mapped to display value.
            Dictionary<int, Dictionary<string, Dictionary<double, double>>> bigResonancePointsList = new Dictionary<int, Dictionary<string, Dictionary<double, double>>>();
            foreach (var stiffnessItem in stiffnessElements)
            {
                Dictionary<string, Dictionary<double, double>> resultData = new Dictionary<string, Dictionary<double, double>>();
                Dictionary<string, Dictionary<double, double>> resonanceList = new Dictionary<string, Dictionary<double, double>>();

                // Dictionary.Add throws on a repeated key, so the speeds in speedList must be
                // distinct; a StepSpeed of 0 would repeat them.
                for (int i = 0; i < speedAmount; i++)
                {
                    if (!resultData.ContainsKey(Synthesis))
                    {
                        resultData.Add(Synthesis, new Dictionary<double, double>());
                    }

                    // Layout is speed-major: the value for speed i and stiffness position k sits
                    // at i * N + k, where N is the stiffness count. IndexOf takes k from the
                    // model's stiffness order, so every array must follow that same order.
                    resultData[Synthesis].Add(speedList[i],
                        (Utility.GetDisplayValue(synthesisResult[i * stiffnessElements.Count + stiffnessElements.IndexOf(stiffnessItem)], unit)));

                    if (iceResult != null && iceResult.Length != 0)
                    {
                        if (!resultData.ContainsKey(PIce))
                        {
                            resultData.Add(PIce, new Dictionary<double, double>());
                        }

                        resultData[PIce].Add(speedList[i],
                           (Utility.GetDisplayValue(iceResult[i * stiffnessElements.Count + stiffnessElements.IndexOf(stiffnessItem)], unit)));
                    }

                    // Propeller arrays hold two orders per speed, at index i * 2N + N * order + k.
                    // Example: N 3, speed 2, P2 (order 1) and k 1 give 12 + 3 + 1 = 16.
                    if (propellerResult != null && propellerResult.Length != 0)
                    {
                        for (int propellerItemIndex = 0; propellerItemIndex < listPropellerOrders.Count; propellerItemIndex++)
                        {
                            string propellerOrder = listPropellerOrders[propellerItemIndex];

                            if (!resultData.ContainsKey(propellerOrder))
                            {
                                resultData.Add(propellerOrder, new Dictionary<double, double>());
                            }

                            resultData[propellerOrder].Add(speedList[i],
                              (Utility.GetDisplayValue(propellerResult[i * stiffnessElements.Count * 2 + stiffnessElements.Count * propellerItemIndex + stiffnessElements.IndexOf(stiffnessItem)], unit)));
                        }
                    }

                    if (dieselResult != null && dieselResult.Length != 0)
                    {
                        for (int dieselItemIndex = 0; dieselItemIndex < listDieselOrders.Count; dieselItemIndex++)
                        {
                            string dieselOrder = listDieselOrders[dieselItemIndex];

                            if (!resultData.ContainsKey(dieselOrder))
                            {
                                resultData.Add(dieselOrder, new Dictionary<double, double>());
                            }

                            // The diesel stride uses the header length, 20 or 24 orders from
                            // CreateDieselHeader, so the processed diesel array must hold that
                            // many orders per speed.
                            resultData[dieselOrder].Add(speedList[i],
                              (Utility.GetDisplayValue(dieselResult[listDieselOrders.Count * stiffnessElements.Count * i + stiffnessElements.Count * dieselItemIndex + stiffnessElements.IndexOf(stiffnessItem)], unit)));

                        }
                    }


                    if (generatorResult != null && generatorResult.Length != 0)
                    {

                        for (int generatorItemIndex = 0; generatorItemIndex < listGeneratorOrders.Count; generatorItemIndex++)
                        {
                            string generatorOrder = listGeneratorOrders[generatorItemIndex];

                            if (!resultData.ContainsKey(generatorOrder))
                            {
                                resultData.Add(generatorOrder, new Dictionary<double, double>());
                            }

                            // Generator and electric motor arrays use a fixed stride of four
                            // orders per speed, matching G1 to G4 and E1 to E4.
                            resultData[generatorOrder].Add(speedList[i],
                              (Utility.GetDisplayValue(generatorResult[i * stiffnessElements.Count * 4 + stiffnessElements.Count * generatorItemIndex + stiffnessElements.IndexOf(stiffnessItem)], unit)));

                        }
                    }


                    if (electricResult != null && electricResult.Length != 0)
                    {
                        for (int electricItemIndex = 0; electricItemIndex < listElectricOrders.Count; electricItemIndex++)
                        {
                            string electricOrder = listElectricOrders[electricItemIndex];

                            if (!resultData.ContainsKey(electricOrder))
                            {
                                resultData.Add(electricOrder, new Dictionary<double, double>());
                            }

                            resultData[electricOrder].Add(speedList[i],
                              (Utility.GetDisplayValue(electricResult[i * stiffnessElements.Count * 4 + stiffnessElements.Count * electricItemIndex + stiffnessElements.IndexOf(stiffnessItem)], unit)));
                        }
                    }

                }

                var synthesisLRM = new Dictionary<double, double>();
                var singleOrderLRM = new Dictionary<string, Dictionary<double, double>>();
                // Synthesis keeps every local maximum; each other curve is cut down to its largest
                // local maximum, and a curve for which FindLocalMaxValues returns null is dropped.
                foreach (var item in resultData)
                {
                    // synthesis result

                    if (item.Key == Synthesis)
                    {

                        synthesisLRM = Utility.FindLocalMaxValues(resultData[Synthesis]);
                    }
                    else if (!singleOrderLRM.ContainsKey(item.Key))
                    {
                        var result = Utility.FindLocalMaxValues(item.Value);
                        // OrderByDescending is a stable sort, so on equal peak values the first
                        // one in found order is taken.
                        if (result != null)
                        {
                            // Get the largest local resonance point
                            KeyValuePair<double, double> largestResonancePoint = result.OrderByDescending(q => q.Value).First();

                            singleOrderLRM.Add(item.Key, new Dictionary<double, double> { { largestResonancePoint.Key, largestResonancePoint.Value } });
                        }
                    }
                }

                // Orders ranked by their single peak value, highest first.
                List<KeyValuePair<string, Dictionary<double, double>>> sortedPair = singleOrderLRM.OrderByDescending(q => q.Value.First().Value).ToList();

                if (!resonanceList.ContainsKey(Synthesis))
                {
                    resonanceList.Add(Synthesis, synthesisLRM);
                }

                if (synthesisLRM != null && synthesisLRM.Count > 0)
                {


                    // One synthesis peak admits up to 4 orders; otherwise as many orders as
                    // synthesis peaks, capped at 8. Examples: 1 peak gives 4, 3 peaks give 3, 12
                    // peaks give 8; fewer ranked orders just end the loop sooner.
                    int maxCount = synthesisLRM.Count == 1 ? 4 : Math.Min(synthesisLRM.Count, 8);

                    for (int index = 0; index < maxCount && index < sortedPair.Count; index++)
                    {
                        resonanceList.Add(sortedPair[index].Key, sortedPair[index].Value);
                    }

                    // Stored only when the synthesis curve has at least one peak; Synthesis is
                    // added to resonanceList before the ranked orders.
                    bigResonancePointsList.Add(stiffnessItem.Index, resonanceList);
                }
            }

            return bigResonancePointsList;
        }



        /// <summary>
        /// Reduces each component type to one array summed over its units, then turns each group of
        /// four values into amplitude and angle. Each array is read as speedNumber equal blocks,
        /// each holding one equal sub-block per unit. When phase angles apply and IsMainClass
        /// holds, the propeller orders are then merged into the matching diesel orders.
        /// </summary>
        public static void PostProcessingSingleOrderResults(int dieselNumber, int propellerNumber, int generatorNumber, int electricMotorNumber, int speedNumber, ref double[] singleOrderDiesel, ref double[] singleOrderPropeller, ref double[] singleOrderGenerator, ref double[] singleOrderElectricMotor)
        {

            // Evaluated on the raw arrays with the real unit counts, before the summing below
            // shrinks them.
            bool isMainClass = ResultHelper.ConsiderPropellerPhaseAngle() && ResultHelper.IsMainClass(singleOrderPropeller, singleOrderDiesel, propellerNumber, dieselNumber);
            if (singleOrderDiesel != null && singleOrderDiesel.Length != 0 && dieselNumber > 0)
            {

                // The summed array is the raw length divided by the engine count. Example: 2
                // engines, 1 speed and 8 raw values give 4 slots, with slot s = raw[s] + raw[4 +
                // s].
                double[] tempTieJiDieselTorque = new double[(singleOrderDiesel.Length) / dieselNumber];

                for (int i = 0; i < speedNumber; i++)
                {
                    for (int j = 0; j < dieselNumber; j++)
                    {
                        for (int s = 0; s < tempTieJiDieselTorque.Length / speedNumber; s++)
                        {
                            // Raw index is speed block start plus engine sub-block start plus s;
                            // the summed index drops the engine term.
                            tempTieJiDieselTorque[i * (tempTieJiDieselTorque.Length / speedNumber) + s] +=
                                singleOrderDiesel[i * (singleOrderDiesel.Length / speedNumber) + j * (singleOrderDiesel.Length / speedNumber / dieselNumber) + s];
                        }
                    }
                }

                // For each group of four, slot 0 becomes 2 * √(a² + b²) and slot 1 becomes
                // Atan2(a, -b), with a from slot 2 and b from slot 3. Example: a 3 and b 4 give 10
                // and about 2.498 radians.
                for (int i = 0; i < tempTieJiDieselTorque.Length / 4; i++)
                {
                    double a = tempTieJiDieselTorque[4 * i + 2];
                    double b = tempTieJiDieselTorque[4 * i + 3];
                    double c = 2 * Math.Pow(Math.Pow(a, 2) + Math.Pow(b, 2), 0.5);
                    double d = Math.Atan2(a, -b);
                    tempTieJiDieselTorque[4 * i] = c;
                    tempTieJiDieselTorque[4 * i + 1] = d;
                }
                // The ref parameter is rebound to the new shorter array, so the caller's variable
                // sees the summed data while the original array object is left as it was.
                singleOrderDiesel = tempTieJiDieselTorque;
            }

            // Propellers, generators and electric motors follow the same sum-then-amplitude steps
            // as the diesel block; the loop nesting order differs, which does not change the sums.
            if (singleOrderPropeller != null && singleOrderPropeller.Length != 0 && propellerNumber > 0)
            {
                double[] tempTieJiPropellerTorque = new double[(singleOrderPropeller.Length) / propellerNumber];

                for (int i = 0; i < speedNumber; i++)
                {
                    for (int s = 0; s < tempTieJiPropellerTorque.Length / speedNumber; s++)
                    {
                        for (int j = 0; j < propellerNumber; j++)
                        {
                            tempTieJiPropellerTorque[i * (tempTieJiPropellerTorque.Length / speedNumber) + s] +=
                                singleOrderPropeller[i * (singleOrderPropeller.Length / speedNumber) + j * (singleOrderPropeller.Length / speedNumber / propellerNumber) + s];
                        }
                    }
                }

                for (int i = 0; i < tempTieJiPropellerTorque.Length / 4; i++)
                {
                    double a = tempTieJiPropellerTorque[4 * i + 2];
                    double b = tempTieJiPropellerTorque[4 * i + 3];
                    double c = 2 * Math.Pow(Math.Pow(a, 2) + Math.Pow(b, 2), 0.5);
                    double d = Math.Atan2(a, -b);
                    tempTieJiPropellerTorque[4 * i] = c;
                    tempTieJiPropellerTorque[4 * i + 1] = d;
                }
                singleOrderPropeller = tempTieJiPropellerTorque;
            }

            // Merge step: propeller data is added into the diesel orders named by the blade count.
            if (isMainClass && singleOrderDiesel != null && singleOrderPropeller != null)
            {
                //Merge input data from "diesel and propeller"
                int RealPropellerNumber = GetPropellerBladeNumber();
                // Per-speed lengths after summing; each diesel speed block is cut into 20 equal
                // order blocks of singleOrderLength values.
                int singleOrderDieselDataLength = singleOrderDiesel.Length / speedNumber;
                int singleOrderPropellerDataLength = singleOrderPropeller.Length / speedNumber;
                int singleOrderLength = singleOrderDieselDataLength / 20;

                for (int i = 0; i < speedNumber; i++)
                {
                    for (int j = 0; j < 20; j++)
                    {
                        // Order block blade - 1 receives the propeller's first block (P1) and
                        // block 2 * blade - 1 its second block (P2). Example: 4 blades put P1 into
                        // block 3 (order 4.0) and P2 into block 7 (order 8.0), as
                        // CreateDieselHeader labels them.
                        if (j == RealPropellerNumber - 1)
                        {
                            for (int s = 0; s < singleOrderLength; s++)
                            {
                                singleOrderDiesel[singleOrderDieselDataLength * i + j * singleOrderLength + s] +=
                                    singleOrderPropeller[singleOrderPropellerDataLength * i + s];
                            }
                        }
                        else if (j == 2 * RealPropellerNumber - 1)
                        {
                            for (int s = 0; s < singleOrderLength; s++)
                            {
                                singleOrderDiesel[singleOrderDieselDataLength * i + j * singleOrderLength + s] +=
                                    singleOrderPropeller[singleOrderPropellerDataLength * i + singleOrderLength + s];
                            }
                        }
                    }
                }

                // Amplitude and angle are computed again over the whole diesel array, because
                // adding propeller slots 2 and 3 changed the inputs, and slots 0 and 1 were summed
                // as well and are overwritten here.
                for (int i = 0; i < singleOrderDiesel.Length / 4; i++)
                {
                    double a = singleOrderDiesel[4 * i + 2];
                    double b = singleOrderDiesel[4 * i + 3];
                    double c = 2 * Math.Pow(Math.Pow(a, 2) + Math.Pow(b, 2), 0.5);
                    double d = Math.Atan2(a, -b);
                    singleOrderDiesel[4 * i] = c;
                    singleOrderDiesel[4 * i + 1] = d;
                }
            }

            if (singleOrderGenerator != null && singleOrderGenerator.Length != 0 && generatorNumber > 0)
            {
                double[] tempTieJiGeneratorTorque = new double[(singleOrderGenerator.Length) / generatorNumber];

                for (int i = 0; i < speedNumber; i++)
                {
                    for (int s = 0; s < tempTieJiGeneratorTorque.Length / speedNumber; s++)
                    {
                        for (int j = 0; j < generatorNumber; j++)
                        {
                            tempTieJiGeneratorTorque[i * (tempTieJiGeneratorTorque.Length / speedNumber) + s] +=
                                singleOrderGenerator[i * (singleOrderGenerator.Length / speedNumber) + j * (singleOrderGenerator.Length / speedNumber / generatorNumber) + s];
                        }
                    }
                }

                for (int i = 0; i < tempTieJiGeneratorTorque.Length / 4; i++)
                {
                    double a = tempTieJiGeneratorTorque[4 * i + 2];
                    double b = tempTieJiGeneratorTorque[4 * i + 3];
                    double c = 2 * Math.Pow(Math.Pow(a, 2) + Math.Pow(b, 2), 0.5);
                    double d = Math.Atan2(a, -b);
                    tempTieJiGeneratorTorque[4 * i] = c;
                    tempTieJiGeneratorTorque[4 * i + 1] = d;
                }
                singleOrderGenerator = tempTieJiGeneratorTorque;
            }

            if (singleOrderElectricMotor != null && singleOrderElectricMotor.Length != 0 && electricMotorNumber > 0)
            {
                double[] tempTieJiElectricMotorTorque = new double[(singleOrderElectricMotor.Length) / electricMotorNumber];

                for (int i = 0; i < speedNumber; i++)
                {
                    for (int s = 0; s < tempTieJiElectricMotorTorque.Length / speedNumber; s++)
                    {
                        for (int j = 0; j < electricMotorNumber; j++)
                        {
                            tempTieJiElectricMotorTorque[i * tempTieJiElectricMotorTorque.Length / speedNumber + s] =
                                tempTieJiElectricMotorTorque[i * (tempTieJiElectricMotorTorque.Length / speedNumber) + s] +
                                singleOrderElectricMotor[i * (singleOrderElectricMotor.Length / speedNumber) + j * (singleOrderElectricMotor.Length / speedNumber / electricMotorNumber) + s];
                        }
                    }
                }

                for (int i = 0; i < tempTieJiElectricMotorTorque.Length / 4; i++)
                {
                    double a = tempTieJiElectricMotorTorque[4 * i + 2];
                    double b = tempTieJiElectricMotorTorque[4 * i + 3];
                    double c = 2 * Math.Pow(Math.Pow(a, 2) + Math.Pow(b, 2), 0.5);
                    double d = Math.Atan2(a, -b);
                    tempTieJiElectricMotorTorque[4 * i] = c;
                    tempTieJiElectricMotorTorque[4 * i + 1] = d;
                }
                singleOrderElectricMotor = tempTieJiElectricMotorTorque;
            }
        }

        /// <summary>
        /// Keeps slot 0 of every group of four, shrinking each array to a quarter. Example: [10,
        /// 2.5, 3, 4, 6, 0.1, 1, 3] becomes [10, 6]. Null or empty arrays are left as they are, and
        /// a length not divisible by 4 drops the remainder.
        /// </summary>
        public static void PostProcessingGetTorqueStressAmplitudes(ref double[] singleOrderDiesel,
            ref double[] singleOrderPropeller,
            ref double[] singleOrderGenerator,
            ref double[] singleOrderElctricMotor)
        {

            // Only torque amplitude will be displayed, while transient amplitude and angle is also
            // provided by solver
            if (singleOrderDiesel != null && singleOrderDiesel.Length != 0)
            {
                double[] tempTieJiDieselTorque = new double[singleOrderDiesel.Length / 4];

                for (int i = 0; i < tempTieJiDieselTorque.Length; i++)
                {
                    tempTieJiDieselTorque[i] = singleOrderDiesel[4 * i];
                }
                // Rebinding through ref hands the caller the shorter array.
                singleOrderDiesel = tempTieJiDieselTorque;
            }

            if (singleOrderPropeller != null && singleOrderPropeller.Length != 0)
            {
                double[] tempTieJiPropellerTorque = new double[singleOrderPropeller.Length / 4];

                for (int i = 0; i < tempTieJiPropellerTorque.Length; i++)
                {
                    tempTieJiPropellerTorque[i] = singleOrderPropeller[4 * i];
                }
                singleOrderPropeller = tempTieJiPropellerTorque;
            }


            if (singleOrderGenerator != null && singleOrderGenerator.Length != 0)
            {
                double[] tempTieJiGeneratorTorque = new double[singleOrderGenerator.Length / 4];

                for (int i = 0; i < tempTieJiGeneratorTorque.Length; i++)
                {
                    tempTieJiGeneratorTorque[i] = singleOrderGenerator[4 * i];
                }
                singleOrderGenerator = tempTieJiGeneratorTorque;
            }


            if (singleOrderElctricMotor != null && singleOrderElctricMotor.Length != 0)
            {
                double[] tempTieJiElectricMotorTorque = new double[singleOrderElctricMotor.Length / 4];

                for (int i = 0; i < tempTieJiElectricMotorTorque.Length; i++)
                {
                    tempTieJiElectricMotorTorque[i] = singleOrderElctricMotor[4 * i];
                }
                singleOrderElctricMotor = tempTieJiElectricMotorTorque;
            }
        }

        /// <summary>
        /// Adds a synthesis graph result for every stiffness in stiffnessWithCriteria and, when
        /// resonance data exists for its Index, a single-order result selecting every curve key
        /// picked there. Nothing is added for an empty list.
        /// </summary>
        public static void AddSynthesisWithSingleOrderResultIntoPrintResultList(
            OperatingMode om,
            int loadCaseIndex,
            List<PrintResult> printResults,
            List<Element> stiffnessWithCriteria,
            string synthesisResultType,
            Dictionary<int, Dictionary<string, Dictionary<double, double>>> singleOrderResonanceResult,
            string singleOrderResultType)
        {
            if (stiffnessWithCriteria.Count > 0)
            {
                foreach (var item in stiffnessWithCriteria)
                {
                    PrintResult synthesisResult = InitialStiffnessPrintResult(om, loadCaseIndex, item, synthesisResultType);
                    AddPrintResultIntoPrintResultList(printResults, synthesisResult, true);

                    if (singleOrderResonanceResult != null && singleOrderResonanceResult.Count > 0)
                    {
                        // GetResonancePoints leaves out stiffness elements with no synthesis peak,
                        // so such a stiffness gets the synthesis result only.
                        if (singleOrderResonanceResult.ContainsKey(item.Index))
                        {
                            var resonanceOrders = singleOrderResonanceResult[item.Index];

                            PrintResult singleOrderResult = InitialStiffnessPrintResult(om, loadCaseIndex, item, singleOrderResultType);
                            // Each key becomes a selected order at position rOI, in the order the
                            // dictionary enumerates its keys. Example: keys Synthesis and 6.0 give
                            // SelectedOrdersData "0#Synthesis" and "1#6.0".
                            for (int rOI = 0; rOI < resonanceOrders.Keys.Count; rOI++)
                            {
                                singleOrderResult.SelectedOrders.Add(rOI, resonanceOrders.Keys.ToList()[rOI]);
                                singleOrderResult.SelectedOrdersList.Add(resonanceOrders.Keys.ToList()[rOI]);
                                singleOrderResult.SelectedOrdersData.Add(rOI + "#" + resonanceOrders.Keys.ToList()[rOI]);
                            }

                            AddPrintResultIntoPrintResultList(printResults, singleOrderResult, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one synthesis graph result per element; used for dissipated heat, damping torque
        /// and meshes, which have no single-order view.
        /// </summary>
        public static void AddSynthesisResultIntoPrintResultList(
            OperatingMode om,
           int loadCaseIndex,
            List<PrintResult> printResults,
            IList<Element> stiffnessWithCriteria,
            string synthesisResultType)
        {
            if (stiffnessWithCriteria.Count > 0)
            {
                foreach (var item in stiffnessWithCriteria)
                {
                    PrintResult synthesisResult = InitialStiffnessPrintResult(om, loadCaseIndex, item, synthesisResultType);

                    AddPrintResultIntoPrintResultList(printResults, synthesisResult, true);
                }
            }
        }

        /// <summary>
        /// Builds a graph result for one load case and one shaft; returns null when no element is
        /// given.
        /// </summary>
        private static PrintResult InitialStiffnessPrintResult(OperatingMode om, int loadCaseIndex, Element stiffness, string resultType)
        {
            if (stiffness == null)
            {
                return null;
            }
            // The nested collection initialisers call Add on the collections PrintResult already
            // holds rather than assigning new ones. The shaft key is Index + 1 and the value
            // Index, so Index 1 gives the pair 2 → 1 and the data string "2#1".
            return new PrintResult
            {
                SelectedCategory = resultType,
                SelectedOperatingMode = om,
                IsTextResult = false,
                SelectedLoadCases = { { loadCaseIndex, loadCaseIndex } },
                SelectedLoadCasesList = { loadCaseIndex },
                SelectedLoadCasesData = { loadCaseIndex + "#" + loadCaseIndex },
                SelectedShafts = { { stiffness.Index + 1, stiffness.Index } },
                SelectedShaftsList = { stiffness.Index },
                SelectedShaftsData = { (stiffness.Index + 1) + "#" + stiffness.Index }
            };
        }

        /// <summary>
        /// Fills four fresh lists from all stiffness elements in model order; each element is
        /// tested against every criterion separately.
        /// </summary>
        public static void FindStiffnessWithCriteria(out List<Element> stiffnessWithStressCriteria, out List<Element> stiffnessWithTorqueCriteria, out List<Element> stiffnessWithDissipateHeatCriteria, out List<Element> stiffnessWithDampingTorqueCriteria)
        {
            // Initial the out value.
            stiffnessWithStressCriteria = new List<Element>();
            stiffnessWithTorqueCriteria = new List<Element>();
            stiffnessWithDissipateHeatCriteria = new List<Element>();
            stiffnessWithDampingTorqueCriteria = new List<Element>();

            foreach (Element element in TvcDataModel.Current.GetElements<Stiffness>())
            {
                if (element == null)
                {
                    continue;
                }

                var stiffness = element as Stiffness;
                if (stiffness != null)
                {
                    // Find if the critiera stress will be set.
                    CheckVibratoryStressCriteria(stiffness, ref stiffnessWithStressCriteria);
                    CheckVibratoryTorqueCriteria(stiffness, ref stiffnessWithTorqueCriteria);
                    CheckDissipateHeatCriteria(stiffness, ref stiffnessWithDissipateHeatCriteria);
                    CheckDampingTorqueCriteria(stiffness, ref stiffnessWithDampingTorqueCriteria);
                }
            }
        }

        /// <summary>
        /// Sorts in place with CompareTwoPrintResults; a null list is ignored. List.Sort is not
        /// stable, so results that compare equal may swap their relative order.
        /// </summary>
        public static void ReorderPrintResults(List<PrintResult> printResults)
        {
            if (printResults != null)
            {
                printResults.Sort(CompareTwoPrintResults);
            }
        }

        #endregion

        #region Torque stress graph service logic

        /// <summary>
        /// ComparePrintResultOrder never returns 0, so this wrapper asks it both ways round to give
        /// List.Sort a result of -1, 0 or 1.
        /// </summary>
        private static int CompareTwoPrintResults(PrintResult printResult1, PrintResult printResult2)
        {
            // A pair that gives the same answer both ways round, such as an item with itself or
            // two items that sort alike, is equal.
            int order = ComparePrintResultOrder(printResult1, printResult2);
            return order == ComparePrintResultOrder(printResult2, printResult1) ? 0 : order;
        }

        /// <summary>
        /// Gives 1 when printResult1 sorts after printResult2, otherwise -1.
        /// </summary>
        private static int ComparePrintResultOrder(PrintResult printResult1, PrintResult printResult2)
        {
            // The print results inclued results of different operating modes and loadcases.
            if (printResult1.OperatingModeIndex > printResult2.OperatingModeIndex)
            {
                return 1;
            }
            // Lower operating mode index sorts first, then lower LoadcaseRealIndex.
            if (printResult1.OperatingModeIndex == printResult2.OperatingModeIndex)
            {
                if (printResult1.LoadcaseRealIndex > printResult2.LoadcaseRealIndex)
                {
                    return 1;
                }
                if (printResult1.LoadcaseRealIndex == printResult2.LoadcaseRealIndex)
                {
                    // Between two text results, "Input data (all data)" comes first, "Natural
                    // frequencies and mode shapes" second, and other text categories follow by
                    // string comparison.
                    if (printResult1.IsTextResult && printResult2.IsTextResult)
                    {
                        if (printResult1.SelectedCategory != "Input data (all data)" && printResult2.SelectedCategory == "Input data (all data)")
                        {
                            return 1;
                        }
                        if (printResult1.SelectedCategory != "Input data (all data)" && printResult2.SelectedCategory == "Natural frequencies and mode shapes")
                        {

                            return 1;
                        }

                        // String.CompareTo is culture-sensitive, so the order of the remaining
                        // categories follows the current culture's rules.
                        if (printResult1.SelectedCategory != "Input data (all data)" &&
                            printResult2.SelectedCategory != "Input data (all data)" && printResult1.SelectedCategory != "Natural frequencies and mode shapes" &&
                            printResult2.SelectedCategory != "Natural frequencies and mode shapes" &&
                            printResult1.SelectedCategory.CompareTo(printResult2.SelectedCategory) > 0)
                        {
                            return 1;
                        }

                    }
                    else if (!printResult1.IsTextResult && !printResult2.IsTextResult)
                    {
                        // Between two graph results for the same object string, categories sort in
                        // descending order. Example: "Torque amplitudes (synthesis)" comes before
                        // "Torque amplitudes (single order and synthesis)".
                        if (printResult1.SelectedMassesShaftString == printResult2.SelectedMassesShaftString)
                        {
                            if (printResult1.SelectedCategory.CompareTo(printResult2.SelectedCategory) < 0)
                            {
                                return 1;
                            }
                        }
                        else if (printResult1.SelectedMassesShaftString.Split(new[] { ' ' })[0] == printResult2.SelectedMassesShaftString.Split(new[] { ' ' })[0])
                        {
                            // When the first word matches ("Mass", "Shaft" or "Engine"), results
                            // sort by the first selected index, ascending. Other shared first
                            // words, or equal first indices, give -1 both ways and so compare as
                            // equal.
                            if (printResult1.SelectedMassesShaftString.Split(new[] { ' ' })[0] == "Mass")
                            {
                                if (printResult1.SelectedMassesList[0] > printResult2.SelectedMassesList[0])
                                {
                                    return 1;
                                }
                            }
                            else if (printResult1.SelectedMassesShaftString.Split(new[] { ' ' })[0] == "Shaft")
                            {
                                if (printResult1.SelectedShaftsList[0] > printResult2.SelectedShaftsList[0])
                                {
                                    return 1;
                                }
                            }
                            else if (printResult1.SelectedMassesShaftString.Split(new[] { ' ' })[0] == "Engine")
                            {
                                if (printResult1.SelectedEnginesList[0] > printResult2.SelectedEnginesList[0])
                                {
                                    return 1;
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(printResult1.SelectedMassesShaftString) ||
                                 string.IsNullOrEmpty(printResult2.SelectedMassesShaftString))
                        {
                            // When one object string is empty, the empty one sorts first.
                            if (printResult1.SelectedMassesShaftString.CompareTo(printResult2.SelectedMassesShaftString) > 0)
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            // Different object kinds otherwise sort in descending string order, so
                            // a "Shaft …" result comes before a "Mass …" result.
                            if (printResult1.SelectedMassesShaftString.CompareTo(printResult2.SelectedMassesShaftString) < 0)
                            {
                                return 1;
                            }
                        }
                    }
                    else if (printResult2.IsTextResult)
                    {
                        // A graph result set against a text result sorts after it, so text results
                        // lead each load case.
                        return 1;
                    }
                }
            }
            // Items that sort alike also return -1; CompareTwoPrintResults turns such a pair
            // into 0.
            return -1;
        }


        /// <summary>
        /// Dampers and meshes never get a stress criterion. Otherwise the first acceptance method
        /// needs MaxVibratoryStress above 1e-6 in magnitude, the second TensileStrength above 1e-9,
        /// and the third a non-empty VibratoryStressLimit string.
        /// </summary>
        private static void CheckVibratoryStressCriteria(Stiffness stiffness, ref List<Element> stressCriteria)
        {
            if (stiffness is DamperStiffness || stiffness is Mesh)
            {
                return;
            }
            if (stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[0] && Math.Abs(stiffness.MaxVibratoryStress.Amount) > 0.000001)
            {
                stressCriteria.Add(stiffness);
            }
            else if (stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[1] && Math.Abs(stiffness.TensileStrength.Amount) > 0.000000001)
            {
                stressCriteria.Add(stiffness);
            }
            else if (stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[2] && !string.IsNullOrEmpty(stiffness.VibratoryStressLimit))
            {
                stressCriteria.Add(stiffness);
            }
        }

        /// <summary>
        /// Any stiffness type, dampers and meshes included, can carry a torque criterion: the first
        /// method needs MaxVibratoryTorque above 1e-9 in magnitude, the second a non-empty
        /// VibratoryTorqueLimit.
        /// </summary>
        private static void CheckVibratoryTorqueCriteria(Stiffness stiffness, ref List<Element> torqueCriteria)
        {
            if (stiffness.AcceptanceCriteriaMethodVibratoryTorque == Utility.AcceptanceCriteriaMethodWithoutIacs[0] && Math.Abs(stiffness.MaxVibratoryTorque.Amount) > 0.000000001)
            {
                torqueCriteria.Add(stiffness);
            }
            else if (stiffness.AcceptanceCriteriaMethodVibratoryTorque == Utility.AcceptanceCriteriaMethodWithoutIacs[1] && !string.IsNullOrEmpty(stiffness.VibratoryTorqueLimit))
            {
                torqueCriteria.Add(stiffness);
            }
        }

        /// <summary>
        /// Only Coupling and DamperStiffness elements can carry a dissipated heat criterion, using
        /// the same two-method rule as torque; the Coupling cast is tried first.
        /// </summary>
        private static void CheckDissipateHeatCriteria(Stiffness stiffness, ref List<Element> dissipateHeatCriteria)
        {
            var coupling = stiffness as Coupling;
            if (coupling != null)
            {
                if (coupling.AcceptanceCriteriaMethodDissipatedHeat == Utility.AcceptanceCriteriaMethodWithoutIacs[0] && Math.Abs(coupling.MaxDissipatedHeat.Amount) > 0.000000001)
                {
                    dissipateHeatCriteria.Add(stiffness);
                }
                else if (coupling.AcceptanceCriteriaMethodDissipatedHeat == Utility.AcceptanceCriteriaMethodWithoutIacs[1] && !string.IsNullOrEmpty(coupling.DissipatedHeatLimit))
                {
                    dissipateHeatCriteria.Add(stiffness);
                }
            }
            else
            {
                var dampingStiffness = stiffness as DamperStiffness;
                if (dampingStiffness != null)
                {
                    if (dampingStiffness.AcceptanceCriteriaMethodDissipatedHeat == Utility.AcceptanceCriteriaMethodWithoutIacs[0] && Math.Abs(dampingStiffness.MaxDissipatedHeat.Amount) > 0.000000001)
                    {
                        dissipateHeatCriteria.Add(stiffness);
                    }
                    else if (dampingStiffness.AcceptanceCriteriaMethodDissipatedHeat == Utility.AcceptanceCriteriaMethodWithoutIacs[1] && !string.IsNullOrEmpty(dampingStiffness.DissipatedHeatLimit))
                    {
                        dissipateHeatCriteria.Add(stiffness);
                    }
                }
            }
        }

        /// <summary>
        /// Only DamperStiffness elements carry a damping torque criterion, again by a non-zero
        /// limit value or a non-empty limit string.
        /// </summary>
        private static void CheckDampingTorqueCriteria(Stiffness stiffness, ref List<Element> dampingTorqueCriteria)
        {
            var dampingStiffness = stiffness as DamperStiffness;
            if (dampingStiffness != null)
            {
                if (dampingStiffness.AcceptanceCriteriaMethodDampingTorque == Utility.AcceptanceCriteriaMethodWithoutIacs[0] && Math.Abs(dampingStiffness.MaxDampingTorque.Amount) > 0.000000001)
                {
                    dampingTorqueCriteria.Add(stiffness);
                }
                else if (dampingStiffness.AcceptanceCriteriaMethodDampingTorque == Utility.AcceptanceCriteriaMethodWithoutIacs[1] && !string.IsNullOrEmpty(dampingStiffness.DampingTorqueLimit))
                {
                    dampingTorqueCriteria.Add(stiffness);
                }
            }
        }
        #endregion

        #region Free vibration service logic
        /// <summary>
        /// The number of mass
        /// </summary>
        /// <param name="systemInfoDouble"></param>
        /// <returns></returns>
        public static int GetMass(double[] systemInfoDouble)
        {
            // Each SystemInfo getter reads one fixed slot and truncates it to int, so 3.9 becomes
            // 3; a null array gives 0.
            if (systemInfoDouble != null)
            {
                return (int)systemInfoDouble[0];
            }
            return 0;
        }

        public static int GetShaft(double[] systemInfoDouble)
        {
            if (systemInfoDouble != null)
            {
                return (int)systemInfoDouble[1];
            }
            return 0;
        }

        public static int GetViscousDamper(double[] systemInfoDouble)
        {
            if (systemInfoDouble != null)
            {
                return (int)systemInfoDouble[2];
            }
            return 0;
        }

        /// <summary>
        /// Slot 0 minus slot 2, so 12 and 2 give 10; a null array gives 0 - 0 = 0.
        /// </summary>
        public static int GetNf(double[] systemInfoDouble)
        {
            return GetMass(systemInfoDouble) - GetViscousDamper(systemInfoDouble);
        }

        /// <summary>
        /// Slots 7, 8, 11, 12 and 13 feed the diesel, electric motor, propeller, generator and
        /// speed counts that GetTorqueStressSingleOrderResonance passes to the post-processing.
        /// </summary>
        public static int GetDiesel(double[] systemInfoDouble)
        {
            if (systemInfoDouble != null)
            {
                return (int)systemInfoDouble[7];
            }
            return 0;
        }

        public static int GetElectricMotor(double[] systemInfoDouble)
        {
            if (systemInfoDouble != null)
            {
                return (int)systemInfoDouble[8];
            }
            return 0;
        }
        public static int GetPropeller(double[] systemInfoDouble)
        {
            if (systemInfoDouble != null)
            {
                return (int)systemInfoDouble[11];
            }
            return 0;
        }

        public static int GetGenerator(double[] systemInfoDouble)
        {
            if (systemInfoDouble != null)
            {
                return (int)systemInfoDouble[12];
            }
            return 0;
        }

        public static int GetSpeed(double[] systemInfoDouble)
        {
            if (systemInfoDouble != null)
            {
                return (int)systemInfoDouble[13];
            }
            return 0;
        }

        public static int GetFo(double[] systemInfoDouble)
        {
            if (systemInfoDouble != null)
            {
                return (int)systemInfoDouble[14];
            }
            return 0;
        }

        #endregion
    }
}
