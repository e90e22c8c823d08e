/*
 * Derives design pressures for one pressure-table row by filling an LSM input row from it and
 * running the LSM requirement calculation, then copying the pressure results back as Results child
 * rows of that row. When the row's two compartments differ, each compartment is run on its own
 * against a fixed OID literal before a combined run over both. The combined run supplies the
 * result-type 4 rows, which then gate and, for external compartments, overwrite the
 * per-compartment Pressure1/Pressure2 rows. The row's summary pressures and load references are
 * then taken from the largest absolute values in those rows. LsmReqCalc must be set before
 * RunLsmReqCalcForPressure is called.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Collections.Generic;
using System.Linq;

using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
	/// <summary>
	/// Base Level for pressure calculations.
	/// </summary>
	public abstract class PressureFromLsm : PressCalcBase
	{
		/// <summary>
		/// Gets or sets the LSM requirement calculation.
		/// </summary>
		/// <value>
		/// The LSM requirement calculation.
		/// </value>
		public LsmReqCalc LsmReqCalc { get; set; }

		/// <summary>
		/// Fills a fresh LSM input row from the pressure row, runs LsmReqCalc up to three times,
		/// and writes results and summaries back into the row's own dataset. Any failed run throws,
		/// with the input row's mResPltDesMaxP text as the message.
		/// </summary>
		protected void RunLsmReqCalcForPressure(PressCalcDS.PressCalcRow row, CompartmentData compartment1, CompartmentData compartment2)
		{
			// A private dataset keeps the LSM input and result rows apart from the caller's data;
			// only the copied values reach the row's own dataset.
			PressCalcDS data = new PressCalcDS();

			PressCalcDS.ReqCalcLSMRow inputRow = data.ReqCalcLSM.NewReqCalcLSMRow();
			data.ReqCalcLSM.AddReqCalcLSMRow(inputRow);

			// A missing slope is estimated from the position and girder levels, so the y-shift
			// below always has a slope to test.
			inputRow.mSlope = !row.IsmSlopeNull() ? row.mSlope : EstimateSlopeDeg((MEnumLevel1)row.mPositionLev1, (MEnumLevel2)row.mGirderLev2);
			inputRow.mXPos = row.mXPos;
			inputRow.mXPosMM = row.mXPosMM;
			// For slopes under 2 the point is moved 10 toward the centreline. For example, mY =
			// -5000 becomes -4990 and mY = 3000 becomes 2990. A point at mY = 0 takes the else
			// branch and ends at -10.
			if (row.mY < 0)
			{
				inputRow.mY = inputRow.mSlope < 2 ? row.mY + 10 : row.mY;
			}
			else
			{
				inputRow.mY = inputRow.mSlope < 2 ? row.mY - 10 : row.mY;
			}

			inputRow.mZ = row.mZ;
            inputRow.mLoadScenario = row.mLoadScenario;
			inputRow.mPositionLev1 = row.mPositionLev1;
			inputRow.mGirderLev2 = row.mGirderLev2;
			// The fixed EPP size and thickness only let the calculation run; the pressures read
			// back below do not take them from this method.
			inputRow.mEppBreadth = 10;
			inputRow.mEppLength = 10;
			inputRow.mYieldForPlate = 123; //Just as input, we do not care about the result since we are interested in pressure
			inputRow.mPlateThickness = 10; //Just as input, we do not care about the result since we are interested in pressure
			inputRow.mStiffenerOrientation = "Longitudinal";
			inputRow.mInfo = "FromPressTab";

			// Optional geometry is copied only when present, so null fields in the row stay unset
			// in the input row instead of being read.
			if (!row.IsmYSideShell_AtLCPzNull())
			{
				inputRow.mYSideShell_AtLCPz = row.mYSideShell_AtLCPz;
			}
			if (!row.IsmYDeckCornerNull())
			{
				inputRow.mYDeckCorner = row.mYDeckCorner;
			}
			if (!row.IsmZDeckCornerNull())
			{
				inputRow.mZDeckCorner = row.mZDeckCorner;
			}
			if (!row.IsmTierNumberNull())
			{
				inputRow.mTierNumber = row.mTierNumber;
			}
			if (!row.IsmAlphaTierNull())
			{
				inputRow.mAlphaTier = row.mAlphaTier;
			}
			if (!row.Ismb1_BreadthDeckhouseNull())
			{
				inputRow.mb1_BreadthDeckhouse = row.mb1_BreadthDeckhouse;
			}
			if (!row.IsmB1_ActShipBreadthAtPosNull())
			{
				inputRow.mB1_ActShipBreadthAtPos = row.mB1_ActShipBreadthAtPos;
			}
			if (!row.Ismzw_DistBLToMidHeightBhdNull())
			{
				inputRow.mzw_DistBLToMidHeightBhd = row.mzw_DistBLToMidHeightBhd;
			}
			if (!row.IsmIsExposedToMachineryCasingNull())
			{
				inputRow.mIsExposedToMachineryCasing = row.mIsExposedToMachineryCasing;
			}
			if (!row.IsmIsProtectedFrontBulkheadNull())
			{
				inputRow.mIsProtectedFrontBulkhead = row.mIsProtectedFrontBulkhead;
			}
			inputRow.mZOSVPlus = 0;

			if (!row.IsmBetaHorAngNull())
			{
				inputRow.mBetaHorAng = row.mBetaHorAng;
			}

			if (!row.IsmB_BNull())
			{
				inputRow.mB_B = row.mB_B;
			}

			if (!row.IsmZHighestDeckNull())
			{
				inputRow.mZHighestDeck = row.mZHighestDeck;
			}

			if (!row.IsmSlosh_BreadthStringerGirderNull())
			{
				inputRow.mSlosh_BreadthStringerGirder = row.mSlosh_BreadthStringerGirder;
			}

			// A null bow-door flag counts as false, and the door type is copied only for bow
			// doors.
			inputRow.mIsBowDoor = !row.IsmIsBowDoorNull() && row.mIsBowDoor;
			if (inputRow.mIsBowDoor)
			{
				if (!row.IsmBowDoorTypeNull())
				{
					inputRow.mBowDoorType = row.mBowDoorType;
				}
			}

            // With two different compartments, each is first run alone against the fixed OID
            // literal, so its own pressures become Pressure1 or Pressure2 rows.
            var isCompsDifferent = row.mComp1OID != row.mComp2OID;
            if (isCompsDifferent)
            {
                //Run for Comp1
                if (row.mComp1OID != "B711F553-7183-4CE2-9967-15157876A330")
                {
                    inputRow.mComp1OID = row.mComp1OID;
                    inputRow.mComp2OID = "B711F553-7183-4CE2-9967-15157876A330";
                    if (LsmReqCalc.Execute(inputRow))
                    {
                        // The last argument is true for any non-empty compartment OID, which makes
                        // the extraction skip bottom slamming, bow impact and stern slamming
                        // scenarios.
                        ExtractResultsFromLSM(row, inputRow.GetResultsLSMRows(), ResultTypes.Pressure1, !string.IsNullOrEmpty(inputRow.mComp1OID));
                    }
                    else
                    {
                        throw new Exception(inputRow.mResPltDesMaxP);
                    }
                    //Must clear the LSM results to not risk having the previous ones remain in the next run
                    data.ResultsLSM.Clear();
                    // The design-pressure fields are nulled with the LSM results so the next
                    // Execute on the same input row cannot report stale values.
                    inputRow.SetmResPltDesPrNull();
                    inputRow.SetmResPltDesMaxPNull();
                }
                //Run for Comp2
                if (row.mComp2OID != "B711F553-7183-4CE2-9967-15157876A330")
                {
                    inputRow.mComp1OID = "B711F553-7183-4CE2-9967-15157876A330";
                    inputRow.mComp2OID = row.mComp2OID;
                    if (LsmReqCalc.Execute(inputRow))
                    {
                        ExtractResultsFromLSM(row, inputRow.GetResultsLSMRows(), ResultTypes.Pressure2, !string.IsNullOrEmpty(inputRow.mComp2OID));
                    }
                    else
                    {
                        throw new Exception(inputRow.mResPltDesMaxP);
                    }
                    //Must clear the LSM results to not risk having the previous ones remain in the next run
                    data.ResultsLSM.Clear();
                    inputRow.SetmResPltDesPrNull();
                    inputRow.SetmResPltDesMaxPNull();
                }
            }
            // The combined run always uses the row's own pair and always executes, whether or not
            // the per-compartment runs did.
            inputRow.mComp1OID = row.mComp1OID;
            inputRow.mComp2OID = row.mComp2OID;
            if (LsmReqCalc.Execute(inputRow))
			{
                // With one shared compartment, a single run supplies both sides, so the same LSM
                // results become both Pressure1 and Pressure2 rows. The plate design pressure and
                // its reference are copied to both sides, and SummarizeFromDetailedResults below
                // can overwrite them.
                if (!isCompsDifferent)
                {
					ExtractResultsFromLSM(row, inputRow.GetResultsLSMRows(), ResultTypes.Pressure1);
					ExtractResultsFromLSM(row, inputRow.GetResultsLSMRows(), ResultTypes.Pressure2);

                    if (!inputRow.IsmResPltDesPrNull())
                    {
						row.mPressure1 = inputRow.mResPltDesPr;
						row.mLoadRef1 = inputRow.mResPltDesMaxP;
                        row.mPressure2 = inputRow.mResPltDesPr;
                        row.mLoadRef2 = inputRow.mResPltDesMaxP;

                    }
                }
				ExtractResultsFromLSM(row, inputRow.GetResultsLSMRows(), ResultTypes.PMax);

                // The plate-yielding table comes from the input row's dataset and is used later to
                // look up design load sets for the load reference text.
                var plateYieldingTable = inputRow.Table.DataSet.Tables["PlateYieldingResults"];

                // These queries are lazy, so each loop below re-reads the row's current Results
                // rows, including rows added by the extraction above.
                IEnumerable<PressCalcDS.ResultsRow> pMaxS = row.GetResultsRows().Where(p => p.mResType == 4);
                IEnumerable<PressCalcDS.ResultsRow> press1S = row.GetResultsRows().Where(p => p.mResType == (int)ResultTypes.Pressure1);
                IEnumerable<PressCalcDS.ResultsRow> press2S = row.GetResultsRows().Where(p => p.mResType == (int)ResultTypes.Pressure2);

                // The indices of mRes1 and mRes23 bound the pressure columns compared and copied
                // in the external-compartment branch.
                int colFrom = (row.Table.DataSet as PressCalcDS).Results.Columns.IndexOf("mRes1");
                int colTo = (row.Table.DataSet as PressCalcDS).Results.Columns.IndexOf("mRes23");
                // Pressure values whose scenario and condition have no type-4 row are cleared but
                // kept as rows, so they cannot win the maximum search later.
                foreach (PressCalcDS.ResultsRow res in press1S)
                {
                    if (!pMaxS.Any(p => p.mLoadScenario == res.mLoadScenario && p.mCondition == res.mCondition))
                    {
						ClearResultValues(res);
                    }
                }

                foreach (PressCalcDS.ResultsRow res in press2S)
                {
                    if (!pMaxS.Any(p => p.mLoadScenario == res.mLoadScenario && p.mCondition == res.mCondition))
                    {
						ClearResultValues(res);
                    }
                }

                // When either compartment is external and only one side has a row for a type-4
                // case, that side's differing double values are replaced by the type-4 values. If
                // both sides have rows, each keeps its own values.
                if (compartment1.IsExternal || compartment2.IsExternal)
                {
                    //Copy all values from PMax results to press1/press2 if there are any diffs
                    foreach (PressCalcDS.ResultsRow pMax in pMaxS)
                    {
                        PressCalcDS.ResultsRow press1 = press1S.FirstOrDefault(p => p.mLoadScenario == pMax.mLoadScenario && p.mCondition == pMax.mCondition);
                        PressCalcDS.ResultsRow press2 = press2S.FirstOrDefault(p => p.mLoadScenario == pMax.mLoadScenario && p.mCondition == pMax.mCondition);
                        if (press1 != null && press2 != null)
                        {
                            //Do nothing, keep the cols separated
                        }
                        else if (press1 != null)
                        {
                            //Make sure to replace press1 with pMax
                            for (int col = colFrom; col <= colTo; col++)
                            {
                                if (!pMax[col].Equals(press1[col]))
                                {
                                    object v = pMax[col];
                                    // Only double values are copied; a DBNull in the type-4 row
                                    // leaves the existing value in place.
                                    if (v is double value)
                                    {
                                        press1[col] = pMax[col];
                                    }
                                }
                            }
                        }
                        else if (press2 != null)
                        {
                            //Make sure to replace press2 with pMax
                            for (int col = colFrom; col <= colTo; col++)
                            {
                                if (!pMax[col].Equals(press2[col]))
                                {
                                    object v = pMax[col];
                                    if (v is double value)
                                    {
                                        press2[col] = pMax[col];
                                    }
                                }
                            }
                        }
                    }
                }
                // The maximum static pressure is the largest signed mRes23 among type-4 rows. It
                // is written only when at least one such value exists, so otherwise mMaxStaticP
                // keeps its earlier value.
                var maxStaticP = 0.0;
				if (pMaxS.Where(o => !o.IsmRes23Null()).Any())
				{
					maxStaticP = pMaxS.Where(o => !o.IsmRes23Null()).Max(p => p.mRes23);
					row.mMaxStaticP = maxStaticP;
				}
				int loadScenario;
				string condition, edw;
				double maxPress;
				// Passing false leaves out the static column, so mMaxDynamicP is the largest
				// absolute dynamic value, sign kept. For example, values 12.0 and -15.0 give
				// -15.0.
				if (GetMaxPress(pMaxS, out loadScenario, out condition, out edw, out maxPress, false))
				{
					row.mMaxDynamicP = maxPress;
				}

                // The summary runs after the clearing and copying above, so it sees the final
                // Pressure1/Pressure2 values.
                SummarizeFromDetailedResults(row, plateYieldingTable);
                if (!string.IsNullOrWhiteSpace(inputRow.mWarning))
                {
					row.mInfo = inputRow.mWarning;
                }
            }
			else
			{
				throw new Exception(inputRow.mResPltDesMaxP);
			}
            // The load-calculation point used by the last run is written to the console.
            Console.WriteLine("Used LCP=" + inputRow.mLcpPlate);
        }

        /// <summary>
        /// Turns the LSM results into Results rows of the given type under the pressure row. It
        /// keeps only result-type 4 rows that are not marked "Sagging", and can leave out the three
        /// impact scenarios.
        /// </summary>
        private void ExtractResultsFromLSM(PressCalcDS.PressCalcRow row, PressCalcDS.ResultsLSMRow[] lsmResults, ResultTypes resType, bool ignoreExternalImpactLoads = false)
		{
			PressCalcDS dataSet = row.Table.DataSet as PressCalcDS;

			foreach (PressCalcDS.ResultsLSMRow resLSM in lsmResults)
			{
				if (resLSM.mResType != 4 ||
					resLSM.mSagHog == "Sagging")
				{
					continue;
				}
				if (ignoreExternalImpactLoads && (resLSM.mLoadScenario == (int)CSRHLoadScenarioEnum.BottomSlamming_I || resLSM.mLoadScenario == (int)CSRHLoadScenarioEnum.BowImpact_I || resLSM.mLoadScenario == (int)CSRHLoadScenarioEnum.SternSlamming_I))
				{
					continue;
				}
				PressCalcDS.ResultsRow res = dataSet.Results.NewResultsRow();
				res.PressCalcRow = row;
				// In calculation mode 3 the condition gets an "X-" prefix, which is then also part
				// of the scenario-and-condition matching done by the caller.
				if (CalcMode == 3)
				{
					res.mCondition = "X-" + resLSM.mCondition;
				}
				else
				{
					res.mCondition = resLSM.mCondition;
				}
				res.mResType = (int)resType;
				res.mLoadScenario = resLSM.mLoadScenario;
				// LSM columns 5 to 27 map to Results columns 4 to 26, one index lower. Null LSM
				// cells are skipped and left unset in the new row.
				for (int col = 5; col < 28; col++)
				{
					if (!resLSM.IsNull(col))
					{
						res[col - 1] = resLSM[col];
					}
				}

				dataSet.Results.AddResultsRow(res);
			}
		}

		/// <summary>
		/// Labels for the Results columns by index; entries 4 to 26 name the pressure columns and
		/// are returned as the edw text by GetMaxPress. The last entry is the static column, which
		/// GetMaxPress leaves out when includeStatic is false.
		/// </summary>
		static readonly string[] ColInfoPressResult = new string[]{"PrId", "Condition", "ResType", "Scenario",
			/* 4-7 */ "HSM 1", "HSM 2",   "HSA 1", "HSA 2",
			/* 8-11 */ "FSM 1", "FSM 2",   "BSR 1P", "BSR 2P",
			/* 12-15 */ "BSR 1S", "BSR 2S",  "BSP 1P", "BSP 2P",
			/* 16-19 */ "BSP 1S", "BSP 2S",  "OST 1P", "OST 2P",
			/* 20-23 */ "OST 1S", "OST 2S",  "OSA 1P", "OSA 2P",
			/* 24-26 */ "OSA 1S", "OSA 2S",   "Static"};

		/// <summary>
		/// Sets each side's pressure and load reference from its largest absolute value over all
		/// columns, static included. A side with no non-zero value keeps what it had.
		/// </summary>
		private void SummarizeFromDetailedResults(PressCalcDS.PressCalcRow row, System.Data.DataTable platesTable)
        {
            IEnumerable<PressCalcDS.ResultsRow> press1S = row.GetResultsRows().Where(p => p.mResType == (int)ResultTypes.Pressure1);
            int tempLoadScenario;
            string tempEdw, tempCondition;
            double tempPressure;

            if (GetMaxPress(press1S, out tempLoadScenario, out tempCondition, out tempEdw, out tempPressure))
            {
                row.mPressure1 = tempPressure;
                row.mLoadRef1 = CaseInfo(row, platesTable, tempLoadScenario, tempCondition, tempEdw, tempPressure);
            }

            IEnumerable<PressCalcDS.ResultsRow> press2S = row.GetResultsRows().Where(p => p.mResType == (int)ResultTypes.Pressure2);

            int tempLoadScenario2;
            string tempEdw2, tempCondition2;
            double tempPressure2;

            if (GetMaxPress(press2S, out tempLoadScenario2, out tempCondition2, out tempEdw2, out tempPressure2))
            {
                row.mPressure2 = tempPressure2;
                row.mLoadRef2 = CaseInfo(row, platesTable, tempLoadScenario2, tempCondition2, tempEdw2, tempPressure2);
            }
        }

        /// <summary>
        /// Builds the load reference text. It takes plate rows with the same condition and scenario
        /// name, keeps those whose P lies within 0.1 of the pressure, and collects their distinct
        /// design load sets.
        /// </summary>
        private string CaseInfo(PressCalcDS.PressCalcRow row, System.Data.DataTable platesTable, int loadScenario, string condition, string edw, double pressure)
        {
            var selectedRow = platesTable.Select($"loadCondition = '{condition}' AND loadScenario = '{Enum.GetName(typeof(CSRHLoadScenarioEnum), loadScenario)}'");
            // For offshore ships the FP_Transit scenario is looked up, and also printed, under the
            // name "Transit_SD".
            if (Ship.ShipData.IsOBBEBEX_Offshore() && loadScenario == (int)CSRHLoadScenarioEnum.FP_Transit)
            {
                selectedRow = platesTable.Select($"loadCondition = '{condition}' AND loadScenario = '{"Transit_SD"}'");
            }
            var designLoadSet = selectedRow.Where(o =>
            {
                double value;
                object v = o["P"];
                if (v is double)
                {
                    value = (double)v;
                    return Math.Abs(value - (double)pressure) < 0.1;
                }
                return false;
            }).Select(p => p["DesignLoadSet"]).Distinct();
            // Only rows with load scenario 0 get the scenario name as a prefix. The design load
            // set is added only when exactly one distinct value matched; none or several leave it
            // out.
            if (row.mLoadScenario == 0) //Only add design case indices for FP - we still add the HG info in plate data
            {
                var enumName = Enum.GetName(typeof(CSRHLoadScenarioEnum), loadScenario);
                if (Ship.ShipData.IsOBBEBEX_Offshore() && loadScenario == (int)CSRHLoadScenarioEnum.FP_Transit)
                {
                    enumName = "Transit_SD";
                }
                if (designLoadSet.Count() != 1)
                {
                    return $"{enumName}, {condition}, {edw}";
                }
                return $"{enumName}, {(designLoadSet.First() as string)}, {condition}, {edw}";
            }
            else
            {
                if (designLoadSet.Count() != 1)
                {
                    return $"{condition}, {edw}";
                }
                return $"{(designLoadSet.First() as string)}, {condition}, {edw}";
            }
        }

        /// <summary>
        /// Returns the single matching design load set for the given condition, scenario and
        /// pressure, using the same 0.1 tolerance as CaseInfo. It returns an empty string when none
        /// or several distinct values match.
        /// </summary>
        private string GetDesignLoadSet(PressCalcDS.ResultsRow res, System.Data.DataTable platesTable, int loadScenario, string condition, double pressure)
        {
            var designLoadSet = platesTable.Select($"loadCondition = '{condition}' AND loadScenario = '{Enum.GetName(typeof(CSRHLoadScenarioEnum), loadScenario)}'").Where(o =>
            {
                double value;
                object v = o["P"];
                if (v is double)
                {
                    value = (double)v;
                    return Math.Abs(value - (double)pressure) < 0.1;
                }
                return false;
            }).Select(p => p["DesignLoadSet"]).Distinct();
            if (designLoadSet.Count() != 1)
            {
                return string.Empty;
            }
            return designLoadSet.First() as string;
        }

        /// <summary>
        /// Scans the given rows for the entry with the largest absolute value and reports its
        /// scenario, condition, column label and signed value.
        /// </summary>
        private bool GetMaxPress(IEnumerable<PressCalcDS.ResultsRow> resPr, out int loadScenario, out string condition, out string edw, out double maxPress, bool includeStatic = true)
		{
			loadScenario = 0;
			edw = condition = string.Empty;
			int col = 0;
			maxPress = 0;
			// The column array has 27 entries, so includeStatic scans columns 4 to 26 and
			// otherwise stops at 25.
			var to = includeStatic ? ColInfoPressResult.Length : (ColInfoPressResult.Length - 1);
			bool hasResults = false;
			foreach (PressCalcDS.ResultsRow res in resPr)
			{
				for (int c = 4; c < to; c++)
				{
					if (!res.IsNull(c))
					{
						double value;
						object v = res[c];
						if (v is double)
						{
							value = (double)v;
							// The strict comparison keeps the first of equal maxima, and a zero
							// never counts. When every value is zero or null the method returns
							// false with maxPress 0 and an empty edw.
							if (Math.Abs(value) > Math.Abs((double)maxPress))
							{
								maxPress = value;
								loadScenario = res.mLoadScenario;
								condition = res.mCondition;
								col = c;
								hasResults = true;
							}
						}
					}
				}
			}
			if (col > 0)
			{
				edw = ColInfoPressResult[col];
			}
			return hasResults;
		}

        /// <summary>
        /// Clears the pressure columns of each row in the sequence, one row at a time.
        /// </summary>
        private void ClearResultValues(IEnumerable<PressCalcDS.ResultsRow> resPr)
        {
            foreach (PressCalcDS.ResultsRow res in resPr)
            {
                ClearResultValues(res);
            }
        }

        /// <summary>
        /// Sets columns 4 to 26, the pressure and static columns, to DBNull and keeps the row
        /// itself. A null row is ignored.
        /// </summary>
        private void ClearResultValues(PressCalcDS.ResultsRow row)
        {
            if(row != null)
            {
                for (int c = 4; c < 27; c++)
                {
                    if (!row.IsNull(c))
                    {
                        row[c] = Convert.DBNull;
                    }
                }
            }
        }


        /// <summary>
        /// In mode 3, ExtractResultsFromLSM adds the "X-" prefix to conditions; the default is the
        /// Hull mode.
        /// </summary>
        internal int CalcMode { get; set; } = (int)CalculationMode.Hull; //Default to HULLS
    }
}
