/*
 * Reads the solver output for one operating mode and load case and turns it into text tables and
 * chart series for torsional vibration results. The constructor resolves the mode and load case
 * from an IResultContext, then loads the binary result files once. The methods that build text and
 * charts read those cached arrays through offsets such as speed * elementCount + elementPosition.
 * Acceptance criteria for shafts, dampers and couplings are added as extra chart series, and the
 * yData, seriaName and isCriteriaLines lists must grow together. Element lists, the unit system
 * and the solver mode come from TvcDataModel.Current. Several methods also read the selections
 * held in Context, and GetLoadCaseIndex rewrites them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public partial class Result
    {
        #region Constructors and Destructors

        /// <summary>
        /// The order of steps matters. ResultFolder and Context must be set before
        /// GetLoadCaseIndex, which reads Context and may rewrite Context.SelectedLoadCases. The
        /// resolved indexes must exist before InitializeByteArrays uses them to build file paths.
        /// The chart axis starts in scientific format with three decimals, and AdjustAxisY may
        /// later switch it to plain numbers.
        /// </summary>
        public Result(string resultFolder, IResultContext context)
        {
            ResultFolder = resultFolder;
            Context = context;
            AxisYDecimals = 3;
            AxisYFormat = ChartFX.WinForms.AxisFormat.Scientific;
            IsAutoAxisYScale = false;
            // OmIndex and LoadCaseIndex are readonly, so only this constructor can fill them, here
            // through the out parameters. They stay fixed for the life of the object even if the
            // user later selects another load case in Context.
            GetLoadCaseIndex(this.Context, out OmIndex, out LoadCaseIndex);
            InitializeByteArrays();
        }

        /// <summary>
        /// Reads each solver output for the resolved mode and load case once, and every later
        /// getter works on these cached arrays. They are never reloaded, so a change of selection
        /// in Context after construction needs a new Result. GetRawTextResult, by contrast,
        /// resolves the indexes again on each call.
        /// </summary>
        private void InitializeByteArrays()
        {
            NaturalFrequencyByte = Utility.LoadResultFromFileToByte(ResultFolder, OmIndex, LoadCaseIndex, "NaturalFrequency.bin");
            RelativeDeflectionByte = Utility.LoadResultFromFileToByte(ResultFolder, OmIndex, LoadCaseIndex, "RelativeDeflection.bin");
            RelativeTorqueByte = Utility.LoadResultFromFileToByte(ResultFolder, OmIndex, LoadCaseIndex, "RelativeTorque.bin");
            VectorSumRpmByte = Utility.LoadResultFromFileToByte(ResultFolder, OmIndex, LoadCaseIndex, "VectorSumRpm.bin");
            VectorSumAngleByte = Utility.LoadResultFromFileToByte(ResultFolder, OmIndex, LoadCaseIndex, "VectorSumAngle.bin");
            VectorSumByte = Utility.LoadResultFromFileToByte(ResultFolder, OmIndex, LoadCaseIndex, "VectorSum.bin");
            // SystemInfo.bin is read as doubles rather than bytes. GetMass, GetShaft, GetSpeed and
            // the other count getters below decode it through ResultHelper.
            SystemInforDouble = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SystemInfo.bin");
        }

        #endregion

        #region Public   Properties

        /// <summary>
        /// Holds the selection that most methods read on every call: selected shafts, masses,
        /// orders, speeds, load cases and operating mode. Nothing from it is cached apart from the
        /// constructor's indexes.
        /// </summary>
        public IResultContext Context { get; set; }

        /// <summary>
        /// Raw bytes of NaturalFrequency.bin. GetNaturalFrequencies copies them into doubles and
        /// takes the count from GetNf.
        /// </summary>
        public byte[] NaturalFrequencyByte { get; private set; }

        public byte[] RelativeDeflectionByte { get; private set; }

        public byte[] RelativeTorqueByte { get; private set; }

        public byte[] VectorSumRpmByte { get; private set; }

        public byte[] VectorSumAngleByte { get; private set; }

        public byte[] VectorSumByte { get; private set; }

        /// <summary>
        /// Axis settings for the chart. The constructor sets the decimals and format, and
        /// AdjustAxisY may switch them. Auto scaling of the y axis starts switched off.
        /// </summary>
        public int AxisYDecimals { get; set; }

        public ChartFX.WinForms.AxisFormat AxisYFormat { get; set; }

        public bool IsAutoAxisYScale { get; set; }

        //the name of seria created or updated last time
        public List<string> SeriaName { get; set; }

        //how many orders checked last time
        public int NumberOfOrders { get; set; }

        //Marks for propeller shafts(Points to restrict the location to select torque)
        public double[] PropellerShaftMarks { get; set; }

        //How many shafts are selected
        public int SelectedShaftNum { get; set; }

        /// <summary>
        /// Returns true only when all of these hold: the result is one of the two torsional stress
        /// results, and the selected shaft uses the third entry of
        /// Utility.AcceptanceCriteriaMethodType. In addition, either one shaft is selected or
        /// IsSameCriteria reports that all selected shafts share the same stress curve.
        /// GetSelectedElement returns the last selected shaft it finds, so with several shafts that
        /// shaft's method is the one tested.
        /// </summary>
        public bool IsCustomAcceptanceCriteriaVibStress()
        {
            Stiffness stiffness = GetSelectedElement<Stiffness>();
            if (stiffness != null)
            {
                bool isSameTorqueCriteria = true;
                bool isSameStressCriteria = true;
                string resultName = GetResultName();
                // IsSameCriteria runs before the name test so both flags are ready when the
                // condition is read. Only the stress flag matters in this check.
                IsSameCriteria(resultName, ref isSameTorqueCriteria, ref isSameStressCriteria);
                if ((resultName == "Torsional stress amplitudes (synthesis)" ||
                     resultName == "Torsional stress amplitudes (single order and synthesis)") &&
                    (stiffness.AcceptanceCriteriaMethod ==
                     Utility.AcceptanceCriteriaMethodType[2] && (!AreSeveralShaftsSelected() || isSameStressCriteria)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike the stress and vibratory torque checks, this one allows no shared-criteria
        /// exception: with more than one selected shaft it returns false. The selected element must
        /// be a DamperStiffness, and its damping torque method must equal the second entry of
        /// Utility.AcceptanceCriteriaMethodWithoutIacs. The result must also be one of the two
        /// damping torque results.
        /// </summary>
        public bool IsCustomAcceptanceDampingTorque()
        {
            DamperStiffness damper = GetSelectedElement<DamperStiffness>();
            if (damper != null)
            {
                if ((GetResultName() == "Damping torque amplitudes (synthesis)" ||
                     GetResultName() == "Damping torque amplitudes (single order and synthesis)") &&
                    (damper.AcceptanceCriteriaMethodDampingTorque ==
                     Utility.AcceptanceCriteriaMethodWithoutIacs[1] && !AreSeveralShaftsSelected()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Follows IsCustomAcceptanceCriteriaVibStress for the torque amplitude results. The
        /// vibratory torque method must be the second entry of
        /// Utility.AcceptanceCriteriaMethodWithoutIacs. Several shafts are accepted only when
        /// isSameTorqueCriteria stays true.
        /// </summary>
        public bool IsCustomAcceptanceVibratoryTorque()
        {
            Stiffness stiffness = GetSelectedElement<Stiffness>();
            if (stiffness != null)
            {
                bool isSameTorqueCriteria = true;
                bool isSameStressCriteria = true;
                string resultName = GetResultName();
                IsSameCriteria(resultName, ref isSameTorqueCriteria, ref isSameStressCriteria);
                if ((resultName == "Torque amplitudes (synthesis)" ||
                     resultName == "Torque amplitudes (single order and synthesis)") &&
                    (stiffness.AcceptanceCriteriaMethodVibratoryTorque ==
                     Utility.AcceptanceCriteriaMethodWithoutIacs[1] &&
                     (!AreSeveralShaftsSelected() || isSameTorqueCriteria)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Two routes lead to true, both only for "Heat dissipated (synthesis)". The first is a
        /// selected damper whose dissipated-heat method is the second WithoutIacs entry, and it
        /// also needs a single selected shaft. The second is a selected coupling with that method,
        /// and it does not check the shaft count. The damper route is tested first.
        /// </summary>
        public bool IsCustomAcceptanceDissipatedHeat()
        {
            DamperStiffness damper = GetSelectedElement<DamperStiffness>();
            Coupling coupling = GetSelectedElement<Coupling>();
            if (damper != null && GetResultName() == "Heat dissipated (synthesis)" &&
                (damper.AcceptanceCriteriaMethodDissipatedHeat ==
                 Utility.AcceptanceCriteriaMethodWithoutIacs[1] && !AreSeveralShaftsSelected()))
            {
                return true;
            }

            if (coupling != null && GetResultName() == "Heat dissipated (synthesis)" &&
                coupling.AcceptanceCriteriaMethodDissipatedHeat == Utility.AcceptanceCriteriaMethodWithoutIacs[1])
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts only Context.SelectedShafts; selected masses do not count.
        /// </summary>
        public bool AreSeveralShaftsSelected()
        {
            if (Context.SelectedShafts.Count > 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the torque or heat criteria series for the chart: one inner list per series, one
        /// value per speed point of the current load case. Text results, no selected stiffness, or
        /// a load case with zero speeds all give an empty list. A flat line at MaxVibratoryTorque
        /// is added for the first method type. A flat line at MaxDampingTorque is added for dampers
        /// on damping torque results. Custom curves are added last through AddCriteriaValues.
        /// </summary>
        public List<List<double>> TorqueOrHeatCriteria
        {
            get
            {
                List<List<double>> acceptanceCriteria = new List<List<double>>();
                if (!Context.IsTextResult)
                {
                    Stiffness stiffness = GetSelectedElement<Stiffness>();
                    LoadCase loadcase = GetCurrentLoadcase(Context);
                    // SpeedCount sets the length of each flat criteria series so that it lines up
                    // point for point with the result series. For example, 21 speeds give 21
                    // copies of the limit.
                    int xCount = loadcase.SpeedCount;
                    if (stiffness != null && xCount != 0)
                    {
                        // The flat vibratory torque limit is skipped for damping torque and heat
                        // results. The limit is read in display units so that the line matches the
                        // plotted data.
                        if (stiffness.AcceptanceCriteriaMethodVibratoryTorque ==
                            Utility.AcceptanceCriteriaMethodType[0] &&
                            stiffness.MaxVibratoryTorque.GetDisplayUnitAmount() > 0 &&
                            GetResultName() != "Damping torque amplitudes (synthesis)" &&
                            GetResultName() != "Damping torque amplitudes (single order and synthesis)" &&
                            GetResultName() != "Heat dissipated (synthesis)")
                        {
                            acceptanceCriteria.Add(new List<double>());
                            // The loop only repeats the same value xCount times, so counting down
                            // has no effect on the result.
                            for (int i = xCount; i > 0; i--)
                            {
                                acceptanceCriteria[0].Add(stiffness.MaxVibratoryTorque.GetDisplayUnitAmount());
                            }
                        }

                        // Reached only when the damper's custom curve is not in use, so a damper
                        // shows either a flat limit here or its custom curves, never both.
                        if (stiffness is DamperStiffness && !IsCustomAcceptanceDampingTorque())
                        {
                            if (GetResultName() == "Damping torque amplitudes (synthesis)" ||
                                GetResultName() == "Damping torque amplitudes (single order and synthesis)")
                            {
                                DamperStiffness damper = stiffness as DamperStiffness;
                                if (damper.MaxDampingTorque.GetDisplayUnitAmount() > 0)
                                {
                                    if (
                                        GetResultName() == "Damping torque amplitudes (synthesis)" ||
                                        GetResultName() ==
                                        "Damping torque amplitudes (single order and synthesis)")
                                    {
                                        acceptanceCriteria.Add(new List<double>());
                                        for (int i = xCount; i > 0; i--)
                                        {
                                            acceptanceCriteria[0]
                                                .Add(damper.MaxDampingTorque.GetDisplayUnitAmount());
                                        }
                                    }
                                }
                            }
                        }

                        // The three custom checks are tested again in turn, and the last one that
                        // holds picks the curve text. If several held, dissipated heat would win
                        // over vibratory torque, which would win over damping torque.
                        if (IsCustomAcceptanceDampingTorque() || IsCustomAcceptanceVibratoryTorque() ||
                            IsCustomAcceptanceDissipatedHeat())
                        {
                            string curveData = string.Empty;
                            if (IsCustomAcceptanceDampingTorque())
                            {
                                curveData = stiffness.DampingTorque;
                            }

                            if (IsCustomAcceptanceVibratoryTorque())
                            {
                                curveData = stiffness.VibratoryTorque;
                            }

                            if (IsCustomAcceptanceDissipatedHeat())
                            {
                                curveData = stiffness.DissipatedHeat;
                            }

                            AddCriteriaValues(curveData, xCount, loadcase, acceptanceCriteria);
                        }
                    }
                }

                return acceptanceCriteria;
            }
        }

        /// <summary>
        /// Builds the stress criteria series for the selected shaft in one of three forms. The
        /// first method type gives a flat line at MaxVibratoryStress. The second type gives two
        /// series from a ResultHelper call, skipped when the axis plots pitch ratio. The third type
        /// gives custom curve series. SeriaName is cleared at the start, so it must already be
        /// assigned when this property is read.
        /// </summary>
        public List<List<double>> StressCriteria
        {
            get
            {
                List<List<double>> acceptanceCriteria = new List<List<double>>();
                // Clearing drops names left by an earlier read; AddCriteriaValues then appends
                // fresh names for the custom curves.
                this.SeriaName.Clear();
                if (!Context.IsTextResult)
                {
                    Stiffness stiffness = GetSelectedElement<Stiffness>();
                    LoadCase loadcase = GetCurrentLoadcase(Context);
                    int xCount = loadcase.SpeedCount;
                    if (stiffness != null && xCount != 0)
                    {
                        if (stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[0] &&
                            stiffness.MaxVibratoryStress.GetDisplayUnitAmount() > 0)
                        {
                            acceptanceCriteria.Add(new List<double>());
                            for (int i = xCount; i > 0; i--)
                            {
                                acceptanceCriteria[0].Add(stiffness.MaxVibratoryStress.GetDisplayUnitAmount());
                            }
                        }

                        if (stiffness.AcceptanceCriteriaMethod ==
                            Utility.AcceptanceCriteriaMethodType[1] && !TvcDataModelHelper.IsUsePitchRatioForAxis(this.Context.SelectedOperatingMode))
                        {
                            List<double> maximumSynRpmsNax = new List<double>();
                            List<double> maximumStressesHAllVibs = new List<double>();

                            // Two series are added only when the helper reports success. They
                            // match the two names, "Continuous" and "Transient", that
                            // SetStiffnessCriteria adds for the same method type.
                            if (ResultHelper.GetIACSURM68MethodData(stiffness, loadcase, out maximumStressesHAllVibs, out maximumSynRpmsNax))
                            {
                                //2 series
                                acceptanceCriteria.Add(maximumStressesHAllVibs);
                                acceptanceCriteria.Add(maximumSynRpmsNax);
                            }
                        }

                        if (IsCustomAcceptanceCriteriaVibStress())
                        {
                            string curveData = stiffness.CurveData;
                            AddCriteriaValues(curveData, xCount, loadcase, acceptanceCriteria);
                        }
                    }
                }

                return acceptanceCriteria;
            }
        }

        /// <summary>
        /// Returns one flat series at MaxTransientElasticTorque, with one point per time-domain
        /// result of the current load case. The list is empty for text results, when no stiffness
        /// is selected, or when there are no time results.
        /// </summary>
        public List<List<double>> GetMaxTransientTorqueCriteria()
        {
            List<List<double>> acceptanceCriteria = new List<List<double>>();
            if (!Context.IsTextResult)
            {
                Stiffness stiffness = GetSelectedElement<Stiffness>();
                // The length comes from the time results of the load case rather than SpeedCount,
                // so the line has as many points as the time-domain series.
                int xCount = GetCurrentLoadcase(Context).TmResult.TimeResults.Count;
                if (stiffness != null && xCount != 0)
                {
                    acceptanceCriteria.Add(new List<double>());
                    for (int i = xCount; i > 0; i--)
                    {
                        acceptanceCriteria[0].Add(stiffness.MaxTransientElasticTorque.GetDisplayUnitAmount());
                    }
                }
            }

            return acceptanceCriteria;
        }

        /// <summary>
        /// Turns custom curve text into criteria series: one new series per named curve, each
        /// filled with one value per x key. Nothing is added when curveData is null or empty, or
        /// when the parsed text has no x keys. The load case arguments only build a local grid.
        /// </summary>
        private void AddCriteriaValues(string curveData, int xDataCount, LoadCase loadcase,
            List<List<double>> criteria)
        {
            if (!string.IsNullOrEmpty(curveData))
            {
                List<double> xCriteriaValues = new List<double>();

                for (int i = 0; i < xDataCount; i++)
                {
                    double value = loadcase.MinSpeed + i * loadcase.StepSpeed;
                    if (loadcase.Type == Utility.LoadCaseSettings[2] ||
                        loadcase.Type == Utility.LoadCaseSettings[4])
                    {
                        value = loadcase.MinPercent + i * loadcase.StepValue;
                    }

                    xCriteriaValues.Add(value);
                }

                // ResultHelper.GetLstName returns two maps. namesBySeries maps each curve to its
                // names. xSpeedValues maps each x key to a row of value strings, one per curve, in
                // the same order as namesBySeries.
                Dictionary<string, List<string>> namesBySeries =
                    ResultHelper.GetLstName(curveData, out var xSpeedValues, out bool isXYSeries);
                // Series lists are created only when the curve text has at least one x key;
                // otherwise criteria is left as it was.
                if (xSpeedValues.Count > 0)
                {
                    for (int m = 0; m < namesBySeries.Count; m++)
                    {
                        criteria.Add(new List<double>());
                    }
                }

                // Walks the rows (x keys) in dictionary order and, inside each row, the curves.
                // For example, 2 curves and 3 x keys give 3 values per series. SeriaName receives
                // each curve's first name once per row, 6 entries in that example. Only the first
                // namesBySeries.Count entries line up with the series, and SetStiffnessCriteria
                // and SetMaxDissipatedHeatCriteria read them by position.
                for (int j = 1; j <= xSpeedValues.Count; j++)
                {
                    for (int k = 0; k < namesBySeries.Count; k++)
                    {
                        SeriaName.Add(namesBySeries.Values.ElementAt(k).First());
                        xSpeedValues.Values.ElementAt(j - 1)[k] = xSpeedValues.Values.ElementAt(j - 1)[k]
                            .FormatDecimalSeparator();
                        criteria[k].Add(Convert.ToDouble(xSpeedValues.Values.ElementAt(j - 1)[k]));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Root folder of the solver output. ResultHelper.GetResultFolder combines it with the
        /// operating mode and load case indexes to find each file.
        /// </summary>
        protected readonly string ResultFolder;
        protected readonly int OmIndex;
        protected readonly int LoadCaseIndex;
        /// <summary>
        /// Filled once in the constructor from SystemInfo.bin. ResultHelper decodes it into the
        /// element counts that the getters below return.
        /// </summary>
        public double[] SystemInforDouble { get; private set; }

        #region Public Methods and Operators

        public int GetMass()
        {
            return ResultHelper.GetMass(SystemInforDouble);
        }

        public int GetShaft()
        {
            return ResultHelper.GetShaft(SystemInforDouble);
        }

        public int GetViscousDamper()
        {
            return ResultHelper.GetViscousDamper(SystemInforDouble);
        }

        /// <summary>
        /// The number of doubles GetNaturalFrequencies expects in NaturalFrequency.bin: masses
        /// minus viscous dampers. For example, 12 masses with 1 viscous damper give 11.
        /// </summary>
        public int GetNf()
        {
            return GetMass() - GetViscousDamper();
        }

        public int GetDiesel()
        {
            return ResultHelper.GetDiesel(SystemInforDouble);
        }

        public int GetElectricMotor()
        {
            return ResultHelper.GetElectricMotor(SystemInforDouble);
        }

        public int GetPropeller()
        {
            return ResultHelper.GetPropeller(SystemInforDouble);
        }

        public int GetGenerator()
        {
            return ResultHelper.GetGenerator(SystemInforDouble);
        }

        public int GetSpeed()
        {
            return ResultHelper.GetSpeed(SystemInforDouble);
        }

        public int GetFo()
        {
            return ResultHelper.GetFo(SystemInforDouble);
        }

        /// <summary>
        /// Copies the raw bytes into an array of GetNf() doubles and returns all of them except the
        /// first, so 11 stored values give 10 natural frequencies. Returns null when GetNf() is 0.
        /// Buffer.BlockCopy throws if the file holds more bytes than the array can take, at 8 bytes
        /// per double.
        /// </summary>
        public double[] GetNaturalFrequencies()
        {
            var nF = GetNf();
            if (nF == 0)
                return null;
            double[] allModes = new double[nF];
            Buffer.BlockCopy(NaturalFrequencyByte, 0, allModes, 0, NaturalFrequencyByte.Length);
            // The value at position 0 is skipped. With GetNf() of 1 the result is an empty array
            // rather than null.
            double[] nfArray = new double[allModes.Length - 1];
            for (int i = 1; i < allModes.Length; i++)
            {
                nfArray[i - 1] = allModes[i];
            }

            return nfArray;
        }

        /// <summary>
        /// Builds text blocks of natural frequencies and per-element relative deflection or torque,
        /// three modes per section. Returns null when there are no natural frequencies, and an
        /// empty list when the relative data is empty. Each section gives two blocks. The first is
        /// titled with the mode numbers and holds the frequencies in three units. The second is
        /// titled dataDescription and holds one row per kept element.
        /// </summary>
        protected List<TextResultBlock> GetModeShapeRelavantResult(IList<Element> elementList,
            List<List<double>> relativeDeflectionOrTorqueData, string dataDescription)
        {
            List<TextResultBlock> resultlist = new List<TextResultBlock>();

            List<double[]> criteria = new List<double[]>();
            var naturalFrequencies = GetNaturalFrequencies();
            if (naturalFrequencies == null)
                return null;
            List<string> strListNF = new List<string>()
                {"Natural frequency (rad/s)", "Natural frequency (vibs/min)", "Natural frequency (Hz)"};

            int actualOrderNumber = 0;
            // The user limit is converted from vibs/min to rad/s by π/30; for example, 600 gives
            // about 62.83 rad/s. A limit of 0 or less turns the cut-off off.
            var U_LIMIT_GET_MODE = Context.UserDefinedMaxFrequency * Math.PI / 30;
            foreach (var natualFrequency in naturalFrequencies)
            {
                // Frequencies are taken in stored order, and the loop stops at the first one above
                // the limit. actualOrderNumber therefore counts only the modes before it.
                if ((U_LIMIT_GET_MODE > 0) && natualFrequency > U_LIMIT_GET_MODE)
                {
                    break; // break the loop
                }

                var temp = new double[strListNF.Count];
                temp[0] = natualFrequency;
                // /30 equal to *60/2/pi, from rad/s to vibs/min
                temp[1] = natualFrequency * 30 / Math.PI;

                // Hz is rad/s divided by 2π. For example, 62.83 rad/s gives 600 vibs/min and 10
                // Hz.
                temp[2] = natualFrequency / (2 * Math.PI);

                criteria.Add(temp);
                actualOrderNumber++;
            }

            List<string> strListDeflectionOrTorque = new List<string>();
            List<double[]> tempRelativeModeDeflectionOrTorque = new List<double[]>();
            List<string> strListDeflectionOrTorqueDes = new List<string>();
            List<double[]> tempRelativeModeDeflectionOrTorqueData = new List<double[]>();

            strListDeflectionOrTorque.Add("Mode number");
            // One single-value row per kept mode, holding its 1-based number. Printed with "F0",
            // these rows form the section titles.
            for (int idx = 0; idx < criteria.Count; idx++)
            {
                double[] modeNumberRow = new double[1];
                modeNumberRow[0] = idx + 1;
                tempRelativeModeDeflectionOrTorque.Add(modeNumberRow);
            }

            if (relativeDeflectionOrTorqueData.Count > 0)
            {
                // Viscous damper rings and viscous damper stiffnesses are dropped from both the
                // element list and the mode data, so element rows and mode columns stay aligned.
                // Rows are created only for the first actualOrderNumber modes.
                RemoveViscousDamperRing(elementList, relativeDeflectionOrTorqueData, actualOrderNumber,
                    out var newElementList,
                    out var modeDeflectionOrTorqueData);

                foreach (var element in newElementList)
                {
                    // Each row label is the element index padded to 14 characters, followed by
                    // GetDescriptionData. In this class GetDescriptionData returns an empty
                    // string.
                    strListDeflectionOrTorqueDes.Add(
                        element.Index.ToString().PadRight(14) + GetDescriptionData(element));
                }

                for (int j = 0; j < actualOrderNumber; j++)
                {
                    tempRelativeModeDeflectionOrTorqueData.Add(modeDeflectionOrTorqueData[j].ToArray());
                }

                // Sections hold three modes each. For example, 7 modes give 3 sections covering
                // 0–2, 3–5 and 6–6, with the last end index clamped to actualOrderNumber - 1.
                var loops = Math.Ceiling(actualOrderNumber / 3d);
                for (int i = 0; i < loops; i++)
                {
                    var startIndex = 3 * i;
                    var endIndex = startIndex + 3 - 1;
                    if (endIndex > (actualOrderNumber - 1))
                    {
                        endIndex = actualOrderNumber - 1;
                    }

                    // The same start and end indexes select the mode numbers, the frequencies and
                    // the element data columns, so all three tables in a section cover the same
                    // modes.
                    string sectionDeflection = ResultHelper.CreateTextSectionResult(strListDeflectionOrTorque,
                        tempRelativeModeDeflectionOrTorque,
                        startIndex, endIndex, "F0");
                    TextResultBlock deflectionResultBlock = new TextResultBlock
                    {
                        Title = sectionDeflection.Trim()
                    };

                    StringBuilder contentStringBuilder = new StringBuilder();
                    string deflectionContent = ResultHelper.CreateTextSectionResult(strListNF, criteria, startIndex,
                        endIndex, "F2");
                    contentStringBuilder.Append(deflectionContent.TrimEnd());
                    deflectionResultBlock.Content = contentStringBuilder.ToString();
                    resultlist.Add(deflectionResultBlock);

                    TextResultBlock deflectionResultDesBlock = new TextResultBlock
                    {
                        Title = dataDescription.TrimEnd()
                    };

                    StringBuilder desStringBuilder = new StringBuilder();
                    string deflectionDesContent = ResultHelper.CreateTextSectionResult(
                        strListDeflectionOrTorqueDes,
                        tempRelativeModeDeflectionOrTorqueData,
                        startIndex,
                        endIndex, "E4");
                    desStringBuilder.AppendLine(deflectionDesContent.TrimEnd());
                    deflectionResultDesBlock.Content = desStringBuilder.ToString();
                    resultlist.Add(deflectionResultDesBlock);
                }
            }

            return resultlist;
        }

        /// <summary>
        /// Filters elementList and the per-mode data together. An inertia stays unless
        /// TvcDataModelHelper marks it as a viscous damper ring. A stiffness stays unless it is a
        /// viscous DamperStiffness. Elements of any other kind are dropped. Column i of each mode
        /// row must belong to elementList[i]. For example, elements [mass, ring, shaft] with 2
        /// modes keep columns 0 and 2 of both rows.
        /// </summary>
        public void RemoveViscousDamperRing(IList<Element> elementList,
            List<List<double>> relativeDeflectionOrTorqueData, int numberOfOrders,
            out List<Element> newElementList,
            out List<List<double>> relativeModeShapes
        )
        {
            newElementList = new List<Element>();
            relativeModeShapes = new List<List<double>>();
            // One output row per mode is created first, so the filtering loop can append each kept
            // column to every row.
            for (int j = 0; j < numberOfOrders; j++)
            {
                List<double> temp = new List<double>();
                relativeModeShapes.Add(temp);
            }

            for (int i = 0; i < elementList.Count; i++)
            {
                if (elementList[i] is Inertia)
                {
                    Inertia inertia = elementList[i] as Inertia;
                    if (!TvcDataModelHelper.IsViscousDamperRing(TvcDataModel.Current, inertia))
                    {
                        newElementList.Add(inertia);
                        for (int k = 0; k < numberOfOrders; k++)
                        {
                            relativeModeShapes[k].Add(relativeDeflectionOrTorqueData[k][i]);
                        }
                    }
                }
                else if (elementList[i] is Stiffness)
                {
                    if (elementList[i] is DamperStiffness)
                    {
                        if ((elementList[i] as DamperStiffness).Type != DamperStiffnessType.Viscous)
                        {
                            newElementList.Add(elementList[i]);
                            for (int k = 0; k < numberOfOrders; k++)
                            {
                                relativeModeShapes[k].Add(relativeDeflectionOrTorqueData[k][i]);
                            }
                        }
                    }
                    else
                    {
                        newElementList.Add(elementList[i]);
                        for (int k = 0; k < numberOfOrders; k++)
                        {
                            relativeModeShapes[k].Add(relativeDeflectionOrTorqueData[k][i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a single message block when the load case has no ice excitation file. Otherwise
        /// the SI reader is used when the ice data has ten speed ratios or the model uses SI units.
        /// The US reader, which converts columns, is used only when neither holds.
        /// </summary>
        protected List<TextResultBlock> GetIceExcitationDataResult(string iceExcitationDataPath,
            LoadCase currentLoadCase, string iceClassNotation)
        {
            if (iceExcitationDataPath == null)
            {
                List<TextResultBlock> missIce = new List<TextResultBlock>();
                TextResultBlock miss = new TextResultBlock
                {
                    Content = "Ice class excitation is not defined for current load case."
                };
                missIce.Add(miss);
                return missIce;
            }

            if (currentLoadCase.LoadCaseIce.HasTenSpeedRatios || TvcDataModel.Current.UnitSystem.IsSiUnit)
            {
                return GetRawTextSI(iceExcitationDataPath, currentLoadCase, iceClassNotation);
            }
            else
            {
                return GetRawTextUS(iceExcitationDataPath, currentLoadCase, iceClassNotation);
            }
        }

        /// <summary>
        /// These three helpers read result text files with fixed names through GetRawTextResult.
        /// </summary>
        protected List<TextResultBlock> GetLoadCaseSettingResult()
        {
            return GetRawTextResult("LoadCaseSetting.txt");
        }

        protected List<TextResultBlock> GetOverviewResult()
        {
            return GetRawTextResult("Overview.txt");
        }

        protected List<TextResultBlock> GetAllowableTimePassingRsrResult()
        {
            return GetRawTextResult("AllowableTimePassingBSR.txt");
        }

        /// <summary>
        /// Resolves the mode and load case from Context again on each call, so it follows the
        /// current selection even if the cached binary arrays do not. Only LoadCaseSetting.txt is
        /// converted to US units, and only when the model does not use SI units. Every other file
        /// is returned as stored.
        /// </summary>
        protected List<TextResultBlock> GetRawTextResult(string fileName)
        {
            int omIdx;
            int loadcaseIdx;
            GetLoadCaseIndex(Context, out omIdx, out loadcaseIdx);

            string resultPath = Path.Combine(ResultHelper.GetResultFolder(ResultFolder, omIdx, loadcaseIdx, 0),
                fileName);
            if (fileName == "LoadCaseSetting.txt" && !TvcDataModel.Current.UnitSystem.IsSiUnit)
            {
                return GetRawTextUS(resultPath);
            }

            return GetRawTextSI(resultPath);
        }

        /// <summary>
        /// Reads the whole file, replaces "Tmax" with "Qmax" in the text, and returns it as one
        /// block after any ice header from StringBuilderWithIceSteadyStateWarningCheck. A missing
        /// file gives an empty list.
        /// </summary>
        List<TextResultBlock> GetRawTextSI(string loadCaseFileName, LoadCase loadCaseForIceClass = null,
            string iceClassNotation = null)
        {
            List<TextResultBlock> result = new List<TextResultBlock>();
            if (File.Exists(loadCaseFileName))
            {
                using (StreamReader sr = new StreamReader(loadCaseFileName, Encoding.Default))
                {
                    string[] pstrLine = sr.ReadToEnd()
                        .Replace("Tmax", "Qmax")
                        .Split(new[] {Environment.NewLine}, StringSplitOptions.None);

                    TextResultBlock textResultBlock = new TextResultBlock();
                    StringBuilder sb = StringBuilderWithIceSteadyStateWarningCheck(loadCaseFileName, loadCaseForIceClass,
                        iceClassNotation);
                    // The last piece of the split text is skipped. When the file ends with a
                    // newline, that piece is the empty text after it.
                    for (int i = 0; i < pstrLine.Length - 1; i++)
                    {
                        sb.AppendLine(pstrLine[i]);
                    }

                    textResultBlock.Content = sb.ToString();
                    result.Add(textResultBlock);
                }
            }

            return result;
        }

        /// <summary>
        /// Rewrites a result text from SI into US units in two passes. The first pass finds each
        /// known block header, records where the block starts and replaces its unit header lines.
        /// The second pass copies the text before the first block unchanged. For each block it then
        /// copies the header lines and reparses the numeric rows, scaling chosen columns by the
        /// ratio of the matching SI and US unit constants. Returns an empty list when the file is
        /// missing or the model uses SI units.
        /// </summary>
        public List<TextResultBlock> GetRawTextUS(string loadCaseFileName, LoadCase loadCaseForIceClass = null,
            string iceClassNotation = null)
        {
            List<TextResultBlock> result = new List<TextResultBlock>();
            if (File.Exists(loadCaseFileName) && !TvcDataModel.Current.UnitSystem.IsSiUnit)
            {
                using (StreamReader sr = new StreamReader(loadCaseFileName, Encoding.Default))
                {
                    var strLines = sr.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                    TextResultBlock textResultBlock = new TextResultBlock();
                    StringBuilder sb = StringBuilderWithIceSteadyStateWarningCheck(loadCaseFileName, loadCaseForIceClass, iceClassNotation);

                    // Base column width for reformatted numbers. Each block type pads to this
                    // width or a few characters more, so the numbers stay under the rewritten
                    // headers.
                    int columnWidth = 10;
                    // Keys combine a block type and its line number, so they never repeat. Values
                    // are the lines where copying of each block starts. The second pass reads Keys
                    // and Values as two separate lists and assumes both come back in insertion
                    // order.
                    Dictionary<string, int> blockDic = new Dictionary<string, int>();
                    for (int i = 0; i < strLines.Length - 1; i++)
                    {
                        // These are substring tests made in this order, so a line that contains
                        // several of the words is handled as the first type that matches.
                        if (strLines[i].Contains("Diesel"))
                        {
                            string dieselHeader = "Diesel" + i;
                            blockDic.Add(dieselHeader, i);
                            // A diesel block keeps its own title line; only the line two below it
                            // is replaced with US labels for power per cylinder and pressure.
                            strLines[i + 2] = "         [rpm]  [horsepower/cyl]           [PoundPerSquareInch]      ";
                        }
                        else if (strLines[i].Contains("Propeller information"))
                        {
                            string propellerHeader = "Propeller" + i;
                            // A propeller block starts one line above its title, and the title
                            // plus the next three lines are replaced in full. The title therefore
                            // cannot be the first line of the file.
                            blockDic.Add(propellerHeader, i - 1);
                            strLines[i] = "                              Propeller information";
                            strLines[i + 1] = "Case  Engine speed  Blade freq.   Power     Damping";
                            strLines[i + 2] = "            [rpm]     [min-1]      [hP] [lbf*s*inch/rad]";
                            strLines[i + 3] = "---------------------------------------------------";
                        }
                        else if (strLines[i].Contains("Propeller excitation"))
                        {
                            string propellerHeader = "Propeller" + i;
                            blockDic.Add(propellerHeader, i - 1);
                            strLines[i] =
                                "                                                        Propeller excitation";
                            strLines[i + 1] =
                                "Case  Engine speed  Blade freq.   Power     Damping    1st order    2nd order";
                            strLines[i + 2] =
                                "            [rpm]     [min-1]      [hP] [lbf*s*inch/rad] [lbf*in]   [lbf*in]";
                            strLines[i + 3] =
                                "----------------------------------------------------------------------------";
                        }
                        else if (strLines[i].Contains("Propeller Ice Excitation"))
                        {
                            string propellerHeader = "IceExcitation" + i;
                            blockDic.Add(propellerHeader, i);
                            strLines[i] = "Propeller Ice Excitation Harmonic components - All units in [lbf*in]";
                        }
                        else if (strLines[i].Contains("Linear coupling") || strLines[i].Contains("Progressive coupling"))
                        {
                            string couplingHeader = "Coupling" + i;
                            blockDic.Add(couplingHeader, i);
                            strLines[i + 2] = "              [rpm]     [in-lbf/rad]   [lbf*s*inch/rad]";
                        }
                        else if (strLines[i].Contains("Electric motor"))
                        {
                            string couplingHeader = "Motor" + i;
                            blockDic.Add(couplingHeader, i);
                            strLines[i + 2] = "              [rpm]           [hp]";
                        }
                        else if (strLines[i].Contains("Generator"))
                        {
                            string generatorHeader = "Generator" + i;
                            blockDic.Add(generatorHeader, i);
                            strLines[i + 2] = "              [rpm]           [hp]";
                        }
                        else if (strLines[i].Contains("Gas turbine") || strLines[i].Contains("Steam turbine"))
                        {
                            string turbineHeader = "Turbine" + i;
                            blockDic.Add(turbineHeader, i);
                            strLines[i + 2] = "              [rpm]           [hp]";
                        }
                        else if (strLines[i].Contains("Viscous damper") || strLines[i].Contains("Steel spring damper") ||
                                 strLines[i].Contains("Rubber damper"))
                        {
                            string turbineHeader = "Damper" + i;
                            blockDic.Add(turbineHeader, i);
                            strLines[i + 2] = "              [rpm]     [in-lbf/rad]   [lbf*s*inch/rad]";
                        }
                    }

                    // ints[0] is the start of the first recognised block; everything before it is
                    // copied as is. This indexing needs at least one recognised block.
                    List<string> strings = blockDic.Keys.ToList();
                    List<int> ints = blockDic.Values.ToList();
                    for (int i = 0; i < ints[0]; i++)
                    {
                        sb.AppendLine(strLines[i]);
                    }

                    for (int j = 0; j < blockDic.Count; j++)
                    {
                        var startIndex = ints[j];
                        // A block runs to the line before the next block's start. The last block
                        // runs to the final piece of the split text.
                        var endIndex = j != blockDic.Count - 1 ? ints[j + 1] - 1 : strLines.Count() - 1;

                        if (strings[j].Contains("Diesel"))
                        {
                            // Diesel blocks: four header lines are copied. In each row, the case
                            // number and speed stay as they are. Column 2 (power per cylinder) is
                            // scaled by the kW/hP ratio, and each later column by the bar/psi
                            // ratio.
                            for (int i = startIndex; i < startIndex + 4; i++)
                            {
                                sb.AppendLine(strLines[i]);
                            }

                            // Rows stop one line before endIndex, so the line just before the next
                            // block is neither copied nor parsed.
                            for (int i = startIndex + 4; i < endIndex; i++)
                            {
                                var tempstrs = strLines[i].Trim().FormatLine().Split(' ');
                                var temp = new double[tempstrs.Count()];
                                // tempstrs2 is the same array as tempstrs, not a copy. Columns
                                // that are not reformatted below keep their original text.
                                string[] tempstrs2 = tempstrs;
                                string tempString2 = "";
                                for (int k = 0; k < tempstrs.Count(); k++)
                                {
                                    temp[k] = Convert.ToDouble(tempstrs[k]);
                                }

                                // Column 2 is the value the rewritten header labels horsepower per
                                // cylinder; columns 3 and up are all scaled as pressures.
                                temp[2] = temp[2] * (RateOfEnergy.kW / RateOfEnergy.hP);
                                for (int k = 3; k < temp.Count(); k++)
                                {
                                    temp[k] = temp[k] * (Pressure.Bar / Pressure.PoundPerSquareInch);
                                }

                                tempstrs2[0] = temp[0].ToString().PadLeft(4);
                                for (int k = 1; k < temp.Count(); k++)
                                {
                                    tempstrs2[k] = temp[k].ToString("F1").PadLeft(columnWidth);
                                }

                                for (int j1 = 0; j1 < tempstrs2.Count(); j1++)
                                {
                                    tempString2 = tempString2 + tempstrs2[j1];
                                }

                                sb.AppendLine(tempString2);
                            }

                            sb.AppendLine();
                        }
                        else if (strings[j].Contains("Propeller"))
                        {
                            // Propeller blocks: five lines are copied because the block starts one
                            // line above its title. In each row, column 3 is power, column 4
                            // damping and columns 5 onward order torques, each scaled by its own
                            // unit ratio.
                            for (int i = startIndex; i < startIndex + 5; i++)
                            {
                                sb.AppendLine(strLines[i]);
                            }

                            for (int i = startIndex + 5; i < endIndex; i++)
                            {
                                var tempstrs = strLines[i].Trim().FormatLine().Split(' ');
                                var temp = new double[tempstrs.Count()];
                                string[] tempstrs2 = tempstrs;
                                string tempString2 = "";
                                for (int k = 0; k < tempstrs.Count(); k++)
                                {
                                    temp[k] = Convert.ToDouble(tempstrs[k]);
                                }

                                temp[3] = temp[3] * (RateOfEnergy.kW / RateOfEnergy.hP);
                                temp[4] = temp[4] * (TvcDamping.N_s_m_per_rad /
                                          TvcDamping.lbf_s_inch_per_rad);

                                for (int m = 5; m < temp.Count(); m++)
                                {
                                    temp[m] = temp[m] * (MomentOfForce.NewtonMeter / MomentOfForce.PoundforceInch);
                                }

                                tempstrs2[0] = temp[0].ToString().PadLeft(4);
                                // Columns 1 to 3 are printed with one decimal, and columns from 4
                                // on in exponent form with three digits. All are padded to 12
                                // characters.
                                for (int k = 1; k < 4; k++)
                                {
                                    tempstrs2[k] = temp[k].ToString("F1").PadLeft(columnWidth + 2);
                                }

                                for (int k = 4; k < temp.Count(); k++)
                                {
                                    tempstrs2[k] = (temp[k]).ToString("E3").PadLeft(columnWidth + 2);
                                }

                                for (int j1 = 0; j1 < tempstrs2.Count(); j1++)
                                {
                                    tempString2 = tempString2 + tempstrs2[j1];
                                }

                                sb.AppendLine(tempString2);
                            }

                            sb.AppendLine();
                        }
                        else if (strings[j].Contains("IceExcitation"))
                        {
                            // An ice excitation block has a fixed shape. It has five header lines,
                            // one numeric row, one copied line, a second numeric row, and four
                            // more copied lines. Two tables of rows follow, each introduced by
                            // four copied lines.
                            for (int i = startIndex; i < startIndex + 5; i++)
                            {
                                sb.AppendLine(strLines[i]);
                            }

                            // In the first numeric row every column, the first included, is
                            // converted as a torque and printed without decimals; the first column
                            // gets double width.
                            var tempstrs = strLines[startIndex + 5].Trim().FormatLine().Split(' ');
                            var temp = new double[tempstrs.Count()];
                            string[] tempstrs2 = tempstrs;
                            string tempString2 = "";
                            for (int k = 0; k < tempstrs.Count(); k++)
                            {
                                temp[k] = Convert.ToDouble(tempstrs[k]);
                            }

                            // This value is replaced inside the loop below when k is 0.
                            tempstrs2[0] = temp[0].ToString("F0").PadLeft(columnWidth + 2);
                            for (int k = 0; k < tempstrs.Count(); k++)
                            {
                                if (k == 0)
                                {
                                    temp[0] = temp[0] * (MomentOfForce.NewtonMeter / MomentOfForce.PoundforceInch);
                                    tempstrs2[0] = temp[0].ToString("F0").PadLeft((columnWidth + 2) * 2);
                                }
                                else
                                {
                                    temp[k] = temp[k] * (MomentOfForce.NewtonMeter / MomentOfForce.PoundforceInch);
                                    tempstrs2[k] = temp[k].ToString("F0").PadLeft(columnWidth + 2);
                                }
                            }

                            for (int j1 = 0; j1 < tempstrs2.Count(); j1++)
                            {
                                tempString2 = tempString2 + tempstrs2[j1];
                            }

                            sb.AppendLine(tempString2);

                            sb.AppendLine(strLines[startIndex + 6]);
                            var tempstrs3 = strLines[startIndex + 7].Trim().FormatLine().Split(' ');
                            var temp3 = new double[tempstrs3.Count()];
                            string[] tempstrs4 = tempstrs3;
                            string tempString3 = "";
                            for (int k = 0; k < tempstrs3.Count(); k++)
                            {
                                temp3[k] = Convert.ToDouble(tempstrs3[k]);
                            }

                            tempstrs4[0] = temp3[0].ToString("F0").PadLeft(columnWidth + 2);
                            for (int k = 1; k < tempstrs3.Count(); k++)
                            {
                                temp3[k] = temp3[k] * (MomentOfForce.NewtonMeter / MomentOfForce.PoundforceInch);
                                tempstrs4[k] = temp3[k].ToString("F0").PadLeft(columnWidth + 2);
                            }

                            // In the second row the plain text of the first column replaces its F0
                            // form; only the columns after it are converted as torques.
                            tempstrs4[0] = temp3[0].ToString().PadLeft(columnWidth + 2);
                            for (int k = 0; k < tempstrs4.Count(); k++)
                            {
                                tempString3 = tempString3 + tempstrs4[k];
                            }

                            sb.AppendLine(tempString3);

                            for (int i = startIndex + 8; i < startIndex + 12; i++)
                            {
                                sb.AppendLine(strLines[i]);
                            }

                            // Splits the rows after the header lines into two tables. For example,
                            // endIndex 40 gives 12 + (40 - 16) / 2 = 24, using integer division.
                            var N0TBlockEndIndex = 12 + (endIndex - 12 - 4) / 2;
                            for (int i = startIndex + 12; i < N0TBlockEndIndex; i++) //1/2 no0*T
                            {
                                var tempstrs5 = strLines[i].Trim().FormatLine().Split(' ');
                                var temp5 = new double[tempstrs5.Count()];
                                string[] tempstrs6 = tempstrs5;
                                string tempString6 = "";
                                for (int k = 0; k < tempstrs5.Count(); k++)
                                {
                                    temp5[k] = Convert.ToDouble(tempstrs5[k]);
                                }

                                tempstrs6[0] = temp5[0].ToString("F0").PadLeft(columnWidth + 2);
                                for (int k = 1; k < tempstrs5.Count(); k++)
                                {
                                    temp5[k] = temp5[k] * (MomentOfForce.NewtonMeter / MomentOfForce.PoundforceInch);
                                    tempstrs6[k] = temp5[k].ToString("F0").PadLeft(columnWidth + 2);
                                }

                                tempstrs6[0] = temp5[0].ToString().PadLeft(columnWidth + 2);

                                for (int k = 0; k < tempstrs6.Count(); k++)
                                {
                                    tempString6 = tempString6 + tempstrs6[k];
                                }

                                sb.AppendLine(tempString6);
                            }

                            // The four lines before the second table are copied unchanged.
                            for (int i = N0TBlockEndIndex;
                                 i < N0TBlockEndIndex + 4;
                                 i++)
                            {
                                sb.AppendLine(strLines[i]);
                            }

                            // The second table stops two lines before endIndex, and nothing is
                            // appended after it.
                            for (int i = N0TBlockEndIndex + 4; i < endIndex - 2; i++) //1/2 no0*T
                            {
                                var tempstrs5 = strLines[i].Trim().FormatLine().Split(' ');
                                var temp5 = new double[tempstrs5.Count()];
                                string[] tempstrs6 = tempstrs5;
                                string tempString6 = "";
                                for (int k = 0; k < tempstrs5.Count(); k++)
                                {
                                    temp5[k] = Convert.ToDouble(tempstrs5[k]);
                                }

                                tempstrs6[0] = temp5[0].ToString("F0").PadLeft(columnWidth + 2);
                                for (int k = 1; k < tempstrs5.Count(); k++)
                                {
                                    temp5[k] = temp5[k] * (MomentOfForce.NewtonMeter / MomentOfForce.PoundforceInch);
                                    tempstrs6[k] = temp5[k].ToString("F0").PadLeft(columnWidth + 2);
                                }

                                tempstrs6[0] = temp5[0].ToString().PadLeft(columnWidth + 2);

                                for (int k = 0; k < tempstrs6.Count(); k++)
                                {
                                    tempString6 = tempString6 + tempstrs6[k];
                                }

                                sb.AppendLine(tempString6);
                            }
                        }
                        else if (strings[j].Contains("Turbine") || strings[j].Contains("Motor") ||
                                 strings[j].Contains("Generator"))
                        {
                            // Turbine, motor and generator blocks: column 2 is power, converted to
                            // horsepower. Only columns 1 and 2 are reformatted, padded to 15
                            // characters.
                            for (int i = startIndex; i < startIndex + 4; i++)
                            {
                                sb.AppendLine(strLines[i]);
                            }

                            for (int i = startIndex + 4; i < endIndex; i++)
                            {
                                var tempstrs = strLines[i].Trim().FormatLine().Split(' ');
                                var temp = new double[tempstrs.Count()];
                                string[] tempstrs2 = tempstrs;
                                string tempString2 = "";
                                for (int k = 0; k < tempstrs.Count(); k++)
                                {
                                    temp[k] = Convert.ToDouble(tempstrs[k]);
                                }

                                temp[2] = temp[2] * (RateOfEnergy.kW / RateOfEnergy.hP);

                                tempstrs2[0] = temp[0].ToString().PadLeft(4);
                                for (int k = 1; k < 3; k++)
                                {
                                    tempstrs2[k] = temp[k].ToString("F1").PadLeft(columnWidth + 5);
                                }

                                for (int j1 = 0; j1 < tempstrs2.Count(); j1++)
                                {
                                    tempString2 = tempString2 + tempstrs2[j1];
                                }

                                sb.AppendLine(tempString2);
                            }

                            sb.AppendLine();
                        }
                        else if (strings[j].Contains("Coupling") || strings[j].Contains("Damper"))
                        {
                            // Coupling and damper blocks: column 2 is stiffness and column 3
                            // damping, each scaled by its unit ratio and printed in exponent form.
                            // The speed in column 1 keeps one decimal.
                            for (int i = startIndex; i < startIndex + 4; i++)
                            {
                                sb.AppendLine(strLines[i]);
                            }

                            for (int i = startIndex + 4; i < endIndex; i++)
                            {
                                var tempstrs = strLines[i].Trim().FormatLine().Split(' ');
                                var temp = new double[tempstrs.Count()];
                                string[] tempstrs2 = tempstrs;
                                string tempString2 = "";
                                for (int k = 0; k < tempstrs.Count(); k++)
                                {
                                    temp[k] = Convert.ToDouble(tempstrs[k]);
                                }

                                temp[2] = temp[2] * (RotationalStiffness.NewtonMeterPerRadian /
                                          RotationalStiffness.InchPoundForcePerRadian);
                                temp[3] = temp[3] * (TvcDamping.N_s_m_per_rad /
                                          TvcDamping.lbf_s_inch_per_rad);

                                tempstrs2[0] = temp[0].ToString().PadLeft(4);
                                tempstrs2[1] = temp[1].ToString("F1").PadLeft(columnWidth + 5);
                                for (int k = 2; k < 4; k++)
                                {
                                    tempstrs2[k] = (temp[k]).ToString("E3").PadLeft(columnWidth + 6);
                                }

                                for (int j1 = 0; j1 < tempstrs2.Count(); j1++)
                                {
                                    tempString2 = tempString2 + tempstrs2[j1];
                                }

                                sb.AppendLine(tempString2);
                            }

                            sb.AppendLine();
                        }
                    }

                    textResultBlock.Content = sb.ToString();
                    result.Add(textResultBlock);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the text that comes before an ice excitation listing. It returns an empty builder
        /// when no load case is given, and also for LoadCaseSetting.txt and Overview.txt. Otherwise
        /// it writes three blank lines, then the ice class notation, excitation pattern and blade
        /// count. After these come the excitation coefficients, the Qmax method and bollard value,
        /// and the bollard and MCR speeds. For the table methods it also writes the excitation
        /// formula.
        /// </summary>
        StringBuilder StringBuilderWithIceSteadyStateWarningCheck(string filePath, LoadCase loadCaseForIceClass,
            string iceClassNotation)
        {
            // Labels are padded to 35 characters so that all values start in the same column.
            const int padRightLength = 35;
            StringBuilder sb = new StringBuilder();
            if (loadCaseForIceClass == null)
            {
                return sb;
            }

            if (!filePath.Contains("LoadCaseSetting.txt") && !filePath.Contains("Overview.txt"))
            {
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("Ice class notation:".PadRight(padRightLength) + iceClassNotation);
                sb.AppendLine("Ice excitation pattern:".PadRight(padRightLength) +
                              loadCaseForIceClass.LoadCaseIce.IceExcitationPattern);
                sb.AppendLine("Blade Number Z:".PadRight(padRightLength) +
                              loadCaseForIceClass.LoadCaseIce.IceCommonDataLC.NoOfBlades);

                double cq = loadCaseForIceClass.LoadCaseIce.Cq;
                Angle alphai = loadCaseForIceClass.LoadCaseIce.Alphai;
                double cq0 =
                    loadCaseForIceClass.LoadCaseIce.IceCommonDataLC.Cq0;
                double cq1 =
                    loadCaseForIceClass.LoadCaseIce.IceCommonDataLC.Cq1;
                double cq2 =
                    loadCaseForIceClass.LoadCaseIce.IceCommonDataLC.Cq2;
                double alpha1 =
                    loadCaseForIceClass.LoadCaseIce.IceCommonDataLC.Alpha1;
                double alpha2 =
                    loadCaseForIceClass.LoadCaseIce.IceCommonDataLC.Alpha2;
                TvcUnitSystem tvcUnitSystem = TvcDataModel.Current.UnitSystem;
                var tmaxMethods = loadCaseForIceClass.LoadCaseIce.TmaxMethods;
                // The two table-based Qmax methods print the five table coefficients and E0. Any
                // other method prints the single Cq and Alphai, with Alphai in the model's display
                // unit.
                if (tmaxMethods == "Use excitation coefficient table - Qmax is constant" ||
                    tmaxMethods == "Use excitation coefficient table - Qmax changes")
                {
                    sb.AppendLine("Cq0:".PadRight(padRightLength) + cq0.ToString("F2"));
                    sb.AppendLine("Cq1:".PadRight(padRightLength) + cq1.ToString("F2"));
                    sb.AppendLine("Cq2:".PadRight(padRightLength) + cq2.ToString("F2"));
                    sb.AppendLine("Alpha1:".PadRight(padRightLength) + alpha1.ToString("F1") + " deg");
                    sb.AppendLine("Alpha2:".PadRight(padRightLength) + alpha2.ToString("F1") + " deg");
                    sb.AppendLine("E0:".PadRight(padRightLength) +
                                  loadCaseForIceClass.LoadCaseIce.IceCommonDataLC.E0Default);
                }
                else
                {
                    sb.AppendLine("Cq:".PadRight(padRightLength) + cq.ToString("F2"));
                    sb.AppendLine("Alphai:".PadRight(padRightLength) +
                                  tvcUnitSystem.GetFullUnitName(alphai, "F1"));
                }

                sb.AppendLine("Qmax methodology:".PadRight(padRightLength) + tmaxMethods);
                sb.AppendLine("Qmax_bollardSpeed:".PadRight(padRightLength) +
                              loadCaseForIceClass.LoadCaseIce.TmaxbollardSpeed.ToString("F0") + " Nm");
                double bollardSpeed = 0.0;
                double norminalSpeed = 0.0;

                // The speeds come from the first propeller that Utility.IsIceClass accepts. With
                // none, both stay 0 and print as 0.0.
                var propellers = TvcDataModel.Current.GetElements<Propeller>();
                foreach (Propeller propeller in propellers)
                {
                    if (Utility.IsIceClass(propeller))
                    {
                        bollardSpeed = propeller.SpeedBollardCondition.Amount;
                        norminalSpeed = propeller.SpeedMCR.Amount;
                        break;
                    }
                }

                sb.AppendLine("Bollard Speed:".PadRight(padRightLength) + bollardSpeed.ToString("F1") + " RPM");
                sb.AppendLine("MCR Speed:".PadRight(padRightLength) + norminalSpeed.ToString("F1") + " RPM");
                sb.AppendLine();
                sb.AppendLine("Speed ratio 1.0 refers to MCR speed");
                sb.AppendLine();
                if (tmaxMethods == "Use excitation coefficient table - Qmax is constant" ||
                    tmaxMethods == "Use excitation coefficient table - Qmax changes")
                {
                    sb.AppendLine("Ice torque excitation:");
                    sb.AppendLine("QF(φ)=Qmax*(Cq0+Cq1*sin(Z*E0*φ + Alpha1) + Cq2*sin(2*Z*E0*φ + Alpha2) [Nm]");
                    sb.AppendLine("Convert the ice torque excitation into Harmonic Components:");
                    sb.AppendLine();
                }
            }

            return sb;
        }


        /// <summary>
        /// Reads the diesel, propeller, generator, motor and speed counts from SystemInfo and
        /// passes them with the four arrays to ResultHelper. Through ref, the helper may replace
        /// any of the arrays.
        /// </summary>
        protected void PostProcessingSingleOrderResults(ref double[] singleOrderDiesel,
            ref double[] singleOrderPropeller
            ,
            ref double[] singleOrderGenerator, ref double[] singleOrderElectricMotor)
        {
            int diesels = GetDiesel();
            int propellers = GetPropeller();
            int generators = GetGenerator();
            int electricMotors = GetElectricMotor();
            int speeds = GetSpeed();

            ResultHelper.PostProcessingSingleOrderResults(diesels, propellers, generators, electricMotors, speeds,
                ref singleOrderDiesel, ref singleOrderPropeller, ref singleOrderGenerator, ref singleOrderElectricMotor);
        }

        /// <summary>
        /// Writes a text table of element results with up to seven element columns per section.
        /// Each value array is laid out as rows of listElement.Count values, with row i holding
        /// order i, so a value sits at i * listElement.Count + column. Each section prints optional
        /// PIce, propeller, generator, motor and diesel rows, then the synthesis row S. Every value
        /// is converted with Utility.GetDisplayValue and printed in exponent form.
        /// </summary>
        protected StringBuilder GetDeflectionVelocityAccelerationTorqueStress(IList<Element> listElement,
            string header,
            IList<string> dieselListHeader,
            IList<string> propellerListHeader,
            IList<string> generatorListHeader,
            IList<string> motorListHeader,
            double[] DieselValues, double[] PropellerValues, double[] GeneratorValues,
            double[] MotorValues, double[] synthesisValues, double[] synthesisPropellerIce, string unit,
            List<double> speedList = null)
        {
            StringBuilder sb = new StringBuilder();
            int startColumn = 0;

            // When a speed list is given, a diesel row is printed only if its header text equals
            // one of these speed strings. GetTorqueStressPowerlossSynthesis passes speeds as
            // diesel headers, so this picks which speed rows appear.
            List<string> speedListString = new List<string>();
            if (speedList != null)
            {
                speedListString = speedList.Select(speed => speed.ToString()).ToList();
            }

            sb.AppendLine(GetSepratorLine());
            ApendSynthesisPropellerGeneratorMotorHeader(sb, synthesisValues, propellerListHeader, generatorListHeader, motorListHeader);
            var dieselCount = dieselListHeader == null ? 0 : dieselListHeader.Count;
            var propellerCount = propellerListHeader == null ? 0 : propellerListHeader.Count;
            var generatorCount = generatorListHeader == null ? 0 : generatorListHeader.Count;
            var motorCount = motorListHeader == null ? 0 : motorListHeader.Count;

            while (startColumn < listElement.Count)
            {
                // The section label depends only on the first element: shaft numbers for a
                // stiffness list, mass numbers otherwise.
                if (listElement[0] is Stiffness)
                {
                    sb.AppendLine("".PadRight(13) + "SHAFT NUMBER");
                }
                else
                {
                    sb.AppendLine("".PadRight(13) + "MASS NUMBER");
                }

                // Seven columns per section; for example, 17 elements print as sections of 7, 7
                // and 3.
                int columnNumber = 7;
                if ((listElement.Count - startColumn) < 7)
                {
                    columnNumber = listElement.Count - startColumn;
                }

                sb.Append(header.PadRight(13));
                for (int j = 0; j < columnNumber; j++)
                {
                    sb.Append(listElement[startColumn + j].Index.ToString().PadRight(11));
                }

                sb.AppendLine();

                // The PIce row reads a single row of values, one per element, so its index is just
                // the column.
                if (synthesisPropellerIce != null)
                {
                    sb.Append("PIce".PadRight(13));
                    for (int j = 0; j < columnNumber; j++)
                    {
                        double currentValue = synthesisPropellerIce[startColumn + j];

                        //convert units
                        currentValue = Utility.GetDisplayValue(currentValue, unit);

                        sb.Append(currentValue.ToString("E3").PadRight(11));
                    }

                    sb.AppendLine();
                }

                for (int i = 0; i < propellerCount; i++)
                {
                    sb.Append(propellerListHeader[i].PadRight(13));
                    for (int j = 0; j < columnNumber; j++)
                    {
                        // Row i of the propeller array starts at i * listElement.Count, and
                        // startColumn + j picks the element in this section. The generator and
                        // motor rows below use the same layout.
                        double currentValue = PropellerValues[i * listElement.Count + startColumn + j];

                        //convert units
                        currentValue = Utility.GetDisplayValue(currentValue, unit);

                        sb.Append(currentValue.ToString("E3").PadRight(11));
                    }

                    sb.AppendLine();
                }

                for (int i = 0; i < generatorCount; i++)
                {
                    sb.Append(generatorListHeader[i].PadRight(13));
                    for (int j = 0; j < columnNumber; j++)
                    {
                        double currentValue = GeneratorValues[i * listElement.Count + startColumn + j];

                        //convert units
                        currentValue = Utility.GetDisplayValue(currentValue, unit);

                        sb.Append(currentValue.ToString("E3").PadRight(11));
                    }

                    sb.AppendLine();
                }

                for (int i = 0; i < motorCount; i++)
                {
                    sb.Append(motorListHeader[i].PadRight(13));
                    for (int j = 0; j < columnNumber; j++)
                    {
                        double currentValue = MotorValues[i * listElement.Count + startColumn + j];

                        //convert units
                        currentValue = Utility.GetDisplayValue(currentValue, unit);

                        sb.Append(currentValue.ToString("E3").PadRight(11));
                    }

                    sb.AppendLine();
                }

                // Diesel rows check the index against the array length and skip values past the
                // end, so a short array leaves a row with fewer columns.
                if (DieselValues.Length != 0)
                {
                    for (int i = 0; i < dieselCount; i++)
                    {
                        if (speedList == null || speedListString.Contains(dieselListHeader[i]))
                        {
                            sb.Append(dieselListHeader[i].PadRight(13));
                            for (int j = 0; j < columnNumber; j++)
                            {
                                int index = i * listElement.Count + startColumn + j;
                                if (index < DieselValues.Length)
                                {
                                    double currentValue = DieselValues[index];

                                    //convert units
                                    currentValue = Utility.GetDisplayValue(currentValue, unit);

                                    sb.Append(currentValue.ToString("E3").PadRight(11));
                                }
                            }

                            sb.AppendLine();
                        }
                    }
                }

                // The synthesis row is preceded by a blank line and reads one value per element,
                // like PIce.
                if (synthesisValues != null)
                {
                    sb.AppendLine();
                    sb.Append("S".PadRight(13));
                    for (int j = 0; j < columnNumber; j++)
                    {
                        double currentValue = synthesisValues[startColumn + j];

                        //convert units
                        currentValue = Utility.GetDisplayValue(currentValue, unit);

                        sb.Append(currentValue.ToString("E3").PadRight(11));
                    }

                    sb.AppendLine();
                }

                sb.AppendLine();
                sb.AppendLine();

                // Advancing by columnNumber ends the loop exactly after the last element.
                startColumn = startColumn + columnNumber;
            }

            return sb;
        }

        /// <summary>
        /// Writes the legend lines above the table. "P1/P2" is written only for exactly two
        /// propeller headers, and "PIce" only for exactly one. A final newline is added only when
        /// the synthesis or propeller legend was written.
        /// </summary>
        private void ApendSynthesisPropellerGeneratorMotorHeader(
            StringBuilder sb, double[] synthesisValues, IList<string> propellerlistHeader,
            IList<string> generatorListHeader, IList<string> motorListHeader)
        {
            if (synthesisValues != null && synthesisValues.Length != 0)
            {
                sb.Append("S: Synthesis");
            }

            if (propellerlistHeader != null && ( propellerlistHeader.Count == 2))
            {
                sb.AppendLine();
                sb.Append("P1/P2: Propeller orders");
            }

            if (propellerlistHeader != null && propellerlistHeader.Count == 1)
            {
                sb.AppendLine();
                sb.Append("PIce: Propeller ice order");
            }

            if (generatorListHeader != null && generatorListHeader.Count > 0)
            {
                sb.AppendLine();
                sb.Append("G1/G2/G3/G4: Generator orders");
            }

            if (motorListHeader != null && motorListHeader.Count > 0)
            {
                sb.AppendLine();
                sb.Append("E1/E2/E3/E4: Electric motor orders");
            }

            if ((synthesisValues != null && synthesisValues.Length != 0) ||
                (propellerlistHeader != null && propellerlistHeader.Count > 0))
            {
                sb.AppendLine();
            }
        }


        /// <summary>
        /// Looks up the selected load case through GetLoadCaseIndex and treats both indexes as
        /// 1-based positions in the model lists. Returns null when there are no operating modes,
        /// when the mode index is past the end of the list, or when that mode has no load cases.
        /// </summary>
        public static LoadCase GetCurrentLoadcase(IResultContext context)
        {
            int omIdx, lpIdx;
            GetLoadCaseIndex(context, out omIdx, out lpIdx);
            if (TvcDataModel.Current.Data.OperatingModes.Count == 0 ||
                omIdx >= TvcDataModel.Current.Data.OperatingModes.Count + 1 ||
                TvcDataModel.Current.Data.OperatingModes[omIdx - 1].LoadCaseList.Count == 0)
            {
                return null;
            }

            // Both indexes are turned into 0-based list positions by subtracting 1.
            return TvcDataModel.Current.Data.OperatingModes[omIdx - 1].LoadCaseList[lpIdx - 1];
        }


        /// <summary>
        /// The x axis unit is "[-]" when the selected mode plots against pitch ratio and "[%]" for
        /// the third and fifth LoadCaseSettings types. Otherwise it is "[rpm]". The pitch ratio
        /// check takes priority.
        /// </summary>
        protected static string GetXaxisUnit(IResultContext context)
        {
            LoadCase loadcase = GetCurrentLoadcase(context);
            string xUnit = "[rpm]";
            if (TvcDataModelHelper.IsUsePitchRatioForAxis(context.SelectedOperatingMode))
            {
                xUnit = "[-]";
            }
            else if (loadcase.Type == Utility.LoadCaseSettings[2] || loadcase.Type == Utility.LoadCaseSettings[4])
            {
                xUnit = "[%]";
            }

            return xUnit;
        }

        /// <summary>
        /// Since the seria on first order max values may covered each other in the chart, chek the first order values,
        /// using the result of its index to Highlight the series, the index range is in[0, yData.Count - 1]
        /// Get the top five values
        /// </summary>
        /// <param name="yData"></param>
        /// <returns></returns>
        protected static IList<int> GetTopFiveFromYData(List<List<double>> yData)
        {
            // Takes each series' maximum. List.Max throws on an empty inner list, so every series
            // needs at least one value.
            var max = new List<double>();
            foreach (var list in yData)
            {
                var maxValue = list.Max();
                max.Add(maxValue);
            }

            List<double> sortedList = new List<double>();
            foreach (var item in max)
            {
                sortedList.Add(item);
            }

            // For example, maxima [3, 9, 5] sort to [3, 5, 9]. The loop picks 9 at index 1, then 5
            // at index 2, then 3 at index 0, and returns [1, 2, 0]. With fewer than five series,
            // that many indexes are returned.
            sortedList.Sort();
            var returnValue = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                var index = sortedList.Count - i - 1;
                if (index < 0 || index >= sortedList.Count)
                {
                    break;
                }

                var value = sortedList[sortedList.Count - i - 1];
                var indexList = max.IndexOf(value);
                returnValue.Add(indexList);
                //Set the value was sorted to max, so the second sort is no error
                max[indexList] = max[max.Count - 1] - 1;
            }

            return returnValue;
        }

        /// <summary>
        /// Resolves 1-based operating mode and load case indexes, starting from 1 and 1. The mode
        /// is the selected one, or the first enabled mode when none is selected or the selected one
        /// has Index 0. The first selected load case value is a 0-based position in the enabled
        /// list, or in the time-domain list when the solver runs time domain only. That position is
        /// turned into the load case's Index. With no selected load case, the first enabled load
        /// case of the resolved mode is used.
        /// </summary>
        private static void GetLoadCaseIndex(IResultContext context, out int omIdx, out int loadcaseIdx)
        {
            omIdx = 1;
            loadcaseIdx = 1;
            if (context != null)
            {
                if (context.SelectedOperatingMode != null && context.SelectedOperatingMode.Index != 0)
                {
                    omIdx = context.SelectedOperatingMode.Index;
                }
                else if (TvcDataModel.Current != null)
                {
                    omIdx = TvcDataModel.Current.Data.EnabledOperatingModes[0].Index;
                }

                var keyList = context.SelectedLoadCases.Values.ToList();
                if (keyList.Count != 0)
                {
                    loadcaseIdx = keyList[0];
                    // A stored position past the end of the enabled list is reset. The selection
                    // is rewritten to key 0 with value 0, and position 1 is used. This changes
                    // Context.SelectedLoadCases for every later caller, including later Result
                    // objects.
                    if (loadcaseIdx >= context.SelectedOperatingMode.EnabledLoadCaseList.Count)
                    {
                        context.SelectedLoadCases.Remove(loadcaseIdx);
                        context.SelectedLoadCases.Add(0, 0);
                        loadcaseIdx = 1;
                    }

                    // In time-domain-only runs, a position past the end of the time-domain list
                    // also resets the selection, and the method returns 0 at once without mapping
                    // it to an Index.
                    if (TvcDataModel.Current.SolverCommCode == Solver.CommandCode.TimeDomainCalOnly &&
                        loadcaseIdx >= context.SelectedOperatingMode.EnabledLoadCaseTimeDomainList.Count)
                    {
                        context.SelectedLoadCases.Remove(loadcaseIdx);
                        context.SelectedLoadCases.Add(0, 0);
                        loadcaseIdx = 0;
                        return;
                    }

                    if (TvcDataModel.Current.SolverCommCode == Solver.CommandCode.TimeDomainCalOnly)
                    {
                        loadcaseIdx = context.SelectedOperatingMode.EnabledLoadCaseTimeDomainList[loadcaseIdx].Index;
                    }
                    else
                    {
                        loadcaseIdx = context.SelectedOperatingMode.EnabledLoadCaseList[loadcaseIdx].Index;
                    }
                }
                else if (TvcDataModel.Current != null && TvcDataModel.Current.Data != null)
                {
                    var oms = TvcDataModel.Current.Data.EnabledOperatingModes;
                    OperatingMode om = null;
                    foreach (var o in oms)
                    {
                        if (o.Index == omIdx)
                        {
                            om = o;
                            break;
                        }
                    }

                    if (om != null)
                    {
                        loadcaseIdx = om.EnabledLoadCaseList[0].Index;
                    }
                }
            }
        }

        /// <summary>
        /// Formats a synthesis array as a text table of shafts by speed. The number of speed points
        /// is the array length divided by the stiffness count; for example, 30 values over 3 shafts
        /// give 10 speeds. Each speed becomes one row labelled with its x value. When speedList is
        /// given, only rows whose label text appears in it are printed.
        /// </summary>
        protected StringBuilder GetTorqueStressPowerlossSynthesis(LoadCase loadcase, double[] synthesisTorque,
            string unit, List<double> speedList)
        {
            var listElement = TvcDataModel.Current.GetElements<Stiffness>();
            int totalSpeedOrder = synthesisTorque.Length / listElement.Count;
            List<string> speedListString = new List<string>();
            for (int i = 0; i < totalSpeedOrder; i++)
            {
                double currentXValue = 0;
                // The fifth LoadCaseSettings type labels rows with a percentage, 100 times
                // (MinPercent plus the step). Every other type uses MinSpeed plus the speed step.
                if (loadcase.Type == Utility.LoadCaseSettings[4])
                {
                    currentXValue = 100 * (loadcase.MinPercent + i * loadcase.StepValue);
                }
                else
                {
                    currentXValue = loadcase.MinSpeed + i * loadcase.StepSpeed;
                }

                speedListString.Add(currentXValue.ToString());
            }

            IList<Element> listElementOrder = TvcDataModel.Current.GetElements<Stiffness>();
            var header = GetHeader(loadcase);
            return GetDeflectionVelocityAccelerationTorqueStress(
                listElementOrder,
                header,
                speedListString,
                null,
                null,
                null,
                synthesisTorque,
                null, null, null,
                null, null, unit, speedList);
        }

        /// <summary>
        /// The same table for masses instead of shafts. The array length must be a multiple of the
        /// inertia count, and speed labels are computed the same way.
        /// </summary>
        protected StringBuilder GetDeflectionVelocityAccelerationSynthesis(LoadCase loadcase, double[] synthesis,
            string unit, List<double> speedList = null)
        {
            var listElement = TvcDataModel.Current.GetElements<Inertia>();
            int totalSpeedOrder = synthesis.Length / listElement.Count;
            List<string> speedListString = new List<string>();
            for (int i = 0; i < totalSpeedOrder; i++)
            {
                double currentXValue = loadcase.MinSpeed + i * loadcase.StepSpeed;
                if (loadcase.Type == Utility.LoadCaseSettings[4])
                {
                    currentXValue = 100 * (loadcase.MinPercent + i * loadcase.StepValue);
                }

                speedListString.Add(currentXValue.ToString());
            }

            IList<Element> listElementOrder = TvcDataModel.Current.GetElements<Inertia>();
            var header = GetHeader(loadcase);
            return GetDeflectionVelocityAccelerationTorqueStress(
                listElementOrder,
                header,
                speedListString,
                null,
                null,
                null,
                synthesis,
                null, null, null,
                null, null, unit, speedList);
        }

        /// <summary>
        /// Chooses the row header the same way GetXaxisUnit chooses the unit: pitch ratio first,
        /// then load percent for the third and fifth LoadCaseSettings types, else RPM.
        /// </summary>
        protected string GetHeader(LoadCase loadCase)
        {
            string header = "RPM";
            if (TvcDataModelHelper.IsUsePitchRatioForAxis(Context.SelectedOperatingMode))
            {
                header = "Pitch Ratio";
            }
            else if (loadCase.Type == Utility.LoadCaseSettings[2] || loadCase.Type == Utility.LoadCaseSettings[4])
            {
                header = "Load %";
            }

            return header;
        }

        /// <summary>
        /// Fills yData with one series per selected order for the first selected shaft, each series
        /// holding one value per speed. yData is addressed from index 0, so it must be empty on
        /// entry. Series come in this order: synthesis (sectionCount0 copies), PIce, propeller,
        /// diesel, generator, motor. Returns false when no shaft is selected or the first one is
        /// not in the stiffness list.
        /// </summary>
        protected bool GetTorqueStressPowerlossSynthesisChartData2(IList<int> selectedShafts,
            IList<string> listHeader1,
            double[] values1,
            IList<string> listHeader2,
            double[] values2,
            IList<string> listHeader3,
            double[] values3, IList<string> listHeader4,
            double[] values4,
            int sectionCount0, double[] synthesisTorque,
            int sectionPIceCount, // pice
            double[] synthesisPIce, string unit, ref List<List<double>> yData
        )
        {
            int sectionCount1 = listHeader1.Count;
            int sectionCount2 = listHeader2.Count;
            int sectionCount3 = listHeader3.Count;
            int sectionCount4 = listHeader4.Count;

            List<string> propellerlistHeader = new List<string>() {"P1", "P2"};
            // The diesel header list depends on ResultHelper.IsMainClass for the propeller and
            // diesel arrays. Its order sets the row of each diesel order inside a speed block.
            List<string> dieselListHeader =
                ResultHelper.CreateDieselHeader(ResultHelper.IsMainClass(values1, values2, 1,
                    1)); //Order “1” and “2” are for Main classification
            List<string> generatorListHeader = new List<string>() {"G1", "G2", "G3", "G4"};
            List<string> motorListHeader = new List<string>() {"E1", "E2", "E3", "E4"};

            //Get stiffness and shaft's index
            var listElement = TvcDataModel.Current.GetElements<Stiffness>();
            if (selectedShafts.Count == 0)
            {
                return false;
            }

            //get the selected one
            int indexSelected = -1;
            for (int i = 0; i < listElement.Count; i++)
            {
                if (listElement[i].Index == selectedShafts[0])
                {
                    indexSelected = i;
                    break;
                }
            }

            if (indexSelected == -1)
            {
                return false;
            }

            //Save number of orders
            int numberOfOrders = sectionCount1 + sectionCount2 + sectionCount3 + sectionCount4 + sectionCount0 +
                                 sectionPIceCount;
            // Saved so that GetXData can create one x series per order.
            NumberOfOrders = numberOfOrders;
            //total speed number
            int totalSpeedOrder = synthesisTorque.Length / listElement.Count;
            //Add n(norders) series
            for (int i = 0; i < numberOfOrders; i++)
            {
                yData.Add(new List<double>());
                //Every order has m(speeds) speed
                for (int j = 0; j < totalSpeedOrder; j++)
                {
                    yData[i].Add(0);
                }
            }

            //set data
            for (int k = 0; k < totalSpeedOrder; k++)
            {
                // Every synthesis series gets the same value for this shaft and speed, and each
                // PIce series likewise.
                for (int i = 0; i < sectionCount0; i++)
                {
                    //convert units
                    yData[i][k] = Utility.GetDisplayValue(synthesisTorque[k * listElement.Count + indexSelected], unit);
                }

                for (int i = 0; i < sectionPIceCount; i++)
                {
                    //convert units
                    yData[i + sectionCount0][k] =
                        Utility.GetDisplayValue(synthesisPIce[k * listElement.Count + indexSelected], unit);
                }

                for (int i = 0; i < sectionCount1; i++)
                {
                    //Get Index
                    int index1 = propellerlistHeader.IndexOf(listHeader1[i]);
                    // Propeller arrays hold two orders per speed. For example, 4 shafts, shaft
                    // position 1, order P2 and speed 3 read values1[3*4*2 + 4*1 + 1], which is
                    // values1[29].
                    yData[i + sectionCount0 + sectionPIceCount][k] = Utility.GetDisplayValue(
                        values1[k * listElement.Count * 2 + listElement.Count * index1 + indexSelected], unit);
                }

                for (int i = 0; i < sectionCount2; i++)
                {
                    //Get Index
                    int index1 = dieselListHeader.IndexOf(listHeader2[i]);
                    yData[i + sectionCount0 + sectionPIceCount + sectionCount1][k] = Utility.GetDisplayValue(
                        values2[dieselListHeader.Count * listElement.Count * k +
                                listElement.Count * index1 + indexSelected], unit);
                }

                for (int i = 0; i < sectionCount3; i++)
                {
                    //Get Index
                    int index1 = generatorListHeader.IndexOf(listHeader3[i]);
                    // Generator and motor arrays always hold four order rows per speed, however
                    // many of those orders are selected.
                    yData[i + sectionCount0 + sectionPIceCount + sectionCount1 + sectionCount2][k] =
                        Utility.GetDisplayValue(
                            values3[k * listElement.Count * 4 + listElement.Count * index1 + indexSelected], unit);
                }

                for (int i = 0; i < sectionCount4; i++)
                {
                    //Get Index
                    int index1 = motorListHeader.IndexOf(listHeader4[i]);
                    yData[i + sectionCount0 + sectionPIceCount + sectionCount1 + sectionCount2 + sectionCount3][k] =
                        Utility.GetDisplayValue(
                            values4[k * listElement.Count * 4 + listElement.Count * index1 + indexSelected], unit);
                }
            }

            return true;
        }

        /// <summary>
        /// Builds chart data with shafts as series and orders as x points at a single speed. Each
        /// selected shaft gets its values for sectionCount1 orders from values1, then sectionCount2
        /// orders from values2, then one synthesis value. yData and seriaName are replaced; nothing
        /// changes when no shaft is selected. The loop stops at the first selected index not found,
        /// so any shafts after it are left out.
        /// </summary>
        protected void GetTorqueStressPowerlossSynthesisChartData(IList<int> selectedShafts,
            int sectionCount1, double[] values1,
            int sectionCount2, double[] values2,
            double[] synthesisTorque, string unit, ref List<string> seriaName,
            ref List<List<double>> yData)
        {
            if (selectedShafts.Count == 0)
            {
                return;
            }

            //Get stiffness and shaft's index
            var listElement = TvcDataModel.Current.GetElements<Stiffness>();

            yData = new List<List<double>>();
            seriaName = new List<string>();
            for (int i = 0; i < selectedShafts.Count; i++)
            {
                int shaftIndexInList = -1;
                for (int j = 0; j < listElement.Count; j++)
                {
                    if (listElement[j].Index == selectedShafts[i])
                    {
                        shaftIndexInList = j;
                        break;
                    }
                }

                if (shaftIndexInList == -1)
                {
                    break;
                }

                yData.Add(new List<double>());
                seriaName.Add(listElement[shaftIndexInList].Index + "-" + listElement[shaftIndexInList].Description);
                for (int m = 0; m < sectionCount1; m++)
                {
                    // values1 has one row per order over all shafts, so order m of this shaft sits
                    // at m * listElement.Count + shaftIndexInList.
                    yData[i].Add(Utility.GetDisplayValue(values1[m * listElement.Count + shaftIndexInList],
                        unit)); //convert units
                }

                for (int m = 0; m < sectionCount2; m++)
                {
                    yData[i].Add(Utility.GetDisplayValue(values2[m * listElement.Count + shaftIndexInList],
                        unit)); //convert units
                }

                if (synthesisTorque != null)
                {
                    yData[i].Add(
                        Utility.GetDisplayValue(synthesisTorque[shaftIndexInList], unit)); //convert units
                }
            }
        }

        /// <summary>
        /// Does the same as the shaft version above, but for masses taken from the inertia list;
        /// the loop also stops at the first mass not found.
        /// </summary>
        protected void GetDeflectionVelocityAccelerationSynthesisChartData(IList<int> selectedMasses,
            int sectionCount1, double[] values1,
            int sectionCount2, double[] values2,
            double[] synthesis, string unit,
            ref List<string> seriaName, ref List<List<double>> yData)
        {
            if (selectedMasses.Count == 0)
            {
                return;
            }

            var listElement = TvcDataModel.Current.GetElements<Inertia>();

            yData = new List<List<double>>();
            seriaName = new List<string>();
            for (int i = 0; i < selectedMasses.Count; i++)
            {
                int shaftIndexInList = -1;
                for (int j = 0; j < listElement.Count; j++)
                {
                    if (listElement[j].Index == selectedMasses[i])
                    {
                        shaftIndexInList = j;
                        break;
                    }
                }

                if (shaftIndexInList == -1)
                {
                    break;
                }

                yData.Add(new List<double>());
                seriaName.Add(listElement[shaftIndexInList].Index + "-" + listElement[shaftIndexInList].Description);
                for (int m = 0; m < sectionCount1; m++)
                {
                    yData[i].Add(Utility.GetDisplayValue(values1[m * listElement.Count + shaftIndexInList],
                        unit)); //convert units
                }

                for (int m = 0; m < sectionCount2; m++)
                {
                    yData[i].Add(Utility.GetDisplayValue(values2[m * listElement.Count + shaftIndexInList],
                        unit)); //convert units
                }

                if (synthesis != null)
                {
                    yData[i].Add(Utility.GetDisplayValue(synthesis[shaftIndexInList], unit)); //convert units
                }
            }
        }

        /// <summary>
        /// Builds one series per selected generator, with one value per speed, from a synthesis
        /// array laid out in speed blocks of numberOfElements values. The generator is taken from
        /// position Index - 1 of the inertia list, so mass indexes must match list positions. By
        /// default a value is multiplied by the pole pairs and by 180/π. With isGeneratorTorque it
        /// is instead the synthesis value times the moment of inertia in kg·m².
        /// </summary>
        protected void GetResultsAtRotors(List<int> selectedGenerators, double[] synthesis, int numberOfElements,
            bool isGeneratorTorque, ref List<string> seriaName,
            ref List<List<double>> yData)
        {
            if (selectedGenerators.Count == 0)
            {
                return;
            }

            yData = new List<List<double>>();
            seriaName = new List<string>();
            string unit = isGeneratorTorque ? "[kN*m]" : Angle.DisplayUnit.GetDisplayUnitName();

            for (int i = 0; i < selectedGenerators.Count; i++)
            {
                var xAxisValues = new List<double>();

                var frequencyWound =
                    TvcDataModel.Current.GetElements<Inertia>()[selectedGenerators[i] - 1] as Generator;
                var numberofPoles = frequencyWound.PolePairs;
                var momentOfInertia = frequencyWound.MomentOfInertia.ConvertTo(MassMomentOfInertia
                    .KilogramMeterSquared); //moment of inertia is J, its unit is kg*m^2
                var generatorIndex = frequencyWound.Index;
                // Steps through the speed blocks. For example, 5 elements, generator Index 3 and
                // 20 values read positions 2, 7, 12 and 17.
                for (int j = 0; j < synthesis.Length; j += numberOfElements)
                {
                    double value =
                        synthesis[generatorIndex - 1 + j] * numberofPoles * 180 /
                        Math.PI;
                    if (isGeneratorTorque)
                    {
                        value = synthesis[generatorIndex - 1 + j] * momentOfInertia; //total moment
                    }

                    double displayValue = Utility.GetDisplayValue(value, unit);
                    xAxisValues.Add(displayValue);
                }

                yData.Add(xAxisValues);
                seriaName.Add(frequencyWound.Index + "-" + frequencyWound.Description);
            }
        }

        /// <summary>
        /// Builds one series per selected order for the first selected mass. Orders are sorted by
        /// name: P1 and P2 are propeller, G1–G4 generator and E1–E4 motor. "Synthesis" and "PIce"
        /// are single series, and any other name is a diesel order. Returns false for no load case,
        /// no selected mass, a mass not in the inertia list, or a value array too short for the
        /// offsets needed. yData must be empty on entry.
        /// </summary>
        protected bool GetAngularChartResult(IResultContext context, double[] propellerValues,
            double[] dieselValues, double[] generatorValues, double[] electricMotorValues,
            double[] synthesisValues, double[] synthesisPIce, string unit, ref List<List<double>> yData,
            ref List<string> seriaName)
        {
            List<string> listpHeader = new List<string>();
            List<string> listdHeader = new List<string>();
            List<string> listgHeader = new List<string>();
            List<string> listeHeader = new List<string>();
            int numberOfOrderS = 0; //if order S is selected, the value is 1 or it's 0
            int numberOfOrderP = 0; //if order PIce is selected, the value is 1 or it's 0

            //Get orders
            LoadCase loadcase = GetCurrentLoadcase(context);
            if (loadcase == null)
            {
                return false;
            }

            var listElement = TvcDataModel.Current.GetElements<Inertia>();
            var selectedMasses = context.SelectedMasses.Values.ToList();
            if (selectedMasses.Count == 0)
            {
                return false;
            }

            foreach (var orderItem in context.SelectedOrders.Values)
            {
                switch (orderItem)
                {
                    case "P1":
                    case "P2":
                        listpHeader.Add(orderItem);
                        break;
                    case "Synthesis":
                        numberOfOrderS = 1;
                        seriaName.Add("S");
                        break;
                    case "G1":
                    case "G2":
                    case "G3":
                    case "G4":
                        listgHeader.Add(orderItem);
                        break;
                    case "E1":
                    case "E2":
                    case "E3":
                    case "E4":
                        listeHeader.Add(orderItem);
                        break;
                    case "PIce":
                        numberOfOrderP = 1;
                        seriaName.Add("PIce");
                        break;
                    default:
                        listdHeader.Add(orderItem);
                        break;
                }
            }

            int pOrderCount = listpHeader.Count;
            int dOrderCount = listdHeader.Count;
            int gOrderCount = listgHeader.Count;
            int eOrderCount = listeHeader.Count;

            List<string> localListpHeader = new List<string>() {"P1", "P2"};
            List<string> localGeneratorListHeader = new List<string>() {"G1", "G2", "G3", "G4"};
            List<string> localMotorListHeader = new List<string>() {"E1", "E2", "E3", "E4"};
            List<string> localDesielListHeader =
                ResultHelper.CreateDieselHeader(ResultHelper.IsMainClass(propellerValues, dieselValues, 1,
                    1)); //Order “1” and “2” are for Main classification

            //get the selected one's index in list
            int indexSelected = -1;
            for (int j = 0; j < listElement.Count; j++)
            {
                if (listElement[j].Index == selectedMasses[0])
                {
                    indexSelected = j;
                    break;
                }
            }

            if (indexSelected == -1)
            {
                return false;
            }

            int numberOfOrders = pOrderCount + dOrderCount + gOrderCount + eOrderCount +
                                 numberOfOrderS + numberOfOrderP;
            NumberOfOrders = numberOfOrders;
            int totalSpeedOrder = loadcase.SpeedCount;
            //Add n(norders) series
            for (int i = 0; i < numberOfOrders; i++)
            {
                yData.Add(new List<double>());
                //Every order has m(speeds) speed
                for (int j = 0; j < totalSpeedOrder; j++)
                {
                    yData[i].Add(0);
                }
            }

            int index = 0;
            for (int j = 0; j < totalSpeedOrder; j++)
            {
                for (int i = 0; i < numberOfOrderS; i++)
                {
                    // Each read is preceded by a length check against the largest offset this
                    // order needs at the last speed, so a short array gives false rather than an
                    // exception.
                    if (synthesisValues.Length < (totalSpeedOrder - 1) * listElement.Count + indexSelected + 1)
                    {
                        return false;
                    }

                    yData[i][j] = Utility.GetDisplayValue(
                        synthesisValues[j * listElement.Count + indexSelected],
                        unit); //convert units
                }

                for (int i = 0; i < numberOfOrderP; i++)
                {
                    if (synthesisPIce.Length < (totalSpeedOrder - 1) * listElement.Count + indexSelected + 1)
                    {
                        return false;
                    }

                    yData[i + numberOfOrderS][j] = Utility.GetDisplayValue(
                        synthesisPIce[j * listElement.Count + indexSelected],
                        unit); //convert units
                }

                for (int i = 0; i < pOrderCount; i++)
                {
                    // Propeller, generator, motor and diesel arrays hold four values per element,
                    // and only the first of each group is read. For example, 3 masses, speed 2,
                    // order P2 and mass position 1 read 2*3*2*4 + 3*1*4 + 1*4 = 64.
                    if (propellerValues.Length <
                        (totalSpeedOrder - 1) * listElement.Count * 2 * 4 +
                        listElement.Count * (localListpHeader.Count - 1) * 4 + indexSelected * 4)
                    {
                        return false;
                    }

                    index = localListpHeader.IndexOf(listpHeader[i]);
                    yData[i + numberOfOrderS + numberOfOrderP][j] = Utility.GetDisplayValue(
                        propellerValues[j * listElement.Count * 2 * 4 + listElement.Count * index * 4 +
                                        indexSelected * 4], unit);
                }

                for (int i = 0; i < gOrderCount; i++)
                {
                    // Generator and motor arrays hold four order rows per speed, which sets the
                    // speed stride.
                    if (generatorValues.Length <
                        (totalSpeedOrder - 1) * listElement.Count * localGeneratorListHeader.Count * 4 +
                        listElement.Count * (localGeneratorListHeader.Count - 1) * 4 + indexSelected * 4)
                    {
                        return false;
                    }

                    index = localGeneratorListHeader.IndexOf(listgHeader[i]);
                    yData[i + numberOfOrderS + numberOfOrderP + pOrderCount][j] = Utility.GetDisplayValue(
                        generatorValues[
                            j * listElement.Count * localGeneratorListHeader.Count * 4 +
                            listElement.Count * index * 4 + indexSelected * 4], unit);
                }

                for (int i = 0; i < eOrderCount; i++)
                {
                    if (electricMotorValues.Length <
                        (totalSpeedOrder - 1) * listElement.Count * localMotorListHeader.Count * 4 +
                        listElement.Count * (localMotorListHeader.Count - 1) * 4 + indexSelected * 4)
                    {
                        return false;
                    }

                    index = localMotorListHeader.IndexOf(listeHeader[i]);
                    yData[i + numberOfOrderS + numberOfOrderP + pOrderCount + gOrderCount][j] =
                        Utility.GetDisplayValue(
                            electricMotorValues[
                                j * listElement.Count * localMotorListHeader.Count * 4 +
                                listElement.Count * index * 4 + indexSelected * 4], unit);
                }

                for (int i = 0; i < dOrderCount; i++)
                {
                    // The diesel stride per speed is the diesel header count times masses times 4.
                    if (dieselValues.Length <
                        localDesielListHeader.Count * listElement.Count * (totalSpeedOrder - 1) * 4 +
                        listElement.Count * (localDesielListHeader.Count - 1) * 4 + indexSelected * 4)
                    {
                        return false;
                    }

                    index = localDesielListHeader.IndexOf(listdHeader[i]);
                    yData[i + numberOfOrderS + numberOfOrderP + pOrderCount + gOrderCount + eOrderCount][j] = Utility
                        .GetDisplayValue(dieselValues[
                            localDesielListHeader.Count * listElement.Count * j * 4 +
                            listElement.Count * index * 4 + indexSelected * 4], unit);
                }
            }

            //Restores order names
            seriaName.AddRange(listpHeader.Select(item => item).ToList());
            // Names other than S and PIce are appended after the data is built: propeller, diesel,
            // generator, then motor.
            seriaName.AddRange(listdHeader.Select(item => item).ToList());
            seriaName.AddRange(listgHeader.Select(item => item).ToList());
            seriaName.AddRange(listeHeader.Select(item => item).ToList());
            return true;
        }

        /// <summary>
        /// Returns the x values to print, stepping by userDefinedSpeedStep in whole multiples of
        /// the load case step. The stop test uses the value from the previous pass, so the last
        /// value added can pass the maximum. For example, MinSpeed 100, MaxSpeed 200, StepSpeed 10
        /// and a user step of 50 give a step of 5 grid points and the values 100, 150, 200, 250.
        /// </summary>
        protected List<double> GetSpeedList(LoadCase loadcase, double userDefinedSpeedStep)
        {
            List<double> speedAtX = new List<double>();
            int nmbpw = 0;
            if (loadcase.Type == Utility.LoadCaseSettings[2] || loadcase.Type == Utility.LoadCaseSettings[4])
            {
                // Convert.ToInt32 rounds to the nearest integer, ties to even, so the user step
                // snaps to whole grid steps; for example, a step of 25 on a grid of 10 gives 2.
                int loadStep = Convert.ToInt32(userDefinedSpeedStep / (100 * loadcase.StepValue));
                double d = Math.Round(100 * loadcase.MinPercent);
                while (d <= loadcase.MaxPercent * 100)
                {
                    // Values are rounded to six decimals so that GetAngularTextResult can match
                    // them with Contains against x values it rounds the same way.
                    d = Math.Round(100 * (loadcase.MinPercent + nmbpw * loadStep * loadcase.StepValue), 6);
                    speedAtX.Add(d);
                    nmbpw++;
                }
            }
            else
            {
                int speedStep = Convert.ToInt32(userDefinedSpeedStep / loadcase.StepSpeed);
                double nmbp = loadcase.MinSpeed; // rpm
                while (nmbp <= loadcase.MaxSpeed)
                {
                    nmbp = Math.Round(loadcase.MinSpeed + nmbpw * speedStep * loadcase.StepSpeed, 6);
                    speedAtX.Add(nmbp);
                    nmbpw++;
                }
            }

            return speedAtX;
        }

        /// <summary>
        /// Builds a text table of angular results per mass, with three order columns per section
        /// and one row per speed listed by GetSpeedList. Columns are S, PIce if present, all diesel
        /// orders, P1/P2 unless the load case uses ice excitation, and G1–G4 and E1–E4 when their
        /// arrays hold data. listOrderNo tags each column with its kind. Values are printed in
        /// exponent form without conversion to display units.
        /// </summary>
        protected StringBuilder GetAngularTextResult(IResultContext context, LoadCase loadcase,
            double[] propellerValues, double[] dieselValues,
            double[] generatorValues, double[] electricMotorValues,
            double[] synthesisValues, double[] synthesisPIce)
        {
            List<double> speedAtX = GetSpeedList(loadcase, context.UserDefineSpeedStep);

            // Ice class needs both a non-zero excitation pattern on the load case and an ice class
            // in the model.
            bool isIceClass = loadcase.LoadCaseIce.IceExcitationPatternIndex != 0 && ResultHelper.IsDataModelhasIceClass();

            List<string> listdHeader = ResultHelper.CreateDieselHeader(false);
            List<string> listHeader = new List<string>();
            List<int> listOrderNo = new List<int>(); //1: synthesis, 2: propeller, 3: generator, 4: electric motor, 5: propeller ice
            listHeader.Add("S");
            listOrderNo.Add(1);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(GetSepratorLine());
            sb.AppendLine("S: Synthesis");

            if (synthesisPIce != null && synthesisPIce.Length != 0)
            {
                listHeader.Add("PIce");
                listOrderNo.Add(5);
                sb.AppendLine("PIce: Propeller ice order");
            }

            for (int j = 0; j < listdHeader.Count; j++)
            {
                listHeader.Add(listdHeader[j]);
                // Diesel columns are tagged with the diesel header count, which is the value the
                // diesel branch below tests for.
                listOrderNo.Add(listdHeader.Count);
            }

            if (propellerValues != null && propellerValues.Length != 0 && !isIceClass)
            {
                listHeader.Add("P1");
                listOrderNo.Add(2);
                listHeader.Add("P2");
                listOrderNo.Add(2);
                sb.AppendLine("P1/P2: Propeller orders");

            }

            

            if (generatorValues != null && generatorValues.Length != 0)
            {
                listHeader.Add("G1");
                listOrderNo.Add(3);
                listHeader.Add("G2");
                listOrderNo.Add(3);
                listHeader.Add("G3");
                listOrderNo.Add(3);
                listHeader.Add("G4");
                listOrderNo.Add(3);
                sb.AppendLine("G1/G2/G3/G4: Generator orders");
            }

            if (electricMotorValues != null && electricMotorValues.Length != 0)
            {
                listHeader.Add("E1");
                listOrderNo.Add(4);
                listHeader.Add("E2");
                listOrderNo.Add(4);
                listHeader.Add("E3");
                listOrderNo.Add(4);
                listHeader.Add("E4");
                listOrderNo.Add(4);
                sb.AppendLine("E1/E2/E3/E4: Electric motor orders");
            }

            int totalSpeedOrder = loadcase.SpeedCount;
            var listCount = listHeader.Count;
            // Sections of three columns each; for example, 11 columns give 4 sections.
            var loops = Math.Ceiling(listCount / 3d);

            IList<Element> listElement = TvcDataModel.Current.GetElements<Inertia>();
            int totalShaft = listElement.Count;
            int startIndex = 0;
            foreach (var shaft in listElement)
            {
                // The grouped arrays hold four values per mass, so this mass's offset inside an
                // order row is its position times 4.
                int pOrderCount = startIndex * 4;
                sb.AppendLine("\r\nMass Number " + shaft.Index + ":" + shaft.Name);
                sb.Append("                            " + "ORDER");
                int pIndex = 1;
                int dIndex = 1;
                int gIndex = 1;
                int eIndex = 1;
                int tempPIndex = 1;
                int tempEIndex = 1;
                int tempGIndex = 1;
                int rowCount = 0;
                int iceOrderOffset = 0;
                for (int i = 0; i < loops; i++)
                {
                    var strHeader = GetHeader(loadcase);
                    sb.Append(("\r\n" + strHeader).PadRight(14));
                    for (int m = i * 3; m < (i + 1) * 3; m++)
                    {
                        if (m < listCount)
                        {
                            sb.Append(listHeader[m].PadLeft(20));
                        }
                    }

                    for (int j = 0; j < totalSpeedOrder; j++)
                    {
                        // The x value is rounded the same way as in GetSpeedList so the Contains
                        // test can match; for example, 150.0000001 becomes 150.
                        double xValue = Math.Round(loadcase.MinSpeed + j * loadcase.StepSpeed, 6);
                        if (loadcase.Type == Utility.LoadCaseSettings[2] ||
                            loadcase.Type == Utility.LoadCaseSettings[4])
                        {
                            xValue = Math.Round(100 * (loadcase.MinPercent + j * loadcase.StepValue), 6);
                        }

                        if (speedAtX.Contains(xValue))
                        {
                            sb.AppendLine();
                            string value = xValue.ToString("F2").PadRight(14);
                            sb.Append(value);
                            rowCount = 0;
                            for (int m = i * 3; m < (i + 1) * 3; m++)
                            {
                                rowCount++;
                                if (m < listCount)
                                {
                                    if (listOrderNo[m] == 1) // this is Order 'S'
                                    {
                                        // Synthesis arrays hold one value per mass per speed, so
                                        // speed j of mass position startIndex is at j * totalShaft
                                        // + startIndex.
                                        sb.Append(synthesisValues[j * totalShaft + startIndex]
                                            .ToString("E3").PadLeft(20));
                                    }

                                    if (listOrderNo[m] == 5) // this is Order 'PIce'
                                    {
                                        sb.Append(synthesisPIce[j * totalShaft + startIndex].ToString("E3").PadLeft(20));
                                        // Set once the PIce column is written; it shifts the
                                        // diesel column-to-order mapping below by one.
                                        iceOrderOffset = 1;
                                    }

                                    if (listOrderNo[m] == 2) // this is Order 'P'
                                    {
                                        sb.Append(propellerValues[
                                                j * totalShaft * 2 * 4 + totalShaft * 4 * (pIndex - 1) + pOrderCount]
                                            .ToString("E3").PadLeft(20));
                                        // pIndex chooses which propeller order this column reads.
                                        // Within a row it steps up between columns and is set back
                                        // to tempPIndex at the third column. On the last speed
                                        // row, at the third column, it steps up and is saved, so
                                        // the next section starts from the next order. The
                                        // generator and motor counters follow the same pattern.
                                        if (j == totalSpeedOrder - 1 && rowCount == 3)
                                        {
                                            pIndex++;
                                            tempPIndex = pIndex;
                                        }
                                        else if (rowCount == 3 || pIndex == 2)
                                        {
                                            pIndex = tempPIndex;
                                        }
                                        else
                                        {
                                            pIndex++;
                                        }
                                    }

                                    if (listOrderNo[m] == 3) // this is Order 'G'
                                    {
                                        sb.Append(generatorValues[j * totalShaft * 4 * 4 + totalShaft * 4 * (gIndex - 1) + pOrderCount]
                                            .ToString("E3").PadLeft(20));
                                        if (j == totalSpeedOrder - 1 && rowCount == 3)
                                        {
                                            gIndex++;
                                            tempGIndex = gIndex;
                                        }
                                        else if (rowCount == 3 || gIndex == 4)
                                        {
                                            gIndex = tempGIndex;
                                        }
                                        else
                                        {
                                            gIndex++;
                                        }
                                    }

                                    if (listOrderNo[m] == 4) // this is Order 'E'
                                    {
                                        sb.Append(electricMotorValues[
                                                j * totalShaft * 4 * 4 + totalShaft * 4 * (eIndex - 1) + pOrderCount]
                                            .ToString("E3").PadLeft(20));
                                        if (j == totalSpeedOrder - 1 && rowCount == 3)
                                        {
                                            eIndex++;
                                            tempEIndex = eIndex;
                                        }
                                        else if (rowCount == 3 || eIndex == 4)
                                        {
                                            eIndex = tempEIndex;
                                        }
                                        else
                                        {
                                            eIndex++;
                                        }
                                    }

                                    // Diesel column m maps to diesel order m - 1 - iceOrderOffset,
                                    // because column 0 is S and column 1 may be PIce. For example,
                                    // with PIce present, column 2 reads order 0.
                                    if (listOrderNo[m] == listdHeader.Count) // this is Order 'D'
                                    {
                                        sb.Append(
                                            dieselValues[j * totalShaft * listdHeader.Count * 4 +
                                                         totalShaft * 4 * (m - 1 - iceOrderOffset) + pOrderCount]
                                                .ToString("E3").PadLeft(20));
                                    }
                                }
                            }
                        }
                    }

                    sb.AppendLine();
                }

                startIndex++;
            }

            return sb;
        }

        /// <summary>
        /// Builds the x series that pair with the y series. First comes the speed or percent grid,
        /// then one copy per further order, then x series for custom criteria curves, then extra
        /// speed axes for selected shafts whose rpm ratio is not 1. xTitle gets only the main title
        /// and one title per extra axis. NumberOfOrders must already have been set by the method
        /// that built the y data.
        /// </summary>
        protected List<List<double>> GetXData(IResultContext context, IList<Element> elementList,
            double[] synthesisValue,
            string xUnit,
            out List<string> xTitle)
        {
            string xTitleShaftResult;

            //loadcase selected
            List<List<double>> xValues = new List<List<double>>();
            LoadCase loadcase = GetCurrentLoadcase(context);

            xTitle = new List<string>();
            xTitleShaftResult = GetXaxisTitle(1,
                loadcase.Type != Utility.LoadCaseSettings[2] && loadcase.Type != Utility.LoadCaseSettings[4]);
            xValues.Add(new List<double>());
            xTitle.Add(xTitleShaftResult + " " + xUnit);
            // One x value per speed block; synthesisValue.Length must be a multiple of
            // elementList.Count.
            for (int j = 0; j < synthesisValue.Length / elementList.Count; j++)
            {
                if (loadcase.Type == Utility.LoadCaseSettings[4])
                {
                    xValues[0].Add((loadcase.MinPercent + j * loadcase.StepValue) * 100);
                }
                else
                {
                    xValues[0].Add(loadcase.MinSpeed + j * loadcase.StepSpeed);
                }
            }

            if (NumberOfOrders > 1)
            {
                // All orders will sharing the same xGroup(RPM) 
                for (int i = 1; i < NumberOfOrders; i++)
                {
                    xValues.Add(new List<double>());
                    // Each extra order gets the same list object as xValues[0], not a copy, so a
                    // change to one of these lists shows in all of them. The new list added just
                    // before is replaced at once.
                    xValues[i] = xValues[0];
                }
            }

            if (IsCustomAcceptanceCriteriaVibStress() || IsCustomAcceptanceDampingTorque() ||
                IsCustomAcceptanceDissipatedHeat() || IsCustomAcceptanceVibratoryTorque())
            {
                AddCriteriaSpeedValues(xValues);
            }

            var iDeltaRatioCount = 0;
            //If some shaft is selected and more than 1, add the x axis for it
            var mSelectedIndexValues = context.SelectedShafts.Values.ToList();
            var deltaRatio = new List<double>();
            // numberOfOrders is the index just before the first rpm-ratio axis. Criteria series
            // counts are added to it so the ratio axes come after them.
            var numberOfOrders = NumberOfOrders - 1;
            if (numberOfOrders < 0)
            {
                numberOfOrders = 0;
            }

            if (IsCustomAcceptanceCriteriaVibStress())
            {
                numberOfOrders = StressCriteria.Count + numberOfOrders;
            }

            if (IsCustomAcceptanceDampingTorque() || IsCustomAcceptanceDissipatedHeat() ||
                IsCustomAcceptanceVibratoryTorque())
            {
                numberOfOrders = TorqueOrHeatCriteria.Count + numberOfOrders;
            }

            // Extra axes are built only for speed-type load cases. The loop stops at the first
            // selected shaft that is not in elementList.
            for (var i = 0; i < mSelectedIndexValues.Count &&
                            (loadcase.Type != Utility.LoadCaseSettings[2] &&
                             loadcase.Type != Utility.LoadCaseSettings[4]); i++)
            {
                //Select the specified shaft
                var index = -1;
                for (var j = 0; j < elementList.Count; j++)
                {
                    if (elementList[j].Index == mSelectedIndexValues[i])
                    {
                        index = j;
                        break;
                    }
                }

                if (index == -1)
                {
                    break;
                }

                //If the rpmRatio is 1, use default header RPM
                //Add condition: the rpmRatio doesn't exist
                if ((Math.Abs(elementList[index].RpmRatio - 1) > 1E-06) && !deltaRatio.Contains(elementList[index].RpmRatio) && !TvcDataModelHelper.IsUsePitchRatioForAxis(context.SelectedOperatingMode))
                {
                    // A ratio within 1E-06 of 1 uses the main axis, each distinct ratio gets one
                    // axis, and pitch ratio plots get none. For example, with NumberOfOrders 2 and
                    // no criteria, the first ratio axis goes to index 2. Its values are the main
                    // axis scaled by the ratio, so 600 rpm at ratio 0.25 gives 150.
                    var xTitleShaftResult1 = GetXaxisTitle(elementList[index].RpmRatio,
                        loadcase.Type != Utility.LoadCaseSettings[2] && loadcase.Type != Utility.LoadCaseSettings[4]);
                    deltaRatio.Add(elementList[index].RpmRatio);
                    xValues.Add(new List<double>());
                    xTitle.Add(xTitleShaftResult1 + " " + xUnit);
                    iDeltaRatioCount++;
                    for (int j = 0; j < synthesisValue.Length / elementList.Count; j++)
                    {
                        if (loadcase.Type == Utility.LoadCaseSettings[4])
                        {
                            xValues[iDeltaRatioCount + numberOfOrders].Add(xValues[0][j]);
                        }
                        else
                        {
                            xValues[iDeltaRatioCount + numberOfOrders].Add(xValues[0][j] * elementList[index]
                                .RpmRatio);
                        }
                    }
                }
            }

            return xValues;
        }

        /// <summary>
        /// Appends one x series per entry of StiffnessAcceptanceCriteria, each holding the curve's
        /// x keys parsed as doubles. The curve text starts as CurveData and is replaced in turn by
        /// the damping torque, vibratory torque and dissipated heat curves when their custom checks
        /// hold. The last match wins.
        /// </summary>
        private void AddCriteriaSpeedValues(List<List<double>> xData)
        {
            Stiffness stiffness = GetSelectedElement<Stiffness>();
            if (stiffness != null)
            {
                string curveData = stiffness.CurveData;
                if (IsCustomAcceptanceDampingTorque())
                {
                    curveData = stiffness.DampingTorque;
                }

                if (IsCustomAcceptanceVibratoryTorque())
                {
                    curveData = stiffness.VibratoryTorque;
                }

                if (IsCustomAcceptanceDissipatedHeat())
                {
                    curveData = stiffness.DissipatedHeat;
                }

                ResultHelper.GetLstName(curveData, out var xSpeedValues, out _);
                List<string> xKeys = new List<string>(xSpeedValues.Keys);

                if (xKeys.Count != 0)
                {
                    for (int j = 0; j < this.StiffnessAcceptanceCriteria.Count; j++)
                    {
                        xData.Add(new List<double>());
                        foreach (string key in xKeys)
                        {
                            xData.Last().Add(Convert.ToDouble(key));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// get the x axis title
        /// </summary>
        /// <param name="rpmRatio">the ratio</param>
        /// <param name="isSpeed">speed or load</param>
        /// <returns></returns>
        protected string GetXaxisTitle(double rpmRatio, bool isSpeed)
        {
            // The title is chosen in this order: pitch ratio axis, then "Engine load" for
            // load-based cases. For speed cases, the first engaged diesel engine, or powered
            // inertia that is not a cylinder, with exactly this rpm ratio names the axis. Failing
            // that, the last element with the ratio names it. With no match, the title stays
            // empty.
            string title = "";
            if (TvcDataModelHelper.IsUsePitchRatioForAxis(Context.SelectedOperatingMode))
            {
                title = "Pith ratio";
            }
            else if (isSpeed == false)
            {
                title = "Engine load";
            }
            else
            {
                var elements = TvcDataModel.Current.GetElements<Element>();

                //first find diesel enignes and power enginars
                foreach (var element in elements)
                {
                    if (element.Enagaged && element.RpmRatio == rpmRatio && (element is DieselEngine ||
                                                                             (element is PoweredInertia &&
                                                                              !(element is Cylinder))))
                    {
                        title = element.Name + " speed";
                        break;
                    }
                    else if (element.RpmRatio == rpmRatio)
                    {
                        //find all other elements
                        title = element.Name + " speed";
                    }
                }
            }

            return title;
        }

        /// <summary>
        /// Builds a text table of one speed's results over all shafts. Returns null unless exactly
        /// one speed is selected, and also when that speed is not on the load case grid. Each flat
        /// array is laid out in speed blocks of orders × shafts, and the block for the selected
        /// speed is copied out before formatting. Propeller columns are left out when their array
        /// is empty or the load case uses ice excitation; motor and generator columns are left out
        /// when their arrays are empty.
        /// </summary>
        protected StringBuilder GetTorqueStressSingleOrder(LoadCase loadcase,
            double[] propellerTorque, double[] dieselTorque, double[] generatorTorque, double[] electricMotorTorque, double[] synthesisTorque,
            double[] synthesisPropellerIce, string unit)
        {
            if (Context.SelectedSpeed.Count != 1)
            {
                return null;
            }

            //Check if PICE exists. If it does, do not use P1*** and P2*** in results
            bool isIceClass = loadcase.LoadCaseIce.IceExcitationPatternIndex != 0 && ResultHelper.IsDataModelhasIceClass();

            List<string> propellerlistHeader = new List<string>() {"P1", "P2"};
            List<string> dieselListHeader =
                ResultHelper.CreateDieselHeader(false); // Sort out all diesel engine orders
            List<string> generatorListHeader = new List<string>() {"G1", "G2", "G3", "G4"};
            List<string> motorListHeader = new List<string>() {"E1", "E2", "E3", "E4"};

            // The single | evaluates both sides, which gives the same result as || here.
            if (propellerTorque.Length == 0 | isIceClass == true)
            {
                propellerlistHeader = null;
            }

            if (electricMotorTorque.Length == 0)
            {
                motorListHeader = null;
            }

            if (generatorTorque.Length == 0)
            {
                generatorListHeader = null;
            }

            //Save number of orders
            IList<Element> listElement = TvcDataModel.Current.GetElements<Stiffness>();
            var shaftCount = listElement.Count;
            var propelleCount = propellerlistHeader == null ? 0 : propellerlistHeader.Count;
            var dieselCount = dieselListHeader == null ? 0 : dieselListHeader.Count;
            var generatorCount = generatorListHeader == null ? 0 : generatorListHeader.Count;
            var motorCount = motorListHeader == null ? 0 : motorListHeader.Count;

            //get the selected ones from these results
            double[] propellerValuesR = new double[propelleCount * shaftCount];
            double[] dieselValuesR = new double[dieselCount * shaftCount];
            double[] generatorValuesR = new double[generatorCount * shaftCount];
            double[] electricMotorValuesR = new double[motorCount * shaftCount];
            double[] synthesisValuesR = new double[shaftCount];
            double[] synthesisPIceR = new double[shaftCount];
            if (synthesisPropellerIce == null)
            {
                synthesisPIceR = null;
            }

            //find the position of the selected speed
            int totalSpeedCount = loadcase.SpeedCount;
            int shaftPointer = 0;
            int pos = 0;
            List<double> selectedSpeedValues = Context.SelectedSpeed.Values.ToList();
            // shaftPointer ends as the grid position of the selected speed, compared after
            // rounding to six decimals, or as totalSpeedCount when no grid value matches.
            for (int p = 0; p < totalSpeedCount; p++)
            {
                double currentXValue = Math.Round(loadcase.MinSpeed + p * loadcase.StepSpeed, 6);
                if (loadcase.Type == Utility.LoadCaseSettings[2] ||
                    loadcase.Type == Utility.LoadCaseSettings[4])
                {
                    currentXValue = Math.Round(100 * (loadcase.MinPercent + p * loadcase.StepValue), 6);
                }

                if (selectedSpeedValues[0] == currentXValue)
                {
                    break;
                }

                shaftPointer++;
            }

            if (shaftPointer == totalSpeedCount)
            {
                return null;
            }

            // Case 2-1-1,two dimensional array converts to one dimensional array
            for (int k = shaftPointer * propelleCount * shaftCount;
                 k <= (shaftPointer + 1) * propelleCount * shaftCount - 1;
                 k++)
            {
                // Copies block shaftPointer. For example, 5 shafts, 2 propeller orders and speed
                // position 3 read indexes 30 to 39.
                propellerValuesR[pos] = propellerTorque[k];
                pos++;
            }

            pos = 0;

            for (int k = shaftPointer * dieselCount * shaftCount;
                 k <= (shaftPointer + 1) * dieselCount * shaftCount - 1;
                 k++)
            {
                dieselValuesR[pos] = dieselTorque[k];
                pos++;
            }

            pos = 0;

            for (int k = shaftPointer * generatorCount * shaftCount;
                 k <= (shaftPointer + 1) * generatorCount * shaftCount - 1;
                 k++)
            {
                generatorValuesR[pos] = generatorTorque[k];
                pos++;
            }

            pos = 0;
            for (int k = shaftPointer * motorCount * shaftCount;
                 k <= (shaftPointer + 1) * motorCount * shaftCount - 1;
                 k++)
            {
                electricMotorValuesR[pos] = electricMotorTorque[k];
                pos++;
            }

            pos = 0;
            // Synthesis arrays hold one value per shaft per speed, so the block for one speed is
            // shaftCount long.
            for (int k = shaftPointer * shaftCount; k <= (shaftPointer + 1) * shaftCount - 1; k++)
            {
                synthesisValuesR[pos] = synthesisTorque[k];
                if (synthesisPropellerIce != null)
                {
                    synthesisPIceR[pos] = synthesisPropellerIce[k];
                }

                pos++;
            }

            var listElementSingleOrder = TvcDataModel.Current.GetElements<Stiffness>();
            // The table's header column is labelled "ORDER", and it prints the S, PIce, propeller,
            // generator, motor and diesel rows for this speed.
            return GetDeflectionVelocityAccelerationTorqueStress(listElementSingleOrder, "ORDER",
                dieselListHeader,
                propellerlistHeader, generatorListHeader, motorListHeader, dieselValuesR,
                propellerValuesR, generatorValuesR, electricMotorValuesR, synthesisValuesR, synthesisPIceR, unit);
        }

        /// <summary>
        /// Virtual; this implementation returns an empty list.
        /// </summary>
        public virtual IList<int> GetTopFiveIndex(IResultContext context,
            IList<int> listAllShaft)
        {
            return new List<int>();
        }

        /// <summary>
        /// Virtual; the empty string here leaves only the element index in mode shape row labels.
        /// </summary>
        protected virtual string GetDescriptionData(Element element)
        {
            return string.Empty;
        }

        /// <summary>
        /// This method is used to check whether the array holds no item or all its items have zero value
        /// </summary>
        /// <param name="array">the array to be checked</param>
        /// <returns>
        /// true : the array is null, holds 0 item or all its items have zero value
        /// false : the array holds at least one item with a non-zero value
        /// </returns>
        public bool IsArrayEmpty(double[] array)
        {
            if (array == null || array.Length == 0)
            {
                return true;
            }

            bool isEmpty = true;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != 0)
                {
                    isEmpty = false;
                    break;
                }
            }

            return isEmpty;
        }

        public virtual string GetResultName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Builds a multi-line chart title: the selected category, then the selected shafts or
        /// masses with descriptions, then "Operating mode n - name", then one line per selected
        /// load case. When no shaft or mass is selected, each non-empty selection of engines,
        /// motors, gas or steam turbines, generators and cylinders adds its matching element's
        /// description. Several of these can appear together.
        /// </summary>
        public string GetChartResultTitle(IResultContext context, bool isNeedLoadCass = true, bool isNeedElement = true,
            bool hasDescription = true, bool isShaftResult = false)
        {
            string title = context.SelectedCategory ?? string.Empty;
            string elementType = isShaftResult ? " - Shaft " : " - Mass ";
            var elementList = isShaftResult ? TvcDataModel.Current.GetElements<Stiffness>() : TvcDataModel.Current.GetElements<Inertia>();
            var selectedindexValues = isShaftResult ? context.SelectedShafts.Values.ToList() : context.SelectedMasses.Values.ToList();

            if (selectedindexValues.Count == 0 && context.SelectedEngines.Count != 0)
            {
                var valueList = context.SelectedEngines.Values.ToList();
                elementType = " - Engine ";
                foreach (var element in TvcDataModel.Current.Data.Diesels)
                {
                    if (element.Index == valueList[0])
                    {
                        title += string.Format(elementType + " {0} ", element.Description);
                    }
                }
            }

            if (selectedindexValues.Count == 0 && context.SelectedMotors.Count != 0)
            {
                var valueList = context.SelectedMotors.Values.ToList();
                elementType = " - Motor ";
                foreach (var element in TvcDataModel.Current.Data.ElectricMotors)
                {
                    if (element.Index == valueList[0])
                    {
                        title += string.Format(elementType + " {0} ", element.Description);
                    }
                }
            }

            if (selectedindexValues.Count == 0 && context.SelectedGasTurbines.Count != 0)
            {
                var valueList = context.SelectedGasTurbines.Values.ToList();
                elementType = " - Gas Turbine ";
                foreach (var element in TvcDataModel.Current.Data.GasTurbines)
                {
                    if (element.Index == valueList[0])
                    {
                        title += string.Format(elementType + " {0} ", element.Description);
                    }
                }
            }

            if (selectedindexValues.Count == 0 && context.SelectedSteamTurbines.Count != 0)
            {
                var valueList = context.SelectedSteamTurbines.Values.ToList();
                elementType = " - Steam Turbine ";
                foreach (var element in TvcDataModel.Current.Data.SteamTurbines)
                {
                    if (element.Index == valueList[0])
                    {
                        title += string.Format(elementType + " {0} ", element.Description);
                    }
                }
            }

            if (selectedindexValues.Count == 0 && context.SelectedGenerators.Count != 0)
            {
                var valueList = context.SelectedGenerators.Values.ToList();
                elementType = " - Generator ";
                foreach (var element in TvcDataModel.Current.GetElements<Generator>())
                {
                    if (element.Index == valueList[0])
                    {
                        title += string.Format(elementType + " {0} ", element.Description);
                    }
                }
            }

            if (selectedindexValues.Count == 0 && context.SelectedCylinders.Count != 0)
            {
                var valueList = context.SelectedCylinders.Values.ToList();
                elementType = " - Cylinder ";
                foreach (var element in TvcDataModel.Current.GetElements<Cylinder>())
                {
                    if (element.Index == valueList[0])
                    {
                        title += string.Format(elementType + " {0} ", element.Description);
                    }
                }
            }

            for (int i = 0; i < selectedindexValues.Count && isNeedElement; i++)
            {
                if (hasDescription)
                {
                    int index = 0;
                    // If the selected index is not found, index stays 0 and the first element's
                    // description is shown.
                    for (int j = 0; j < elementList.Count; j++)
                    {
                        if (elementList[j].Index == selectedindexValues[i])
                        {
                            index = j;
                            break;
                        }
                    }

                    title += string.Format(elementType + "{0} - {1}", selectedindexValues[i],
                        elementList[index].Description);
                }
                else
                {
                    title += string.Format(elementType + "{0}", selectedindexValues[i]);
                }

                if (i != selectedindexValues.Count - 1)
                {
                    title += Environment.NewLine;
                }
            }

            // Selected load case values are positions in the enabled list for the current solver
            // mode, the same convention GetLoadCaseIndex uses.
            var loadCaseList = TvcDataModel.Current.SolverCommCode == Solver.CommandCode.TimeDomainCalOnly
                ? context.SelectedOperatingMode.EnabledLoadCaseTimeDomainList
                : context.SelectedOperatingMode.EnabledLoadCaseList;
            var loadcase = string.Empty;
            var selectedLoadCaseList = context.SelectedLoadCases.Values.ToList();
            for (int j = 0; j < selectedLoadCaseList.Count && isNeedLoadCass; j++)
            {
                loadcase += string.Format("Load case {0} - {1}", loadCaseList[selectedLoadCaseList[j]].Index,
                    loadCaseList[selectedLoadCaseList[j]].Name);
                // Load cases of the third LoadCaseSettings type also show the model's constant
                // speed.
                if (loadCaseList[selectedLoadCaseList[j]].Type == Utility.LoadCaseSettings[2])
                {
                    loadcase += string.Format(", Constant speed {0} rpm", TvcDataModelHelper.GetConstantSpeed());
                }

                if (j != selectedLoadCaseList.Count - 1)
                {
                    loadcase += Environment.NewLine;
                }
            }

            return string.Format("{0}Operating mode {1} - {2}{3}",
                title + Environment.NewLine,
                context.SelectedOperatingMode.Index,
                context.SelectedOperatingMode.Name + Environment.NewLine, loadcase);
        }

        /// <summary>
        /// Builds a text result title from three parts: an optional title line, an operating mode
        /// line, then a load case line with speed range and type. The third LoadCaseSettings type
        /// shows the range with "%" and adds the constant speed. With useComment, the mode line and
        /// the load case text start with "// ", but the title line does not.
        /// </summary>
        public string GetTextResultTitle(IResultContext context, bool isNeedLoadCass, string title = "",
            bool useComment = false)
        {
            IList<LoadCase> enabledLoadCaseList =
                TvcDataModel.Current.SolverCommCode == Solver.CommandCode.TimeDomainCalOnly
                    ? context.SelectedOperatingMode.EnabledLoadCaseTimeDomainList
                    : context.SelectedOperatingMode.EnabledLoadCaseList;
            string loadcase = string.Empty;
            List<int> selectedLoadCaseList = context.SelectedLoadCases.Values.ToList();
            for (int j = 0; j < selectedLoadCaseList.Count && isNeedLoadCass; j++)
            {
                LoadCase currentLoadCase = enabledLoadCaseList[selectedLoadCaseList[j]];
                loadcase = string.Format("Load case {0} - {1}, {2}-{3} rpm,{4}", currentLoadCase.Index,
                    currentLoadCase.Name, currentLoadCase.MinSpeed,
                    currentLoadCase.MaxSpeed, currentLoadCase.Type);
                if (enabledLoadCaseList[selectedLoadCaseList[j]].Type == Utility.LoadCaseSettings[2])
                {
                    loadcase = string.Format("Load case {0} - {1}, {2}-{3} %,{4},Constant speed:{5} rpm",
                        currentLoadCase.Index,
                        currentLoadCase.Name,
                        currentLoadCase.MinSpeed,
                        currentLoadCase.MaxSpeed,
                        currentLoadCase.Type,
                        TvcDataModelHelper.GetConstantSpeed());
                }

                if (j != selectedLoadCaseList.Count - 1)
                {
                    loadcase += Environment.NewLine;
                }
            }

            if (useComment)
            {
                loadcase = "// " + loadcase;
                return string.Format("{0}{1}{2}",
                    string.IsNullOrEmpty(title) ? string.Empty : title + Environment.NewLine,
                    string.Format("// Operating mode {0} - {1}",
                        context.SelectedOperatingMode.Index,
                        context.SelectedOperatingMode.Name + Environment.NewLine), loadcase);
            }

            return string.Format("{0}{1}{2}",
                string.IsNullOrEmpty(title) ? string.Empty : title + Environment.NewLine,
                string.Format("Operating mode {0} - {1}",
                    context.SelectedOperatingMode.Index,
                    context.SelectedOperatingMode.Name + Environment.NewLine), loadcase);
        }

        public virtual IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            return new List<TextResultBlock>();
        }

        public virtual ChartResultBlock GetChartResult(IResultContext context)
        {
            return new ChartResultBlock();
        }

        /// <summary>
        /// Format text for textresults;The maximum values are obtained from the synthesis data
        /// </summary>
        /// <param name="loadcase">Loadcase return from user intreface</param>
        /// <param name="synthesisTorque">Torque value from solver result file;It's torque|stress|power|dissipatedhead</param>
        /// <param name="torqueStress">The head of column</param>
        /// <param name="torqueStressUnit">How to converter value</param>
        /// <param name="showNum">How many lines to print</param>
        /// <returns></returns>
        public string GetTextImpl(LoadCase loadcase, double[] synthesisTorque, string torqueStress,
            string torqueStressUnit, int showNum)
        {
            // For each shaft, takes the largest synthesis value over all speeds, starting from 0,
            // so a shaft with only zero or negative values reports 0 at the first speed. Shafts
            // are sorted by that maximum, largest first, and the first showNum rows are printed;
            // 0, or a number above the shaft count, prints them all. For example, maxima 5, 12 and
            // 8 with showNum 2 print the rows for 12 and 8.
            string speed = GetHeader(loadcase);
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Shaft ID".PadRight(20) + "Description".PadRight(35) + speed.PadRight(20) +
                          torqueStress.PadRight(30));
            sb.AppendLine(string.Empty.PadRight(20) + string.Empty.PadRight(35) + GetXaxisUnit(Context).PadRight(20) +
                          torqueStressUnit.PadRight(30));
            var listElement = TvcDataModel.Current.GetElements<Stiffness>();

            int totalSpeedOrder = synthesisTorque.Length / listElement.Count;

            List<IndexMaximumResultStruct> resultStructs = new List<IndexMaximumResultStruct>();
            for (int i = 0; i < listElement.Count; i++)
            {
                double maxValue = 0;
                int maxIndex = 0;
                for (int j = 0; j < totalSpeedOrder; j++)
                {
                    double currentValue = synthesisTorque[
                        j * listElement.Count + i];
                    if (currentValue > maxValue)
                    {
                        maxValue = currentValue;
                        maxIndex = j;
                    }
                }

                IndexMaximumResultStruct resultStruct = new IndexMaximumResultStruct
                {
                    StiffnessIndex = listElement[i].Index,
                    SpeedIndex = maxIndex,
                    Max = maxValue
                };
                resultStructs.Add(resultStruct);
            }

            //Sort
            resultStructs.Sort((i1, i2) => -i1.Max.CompareTo(i2.Max));
            if (showNum == 0 || showNum > listElement.Count)
            {
                showNum = listElement.Count;
            }

            for (int i = 0; i < showNum; i++)
            {
                if (i >= resultStructs.Count)
                {
                    break;
                }

                IndexMaximumResultStruct resultStruct = resultStructs[i];
                var stiffness = listElement.Where(s => s.Index == resultStruct.StiffnessIndex).Select(s => s as Stiffness).FirstOrDefault();
                if (stiffness != null)
                {
                    string shaftDes = stiffness.Description ?? string.Empty;
                    // The speed column shows a percentage for the fifth LoadCaseSettings type and
                    // uses the speed grid otherwise.
                    double currentSpeed = loadcase.MinSpeed + resultStruct.SpeedIndex * loadcase.StepSpeed;
                    if (loadcase.Type == Utility.LoadCaseSettings[4])
                    {
                        currentSpeed = 100 * (loadcase.MinPercent + resultStruct.SpeedIndex * loadcase.StepValue);
                    }

                    double value = resultStruct.Max;
                    value = Utility.GetDisplayValue(value, torqueStressUnit);
                    sb.AppendLine(resultStruct.StiffnessIndex.ToString().PadRight(20) +
                                  shaftDes.PadRight(35) +
                                  currentSpeed.ToString().PadRight(20) +
                                  value.ToString("E3").PadRight(30));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Adds GetResultName() to the list only when IsResultVisiable returns true.
        /// </summary>
        public void AddSelfIntoResults(IList<string> results)
        {
            if (IsResultVisiable())
            {
                results.Add(GetResultName());
            }
        }

        /// <summary>
        /// One false flag per series name. The Set…Criteria methods then append true for each
        /// criteria series they add, which keeps the lists the same length.
        /// </summary>
        public List<bool> SetDefaultIsCriteriaLines(List<string> seriesNames)
        {
            List<bool> isCriteriaLines = new List<bool>();
            for (int i = 0; i < seriesNames.Count; i++)
            {
                isCriteriaLines.Add(false);
            }

            return isCriteriaLines;
        }

        /// <summary>
        /// Separator line written above text tables.
        /// </summary>
        protected static string GetSepratorLine()
        {
            return "---------------------------------------------------------------------------------------";
        }

        #endregion

        #region properties can be set public virtual 

        /// <summary>
        /// Virtual defaults for how many of each selection a result needs. This class asks for one
        /// shaft, engine, motor, mass, speed, operating mode and load case, several cylinders, and
        /// no order.
        /// </summary>
        public virtual bool IsResultVisiable()
        {
            return true;
        }

        public virtual ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.One; }
        }

        public virtual ResultNeedContextEnum NeedCylinder
        {
            get { return ResultNeedContextEnum.Multiple; }
        }

        public virtual ResultNeedContextEnum NeedEngine
        {
            get { return ResultNeedContextEnum.One; }
        }

        public virtual ResultNeedContextEnum NeedMotor
        {
            get { return ResultNeedContextEnum.One; }
        }

        public virtual ResultNeedContextEnum NeedMass
        {
            get { return ResultNeedContextEnum.One; }
        }

        public virtual ResultNeedContextEnum NeedOrder
        {
            get { return ResultNeedContextEnum.No; }
        }

        public virtual ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.One; }
        }

        public virtual ResultNeedContextEnum NeedOperatingMode
        {
            get { return ResultNeedContextEnum.One; }
        }

        public virtual ResultNeedContextEnum NeedLoadcase
        {
            get { return ResultNeedContextEnum.One; }
        }

        /// <summary>
        /// Zero turns SetInertiaCriteria off; a positive value is drawn as a flat criteria line.
        /// </summary>
        public virtual double InertiaAcceptanceCriteria
        {
            get { return 0; }
        }

        /// <summary>
        /// Read by SetStiffnessCriteria, SetMaxDissipatedHeatCriteria, AddCriteriaSpeedValues and
        /// SetMaxTransientElasticTorque. This default returns a new empty list on every read, so
        /// none of those methods adds anything.
        /// </summary>
        public virtual List<List<double>> StiffnessAcceptanceCriteria
        {
            get { return new List<List<double>>(); }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Returns the element matching the last selected index that exists in the model's list of
        /// T. Only a T of exactly Inertia reads the selected masses; any other T, including
        /// subclasses of Inertia, reads the selected shafts. The inner break stops at the first
        /// match for each index, but the outer loop goes on, so later selections replace earlier
        /// ones. Returns null when no selected index is found.
        /// </summary>
        public T GetSelectedElement<T>() where T : Element
        {
            var listElement = TvcDataModel.Current.GetElements<T>();
            var selectedIndexValue = typeof(T) == typeof(Inertia) ? Context.SelectedMasses.Values.ToList() : Context.SelectedShafts.Values.ToList();
            T selectedElement = null;
            for (int i = 0; i < selectedIndexValue.Count; i++)
            {
                for (int j = 0; j < listElement.Count; j++)
                {
                    if (listElement[j].Index == selectedIndexValue[i])
                    {
                        selectedElement = listElement[j] as T;
                        break;
                    }
                }
            }

            return selectedElement;
        }

        #endregion

        /// <summary>
        /// Adds one flat series at InertiaAcceptanceCriteria, one point per speed, only when that
        /// value is positive and exactly one series is plotted. The name "Criteria" and a true flag
        /// are appended in the same step, so all three lists stay the same length.
        /// </summary>
        public void SetInertiaCriteria(ref List<List<double>> yData, ref List<string> seriaName,
            ref List<bool> isCriteriaLines)
        {
            if (InertiaAcceptanceCriteria > 0 && seriaName.Count == 1)
            {
                int nY = yData.Count;
                int xCount = GetCurrentLoadcase(Context).SpeedCount;
                yData.Add(new List<double>());
                for (int k = 0; k < xCount; k++)
                {
                    yData[nY].Add(InertiaAcceptanceCriteria);
                }

                seriaName.Add("Criteria");
                isCriteriaLines.Add(true);
            }
        }

        /// <summary>
        /// Writes a vertical two-point line at barredSpeed into the series whose number equals the
        /// series count before the call. The line runs from the axis minimum to the maximum, and a
        /// false criteria flag is recorded for it. Both end points are fixed values read from the
        /// axis at this moment.
        /// </summary>
        public void SetBarredSpeedRange(ChartFX.WinForms.Chart chartResult, ChartResultBlock data, double barredSpeed)
        {
            double maxY = chartResult.AxisY.Max;
            double minY = chartResult.AxisY.Min;
            int nY = chartResult.Series.Count;

            data.IsCriteriaLines.Add(false);
            chartResult.Data.X[nY, 0] = barredSpeed;
            chartResult.Data.X[nY, 1] = barredSpeed;
            chartResult.Data.Y[nY, 0] = minY;
            chartResult.Data.Y[nY, 1] = maxY;
        }

        /// <summary>
        /// Draws a vertical two-point series at x across the current y range in the given colour, dash style
        /// and width (barred speed and fuel mode limits).
        /// </summary>
        public void AddVerticalLine(ChartFX.WinForms.Chart chartResult, ChartResultBlock data, double x,
            System.Drawing.Color color, System.Drawing.Drawing2D.DashStyle style, short width)
        {
            // The series count is read before SetBarredSpeedRange is called, so nY is the number
            // of the series it fills, which is then styled.
            int nY = chartResult.Series.Count;
            SetBarredSpeedRange(chartResult, data, x);
            chartResult.Series[nY].Color = color;
            chartResult.Series[nY].Line.Style = style;
            chartResult.Series[nY].Line.Width = width;
        }

        /// <summary>
        /// Draws the same kind of vertical line at the MCR speed of the first reference-mass
        /// power-generating inertia and returns that speed through norminalSpeed. The chart, data
        /// and norminalSpeed stay untouched when no reference mass is found or its MCR speed is 0.
        /// </summary>
        public void SetNominalSpeedLimit(ChartFX.WinForms.Chart chartResult, ChartResultBlock data,
            ref double norminalSpeed)
        {
            double maxY = chartResult.AxisY.Max;
            double minY = chartResult.AxisY.Min;
            int nY = chartResult.Series.Count;

            double mcrSpeed = 0;
            var elements = TvcDataModel.Current.GetElements<PowerGenerateInertia>();
            for (int i = 0; i < elements.Count; i++)
            {
                var engine = elements[i] as PowerGenerateInertia;
                if (engine.IsReferenceMass)
                {
                    mcrSpeed = (double)engine.SpeedMCR;
                    break;
                }
            }

            if (mcrSpeed == 0)
            {
                return;
            }


            norminalSpeed = mcrSpeed; // record the value to be used as result value
            data.IsCriteriaLines.Add(false);
            chartResult.Data.X[nY, 0] = mcrSpeed;
            chartResult.Data.X[nY, 1] = mcrSpeed;
            chartResult.Data.Y[nY, 0] = minY;
            chartResult.Data.Y[nY, 1] = maxY;
        }

        /// <summary>
        /// The flat maximum heat line needs four things: criteria exist, one series is plotted or
        /// the selected shafts share criteria, the custom curve is not in use, and the limit in kW
        /// is positive. With the custom curve in use, only a HeatDissipatedInShaftResult adds
        /// series, one per criteria list.
        /// </summary>
        public void SetMaxDissipatedHeatCriteria(ref List<List<double>> yData, ref List<string> seriaName,
            ref List<bool> isCriteriaLines)
        {
            Stiffness stiffness = GetSelectedElement<Stiffness>();
            bool isSameTorqueCriteria = true;
            bool isSameStressCriteria = true;
            string resultName = GetResultName();
            IsSameCriteria(resultName, ref isSameTorqueCriteria, ref isSameStressCriteria);
            if (this.StiffnessAcceptanceCriteria.Count > 0 && (seriaName.Count == 1 || isSameTorqueCriteria) &&
                !IsCustomAcceptanceDissipatedHeat() &&
                stiffness.MaxDissipatedHeat.ConvertTo(RateOfEnergy.kW) > 0)
            {
                yData.AddRange(this.StiffnessAcceptanceCriteria);
                seriaName.Add("Max. dissipated heat");
                isCriteriaLines.Add(true);
            }

            // Each custom series takes its name from SeriaName by position, or "Criteria n" when
            // that entry is missing or empty, matching the order in which AddCriteriaValues added
            // them.
            if (IsCustomAcceptanceDissipatedHeat())
            {
                for (int i = 0; i < this.StiffnessAcceptanceCriteria.Count; i++)
                {
                    if (GetType() == typeof(HeatDissipatedInShaftResult))
                    {
                        HeatDissipatedInShaftResult heat = this as HeatDissipatedInShaftResult;
                        seriaName.Add(i < heat.SeriaName.Count
                            ? string.IsNullOrEmpty(heat.SeriaName[i])
                                ? "Criteria " + (i + 1)
                                : heat.SeriaName[i]
                            : "Criteria " + (i + 1));
                        yData.Add(this.StiffnessAcceptanceCriteria[i]);
                        isCriteriaLines.Add(true);
                    }
                }
            }
        }

        /// <summary>
        /// Appends criteria series, names and flags to the chart lists for the selected shaft. At
        /// most one flat "Max." line comes from the first if-else chain. The two-series method adds
        /// "Continuous" and "Transient", and custom curves add one series per criteria list.
        /// seriaName must already hold the plotted series, because seriaName[0] decides whether a
        /// combined single-order result shows criteria: only when it is "S".
        /// </summary>
        public void SetStiffnessCriteria(ref List<List<double>> yData, ref List<string> seriaName,
            ref List<bool> isCriteriaLines)
        {
            Stiffness stiffness = GetSelectedElement<Stiffness>();
            DamperStiffness damper = GetSelectedElement<DamperStiffness>();
            Coupling coupling = GetSelectedElement<Coupling>();
            if (this.StiffnessAcceptanceCriteria.Count > 0)
            {
                bool isSameTorqueCriteria = true;
                bool isSameStressCriteria = true;
                string resultName = GetResultName();
                IsSameCriteria(resultName, ref isSameTorqueCriteria, ref isSameStressCriteria);

//first two series
                if (stiffness.AcceptanceCriteriaMethodVibratoryTorque == Utility.AcceptanceCriteriaMethodType[0] &&
                    stiffness.MaxVibratoryTorque.Amount > 0 && IsVibratoryTorqueResult(resultName, seriaName[0]) &&
                    isSameTorqueCriteria)
                {
                    AddAcceptanceCriteria(yData, seriaName);
                    seriaName.Add("Max. torque");
                    isCriteriaLines.Add(true);
                }
                else if (stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[0] &&
                         stiffness.MaxVibratoryStress.Amount > 0 && IsTorsionalStressResult(resultName, seriaName[0]) &&
                         isSameStressCriteria)
                {
                    AddAcceptanceCriteria(yData, seriaName);
                    seriaName.Add("Max. stress");
                    isCriteriaLines.Add(true);
                }
                else if (damper != null &&
                    damper.AcceptanceCriteriaMethodDampingTorque == Utility.AcceptanceCriteriaMethodWithoutIacs[0] &&
                    damper.MaxDampingTorque.Amount > 0 &&
                    IsDampingTorqueResult(resultName, seriaName[0])
                    && isSameTorqueCriteria)
                {
                    AddAcceptanceCriteria(yData, seriaName);
                    seriaName.Add("Max. damping torque");
                    isCriteriaLines.Add(true);
                }
                else if (damper != null && damper.AcceptanceCriteriaMethodDissipatedHeat ==
                         Utility.AcceptanceCriteriaMethodWithoutIacs[0] && damper.MaxDissipatedHeat.Amount > 0 &&
                         resultName == "Heat dissipated (synthesis)" && isSameTorqueCriteria)
                {
                    AddAcceptanceCriteria(yData, seriaName);
                    seriaName.Add("Max. damping torque");
                    isCriteriaLines.Add(true);
                }
                else if (coupling != null && coupling.AcceptanceCriteriaMethodDissipatedHeat ==
                         Utility.AcceptanceCriteriaMethodWithoutIacs[0] && coupling.MaxDissipatedHeat.Amount > 0 &&
                         resultName == "Heat dissipated (synthesis)" && isSameTorqueCriteria)
                {
                    AddAcceptanceCriteria(yData, seriaName);
                    seriaName.Add("Max. damping torque");
                    isCriteriaLines.Add(true);
                }


                // Skipped when the axis plots pitch ratio, the same case in which StressCriteria
                // builds no series for this method.
                if (!TvcDataModelHelper.IsUsePitchRatioForAxis(Context.SelectedOperatingMode) &&
                    stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[1] &&
                    IsTorsionalStressResult(resultName, seriaName[0]) &&
                    isSameStressCriteria)
                {
                    AddAcceptanceCriteria(yData, seriaName);
                    seriaName.Add("Continuous");
                    seriaName.Add("Transient");
                    isCriteriaLines.Add(true);
                    isCriteriaLines.Add(true);
                }

                //the second one
                if ((stiffness.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[2] &&
                     IsTorsionalStressResult(resultName, seriaName[0])) ||
                    (stiffness.AcceptanceCriteriaMethodVibratoryTorque == Utility.AcceptanceCriteriaMethodType[2] &&
                     IsVibratoryTorqueResult(resultName, seriaName[0])) ||
                    (damper != null && (damper.AcceptanceCriteriaMethodDampingTorque ==
                                        Utility.AcceptanceCriteriaMethodWithoutIacs[1] &&
                                        IsDampingTorqueResult(resultName, seriaName[0])
                                        || damper.AcceptanceCriteriaMethodDissipatedHeat ==
                                        Utility.AcceptanceCriteriaMethodWithoutIacs[1] &&
                                        resultName == "Heat dissipated (synthesis)"))
                    ||
                    (coupling != null && coupling.AcceptanceCriteriaMethodDissipatedHeat ==
                     Utility.AcceptanceCriteriaMethodWithoutIacs[1] && resultName == "Heat dissipated (synthesis)")
                )
                {
                    // Only these four result types take custom series names from their own
                    // SeriaName; any other type names them "Criteria 1", "Criteria 2" and so on.
                    bool isCustomOrder = GetType() == typeof(TortionalStressAmplitudesSynthesisResult) ||
                                         GetType() == typeof(TortionalStressAmplitudesSingleOrderResult) ||
                                         GetType() == typeof(TorqueAmplitudesSynthesis) ||
                                         GetType() == typeof(TorqueSingleOrderAmplitudes);
                    // For the custom method, IsSameCriteria sets this flag by comparing the curve
                    // texts that apply to the result. For torque results, those texts are the
                    // torque curves.
                    if (isSameStressCriteria)
                    {
                        AddAcceptanceCriteria(yData, seriaName);
                        for (int i = 0; i < this.StiffnessAcceptanceCriteria.Count; i++)
                        {
                            if (isCustomOrder)
                            {
                                if (GetType() == typeof(TortionalStressAmplitudesSynthesisResult))
                                {
                                    TortionalStressAmplitudesSynthesisResult synthesisResult =
                                        this as TortionalStressAmplitudesSynthesisResult;
                                    seriaName.Add(i < synthesisResult.SeriaName.Count
                                        ? string.IsNullOrEmpty(synthesisResult.SeriaName[i])
                                            ? "Criteria " + (i + 1)
                                            : synthesisResult.SeriaName[i]
                                        : "Criteria " + (i + 1));
                                    isCriteriaLines.Add(true);
                                }
                                else if (GetType() == typeof(TortionalStressAmplitudesSingleOrderResult))
                                {
                                    TortionalStressAmplitudesSingleOrderResult singleOrderResult =
                                        this as TortionalStressAmplitudesSingleOrderResult;
                                    seriaName.Add(i < singleOrderResult.SeriaName.Count
                                        ? string.IsNullOrEmpty(singleOrderResult.SeriaName[i])
                                            ? "Criteria " + (i + 1)
                                            : singleOrderResult.SeriaName[i]
                                        : "Criteria " + (i + 1));
                                    isCriteriaLines.Add(true);
                                }
                                else if (GetType() == typeof(TorqueAmplitudesSynthesis))
                                {
                                    TorqueAmplitudesSynthesis torqueResult = this as TorqueAmplitudesSynthesis;
                                    seriaName.Add(i < torqueResult.SeriaName.Count
                                        ? string.IsNullOrEmpty(torqueResult.SeriaName[i])
                                            ? "Criteria " + (i + 1)
                                            : torqueResult.SeriaName[i]
                                        : "Criteria " + (i + 1));
                                    isCriteriaLines.Add(true);
                                }
                                else
                                {
                                    TorqueSingleOrderAmplitudes torqueResult = this as TorqueSingleOrderAmplitudes;
                                    seriaName.Add(i < torqueResult.SeriaName.Count
                                        ? string.IsNullOrEmpty(torqueResult.SeriaName[i])
                                            ? "Criteria " + (i + 1)
                                            : torqueResult.SeriaName[i]
                                        : "Criteria " + (i + 1));
                                    isCriteriaLines.Add(true);
                                }
                            }
                            else
                            {
                                seriaName.Add("Criteria " + (i + 1));
                                isCriteriaLines.Add(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for the plain synthesis stress result. For the combined single-order result, true
        /// only when the series tested is "S". The two checks below follow the same rule for
        /// damping torque and vibratory torque.
        /// </summary>
        private bool IsTorsionalStressResult(string resultName, string seriaName = "S")
        {
            return (resultName == "Torsional stress amplitudes (single order and synthesis)" && seriaName == "S") ||
                   resultName == "Torsional stress amplitudes (synthesis)";
        }

        private bool IsDampingTorqueResult(string resultName, string seriaName = "S")
        {
            return resultName == "Damping torque amplitudes (single order and synthesis)" && seriaName == "S" ||
                   resultName == "Damping torque amplitudes (synthesis)";
        }

        private bool IsVibratoryTorqueResult(string resultName, string seriaName = "S")
        {
            return resultName == "Torque amplitudes (single order and synthesis)" && seriaName == "S" ||
                   resultName == "Torque amplitudes (synthesis)";
        }

        /// <summary>
        /// For the two combined single-order results, criteria are added only when the first
        /// plotted series is "S"; for every other result they are always added.
        /// </summary>
        private void AddAcceptanceCriteria(List<List<double>> yData, List<string> seriaName)
        {
            if (GetResultName() == "Torsional stress amplitudes (single order and synthesis)" ||
                GetResultName() == "Torque amplitudes (single order and synthesis)")
            {
                if (seriaName[0] == "S" && seriaName.Count > 0)
                {
                    yData.AddRange(this.StiffnessAcceptanceCriteria);
                }
            }
            else
            {
                yData.AddRange(this.StiffnessAcceptanceCriteria);
            }
        }

        /// <summary>
        /// Compares the acceptance settings of all selected shafts for this result. For each shaft
        /// it collects the method that applies, shaft type, design feature, tensile strength,
        /// limits and custom curve text. If the methods differ, both flags are cleared. Otherwise
        /// the first method type compares limits. The second compares shaft type, design feature
        /// and tensile strength and always clears the torque flag. The third compares curve texts
        /// and also clears the torque flag.
        /// </summary>
        public void IsSameCriteria(string resultName, ref bool isSameTorqueCriteria, ref bool isSameStressCriteria)
        {
            var listElement = TvcDataModel.Current.GetElements<Stiffness>();
            var selectedIndexValues = Context.SelectedShafts.Values.ToList();
            isSameStressCriteria = true;
            isSameTorqueCriteria = true;
            List<string> criteriaTypeList = new List<string>();
            List<string> shaftTypeList = new List<string>();
            List<string> designFeatureList = new List<string>();
            List<VibratoryStress> tensileStrengthList = new List<VibratoryStress>();

            List<VibratoryStress> maxVibratoryStressList = new List<VibratoryStress>();
            List<MomentOfForce> maxVibratoryTorqueList = new List<MomentOfForce>();
            List<MomentOfForce> maxDampingTorqueList = new List<MomentOfForce>();
            List<RateOfEnergy> maxHeatDissipateList = new List<RateOfEnergy>();
            List<string> curveDataList = new List<string>();
            for (int i = 0; i < selectedIndexValues.Count; i++)
            {
                for (int j = 0; j < listElement.Count; j++)
                {
                    if (listElement[j].Index == selectedIndexValues[i])
                    {
                        Stiffness stiffness = listElement[j] as Stiffness;
                        DamperStiffness damper = listElement[j] as DamperStiffness;
                        Coupling coupling = listElement[j] as Coupling;
                        if (stiffness != null)
                        {
                            if (IsVibratoryTorqueResult(resultName))
                            {
                                criteriaTypeList.Add(stiffness.AcceptanceCriteriaMethodVibratoryTorque);
                            }
                            else if (IsDampingTorqueResult(resultName) && damper != null)
                            {
                                criteriaTypeList.Add(damper.AcceptanceCriteriaMethodDampingTorque);
                            }
                            else if (resultName == "Heat dissipated (synthesis)" && damper != null)
                            {
                                criteriaTypeList.Add(damper.AcceptanceCriteriaMethodDissipatedHeat);
                            }
                            else if (resultName == "Heat dissipated (synthesis)" && coupling != null)
                            {
                                criteriaTypeList.Add(coupling.AcceptanceCriteriaMethodDissipatedHeat);
                            }
                            else
                            {
                                criteriaTypeList.Add(stiffness.AcceptanceCriteriaMethod);
                            }

                            shaftTypeList.Add(stiffness.ShaftType);
                            // The design feature field depends on shaft type: the first and fourth
                            // types share DesignFeature1Or4, the second uses DesignFeature2 and
                            // the third DesignFeature3.
                            if (stiffness.ShaftType.Equals(Utility.ShaftType[0]))
                            {
                                designFeatureList.Add(stiffness.DesignFeature1Or4);
                            }

                            if (stiffness.ShaftType.Equals(Utility.ShaftType[1]))
                            {
                                designFeatureList.Add(stiffness.DesignFeature2);
                            }

                            if (stiffness.ShaftType.Equals(Utility.ShaftType[2]))
                            {
                                designFeatureList.Add(stiffness.DesignFeature3);
                            }

                            if (stiffness.ShaftType.Equals(Utility.ShaftType[3]))
                            {
                                designFeatureList.Add(stiffness.DesignFeature1Or4);
                            }

                            tensileStrengthList.Add(stiffness.TensileStrength);

                            maxVibratoryStressList.Add(stiffness.MaxVibratoryStress);
                            maxVibratoryTorqueList.Add(stiffness.MaxVibratoryTorque);
                            if (IsDampingTorqueResult(resultName) && damper != null)
                            {
                                maxDampingTorqueList.Add(damper.MaxDampingTorque);
                            }

                            if (resultName == "Heat dissipated (synthesis)" && damper != null)
                            {
                                maxHeatDissipateList.Add(damper.MaxDissipatedHeat);
                            }

                            if (resultName == "Heat dissipated (synthesis)" && coupling != null)
                            {
                                maxHeatDissipateList.Add(coupling.MaxDissipatedHeat);
                            }

                            if (IsVibratoryTorqueResult(resultName) &&
                                !string.IsNullOrEmpty(stiffness.VibratoryTorque))
                            {
                                curveDataList.Add(stiffness.VibratoryTorque);
                            }
                            else if (IsDampingTorqueResult(resultName) &&
                                     !string.IsNullOrEmpty(damper?.DampingTorque))
                            {
                                curveDataList.Add(damper.DampingTorque);
                            }
                            else if (resultName == "Heat dissipated (synthesis)" &&
                                     !string.IsNullOrEmpty(damper?.DissipatedHeat))
                            {
                                curveDataList.Add(damper.DissipatedHeat);
                            }
                            else if (resultName == "Heat dissipated (synthesis)" &&
                                     !string.IsNullOrEmpty(coupling?.DissipatedHeat))
                            {
                                curveDataList.Add(coupling.DissipatedHeat);
                            }
                            else if (!string.IsNullOrEmpty(stiffness.CurveData))
                            {
                                curveDataList.Add(stiffness.CurveData);
                            }
                        }
                    }
                }
            }

            // Each entry is compared with the first using !=; for example, methods [A, A, B] clear
            // both flags. At least one selected shaft must have been found, because the lists are
            // read at index 0.
            if (criteriaTypeList.Any(o => o != criteriaTypeList[0]))
            {
                isSameStressCriteria = false;
                isSameTorqueCriteria = false;
            }
            else
            {
                // Under the first method type, the stress flag depends only on the stress limits,
                // and the torque flag only on the limits that apply to the result's kind.
                if (criteriaTypeList[0] == Utility.AcceptanceCriteriaMethodType[0])
                {
                    if (maxVibratoryStressList.Any(o => o != maxVibratoryStressList[0]))
                    {
                        isSameStressCriteria = false;
                    }

                    if (IsVibratoryTorqueResult(resultName) &&
                        maxVibratoryTorqueList.Any(o => o != maxVibratoryTorqueList[0]))
                    {
                        isSameTorqueCriteria = false;
                    }

                    if (IsDampingTorqueResult(resultName) && maxDampingTorqueList.Count > 0 &&
                        maxDampingTorqueList.Any(o => o != maxDampingTorqueList[0]))
                    {
                        isSameTorqueCriteria = false;
                    }

                    if (resultName == "Heat dissipated (synthesis)" && maxHeatDissipateList.Count > 0 &&
                        maxHeatDissipateList.Any(o => o != maxHeatDissipateList[0]))
                    {
                        isSameTorqueCriteria = false;
                    }
                }
                else if (criteriaTypeList[0] == Utility.AcceptanceCriteriaMethodType[1])
                {
                    // The second method type sets no torque limit that could be shared, so the
                    // torque flag is always false here.
                    isSameTorqueCriteria = false;
                    if (shaftTypeList.Any(o => o != shaftTypeList[0]) ||
                        designFeatureList.Any(o => o != designFeatureList[0])
                        || tensileStrengthList.Any(o => o != tensileStrengthList[0]))
                    {
                        isSameStressCriteria = false;
                    }
                }
                else if (criteriaTypeList[0] == Utility.AcceptanceCriteriaMethodType[2])
                {
                    // Under the custom method, matching curve texts keep the stress flag true, and
                    // SetStiffnessCriteria reads that same flag for torque results too.
                    isSameTorqueCriteria = false;
                    if (curveDataList.Any(o => o != curveDataList[0]))
                    {
                        isSameStressCriteria = false;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the axis to plain numbers with no decimals when the largest magnitude is at
        /// most 1000 N/mm² for stress or 10000 kN·m for torque. For other units the limits are
        /// converted with the unit constants. It only ever switches to plain numbers and never back
        /// to scientific.
        /// </summary>
        public void AdjustAxisY(string yUnit, bool isStress, List<List<double>> yData)
        {
            var yMax = GetYMax(yData);
            if ((isStress &&
                 (yMax <= (yUnit == "[N/mm^2]"
                     ? 1000
                     : 1000 * (VibratoryStress.NewtonPerMilimeterSquared / VibratoryStress.PoundPerSquareInch)))) ||
                (!isStress &&
                 yMax <= (yUnit == "[kN*m]"
                     ? 10000
                     : 10000 * (MomentOfForce.KilonewtonMeter / MomentOfForce.PoundforceInch))))
            {
                AxisYDecimals = 0;
                AxisYFormat = ChartFX.WinForms.AxisFormat.Number;
            }
        }

        /// <summary>
        /// Returns the largest absolute value over all series, starting from 0; for example, [-30,
        /// 5] and [12] give 30. Each series needs at least one value for Max and Min.
        /// </summary>
        private double GetYMax(List<List<double>> yData)
        {
            var yMax = 0.0;
            var yMin = 0.0;
            for (int i = 0; i < yData.Count; i++)
            {
                yMax = Math.Max(yMax, yData[i].Max());
                yMin = Math.Min(yMin, yData[i].Min());
            }

            return Math.Max(Math.Abs(yMax), Math.Abs(yMin));
        }

        /// <summary>
        /// Set data to draw the damping graph
        /// </summary>
        /// <param name="context"></param>
        /// <param name="xData"></param>
        /// <param name="yData"></param>
        /// <param name="seriaName"></param>
        /// <returns></returns>
        protected bool GetVariablePropellerDampingChartData(IResultContext context, ref List<List<double>> xData,
            ref List<List<double>> yData, ref List<string> seriaName)
        {
            // Builds a damping curve in percent. x runs from 0 to 110, and y rises linearly to
            // DynamicMagnifierPercent × 100 at the knuckle point, then stays flat. For example,
            // KnucklePoint 0.5 and DynamicMagnifierPercent 0.2 give a knee at 50, y of 10 at x 25,
            // and 20 from 51 to 110. Returns false unless the first selected mass is a Propeller
            // with DampingModel "Variable".
            LoadCase loadcase = GetCurrentLoadcase(context);
            if (loadcase == null)
            {
                return false;
            }

            var listElement = TvcDataModel.Current.GetElements<Inertia>();
            var selectedIndexValues = context.SelectedMasses.Values.ToList();
            if (selectedIndexValues.Count == 0)
            {
                return false;
            }

            //get the selected one
            int indexSelected = -1;
            for (int j = 0; j < listElement.Count; j++)
            {
                if (listElement[j].Index == selectedIndexValues[0])
                {
                    indexSelected = j;
                    break;
                }
            }

            if (indexSelected == -1)
            {
                return false;
            }

            int omIndex, lcIndex;
            GetLoadCaseIndex(context, out omIndex, out lcIndex);

            Propeller propeller = listElement[indexSelected] as Propeller;
            if (propeller == null || propeller.DampingModel != "Variable")
            {
                return false;
            }

            // Convert.ToInt32 rounds the knuckle point to a whole percent, which becomes the last
            // x of the rising part.
            int halfLoadSpeedPoint = Convert.ToInt32(propeller.KnucklePoint * 100);
            yData.Add(new List<double>());
            xData.Add(new List<double>());
            for (int p = 0; p <= halfLoadSpeedPoint; p++)
            {
                double yvalue = propeller.DynamicMagnifierPercent * 100 * p / halfLoadSpeedPoint;
                yData[0].Add(yvalue);
                xData[0].Add(p);
            }

            seriaName.Add(propeller.Index + "-" + propeller.Description);
            if (Utility.IsControllablePitch(propeller))
            {
                seriaName.Add("Zero pitch");
            }

            // After the knee, points continue at one percent steps up to 110, all at the full
            // magnifier value.
            for (int p = halfLoadSpeedPoint + 1; p <= 110; p++)
            {
                double yvalue = propeller.DynamicMagnifierPercent * 100;
                xData[0].Add(p);
                yData[0].Add(yvalue);
            }


            return true;
        }

        /// <summary>
        /// Builds the propeller power curve over the load case x grid, capped at the propeller's
        /// limited power. It gives a second series for a controllable pitch propeller on the first
        /// LoadCaseSettings type without custom load. Returns false when there is no load case, no
        /// selected mass, or an empty grid, or when the first selected mass is not a Propeller.
        /// </summary>
        protected bool GetPropellerChartData(IResultContext context, string unit, ref List<List<double>> yData,
            ref List<string> seriaName)
        {
            LoadCase loadcase = GetCurrentLoadcase(context);
            if (loadcase == null)
            {
                return false;
            }

            var listElement = TvcDataModel.Current.GetElements<Inertia>();
            var selectedIndexValues = context.SelectedMasses.Values.ToList();
            List<double> propellerSpeedList = new List<double>();
            double xCount = loadcase.SpeedCount;
            for (int p = 0; p < xCount; p++)
            {
                double currentSpeed = loadcase.MinSpeed + p * loadcase.StepSpeed;
                if (loadcase.Type == Utility.LoadCaseSettings[2] ||
                    loadcase.Type == Utility.LoadCaseSettings[4])
                {
                    currentSpeed = 100 * (loadcase.MinPercent + p * loadcase.StepValue);
                }

                propellerSpeedList.Add(currentSpeed);
            }

            if (selectedIndexValues.Count == 0 || propellerSpeedList.Count == 0)
            {
                return false;
            }

            //get the selected one
            int indexSelected = -1;
            for (int j = 0; j < listElement.Count; j++)
            {
                if (listElement[j].Index == selectedIndexValues[0])
                {
                    indexSelected = j;
                    break;
                }
            }

            if (indexSelected == -1)
            {
                return false;
            }


            int omIndex, lcIndex;
            GetLoadCaseIndex(context, out omIndex, out lcIndex);

            Propeller propeller = listElement[indexSelected] as Propeller;
            if (propeller == null)
            {
                return false;
            }

            var lastPitchPercent = propeller.PitchPercent;
            yData.Add(new List<double>());

            if (TvcDataModelHelper.IsCustomLoadOnConsumer(propeller))
            {
                seriaName.Add("Custom");
            }
            else if (Utility.IsControllablePitch(propeller) &&
                     loadcase.Type == Utility.LoadCaseSettings[1])
            {
                seriaName.Add("Zero pitch");
            }
            else
            {
                seriaName.Add("Full pitch");
            }

            // The model's current operating mode and the propeller's PitchPercent are changed for
            // the calculation, so the power helpers work for the selected mode and pitch. Both are
            // restored before the final return, so any early return added between here and there
            // must restore them too.
            var tempOperatingMode = TvcDataModel.Current.CurrentOperatingMode;
            TvcDataModel.Current.CurrentOperatingMode = context.SelectedOperatingMode;
            TvcDataModelHelper.SetLimitedPowerForIPowered(loadcase, propeller);
            if (Utility.IsControllablePitch(propeller) && (loadcase.Type == Utility.LoadCaseSettings[0]) &&
                !propeller.IsCustomLoad)
            {
                yData.Add(new List<double>());
                seriaName.Add("Zero pitch");
                // With PitchPercent set to 1, the first series is computed at that pitch. The
                // second series scales each value by the saved pitch percent.
                propeller.PitchPercent = 1;
            }

            // One value per grid point; the second series, when present, is filled in the same
            // pass so both stay the same length.
            foreach (double t in propellerSpeedList)
            {
                double givenPowerRpm =
                    TvcDataModelHelper.GetPowerRpmWithPowerBalance(loadcase, t, propeller, 0, true);
                var displayValue = GetPropellerPowerRpmWithLimit(propeller, unit, givenPowerRpm);

                yData[0].Add(displayValue);

                //add zero pitch if it was'nt added in this series
                if (Utility.IsControllablePitch(propeller) && (loadcase.Type == Utility.LoadCaseSettings[0])
                                                           && !propeller.IsCustomLoad)
                {
                    double displayValue2 = GetPropellerPowerRpmWithLimit(propeller, unit,
                        lastPitchPercent * givenPowerRpm);
                    yData[1].Add(displayValue2);
                }
            }

            propeller.PitchPercent = lastPitchPercent;
            TvcDataModel.Current.CurrentOperatingMode = tempOperatingMode;
            return true;
        }

        /// <summary>
        /// Caps the value at LimitedPower. In horsepower, the returned value is givenPowerRpm
        /// scaled by the ratio of the kW and hP constants.
        /// </summary>
        private double GetPropellerPowerRpmWithLimit(Propeller propeller, string unit,
            double givenPowerRpm)
        {
            double powerRpmWithLimit = givenPowerRpm > propeller.LimitedPower
                ? propeller.LimitedPower
                : givenPowerRpm;
            if (unit == "[horsepower]")
            {
                powerRpmWithLimit =
                    RateOfEnergy.kW / RateOfEnergy.hP * givenPowerRpm;
            }

            return powerRpmWithLimit;
        }

        /// <summary>
        /// Adds the criteria series when they exist, exactly one series is plotted, and the
        /// selected shaft's maximum transient elastic torque is positive. Its name and a true flag
        /// are added with it.
        /// </summary>
        public void SetMaxTransientElasticTorque(ref List<List<double>> yData, ref List<string> seriaName,
            ref List<bool> isCriteriaLines)
        {
            Stiffness stiffness = GetSelectedElement<Stiffness>();
            if (StiffnessAcceptanceCriteria.Count > 0 && seriaName.Count == 1 &&
                stiffness.MaxTransientElasticTorque.Amount > 0)
            {
                yData.AddRange(StiffnessAcceptanceCriteria);
                seriaName.Add("Max. transient elastic torque");
                isCriteriaLines.Add(true);
            }
        }
    }
}
