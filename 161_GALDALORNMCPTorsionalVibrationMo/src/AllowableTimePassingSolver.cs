namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
    using GALDALOR.NMCP.TorsionalVibration.Model.Result;

    using LoadCase = GALDALOR.NMCP.TorsionalVibration.Model.DataModel.LoadCase;
    using TransientCriteriaData = System.Collections.Generic.Dictionary<double, double>;
    using PassingTimeBsrData = System.Collections.Generic.Dictionary<int, double>;

    /// <summary>
    /// Calculate allowable time passing BSR for TVC
    /// </summary>
    public class AllowableTimePassingSolver
    {
        #region Private fields

        /// <summary>
        /// Padding on the left of the output file
        /// </summary>
        private const int LefPad = 55;

        /// <summary>
        /// Result output file name
        /// </summary>
        private const string FileName = "AllowableTimePassingBSR.txt";

        /// <summary>
        /// Base folder for result files
        /// </summary>
        private readonly string _resultFolderBase;

        /// <summary>
        /// Operating mode of the calculation
        /// </summary>
        private readonly OperatingMode _operatingMode;

        /// <summary>
        /// Load case of the calculation
        /// </summary>
        private readonly LoadCase _loadCase;

        /// <summary>
        /// Allowable passing time for BSR.
        /// Key: Index of the stiffness/shaft
        /// Value: allowable passing time in seconds
        /// </summary>
        private PassingTimeBsrData _passingTimeBsr;

        /// <summary>
        /// Calculated data for transient stress criteria.
        /// Key: Index of the stiffness/shaft
        /// Value: Dictionary of transient stress by speed.
        /// The third level of the dictionary: Key - Speed in rpm; Value - Stress
        /// </summary>
        private readonly Dictionary<int, TransientCriteriaData> _transientCriteria;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultFolderBase">Result folder base</param>
        /// <param name="om">Operating mode</param>
        /// <param name="loadCase">Load case </param>
        public AllowableTimePassingSolver(string resultFolderBase, OperatingMode om, LoadCase loadCase)
        {
            this._resultFolderBase = resultFolderBase;
            this._operatingMode = om;
            this._loadCase = loadCase;
            this.SynthesisStress = Utility.LoadResultFromFileToDouble(this._resultFolderBase, this._operatingMode.Index, this._loadCase.Index, "SynthesisStress.bin");
            // Converts the loaded stresses into the Stress unit before any value is read.
            ResultHelper.ConvertDoubleArray<Stress>(this.SynthesisStress);

            // Criteria are built once here; IsSufficientInput and the solver depend on this field.
            this._transientCriteria = this.CalculateTransientCriteria();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Synthesis stress
        /// </summary>
        private double[] SynthesisStress { get; }

        /// <summary>
        /// Stress unit
        /// </summary>
        private string Unit => Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName();

        /// <summary>
        /// List of Stiffnesses from data model
        /// </summary>
        private List<Stiffness> StiffnessList => TvcDataModel.Current.Data.Elements.OfType<Stiffness>().ToList();

        /// <summary>
        /// Diesel engine data from data model
        /// </summary>
        private DieselEngine DieselEngine => TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().FirstOrDefault();

        /// <summary>
        /// Propeller data from data model
        /// </summary>
        private Propeller Propeller => TvcDataModel.Current.Data.Elements.OfType<Propeller>().FirstOrDefault();

        /// <summary>
        /// Flag to indicates if the input data is sufficient for the calculation
        /// </summary>
        private bool IsSufficientInput
        {
            get
            {
                // diesel engine, propeller is not available
                if (this.DieselEngine == null || this.Propeller == null) return false;

                // "Check passing in barred speed range" flag is not ON
                if (!this.DieselEngine.CheckPassBSR) return false;

                // no barred speed range is not defined 
                if (this.DieselEngine.MinBarredSpeed.Amount <= 0 || this.DieselEngine.MaxBarredSpeed.Amount <= 0
                                                                 || this.DieselEngine.MinBarredSpeed.Amount >=
                                                                 this.DieselEngine.MaxBarredSpeed.Amount)
                    return false;

                // Not criteria data for transient stress
                if (this._transientCriteria == null || this._transientCriteria.Count <= 0) return false;

                return true;
            }
        }
        #endregion

        #region Private methods to calculate transient stress criteria

        /// <summary>
        /// Allowable transient stress for each Stiffness element in TVC
        /// </summary>
        private Dictionary<int, TransientCriteriaData> CalculateTransientCriteria()
        {
            // No engine, propeller or stress or shaft data
            if (this.DieselEngine == null || this.Propeller == null || this.SynthesisStress == null || this.StiffnessList.Count <= 0) return null;

            var res = new Dictionary<int, TransientCriteriaData>();

            foreach (var st in this.StiffnessList)
            {
                if (st == null) continue;
                // Without speed steps there is nothing to assess.
                if (this._loadCase.SpeedCount == 0) continue;

                // if use pitch ratio, the result is invalid
                if (TvcDataModelHelper.IsUsePitchRatioForAxis(this._operatingMode)) continue;

                // If the case is not "forward resonance" case, no calculation 
                if (this._loadCase.Type == Utility.LoadCaseSettings[2])
                    continue;

                if (st.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[1])
                {
                    var valList = new Dictionary<double, double>();
                    List<double> transientStressList;
                    List<double> steadyStressList;
                    if (ResultHelper.GetIACSURM68MethodData(st, this._loadCase, out steadyStressList, out transientStressList))
                    {
                        // valList: key: rpm of engine speed; value: stress
                        for (var loop = 0; loop < transientStressList.Count; loop++)
                        {
                            // The load case speed is scaled by RpmRatio to engine speed and
                            // rounded to 6 decimals, so keys match those built in
                            // PeakTorsionalStress and StressRatio.
                            var speed = (this._loadCase.MinSpeed + loop * this._loadCase.StepSpeed) * this.DieselEngine.RpmRatio; // speed of engine speed
                            // Add throws on a duplicate key, so two steps rounding to the same
                            // speed would fail here.
                            valList.Add(Math.Round(speed, 6), transientStressList[loop]);
                        }

                        // The first entry for an index is kept; later duplicates are ignored.
                        if (!res.ContainsKey(st.Index))
                        {
                            res.Add(st.Index, valList);
                        }
                    }
                }
                else if (st.AcceptanceCriteriaMethod == Utility.AcceptanceCriteriaMethodType[2])
                {
                    var curveData = st.CurveData;
                    var criteria = new List<TransientCriteriaData>();
                    this.AddCriteriaValues(curveData, criteria);

                    if (criteria.Count >= 2 && !res.ContainsKey(st.Index))
                    {
                        // Only the second curve of the criteria data is used as the transient
                        // limit; data with fewer than two curves gives no criteria for this shaft.
                        res.Add(st.Index, criteria[1]);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Calculate allowable passing time for barred speed range
        /// </summary>
        private PassingTimeBsrData CalculatePassingTimeBsr()
        {
            // No engine, propeller or stress or transient stress criteria
            if (this.DieselEngine == null || this.Propeller == null || this.SynthesisStress == null || this.StiffnessList.Count <= 0 || this._transientCriteria == null) return null;

            var res = new Dictionary<int, double>();

            foreach (var st in this.StiffnessList)
            {
                if (st == null) continue;
                if (!this._transientCriteria.ContainsKey(st.Index) || this._transientCriteria[st.Index].Count <= 0) continue;
                // Stiffnesses listed on the diesel engine are skipped, so only shaft elements
                // outside the engine are assessed.
                if (this.DieselEngine.ListStiffness.Contains(st)) continue;

                var critMax = this.AllowableTransientStress(st);
                var tvMax = this.PeakTorsionalStress(st);
                var ratio = this.StressRatio(st);
                if (critMax == null || tvMax == null || ratio == null) continue;

                // A result needs at least one ratio point inside the barred speed range, otherwise
                // GetMinValuePoint would have nothing to choose from.
                if (ratio.Count(k => k.Key <= this.DieselEngine.MaxBarredSpeed.Amount && k.Key >= this.DieselEngine.MinBarredSpeed.Amount) >= 1)
                {
                    // Min stress ratio at rpm barred speed range
                    var minvalPoint = this.GetMinValuePoint(ratio, this.DieselEngine.MinBarredSpeed.Amount, this.DieselEngine.MaxBarredSpeed.Amount);
                    var tbsr = this.CalculateAllowablePassTime(tvMax[minvalPoint.Key], tvMax[minvalPoint.Key] * ratio[minvalPoint.Key], Convert.ToDouble(st.tMR.Split(' ')[0]));
                    // Add throws if two stiffnesses share an index.
                    res.Add(st.Index, tbsr);
                }
            }

            return res;
        }
        #endregion

        #region Public method to output result

        /// <summary>
        /// Output the allowable passing time to file
        /// </summary>
        public void OutputAllowablePassingTimeTextResult()
        {
            var outputFile = Path.Combine(this._loadCase.LoadCaseFolderPath, FileName);
            var resFil = new StringBuilder();

            if (!this.IsSufficientInput)
            {
                resFil.AppendLine("The input is not sufficient for the calculation:\r\n - CheckPassBSR should be set as true on the diesel engine property\r\n - Passing barred speed range should be specified on the diesel engine property\r\n - Criteria of allowable vibratory stress on intermediate shaft or propeller shaft should be specified");
            }
            else if (this._loadCase.IceExcitationCase != Utility.IceExcitationCaseDescription[0])
            {
                resFil.AppendLine("This result is not relevant for the case with ice impacting calculation in frequency domain approach.");
            }
            else
            {
                // The passing time is computed only here, so GetTextResult returns nothing unless
                // this runs first.
                this._passingTimeBsr = this.CalculatePassingTimeBsr();
                if (this._passingTimeBsr != null && this._passingTimeBsr.Count > 0)
                {
                    // worst case
                    var worstShaft = this._passingTimeBsr.OrderByDescending(q => q.Value).Last();
                    resFil.AppendLine("Barred speed range:".PadRight(LefPad) + $"{this.DieselEngine.MinBarredSpeed.Amount}" + " - " + $"{this.DieselEngine.MaxBarredSpeed.Amount}" + " rpm");
                    resFil.AppendLine("Calculation formula:".PadRight(LefPad) + "tBSR = 5 * Math.Pow(tv_max/tT, -7.2) + tMR");
                    resFil.AppendLine($"Worst allowable passing time tBSR is {worstShaft.Value:F1} s, basing on shaft index #{worstShaft.Key}:".PadRight(LefPad));

                    foreach (var st in this.StiffnessList)
                    {
                        if (st == null) continue;
                        var textResult = this.GetTextResult(st);
                        if (!string.IsNullOrEmpty(textResult))
                            resFil.AppendLine(textResult);
                    }
                }
            }

            // The file is always written, also when only the insufficient-input or ice message is
            // present; an existing file is overwritten.
            using (var writer = new StreamWriter(outputFile))
            {
                writer.Write(resFil.ToString());
            }
        }
        #endregion

        #region Private method to generate text result for each stiffness

        /// <summary>
        /// Get text result for specific stiffness
        /// </summary>
        /// <param name="stiffness">Concerned stiffness</param>
        private string GetTextResult(Stiffness stiffness)
        {
            if (this._passingTimeBsr == null || !this._passingTimeBsr.ContainsKey(stiffness.Index)) return string.Empty;

            var convert = new StringBuilder();
            var critMax = this.AllowableTransientStress(stiffness);
            var tvMax = this.PeakTorsionalStress(stiffness);
            var ratio = this.StressRatio(stiffness);
            if (critMax == null || tvMax == null || ratio == null) return string.Empty;

            if (ratio.Count(k => k.Key <= this.DieselEngine.MaxBarredSpeed.Amount && k.Key >= this.DieselEngine.MinBarredSpeed.Amount) >= 1)
            {
                // Min stress ratio at rpm barred speed range
                var minvalPoint = this.GetMinValuePoint(ratio, this.DieselEngine.MinBarredSpeed.Amount, this.DieselEngine.MaxBarredSpeed.Amount);

                // The displayed ratio is tv_max / tT, the inverse of the stored ratio; above 0.85
                // the report asks for strain gauge measurements.
                var askMeasure = 1 / ratio[minvalPoint.Key] > 0.85 ? " Strain gauge measurements are required" : " Strain gauge measurements are upon request";

                convert.Append("\r\n");
                convert.AppendLine("Shaft index:".PadRight(LefPad) + $"{stiffness.Index}");
                convert.AppendLine("Acceptance criteria method:".PadRight(LefPad) + stiffness.AcceptanceCriteriaMethod);
                convert.AppendLine("Passing time allowance tMR:".PadRight(LefPad) + stiffness.tMR);
                convert.AppendLine("Min. stress ratio (tT / tv_max) at engine speed:".PadRight(LefPad) + $"{minvalPoint.Key:F1}" + " rpm");
                convert.AppendLine("Max. allowable transient stress tT:".PadRight(LefPad) + $"{tvMax[minvalPoint.Key] * ratio[minvalPoint.Key]:F2}" + $" {this.Unit}");
                convert.AppendLine("Peak torsional stress tv_max:".PadRight(LefPad) + $"{tvMax[minvalPoint.Key]:F2}" + $" {this.Unit}");
                convert.AppendLine("Stress ratio (tv_max /tT ):".PadRight(LefPad) + $"{1 / ratio[minvalPoint.Key]:F3}" + askMeasure);
                convert.AppendLine("Allowable passing time tBSR:".PadRight(LefPad) + $"{this._passingTimeBsr[stiffness.Index]:F1}" + " s");
            }


            return convert.ToString();
        }

        /// <summary>
        /// Add criteria values to the dictionary of speed and stress
        /// </summary>
        /// <param name="curveData">Curve data of transient stress</param>
        /// <param name="criteria">List of values for stress curve, speed and stress</param>
        private void AddCriteriaValues(string curveData, IList<TransientCriteriaData> criteria)
        {
            // No stress error/warning curve
            if (!string.IsNullOrEmpty(curveData))
            {
                var temLstName = ResultHelper.GetLstName(curveData, out Dictionary<string, List<string>> lstValue, out bool haveYValues);
                if (lstValue.Count > 0)
                {
                    for (var t2 = 0; t2 < temLstName.Count; t2++)
                    {
                        // One dictionary per curve name is created before filling, because the
                        // loop below indexes criteria by value position.
                        criteria.Add(new Dictionary<double, double>());
                    }
                }

                for (var t1 = 1; t1 <= lstValue.Count; t1++)
                {
                    // Each key of lstValue is one speed; each of its values belongs to the curve
                    // at the same position, so value t2 goes into criteria[t2].
                    var speed = Convert.ToDouble(CylinderPressure.FormatDecimalSeparator(lstValue.Keys.ElementAt(t1 - 1))) * this.DieselEngine.RpmRatio;
                    for (var t2 = 0; t2 < lstValue.Values.ElementAt(t1 - 1).Count; t2++)
                    {
                        lstValue.Values.ElementAt(t1 - 1)[t2] = CylinderPressure.FormatDecimalSeparator(lstValue.Values.ElementAt(t1 - 1)[t2]);
                        // Indexing assumes no row has more values than there are curve names;
                        // duplicate speeds after rounding make Add throw.
                        criteria[t2].Add(Math.Round(speed, 6), Convert.ToDouble(lstValue.Values.ElementAt(t1 - 1)[t2]));
                    }
                }
            }
        }

        /// <summary>
        /// Calculate allowable passing time tBSR
        /// </summary>
        /// <param name="tV">Peak torsional stress in rpm</param>
        /// <param name="tT">Allowable transient stress in rpm</param>
        /// <param name="tMr"> Min time to recover from warning level</param>
        /// <returns>min allowable passing time in second</returns>
        private double CalculateAllowablePassTime(double tV, double tT, double tMr)
        {
            // use 1e-6 to compare the two double value which is almost equal.
            if (Math.Abs(tV / tT - 1) < 1e-6) return 5 + tMr;
            // A peak above the allowable transient stress gives zero allowed time, so passing the
            // range is not permitted for that shaft.
            if (tV / tT > 1) return 0;
            // Worked example: tV / tT = 0.5 and tMR = 2 give 5 * 0.5^-7.2 + 2, about 5 * 147 + 2 =
            // 737 s; the exponent makes the time grow steeply as the peak drops below the
            // allowable.
            return 5 * Math.Pow(tV / tT, -7.2) + tMr;
        }
        #endregion

        #region Private Methods to get key speed and stress values

        /// <summary>
        /// Get min stress ratio: tT/tv_max
        /// The value of stress ratio is from the near speed with 6 digitals precision
        /// </summary>
        /// <returns>Minimum stress ratio with the most sever passing time</returns>
        private KeyValuePair<double, double> GetMinValuePoint(Dictionary<double, double> dic, double minKey, double maxKey)
        {
            // Ordering by value descending and taking Last yields the smallest ratio in the range;
            // Last throws if no speed lies inside the range, so callers check the count first.
            return dic.Where(k => k.Key <= maxKey && k.Key >= minKey).OrderByDescending(q => q.Value).Last();
        }

        /// <summary>
        /// Get allowable transient stress. The stress value is from the near speed with 6 digitals precision
        /// </summary>
        /// <returns>Allowable transient stress basing on key/speed</returns>
        private Dictionary<double, double> AllowableTransientStress(Stiffness stiffness)
        {
            if (this._transientCriteria == null || !this._transientCriteria.ContainsKey(stiffness.Index) ||
                this._transientCriteria[stiffness.Index].Count <= 0)
                return null;

            // Invalid transient stress if the max speed in data is less than 70% of diesel engine SpeedMCR.
            if (this._transientCriteria[stiffness.Index].OrderByDescending(q => q.Key).First().Key <=
                0.7 * this.DieselEngine.SpeedMCR.Amount)
                return null;

            return this._transientCriteria[stiffness.Index];
        }

        /// <summary>
        /// Get peak torsional stress. The stress value is from the near speed with 6 digitals precision.
        /// </summary>
        /// <returns>Peak torsional stress basing on key/speed in [N/mm/mm]</returns>
        private Dictionary<double, double> PeakTorsionalStress(Stiffness stiffness)
        {
            if (this.SynthesisStress == null || this.StiffnessList.Count <= 0) return null;
            var res = new Dictionary<double, double>();
            // The number of speed steps is derived from the array length; integer division drops
            // any trailing values that do not fill a whole step.
            for (var i = 0; i < (this.SynthesisStress.Length / this.StiffnessList.Count); i++)
            {
                var speed = (this._loadCase.MinSpeed + i * this._loadCase.StepSpeed) * this.DieselEngine.RpmRatio;
                // SynthesisStress is laid out speed-major: each speed step holds one value per
                // stiffness, in StiffnessList order. Example: with 3 stiffnesses, speed step 2 of
                // the second stiffness is at index 2 * 3 + 1 = 7.
                var val = Utility.GetDisplayValue(this.SynthesisStress[i * this.StiffnessList.Count + this.StiffnessList.IndexOf(stiffness)], "[" + this.Unit + "]");
                res.Add(Math.Round(speed, 6), val);

            }

            return res;
        }

        /// <summary>
        /// Get stress ratio: tT/tv_max
        /// </summary>
        private Dictionary<double, double> StressRatio(Stiffness stiffness)
        {
            var transientStress = this.AllowableTransientStress(stiffness);
            var peakStress = this.PeakTorsionalStress(stiffness);
            if (transientStress == null || peakStress == null || this.SynthesisStress == null || this.StiffnessList.Count <= 0) return null;

            var res = new Dictionary<double, double>();
            // use tv_max to calculate stress ratio tT / tv_max
            for (var i = 0; i < (this.SynthesisStress.Length / this.StiffnessList.Count); i++)
            {
                var speed = Math.Round((this._loadCase.MinSpeed + i * this._loadCase.StepSpeed) * this.DieselEngine.RpmRatio, 6);

                // The speed is included in the range of criteria
                if (transientStress.Count(q => q.Key <= speed) >= 1 && transientStress.Count(q => q.Key >= speed) >= 1)
                {
                    var tT = this.GetTransientStressBasedOnSpeed(transientStress, speed);
                    // The lookup relies on both dictionaries using the same speed rounded to 6
                    // decimals as key; rounding differently here would miss the key and throw.
                    var tvMax = peakStress[speed];
                    res.Add(speed, tT / tvMax);
                }
            }

            return res;
        }

        /// <summary>
        /// Get transient stress value based in speed
        /// </summary>
        private double GetTransientStressBasedOnSpeed(Dictionary<double, double> dic, double speed)
        {
            // The speed is in the criteria, get the stress
            if (dic.Count(q => Math.Abs(q.Key - speed) < 1e-6) == 1)
            {
                // An exact key match within 1e-6 is returned directly, which also avoids division
                // by zero below.
                return dic.First(q => Math.Abs(q.Key - speed) < 1e-6).Value;
            }

            // Both neighbours exist here because StressRatio only asks for speeds lying inside the
            // criteria's key range; keyMin and keyMax differ, since an exact key match returns
            // above.
            var keyMin = dic.Where(q => q.Key <= speed).OrderByDescending(q => q.Key).First();
            var keyMax = dic.Where(q => q.Key >= speed).OrderByDescending(q => q.Key).Last();

            // Linear interpolation between the nearest criteria speeds below and above. Example:
            // points (50, 100) and (60, 80) at 55 rpm give 100 + 5 * (-20) / 10 = 90.
            return keyMin.Value + (speed - keyMin.Key) * (keyMax.Value - keyMin.Value) / (keyMax.Key - keyMin.Key);

        }
        #endregion
    }
}
