/*
 * Refreshes the PULS stiffened-panel 3D result view held by the partial PULSData model and
 * supplies the helpers and bound properties that view uses. The refresh method validates the panel
 * input first and stops if validation logged new messages. On a full refresh, marked by a null
 * property name, it recomputes the panel, then rebuilds the detailed result, limit-state,
 * weakest-link and stiffness tables from the computed arrays. On every call that passes validation
 * it also rebuilds the text grid for the selected 3D result type. The remaining properties share
 * one setter pattern: return early on an equal value, otherwise store the value and raise a change
 * through SetValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.Common;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties;
using GALDALOR.ShipRules.Common.Puls;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
	public partial class PULSData : GenericDataBaseModel
	{
        #region Private methods

        /// <summary>
        /// Returns true on every path, including the early exit after a validation failure.
        /// propertyName is the name of the property that triggered the refresh, and null requests a
        /// full recalculation.
        /// </summary>
        private bool RefreshPULSStiffened3DResultModel(PULSBaseModel model, string propertyName)
        {
            RulesInfo = "PULS 3D result";

            // The log count is taken before validation so that only messages added by this call
            // are detected. Messages already in the log do not block the refresh.
            var messageCountBefore = messageLog.Count;

            // The flag passed to validation is true only when the change came from the plate
            // material or the aluminium classification property.
            CheckStiffenedPanelData(propertyName == "PULSPlateMat" || propertyName == "PULSMaterialClassificationAluminium");

            // New messages mean the input is invalid, so the method stops before
            // CalculateStiffenedPanel and leaves every table as it was.
            if (messageLog.Count > messageCountBefore)
            {
                return true;
            }

            // Single-property changes skip the costly calculation and the table rebuild. They only
            // refresh the result grid below, for example after the user switches the displayed
            // result type.
            if (propertyName == null)
            {
                // The calculation has to run before any table is filled, because every table below
                // reads arrays and scalars that it sets.
                CalculateStiffenedPanel();

                // Each detailed row pairs an applied stress with its capacities. The UltimateLoads
                // column takes the smaller of the ultimate capacity and the global eigenvalue, so
                // a global eigenvalue of 180 and an ultimate capacity of 210 show 180.
                PULS_DetailedResultsTable.Clear();

                PULS_DetailedResultsTable.Add(new PULS_DetailedResults {
                    Name = "Sigma 1,1 [MPa]",
                    AppliedLoads = PULSSig1_S3,
                    BucklingLoads = PULSBSSigma11,
                    UltimateLoads_2 = PULSUC2Sigma11,
                    EigenValues = PULSLEBSigma11,
                    EigenValuesGlobal = PULSGEBSigma11, 
                    UltimateLoads = Math.Min(PULSUCSigma11, PULSGEBSigma11)
                });
                PULS_DetailedResultsTable.Add(new PULS_DetailedResults { Name = "Sigma 2,1 [MPa]", 
                    AppliedLoads = PULSSig21, 
                    BucklingLoads = PULSBSSigma21,
                    UltimateLoads_2 = PULSUC2Sigma21,
                    EigenValues = PULSLEBSigma21, 
                    EigenValuesGlobal = PULSGEBSigma21,
                    UltimateLoads = Math.Min(PULSUCSigma21, PULSGEBSigma21)
                });
                PULS_DetailedResultsTable.Add(new PULS_DetailedResults {
                    Name = "Sigma 2,2 [MPa]",
                    AppliedLoads = PULSSig22,
                    BucklingLoads = PULSBSSigma22,
                    UltimateLoads_2 = PULSUC2Sigma22,
                    EigenValues = PULSLEBSigma22,
                    EigenValuesGlobal = PULSGEBSigma22,
                    UltimateLoads = Math.Min(PULSUCSigma22, PULSGEBSigma22)
                });
                PULS_DetailedResultsTable.Add(new PULS_DetailedResults {
                    Name = "Tau 1,2 [MPa]",
                    AppliedLoads = PULSTau12,
                    BucklingLoads = PULSBSTau12,
                    UltimateLoads_2 = PULSUC2Tau12,
                    EigenValuesGlobal = PULSGEBTau12,
                    EigenValues = PULSLEBTau12,
                    UltimateLoads = Math.Min(PULSUCTau12, PULSGEBTau12)
                });
                // The pressure row repeats the applied pressure in every load column and shows
                // zero for both eigenvalue columns.
                PULS_DetailedResultsTable.Add(new PULS_DetailedResults {
                    Name = "p [MPa]",
                    AppliedLoads = PULSPressure,
                    BucklingLoads = PULSPressure,
                    UltimateLoads_2 = PULSPressure,
                    EigenValues = 0,
                    EigenValuesGlobal = 0,
                    UltimateLoads = PULSPressure,
                });

                PULS_StressControlLimitStatesTable.Clear();

                // Adds one row per load factor, named from 1. Each row scales the applied in-plane
                // stresses by that factor but keeps the pressure unscaled. For example, a factor
                // of 1.25 with Sig1 of 100 gives Sigma1 of 125 and a usage factor of 0.8. A factor
                // of zero gives NaN instead of dividing by zero.
                for (int ii = 0; ii < PULSLoadFactors.GetLength(0); ii++)
                {

                    PULS_StressControlLimitStatesTable.Add(new PULS_StressControlLimitStates
                    {
                        Name = (ii + 1).ToString(),
                        Lambda = PULSLoadFactors[ii],
                        Pressure = PULSPressure,
                        Sigma1 = PULSLoadFactors[ii] * PULSSig1_S3,
                        Sigma2_1 = PULSLoadFactors[ii] * PULSSig21,
                        Sigma2_2 = PULSLoadFactors[ii] * PULSSig22,
                        Tau1_2 = PULSLoadFactors[ii] * PULSTau12,
                        UsageFactor = PULSLoadFactors[ii] != 0 ? 1.0 / PULSLoadFactors[ii] : double.NaN
                    });
                }

                // GetMinValIndex is 1-based, so the stored value matches the Name column of the
                // limit-state rows above. It is -1 when there are no load factors.
                PULSFailStressControlLimitState = GetMinValIndex(PULSLoadFactors);

                double locULS, globULS, topStiff, totStiff;
                int locULSpercent, globULSpercent, topStiffpercent, totStiffpercent, sumPercent;
            
                // Returns four peak displacements together with their rounded shares of the total.
                // Every share is -1 when all four displacements are zero.
                GetWeakestLinkDisplacements(out locULS, out globULS, out topStiff, out totStiff, out locULSpercent, out globULSpercent, out topStiffpercent, out totStiffpercent, out sumPercent);

                PULS_WeakestLinkDisplacementsTable.Clear();
                PULS_WeakestLinkDisplacementsTable.Add(new PULS_WeakestLinkDisplacements { 
                    Name = "Maximum plate displacement between stiffeners at ultimate capacity (local"+" mode)", 
                    Absolute_mm = locULS, 
                    Relative = locULSpercent 
                });

                PULS_WeakestLinkDisplacementsTable.Add(new PULS_WeakestLinkDisplacements { 
                    Name = "Maximum lateral stiffener displacement (global mode)", 
                    Absolute_mm = globULS, 
                    Relative = globULSpercent 
                });

                PULS_WeakestLinkDisplacementsTable.Add(new PULS_WeakestLinkDisplacements {
                    Name = "Maximum sideways displacement in top of stiffener (local" +" mode)", 
                    Absolute_mm = topStiff, 
                    Relative = topStiffpercent 
                });

                PULS_WeakestLinkDisplacementsTable.Add(new PULS_WeakestLinkDisplacements {
                    Name = "Maximum sideways displacement across stiffener web height (local" +" mode)", 
                    Absolute_mm = totStiff, 
                    Relative = totStiffpercent 
                });

                PULSWeakestLinkSumPercent = sumPercent;

                // The action text is chosen from the largest of the four displacements.
                PULSStrengtheningAction = string.Empty;

                // Ties go to the earlier candidate in the order local, global, top of stiffener,
                // whole web. With locULS and globULS both at 2.0 and the others smaller, the local
                // action is chosen. GetString returns null when the resource key is absent.
                if (locULS >= globULS && locULS >= topStiff && locULS >= totStiff)
                {
                    PULSStrengtheningAction = Resources.ResourceManager.GetString("StrengtheningActionLocULS");
                }
                else if (globULS >= topStiff && globULS >= totStiff)
                {
                    PULSStrengtheningAction = Resources.ResourceManager.GetString("StrengtheningActionGlobULS");
                }
                else if (topStiff >= totStiff)
                {
                    PULSStrengtheningAction = Resources.ResourceManager.GetString("StrengtheningActionTopStiff");
                }
                else
                {
                    PULSStrengtheningAction = Resources.ResourceManager.GetString("StrengtheningActionTotStiff");
                }

                // Each stiffness table is cleared and refilled with three PULS_Matrix2DRow entries
                // built from the same matrix with the indices 0, 1 and 2.
                PULS_ExternalStiffnessCLTable.Clear();
                PULS_ExternalStiffnessCLTable.Add(new PULS_Matrix2DRow(PULSExternalStiffnessCL, 0));
                PULS_ExternalStiffnessCLTable.Add(new PULS_Matrix2DRow(PULSExternalStiffnessCL, 1));
                PULS_ExternalStiffnessCLTable.Add(new PULS_Matrix2DRow(PULSExternalStiffnessCL, 2));

                PULS_ExternalStiffnessCI_CLTable.Clear();
                PULS_ExternalStiffnessCI_CLTable.Add(new PULS_Matrix2DRow(PULSExternalStiffnessCI_CL, 0));
                PULS_ExternalStiffnessCI_CLTable.Add(new PULS_Matrix2DRow(PULSExternalStiffnessCI_CL, 1));
                PULS_ExternalStiffnessCI_CLTable.Add(new PULS_Matrix2DRow(PULSExternalStiffnessCI_CL, 2));

                PULS_ExternalStiffnessCU_CLTable.Clear();
                PULS_ExternalStiffnessCU_CLTable.Add(new PULS_Matrix2DRow(PULSExternalStiffnessCU_CL, 0));
                PULS_ExternalStiffnessCU_CLTable.Add(new PULS_Matrix2DRow(PULSExternalStiffnessCU_CL, 1));
                PULS_ExternalStiffnessCU_CLTable.Add(new PULS_Matrix2DRow(PULSExternalStiffnessCU_CL, 2));

                PULS_BendingStiffnessDLTable.Clear();
                PULS_BendingStiffnessDLTable.Add(new PULS_Matrix2DRow(PULSBendingStiffnessDL, 0));
                PULS_BendingStiffnessDLTable.Add(new PULS_Matrix2DRow(PULSBendingStiffnessDL, 1));
                PULS_BendingStiffnessDLTable.Add(new PULS_Matrix2DRow(PULSBendingStiffnessDL, 2));

                PULS_BendingStiffnessDI_DLTable.Clear();
                PULS_BendingStiffnessDI_DLTable.Add(new PULS_Matrix2DRow(PULSBendingStiffnessDI_DL, 0));
                PULS_BendingStiffnessDI_DLTable.Add(new PULS_Matrix2DRow(PULSBendingStiffnessDI_DL, 1));
                PULS_BendingStiffnessDI_DLTable.Add(new PULS_Matrix2DRow(PULSBendingStiffnessDI_DL, 2));

                PULS_BendingStiffnessDU_DLTable.Clear();
                PULS_BendingStiffnessDU_DLTable.Add(new PULS_Matrix2DRow(PULSBendingStiffnessDU_DL, 0));
                PULS_BendingStiffnessDU_DLTable.Add(new PULS_Matrix2DRow(PULSBendingStiffnessDU_DL, 1));
                PULS_BendingStiffnessDU_DLTable.Add(new PULS_Matrix2DRow(PULSBendingStiffnessDU_DL, 2));

                PULS_NeutralBendingStiffnessDLNTable.Clear();
                PULS_NeutralBendingStiffnessDLNTable.Add(new PULS_Matrix2DRow(PULSNeutralBendingStiffnessDLN, 0));
                PULS_NeutralBendingStiffnessDLNTable.Add(new PULS_Matrix2DRow(PULSNeutralBendingStiffnessDLN, 1));
                PULS_NeutralBendingStiffnessDLNTable.Add(new PULS_Matrix2DRow(PULSNeutralBendingStiffnessDLN, 2));

                PULS_NeutralBendingStiffnessDIN_DLNTable.Clear();
                PULS_NeutralBendingStiffnessDIN_DLNTable.Add(new PULS_Matrix2DRow(PULSNeutralBendingStiffnessDIN_DLN, 0));
                PULS_NeutralBendingStiffnessDIN_DLNTable.Add(new PULS_Matrix2DRow(PULSNeutralBendingStiffnessDIN_DLN, 1));
                PULS_NeutralBendingStiffnessDIN_DLNTable.Add(new PULS_Matrix2DRow(PULSNeutralBendingStiffnessDIN_DLN, 2));

                PULS_NeutralBendingStiffnessDUN_DLNTable.Clear();
                PULS_NeutralBendingStiffnessDUN_DLNTable.Add(new PULS_Matrix2DRow(PULSNeutralBendingStiffnessDUN_DLN, 0));
                PULS_NeutralBendingStiffnessDUN_DLNTable.Add(new PULS_Matrix2DRow(PULSNeutralBendingStiffnessDUN_DLN, 1));
                PULS_NeutralBendingStiffnessDUN_DLNTable.Add(new PULS_Matrix2DRow(PULSNeutralBendingStiffnessDUN_DLN, 2));
            }

            // The grid is rebuilt on every call that gets past validation, whether or not the
            // panel was recalculated.
            PULS_DataTable.Clear();

            double[,] PULSResultToString;
            // mPULS_Stiffened3DResultType is stored as an int and compared against the enum cast
            // to int. An unmatched value falls back to the local eigen modes.
            switch (mPULS_Stiffened3DResultType)
            {
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalEigenMode:
                    PULSResultToString = PULSEigenModes;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalEigenMode:
                    PULSResultToString = PULSEigenModesGlobal;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalModelImperfection:
                    PULSResultToString = PULSModelImperfection;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalModelImperfection:
                    PULSResultToString = PULSModelImperfectionGlobal;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalUltimateCapacityMode:
                    PULSResultToString = PULSUltimateCapacityMode;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalUltimateCapacityMode:
                    PULSResultToString = PULSUltimateCapacityModeGlobal;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.TotalUltimateCapacityMode:
                    PULSResultToString = PULSUltimateCapacityModeTotal;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.LocalPressure:
                    PULSResultToString = PULSPressureResults;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.GlobalPressure:
                    PULSResultToString = PULSPressureResultsGlobal;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.TotalPressure:
                    PULSResultToString = PULSPressureResultsTotal;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.NormalMembraneStressInX1Direction:
                    PULSResultToString = PULSNormalX1Results;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.NormalMembraneStressInX2Direction:
                    PULSResultToString = PULSNormalX2Results;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.ShearMembraneStresses:
                    PULSResultToString = PULSShearStresses;
                    break;
                case (int)Helpers.PULSStiffened3DResultTypeClass.EPULSStiffened3DResultType.VonMisesStresses:
                    PULSResultToString = PULSVonMises;
                    break;
                default:
                    PULSResultToString = PULSEigenModes;
                    break;
            }

            // One grid row is built per column (second dimension) of the chosen array. A null
            // array yields zero rows, because the null-conditional expression turns the bound into
            // 0.
            for (var ii = 0; ii < (PULSResultToString?.GetLength(1) ?? 0); ii++)
            {
                // Each row splits the first dimension into up to five strings of five values each,
                // and values past index 24 are dropped. With 12 entries, the first two strings
                // hold five values, the third holds two, and the last two stay empty.
                var dataString1 = "";
                var dataString2 = "";
                var dataString3 = "";
                var dataString4 = "";
                var dataString5 = "";

                for (var jj = 0; jj < Math.Min(PULSResultToString.GetLength(0), 5); jj++)
                {
                    // The values are formatted with one decimal and a trailing space, using the
                    // current culture's decimal separator.
                    dataString1 += PULSResultToString[jj, ii].ToString("0.0") + " ";
                }

                for (var jj = 5; jj < Math.Min(PULSResultToString.GetLength(0), 10); jj++)
                {
                    dataString2 += PULSResultToString[jj, ii].ToString("0.0") + " ";
                }

                for (var jj = 10; jj < Math.Min(PULSResultToString.GetLength(0), 15); jj++)
                {
                    dataString3 += PULSResultToString[jj, ii].ToString("0.0") + " ";
                }

                for (var jj = 15; jj < Math.Min(PULSResultToString.GetLength(0), 20); jj++)
                {
                    dataString4 += PULSResultToString[jj, ii].ToString("0.0") + " ";
                }

                for (var jj = 20; jj < Math.Min(PULSResultToString.GetLength(0), 25); jj++)
                {
                    dataString5 += PULSResultToString[jj, ii].ToString("0.0") + " ";
                }

                PULS_DataTable.Add(new PULS_DataStrings { DataString1 = dataString1, DataString2 = dataString2, DataString3 = dataString3, DataString4 = dataString4, DataString5 = dataString5 });
            }

            return true;
        }

        /// <summary>
        /// Returns the 1-based position of the smallest value, or -1 for null or an empty array.
        /// Ties keep the first position because the comparison is strict.
        /// </summary>
        private int GetMinValIndex(double[] dataArray)
        {
            int result = -1;

            if (dataArray != null && dataArray.Length > 0)
            {
                
                double dataVal = dataArray[0];
                result = 1;

                // The scan starts at index 1 because index 0 seeds the minimum. For [3, 1, 1] the
                // result is 2.
                for (int i = 1; i < dataArray.GetLength(0); i++)
                {
                    if (dataArray[i] < dataVal)
                    {
                        dataVal = dataArray[i];
                        result = i + 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the largest absolute difference between deformed and imperfect shapes in four
        /// groups. The local plate and global groups compare the full ultimate-capacity grids with
        /// their imperfection grids. The two stiffener groups compare the web capacity-mode and web
        /// imperfection arrays. Each displacement is then converted into a rounded percentage of
        /// their sum.
        /// </summary>
        private void GetWeakestLinkDisplacements(out double locULS, out double globULS, out double topStiff, out double totStiff,
                                                 out int locULSpercent, out int globULSpercent, out int topStiffpercent, out int totStiffpercent, out int sumPercent)
        {
            locULS = 0;
            globULS = 0;
            topStiff = 0;
            totStiff = 0;
            sumPercent = 0;

            // Both loop bounds come from the local ultimate-capacity array. The global,
            // imperfection and web arrays are indexed with the same bounds, so they must be at
            // least that large.
            int imm = PULSUltimateCapacityMode.GetLength(0);
            int jmm = PULSUltimateCapacityMode.GetLength(1);

            GetWebFromPlate(PULSUltimateCapacityMode, 5, 9);

            for (int ii = 0; ii < imm; ii++)
            {
                // Only the first five web points per row are scanned. Index 4 is the only one that
                // feeds topStiff, while all five feed totStiff, so totStiff is never below
                // topStiff.
                for (int jj = 0; jj < 5; jj++)
                {
                    if (jj == 4 && topStiff < Math.Abs(PULSWebCapacityMode[ii, jj] - PULSWebImperfection[ii, jj]))
                    {
                        topStiff = Math.Abs(PULSWebCapacityMode[ii, jj] - PULSWebImperfection[ii, jj]);
                    }

                    if (totStiff < Math.Abs(PULSWebCapacityMode[ii, jj] - PULSWebImperfection[ii, jj]))
                    {
                        totStiff = Math.Abs(PULSWebCapacityMode[ii, jj] - PULSWebImperfection[ii, jj]);
                    }
                }

                for (int jj = 0; jj < jmm; jj++)
                {
                    if (locULS < Math.Abs(PULSUltimateCapacityMode[ii, jj] - PULSModelImperfection[ii, jj]))
                    {
                        locULS = Math.Abs(PULSUltimateCapacityMode[ii, jj] - PULSModelImperfection[ii, jj]);
                    }

                    if (globULS < Math.Abs(PULSUltimateCapacityModeGlobal[ii, jj] - PULSModelImperfectionGlobal[ii, jj]))
                    {
                        globULS = Math.Abs(PULSUltimateCapacityModeGlobal[ii, jj] - PULSModelImperfectionGlobal[ii, jj]);
                    }
                }
            }

            // Convert.ToInt32 rounds half to even. For 3, 1, 0.5 and 0.5 the sum is 5 and the
            // shares are 60, 20, 10 and 10. Because the four shares are rounded separately, they
            // need not add up to exactly 100.
            double sum = locULS + globULS + topStiff + totStiff;

            if (sum != 0)
            {
                locULSpercent = Convert.ToInt32((locULS / sum) * 100);
                globULSpercent = Convert.ToInt32((globULS / sum) * 100);
                topStiffpercent = Convert.ToInt32((topStiff / sum) * 100);
                totStiffpercent = Convert.ToInt32((totStiff / sum) * 100);

                // The numerator is the same sum as the denominator, so sumPercent is 100 whenever
                // sum is nonzero.
                sumPercent = Convert.ToInt32((((locULS + globULS + topStiff + totStiff) / sum) * 100));
            }
            else
            {
                // A zero sum would divide by zero, so -1 is stored as a marker in every
                // percentage.
                locULSpercent = -1;
                globULSpercent = -1;
                topStiffpercent = -1;
                totStiffpercent = -1;
                sumPercent = -1;
            }
        }

       
        /// <summary>
        /// Extracts one column every webSpan columns and copies it into each of the webHeight
        /// columns of a new rows-by-webHeight array. The last column is never taken. With 28
        /// columns and a span of 9, columns 9 and 18 are taken, and 27 is excluded because the
        /// bound is 27.
        /// </summary>
        public List<double[,]> GetWebFromPlate(double[,] plate, int webHeight = 5, int webSpan = 9)
        {
            if (plate == null)
            {
                return null;
            }

            List<double[,]> outp = new List<double[,]>();

            // The loop starts at webSpan rather than 0, so column 0 is never extracted. A webSpan
            // of zero or less would never advance the loop.
            for (int jj = webSpan; jj < (plate.GetLength(1) - 1); jj += webSpan)
            {

                double[,] tmp = new double[plate.GetLength(0), webHeight];
                for (int ii = 0; ii < plate.GetLength(0); ii++)
                {
                    for (int kk = 0; kk < webHeight; kk++)
                    {
                        tmp[ii, kk] = plate[ii, jj];
                    }
                }
                outp.Add(tmp);
            }

            return outp;
        }

        /// <summary>
        /// Works along the first dimension with a fractional step. Each extracted line is
        /// transposed into a cols-by-webHeight array, and the same value is written to every one of
        /// its webHeight columns.
        /// </summary>
        public List<double[,]> GetSecondWebFromPlate(double[,] plate, int webHeight, double webSpan)
        {
            if (plate == null)
            {
                return null;
            }

            List<double[,]> outp = new List<double[,]>();

            for (double jj = webSpan; jj < (plate.GetLength(0) - 1); jj += webSpan)
            {
                double[,] tmp = new double[plate.GetLength(1), webHeight];

                for (int ii = 0; ii < plate.GetLength(1); ii++)
                {
                    for (int kk = 0; kk < webHeight; kk++)
                    {
                        // Whole positions copy the row directly. Fractional positions interpolate
                        // linearly between rows floor(jj) and floor(jj)+1, weighted by the
                        // fractional part. At jj of 2.5 the value is plate[2, ii] plus half of
                        // plate[3, ii] minus plate[2, ii].
                        if (jj == (int)jj)
                        {
	                        tmp[ii, kk] = plate[(int) jj, ii];
                        }
                        else
                        {
	                        tmp[ii, kk] = plate[(int)jj, ii] + (plate[(int)jj + 1, ii] - plate[(int)jj, ii]) / ((ii - ii) + 1) * (jj - (int)jj);
                        }
                    }
                }
                outp.Add(tmp);
            }

            return outp;
        }

        #endregion

        /// <summary>
        /// The XmlIgnore attribute keeps this text out of XML serialization, so it is not saved
        /// with the model.
        /// </summary>
        [XmlIgnore]
        public string RuleMessages
        {
            get => _ruleMessages;
            set
            {
                if (value == _ruleMessages) return;
                SetValue(ref _ruleMessages, value, () => RuleMessages, PropertyChangedFlags.None);
            }
        }

        [XmlIgnore]
        public string ImplementationHistory
        {
            get => _ImplementationHistory;
            set
            {
                if (value == _ImplementationHistory) return;
                SetValue(ref _ImplementationHistory, value, () => ImplementationHistory, PropertyChangedFlags.None);
            }
        }

        /// <summary>
        /// A 1-based row number in the stress-control limit-state table, or -1 when there are no
        /// load factors, as set by the refresh.
        /// </summary>
        public int PULSFailStressControlLimitState
        {
            get => _FailStressControlLimitState;
            set
            {
                if (value.Equals(_FailStressControlLimitState)) return;
                SetValue(ref _FailStressControlLimitState, value, () => PULSFailStressControlLimitState, PropertyChangedFlags.None);
            }
        }

        /// <summary>
        /// Set by the refresh: 100 when any weakest-link displacement is nonzero, and -1 otherwise.
        /// </summary>
        public int PULSWeakestLinkSumPercent
        {
            get => _WeakestLinkSumPercent;
            set
            {
                if (value.Equals(_WeakestLinkSumPercent)) return;
                SetValue(ref _WeakestLinkSumPercent, value, () => PULSWeakestLinkSumPercent, PropertyChangedFlags.None);
            }
        }
        /// <summary>
        /// Holds the localized advice chosen for the dominant weakest-link displacement. It is
        /// reset to the empty string before each choice is made.
        /// </summary>
        public string PULSStrengtheningAction
        {
            get => _strengtheningAction;
            set
            {
                if (value.Equals(_strengtheningAction)) return;
                SetValue(ref _strengtheningAction, value, () => PULSStrengtheningAction, PropertyChangedFlags.None);
            }
        }

        /// <summary>
        /// The visibility flags are excluded from XML serialization, while their paired value
        /// properties such as PULSIdentification carry no XmlIgnore attribute.
        /// </summary>
        [XmlIgnore]
        public bool PULSIdentificationIsVisible
        {
            get => _IdentificationIsVisible;
            set
            {
                if (value.Equals(_IdentificationIsVisible)) return;
                SetValue(ref _IdentificationIsVisible, value, () => PULSIdentificationIsVisible, PropertyChangedFlags.None);
            }
        }
        public string PULSIdentification
        {
            get => _Identification;
            set
            {
                if (value.Equals(_Identification)) return;
                SetValue(ref _Identification, value, () => PULSIdentification, PropertyChangedFlags.None);
            }
        }

        [XmlIgnore]
        public bool PULSDescriptionIsVisible
        {
            get => _DescriptionIsVisible;
            set
            {
                if (value.Equals(_DescriptionIsVisible)) return;
                SetValue(ref _DescriptionIsVisible, value, () => PULSDescriptionIsVisible, PropertyChangedFlags.None);
            }
        }
        public string PULSDescription
        {
            get => _Description;
            set
            {
                if (value.Equals(_Description)) return;
                SetValue(ref _Description, value, () => PULSDescription, PropertyChangedFlags.None);
            }
        }

        [XmlIgnore]
        public bool PULSEtaAllUCIsVisible
        {
            get => _EtaAllUCIsVisible;
            set
            {
                if (value.Equals(_EtaAllUCIsVisible)) return;
                SetValue(ref _EtaAllUCIsVisible, value, () => PULSEtaAllUCIsVisible, PropertyChangedFlags.None);
            }
        }
        /// <summary>
        /// The equality check uses double.Equals, which treats NaN as equal to NaN, so assigning
        /// NaN twice raises only one change.
        /// </summary>
        public double PULSEtaAllUC
        {
            get => _EtaAllUC;
            set
            {
                if (value.Equals(_EtaAllUC)) return;
                SetValue(ref _EtaAllUC, value, () => PULSEtaAllUC, PropertyChangedFlags.None);
            }
        }

        [XmlIgnore]
        public bool PULSEtaAllBSIsVisible
        {
            get => _EtaAllBSIsVisible;
            set
            {
                if (value.Equals(_EtaAllBSIsVisible)) return;
                SetValue(ref _EtaAllBSIsVisible, value, () => PULSEtaAllBSIsVisible, PropertyChangedFlags.None);
            }
        }
        public double PULSEtaAllBS
        {
            get => _EtaAllBS;
            set
            {
                if (value.Equals(_EtaAllBS)) return;
                SetValue(ref _EtaAllBS, value, () => PULSEtaAllBS, PropertyChangedFlags.None);
            }
        }

        [XmlIgnore]
        public bool PULSL1IsVisible
        {
            get => _L1IsVisible;
            set
            {
                if (value.Equals(_L1IsVisible)) return;
                SetValue(ref _L1IsVisible, value, () => PULSL1IsVisible, PropertyChangedFlags.None);
            }
        }
        /// <summary>
        /// Like the other value setters, an unchanged assignment returns early, so bound views are
        /// not notified again.
        /// </summary>
        public double PULSL1
        {
            get => _L1;
            set
            {
                if (value.Equals(_L1)) return;
                SetValue(ref _L1, value, () => PULSL1, PropertyChangedFlags.None);
            }
        }

        [XmlIgnore]
        public bool PULSL2IsVisible
        {
            get => _L2IsVisible;
            set
            {
                if (value.Equals(_L2IsVisible)) return;
                SetValue(ref _L2IsVisible, value, () => PULSL2IsVisible, PropertyChangedFlags.None);
            }
        }
        public double PULSL2
        {
            get => _L2;
            set
            {
                if (value.Equals(_L2)) return;
                SetValue(ref _L2, value, () => PULSL2, PropertyChangedFlags.None);
            }
        }

        [XmlIgnore]
        public bool PULStpIsVisible
        {
            get => _tpIsVisible;
            set
            {
                if (value.Equals(_tpIsVisible)) return;
                SetValue(ref _tpIsVisible, value, () => PULStpIsVisible, PropertyChangedFlags.None);
            }
        }
        /// <summary>
        /// Follows the same early-return pattern, so only a different value reaches SetValue and
        /// raises a change.
        /// </summary>
        public double PULStp
        {
            get => _tp;
            set
            {
                if (value.Equals(_tp)) return;
                SetValue(ref _tp, value, () => PULStp, PropertyChangedFlags.None);
            }
        }

        /// <summary>
        /// PropertyChangedFlags.None is passed to SetValue here, as in every setter in this file.
        /// </summary>
        [XmlIgnore]
        public bool PULSPlateMatIsVisible
        {
            get => _PlateMatIsVisible;
            set
            {
                if (value.Equals(_PlateMatIsVisible)) return;
                SetValue(ref _PlateMatIsVisible, value, () => PULSPlateMatIsVisible, PropertyChangedFlags.None);
            }
        }
    }
}
