/*
 * Turns a rule-check message log into the error, warning, debug and variable lists, and refreshes
 * panel results for whichever model view is active. Refresh runs the view-specific routine inside
 * an initialization scope, between RefreshPre and RefreshPost. These routines check the input, run
 * the unstiffened or stiffened calculation, and then show or hide parameters through reflection on
 * "PULS…IsVisible" properties. The capacity-curve routine sweeps a unit load direction around a
 * full circle and calls CalculateAtAngle once per direction and prestress. CalculateAtAngle
 * overwrites the panel's shared load inputs, reads the results it needs, and then puts the
 * original loads back.
 */
using System;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.ShipRules.Common.Puls;
using GALDALOR.Nauticus.Hull.ProfileLibrary;


namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public partial class PULSData : GenericDataBaseModel
    {
        #region Helper methods

        /// <summary>
        /// Rebuilds every rules list from scratch for each log passed in, so the lists only ever
        /// describe the latest log. Each message is sorted by its Text tag: "ERROR", "RULE", "WNG"
        /// or "DBG". Messages with any other tag are ignored.
        /// </summary>
        public void RuleSplitMessages(GALDALOR.Common.MessageLog iMessageLog)
        {
            // Separator for a "RULE" description, which holds the rule name followed by the names
            // of its variables.
            String[] splitChar = { ";" };
            RulesEntryList.Clear();
            RulesMissingEntryList.Clear();
            RulesErrorList.Clear();
            RulesErrList.Clear();
            RulesWngList.Clear();
            RulesDbgList.Clear();
            RulesVarList.Clear();
            // Error, warning and variable entries skip duplicates through Contains, but debug
            // entries are always appended.
            foreach (GALDALOR.Common.Message messLog in iMessageLog)
            {

                if (messLog.Text.Equals("ERROR"))
                {
                    String mPropertyName = "";
                    // An error is processed only the first time its description appears in this
                    // log, so repeated errors add no more highlighted properties or missing-value
                    // rows.
                    var rulesErrEntry = new RulesErrEntry("", messLog.Description);
                    if (!RulesErrList.Contains(rulesErrEntry))
                    {
                        RulesErrList.Add(rulesErrEntry);

                        String tmpString = messLog.Description;
                        // A "%" in the description marks an indexed property. Each index from 0 to
                        // 3 is tried against ActualItemList in the form "name<index>;" and every
                        // hit is highlighted. This branch builds no missing-value row.
                        if (tmpString.IndexOf("%") >= 0)
                        {
                            // Example: description "Xa%" gives "Xa0;". If ActualItemList contains
                            // that text, "PULSData.Xa0" is added to RulesErrorList.
                            mPropertyName = tmpString.Replace("%", "0;");
                            if (ActualItemList.IndexOf(mPropertyName) >= 0)
                            {
                                mPropertyName = mPropertyName.Replace(";", "");
                                RulesErrorList.Add("PULSData." + mPropertyName);
                            }
                            mPropertyName = tmpString.Replace("%", "1;");
                            if (ActualItemList.IndexOf(mPropertyName) >= 0)
                            {
                                mPropertyName = mPropertyName.Replace(";", "");
                                RulesErrorList.Add("PULSData." + mPropertyName);
                            }
                            mPropertyName = tmpString.Replace("%", "2;");
                            if (ActualItemList.IndexOf(mPropertyName) >= 0)
                            {
                                mPropertyName = mPropertyName.Replace(";", "");
                                RulesErrorList.Add("PULSData." + mPropertyName);
                            }
                            mPropertyName = tmpString.Replace("%", "3;");
                            if (ActualItemList.IndexOf(mPropertyName) >= 0)
                            {
                                mPropertyName = mPropertyName.Replace(";", "");
                                RulesErrorList.Add("PULSData." + mPropertyName);
                            }
                        }
                        else
                        {
                            // ActualItemList is one ';'-separated string. An entry "name->target"
                            // maps the description to another property, so ";name->" is searched
                            // for first.
                            tmpString = ";" + messLog.Description + "->";
                            if (ActualItemList.IndexOf(tmpString) >= 0)
                            {
                                String szTmp = ActualItemList;
                                // Walks every "name->target" entry in turn. Only the target from
                                // the last one found is used afterwards for the missing-value row.
                                while (szTmp.IndexOf(tmpString) >= 0)
                                {
                                    // Cuts szTmp so that it starts just after the ';' of the
                                    // match, so szTmp now begins with "name->".
                                    szTmp = szTmp.Substring(szTmp.IndexOf(tmpString) + 1);
                                    int indexstart = szTmp.IndexOf("->");
                                    // Gives the target's length plus 2, measured from "->" to the
                                    // next ';'. Math.Max keeps the length at 0 or more when no ';'
                                    // follows, and the target then comes out empty. Example: szTmp
                                    // "A->B;…" gives indexstart 1, ';' at 4, number 3 and target
                                    // "B".
                                    int number = Math.Max(szTmp.IndexOf(";") - indexstart, 2);
                                    mPropertyName = szTmp.Substring(indexstart + 2, number - 2);
                                    RulesErrorList.Add("PULSData." + mPropertyName);
                                    // Deletes "A->B" from szTmp so the while test moves on to the
                                    // next mapping for the same name. The length is ";A->".Length
                                    // plus "B".Length, which is 5 and takes in the trailing ';'.
                                    szTmp = szTmp.Remove(szTmp.IndexOf(tmpString.Substring(1)), tmpString.Length + mPropertyName.Length);
                                }
                            }
                            else
                            {
                                // If there is no mapping, the description itself must appear as a
                                // whole ";name;" entry before it is highlighted.
                                tmpString = ";" + messLog.Description + ";";
                                if (ActualItemList.IndexOf(tmpString) >= 0)
                                {
                                    RulesErrorList.Add("PULSData." + messLog.Description);
                                    mPropertyName = messLog.Description;
                                }
                            }
                            // These two names get a missing-value row even when ActualItemList
                            // holds no entry for them. They are still not added to RulesErrorList.
                            if (mPropertyName == "")
                            {
                                if (messLog.Description == "Corner" || messLog.Description == "GeometryRulesList")
                                {
                                    mPropertyName = messLog.Description;
                                }
                            }
                            // Builds one RulesMissingEntry describing the property the error
                            // points at: caption, symbol, unit and current value as text.
                            if (mPropertyName != "")
                            {
                                PULSDataElement iDataElement = new PULSDataElement(this, mPropertyName);
                                object iPropertyValue = null;
                                // A property whose value can't be read is treated the same as one
                                // with no value, so the row shows an empty value.
                                try
                                {
                                    if (iDataElement.PropertyValue != null)
                                    {
                                        iPropertyValue = iDataElement.PropertyValue;
                                    }
                                }
                                catch
                                {
                                    iPropertyValue = null;
                                }
                                // Value text: empty for null, and for doubles the element's own
                                // StringFormat or else three decimals. For example, 2.5 becomes
                                // "2.500" when there is no format.
                                if (iPropertyValue == null)
                                {
                                    tmpString = "";
                                }
                                else if (iPropertyValue is double)
                                {
                                    if (iDataElement.StringFormat != null)
                                    {
                                        tmpString = string.Format(iDataElement.StringFormat, Convert.ToDouble(iPropertyValue));
                                    }
                                    else
                                    {
                                        tmpString = string.Format("{0:0.000}", Convert.ToDouble(iPropertyValue));
                                    }
                                }
                                else if (iPropertyValue is int)
                                {
                                    tmpString = Convert.ToInt32(iPropertyValue).ToString();
                                }
                                else
                                {
                                    tmpString = iPropertyValue.ToString();
                                }
                                // The caption falls back in order to the tooltip and then to the
                                // property name. The literal text "null" also counts as no
                                // caption.
                                String szCaption = "";
                                if (iDataElement.Caption != null)
                                {
                                    szCaption = iDataElement.Caption.ToString();
                                }
                                if (szCaption == "" && iDataElement.Tooltip != null)
                                {
                                    szCaption = iDataElement.Tooltip.ToString();
                                }
                                if (szCaption == null || szCaption == "" || szCaption == "null")
                                {
                                    szCaption = mPropertyName;
                                }
                                String mSymbol = "";
                                if (iDataElement.Symbol != null)
                                {
                                    mSymbol = iDataElement.Symbol.ToString();
                                }
                                String mSymbolUnit = "";
                                if (iDataElement.PropertyUnit != null)
                                {
                                    mSymbolUnit = String.Format("{0}", iDataElement.PropertyUnit.ToString());
                                }
                                // The row is added even when the value text is empty, so the row
                                // shows which input the rule is missing.
                                RulesMissingEntryList.Add(new RulesMissingEntry()
                                {
                                    MRCaption = szCaption,
                                    MRSymbol = mSymbol,
                                    MRUnit = mSymbolUnit,
                                    MRProperty = mPropertyName,
                                    MRValue = tmpString
                                });
                            }
                        }
                    }
                }
                else if (messLog.Text.Equals("RULE"))
                {
                    // Example: "R;a;b" gives the rule entry "R" and the variable entries ("a","R")
                    // and ("b","R"). A description with no ';' gives a rule entry and no
                    // variables.
                    string[] splitstrings = messLog.Description.Split(splitChar, System.StringSplitOptions.None);
                    RulesEntry rulesEntry = new RulesEntry("", splitstrings[0], "");
                    if (!RulesEntryList.Contains(rulesEntry))
                    {
                        RulesEntryList.Add(rulesEntry);
                    }
                    for (int k = 1; k < splitstrings.Length; k++)
                    {
                        // Each variable is stored together with the name of the rule that uses it.
                        var rulesVarEntry = new RulesVarEntry(splitstrings[k], splitstrings[0]);
                        if (!RulesVarList.Contains(rulesVarEntry))
                        {
                            RulesVarList.Add(rulesVarEntry);
                        }
                    }
                }
                else if (messLog.Text.Equals("WNG"))
                {
                    var rulesWngEntry = new RulesWngEntry(messLog.Text, messLog.Description);
                    if (!RulesWngList.Contains(rulesWngEntry))
                    {
                        RulesWngList.Add(rulesWngEntry);
                    }
                }
                else if (messLog.Text.Equals("DBG"))
                {
                    // Debug messages are added every time, with no duplicate check, so a repeated
                    // message appears once per occurrence.
                    RulesDbgList.Add(new RulesDbgEntry(messLog.Text, "", messLog.Description, ""));
                }
            }
        }

        /// <summary>
        /// Regenerates the property list, then marks which result checks apply. Plate and capacity
        /// checks always apply. The web and flange slenderness checks apply only when the panel has
        /// at least one stiffener.
        /// </summary>
        private void RefreshGlobalPropertyList()
        {
            GeneratePropertyList();

            bool isStiffened = false;
            if (PULSNumberOfStiffeners > 0) isStiffened = true;
            SetListElementApplicable("PULSPlateAspectRatioOK", true);
            SetListElementApplicable("PULSPlateSlendernessOK", true);
            SetListElementApplicable("PULSWebSlendernessReqOK", isStiffened);
            SetListElementApplicable("PULSFlangeSlendernessReqOK", isStiffened);
            SetListElementApplicable("PULSWebFlangeSlendernessReqOK", isStiffened);
            SetListElementApplicable("PULSUltimateCapacity", true);
            SetListElementApplicable("PULSUltimateCapacityOK", true);
            SetListElementApplicable("PULSBucklingStrength", true);
            SetListElementApplicable("PULSBucklingStrengthOK", true);
        }

        /// <summary>
        /// For each parameter, looks up a bool property named "PULS" + parameter name + "IsVisible"
        /// through reflection and sets it to the opposite of SuppressParameter. Parameters with no
        /// matching property are skipped without error.
        /// </summary>
        private void RefreshVisibility(ParameterInfoList iParameterInfoList)
        {
            foreach (ParameterInfo pinfo in iParameterInfoList)
            {
                var xIsVisibleRefresh = "PULS" + pinfo.Name + "IsVisible";
                if (GetType()?.GetProperty(xIsVisibleRefresh) != null)
                {
                    // A suppressed parameter is hidden, and every other parameter is made visible
                    // again, so an earlier hide is undone on the next refresh.
                    GetType().GetProperty(xIsVisibleRefresh).SetValue(this, pinfo.SuppressParameter == false);
                    RaisePropertyChanged(() => GetType().GetProperty(xIsVisibleRefresh));
                }
            }
        }

        public void ImportJSON(PULSBaseModel model)
        {

        }

        #endregion

        #region Refresh methods

        /// <summary>
        /// Picks the refresh routine from the runtime type of the model. The first matching type
        /// check wins. For a model of any other type, only RefreshPre and RefreshPost run and the
        /// method returns false.
        /// </summary>
        public bool Refresh(PULSBaseModel model, string propertyName)
        {
            bool refreshGlobalPropletyList = false;

            // RefreshPre, the model-specific work and RefreshPost all run inside this scope, and
            // the scope is disposed before the result is returned.
            using (new GALDALOR.Commons.Plugin.Service.Model.InitializationScope(false, false))
            {
                RefreshPre(true);

                if (model is PULSUnstiffenedPanelModel)
                {
                    refreshGlobalPropletyList = RefreshPULSUnstiffenedPanelModel(model, propertyName);
                }
                else if (model is PULSStiffenedPanelModel)
                {
                    refreshGlobalPropletyList = RefreshPULSStiffenedPanelModel(model, propertyName);
                }
                else if (model is PULS3DResultModel)
                {
                    refreshGlobalPropletyList = RefreshPULS3DResultModel(model, propertyName);
                }
                else if (model is PULSStiffened3DResultModel)
                {
                    refreshGlobalPropletyList = RefreshPULSStiffened3DResultModel(model, propertyName);
                }
                else if (model is PULSCapacityCurvesModel)
                {
                    refreshGlobalPropletyList = RefreshPULSCapacityCurvesModel(model, propertyName);
                }

                // Runs after the model-specific routine has set its results, whichever branch was
                // taken.
                RefreshPost();
            }
            return refreshGlobalPropletyList;
        }

        /// <summary>
        /// Only sets the header text and clears the history text; it always reports true.
        /// </summary>
        private bool RefreshPULSImplementationHistory(PULSBaseModel model, string propertyName)
        {
            RulesInfo = "PULS implementation history";
            ImplementationHistory = "";

            return true;
        }

        /// <summary>
        /// Uses parameter-info mode 0 with no data object, in contrast to the panel routines, which
        /// pass mode 1 and this instance.
        /// </summary>
        private bool RefreshPULSGeneralParameter(string propertyName)
        {
            RulesInfo = "PULS general parameter";
            gParameterInfoList = PULS.UIHelper.UIHelper.PULSGetUnstiffenedPanelParameterInfo(0, null);
            RefreshVisibility(gParameterInfoList);

            return true;
        }

        /// <summary>
        /// Order matters: the input is checked, then the panel is calculated, and only then is the
        /// parameter info fetched from this instance and applied to visibility.
        /// </summary>
        private bool RefreshPULSUnstiffenedPanelModel(PULSBaseModel model, string propertyName)
        {
            RulesInfo = "PULS unstiffened panel";
            // The check gets true only when the property just changed is the plate material or the
            // aluminium classification. A null propertyName, meaning a full refresh, passes false.
            CheckUnstiffenedPanelData(propertyName == "PULSPlateMat" || propertyName == "PULSMaterialClassificationAluminium");
            CalculateUnstiffenedPanel();
            gParameterInfoList = PULS.UIHelper.UIHelper.PULSGetUnstiffenedPanelParameterInfo(1, this);
            RefreshVisibility(gParameterInfoList);

            return true;
        }

        /// <summary>
        /// Same sequence as the unstiffened routine, but it uses the stiffened check, the stiffened
        /// calculation and the stiffened parameter info.
        /// </summary>
        private bool RefreshPULSStiffenedPanelModel(PULSBaseModel model, string propertyName)
        {
            RulesInfo = "PULS stiffened panel";
            CheckStiffenedPanelData(propertyName == "PULSPlateMat" || propertyName == "PULSMaterialClassificationAluminium");
            CalculateStiffenedPanel();
            gParameterInfoList = PULS.UIHelper.UIHelper.PULSGetStiffenedPanelParameterInfo(1, this);
            RefreshVisibility(gParameterInfoList);

            return true;
        }

        /// <summary>
        /// When the unstiffened input check fails, no table is touched and the method still returns
        /// true.
        /// </summary>
        private bool RefreshPULS3DResultModel(PULSBaseModel model, string propertyName)
        {
            RulesInfo = "PULS 3D result";
            if (CheckUnstiffenedPanelData(propertyName == "PULSPlateMat" || propertyName == "PULSMaterialClassificationAluminium"))
            {
                // The summary table is recalculated and rebuilt only on a full refresh, with a
                // null propertyName. Any named property change only rebuilds the 3D data table
                // below from the arrays already stored.
                if (propertyName == null)
                {
                    CalculateUnstiffenedPanel();
                    PULS_DetailedResultsTable.Clear();
                    // Each row sets an applied stress component beside its buckling,
                    // ultimate-capacity and eigenvalue results.
                    PULS_DetailedResultsTable.Add(new PULS_DetailedResults()
                    {
                        Name = "Sigma 1,1 [MPa]",
                        AppliedLoads = PULSSig11,
                        BucklingLoads = PULSBSSigma11,
                        UltimateLoads = PULSUCSigma11,
                        EigenValues = PULSLEBSigma11
                    });
                    PULS_DetailedResultsTable.Add(new PULS_DetailedResults()
                    {
                        Name = "Sigma 1,2 [MPa]",
                        AppliedLoads = PULSSig12,
                        BucklingLoads = PULSBSSigma12,
                        UltimateLoads = PULSUCSigma12,
                        EigenValues = PULSLEBSigma12
                    });
                    PULS_DetailedResultsTable.Add(new PULS_DetailedResults()
                    {
                        Name = "Sigma 2,1 [MPa]",
                        AppliedLoads = PULSSig21,
                        BucklingLoads = PULSBSSigma21,
                        UltimateLoads = PULSUCSigma21,
                        EigenValues = PULSLEBSigma21
                    });
                    PULS_DetailedResultsTable.Add(new PULS_DetailedResults()
                    {
                        Name = "Sigma 2,2 [MPa]",
                        AppliedLoads = PULSSig22,
                        BucklingLoads = PULSBSSigma22,
                        UltimateLoads = PULSUCSigma22,
                        EigenValues = PULSLEBSigma22
                    });
                    PULS_DetailedResultsTable.Add(new PULS_DetailedResults()
                    {
                        Name = "Tau 1,2 [MPa]",
                        AppliedLoads = PULSTau12,
                        BucklingLoads = PULSBSTau12,
                        UltimateLoads = PULSUCTau12,
                        EigenValues = PULSLEBTau12
                    });
                    // The pressure row repeats the applied pressure in all three load columns and
                    // has no eigenvalue, so 0 is shown.
                    PULS_DetailedResultsTable.Add(new PULS_DetailedResults()
                    {
                        Name = "p [MPa]",
                        AppliedLoads = PULSPressure,
                        BucklingLoads = PULSPressure,
                        UltimateLoads = PULSPressure,
                        EigenValues = 0
                    });
                }
                // Cleared before the array is chosen, so a missing array leaves the table empty
                // rather than stale.
                PULS_DataTable.Clear();
                double[,] iArrayPULSResults;
                // Maps the result-type selector to a stored array: 0 eigenmodes, 1 imperfection, 2
                // ultimate-capacity mode, 3 and 4 the two normal-stress sets, 5 shear, 6 von Mises
                // and 7 pressure. Any other value falls back to the eigenmodes.
                switch (mPULS_3DResultType)
                {
                    case 0: iArrayPULSResults = PULSEigenModes; break;
                    case 1: iArrayPULSResults = PULSModelImperfection; break;
                    case 2: iArrayPULSResults = PULSUltimateCapacityMode; break;
                    case 7: iArrayPULSResults = PULSPressureResults; break;
                    case 3: iArrayPULSResults = PULSNormalX1Results; break;
                    case 4: iArrayPULSResults = PULSNormalX2Results; break;
                    case 5: iArrayPULSResults = PULSShearStresses; break;
                    case 6: iArrayPULSResults = PULSVonMises; break;
                    default: iArrayPULSResults = PULSEigenModes; break;
                }
                // When the chosen array is null, the lifted comparison with null is false and no
                // rows are added.
                for (int i = 0; i < iArrayPULSResults?.GetLength(1); i++)
                {
                    var dataString1 = "";
                    var dataString2 = "";
                    var dataString3 = "";
                    var dataString4 = "";
                    var dataString5 = "";
                    // Each table row is one column of the array, split into five strings of five
                    // values each. For example, a dimension-0 length of 12 fills dataString1 and dataString2
                    // with 5 values each, dataString3 with 2, and leaves dataString4 and dataString5 empty. Values past
                    // index 24 are not shown.
                    for (int j = 0; j < Math.Min(iArrayPULSResults.GetLength(0), 5); j++)
                    {
                        // Format "00.0" pads to two integer digits and one decimal. For example,
                        // 3.14159 becomes "03.1" and -2.5 becomes "-02.5".
                        dataString1 = dataString1 + iArrayPULSResults[j, i].ToString("00.0") + " ";
                    }
                    for (int j = 5; j < Math.Min(iArrayPULSResults.GetLength(0), 10); j++)
                    {
                        dataString2 = dataString2 + iArrayPULSResults[j, i].ToString("00.0") + " ";
                    }
                    for (int j = 10; j < Math.Min(iArrayPULSResults.GetLength(0), 15); j++)
                    {
                        dataString3 = dataString3 + iArrayPULSResults[j, i].ToString("00.0") + " ";
                    }
                    for (int j = 15; j < Math.Min(iArrayPULSResults.GetLength(0), 20); j++)
                    {
                        dataString4 = dataString4 + iArrayPULSResults[j, i].ToString("00.0") + " ";
                    }
                    for (int j = 20; j < Math.Min(iArrayPULSResults.GetLength(0), 25); j++)
                    {
                        dataString5 = dataString5 + iArrayPULSResults[j, i].ToString("00.0") + " ";
                    }
                    PULS_DataTable.Add(new PULS_DataStrings()
                    {
                        DataString1 = dataString1,
                        DataString2 = dataString2,
                        DataString3 = dataString3,
                        DataString4 = dataString4,
                        DataString5 = dataString5
                    });
                }
            }
            return true;
        }
        /// <summary>
        /// Builds the capacity curves by turning a unit load vector (cos, sin) around the circle.
        /// At every angle the panel is solved once without prestress, plus once per row of the
        /// prestress table that matches the curve type.
        /// </summary>
        private bool RefreshPULSCapacityCurvesModel(PULSBaseModel model, string propertyName)
        {
            RulesInfo = "PULS capacity curves";
            // The step is 2π/23, and the loop runs 24 times with i from 0 to 23. The last angle is
            // therefore a full turn after the first one and closes the curve.
            const int mTotalRuns = 23;
            // Starts at 24π/23, that is π + π/23. For i = 0 this gives cos ≈ -0.991 and sin ≈
            // -0.136.
            var actualangle = 24.0 * Math.PI / mTotalRuns;
            bool last = false;
            // Old curve points are removed first, so each run draws only the current sweep.
            CapacityCurveGraph.Clear();

            // View-model refresh is suppressed for all but the final run and switched back on just
            // before that run's calculation, so the view updates once rather than on every point.
            GALDALOR.Commons.GenericDataControl.GenericBaseViewModelHelper.IsSuppressRefresh = true;
            for (int i = 0; i <= mTotalRuns; i++)
            {
                // The last run passes last = true, so its closing point carries only the
                // ultimate-capacity values and no eigenvalue points.
                if (i == mTotalRuns)
                {
                    GALDALOR.Commons.GenericDataControl.GenericBaseViewModelHelper.IsSuppressRefresh = false;
                    last = true;
                }
                var cosAngle = Math.Cos(actualangle);
                var sinAngle = Math.Sin(actualangle);

                CalculateAtAngle((PULSCapacityCurveTypeClass.EPULSCapacityCurveType)mPULS_CapacityCurveType, cosAngle, sinAngle, 0.0, 0.0, last);
                // The prestress table is picked by curve type. Each row adds one more curve point
                // at this angle with its own pressure and prestress. An empty table adds nothing
                // beyond the base point.
                if (mPULS_CapacityCurveType == (int)PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Sigma2)
                {
                    foreach (SinglePrestress thePrestress in PrestressS1S2Table)
                    {
                        CalculateAtAngle((PULSCapacityCurveTypeClass.EPULSCapacityCurveType)mPULS_CapacityCurveType, cosAngle, sinAngle, thePrestress.Pressure, thePrestress.Stress, last);
                    }
                }
                else if (mPULS_CapacityCurveType == (int)PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Tau12)
                {
                    foreach (SinglePrestress thePrestress in PrestressS1T12Table)
                    {
                        CalculateAtAngle((PULSCapacityCurveTypeClass.EPULSCapacityCurveType)mPULS_CapacityCurveType, cosAngle, sinAngle, thePrestress.Pressure, thePrestress.Stress, last);
                    }
                }
                else if (mPULS_CapacityCurveType == (int)PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma2Tau12)
                {
                    foreach (SinglePrestress thePrestress in PrestressS2T12Table)
                    {
                        CalculateAtAngle((PULSCapacityCurveTypeClass.EPULSCapacityCurveType)mPULS_CapacityCurveType, cosAngle, sinAngle, thePrestress.Pressure, thePrestress.Stress, last);
                    }
                }
                // Moves to the next direction, 2π/23 rad further on.
                actualangle += (2.0 * Math.PI) / mTotalRuns;
            }
            return true;
        }

        /// <summary>
        /// Solves the panel for a single load direction and adds a point to CapacityCurveGraph. The
        /// panel's load properties are used as scratch and get their previous values back at the
        /// end.
        /// </summary>
        private void CalculateAtAngle(PULSCapacityCurveTypeClass.EPULSCapacityCurveType curveType, double xCoord, double yCoord, double prepressure, double prestress, bool last)
        {
            // Saves the user's load case so it can be written back once this point has been
            // computed.
            double tmpPULSSig11 = PULSSig11;
            double tmpPULSSig1_S3 = PULSSig1_S3;
            double tmpPULSSig12 = PULSSig12;
            double tmpPULSSig21 = PULSSig21;
            double tmpPULSSig22 = PULSSig22;
            double tmpPULSTau12 = PULSTau12;
            double tmpPULSPressure = PULSPressure;

            // Prestress values are zeroed here and again after the calculation, so each call sets
            // at most one prestress component.
            PreStress1 = 0;
            PreStress2 = 0;
            PreTau = 0;

            // Sigma1Sigma2 puts x on all sigma-1 components and y on the sigma-2 components, with
            // no shear. Its prestress goes into PreTau.
            if (curveType == PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Sigma2)
            {
                PULSSig11 = xCoord;
                PULSSig1_S3 = xCoord;
                PULSSig12 = xCoord;
                PULSSig22 = yCoord;
                PULSSig21 = yCoord;
                PULSTau12 = 0.0;
                PULSPressure = prepressure;
                PreTau = prestress;
            }
            else if (mPULS_CapacityCurveType == (int)PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Tau12)
            {
                PULSSig11 = xCoord;
                PULSSig1_S3 = xCoord;
                PULSSig12 = xCoord;
                PULSSig22 = 0.0;
                PULSSig21 = 0.0;
                PULSTau12 = yCoord;
                PULSPressure = prepressure;
                PreStress2 = prestress;
            }
            else
            {
                // Every other curve type puts x on sigma 2 and y on shear, with sigma 1 set to
                // zero. Its prestress goes into PreStress1.
                PULSSig11 = 0.0;
                PULSSig1_S3 = 0.0;
                PULSSig12 = 0.0;
                PULSSig22 = xCoord;
                PULSSig21 = xCoord;
                PULSTau12 = yCoord;
                PULSPressure = prepressure;
                PreStress1 = prestress;
            }

            // The panel counts as stiffened when it has at least one stiffener, and that decides
            // which calculation is used.
            if (PULSNumberOfStiffeners > 0)
            {
                CalculateStiffenedPanel();
            }
            else
            {
                CalculateUnstiffenedPanel();
            }
            // The index of the smallest load factor is stored with the curve entry.
            var minvalindex = GetMinValIndex(PULSLoadFactors);
            var mTitle = CapacityCurveGraphEntry.GetTitle((PULSCapacityCurveTypeClass.EPULSCapacityCurveType)mPULS_CapacityCurveType, prepressure, prestress);
            // Every point always carries the ultimate-capacity stresses. Eigenvalue stresses are
            // added below only when they qualify.
            var curveEntry = new CapacityCurveGraphEntry(mTitle, (PULSCapacityCurveTypeClass.EPULSCapacityCurveType)mPULS_CapacityCurveType, EPULSDataTypeEnumType.UC, PULSUCSigma11, PULSUCSigma22, PULSUCTau12, minvalindex);
            // Local (LEB) and global (GEB) eigenvalue points are added only when both sigma
            // magnitudes are below 1500, and never on the closing run.
            if (Math.Abs(PULSLEBSigma11) < 1500 && Math.Abs(PULSLEBSigma22) < 1500 && !last)
            {
                curveEntry.Add(mTitle, (PULSCapacityCurveTypeClass.EPULSCapacityCurveType)mPULS_CapacityCurveType, EPULSDataTypeEnumType.LEB, PULSLEBSigma11, PULSLEBSigma22, PULSLEBTau12);
            }
            if (Math.Abs(PULSGEBSigma11) < 1500 && Math.Abs(PULSGEBSigma22) < 1500 && !last)
            {
                curveEntry.Add(mTitle, (PULSCapacityCurveTypeClass.EPULSCapacityCurveType)mPULS_CapacityCurveType, EPULSDataTypeEnumType.GEB, PULSGEBSigma11, PULSGEBSigma22, PULSGEBTau12);
            }
            CapacityCurveGraph.Add(curveEntry);
            // Only the input loads are written back; the result properties keep the values from
            // this point's calculation.
            PULSSig11 = tmpPULSSig11;
            PULSSig1_S3 = tmpPULSSig1_S3;
            PULSSig12 = tmpPULSSig12;
            PULSSig21 = tmpPULSSig21;
            PULSSig22 = tmpPULSSig22;
            PULSTau12 = tmpPULSTau12;
            PULSPressure = tmpPULSPressure;
            PreStress1 = 0;
            PreStress2 = 0;
            PreTau = 0;
        }

        #endregion
    }
}
