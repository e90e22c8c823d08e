/*
 * Reads, interpolates and creates rows of bending moment, shear force and hull girder property
 * curves held in ShipDataDS. Both curve readers work the same way. When user values are asked for
 * and a user curve exists, they switch to that curve. They copy its point rows into parallel
 * position, rule-value and user-value lists, sort them by position, merge points closer than 1e-6
 * and then pick the rule or user series. Hull girder property curves are found by their enum name
 * stored in mBendingOrShear, created on demand with fixed column values, and filled through
 * AddCurveValue.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;


    public class BendingMomentSetDSF {
        /// <summary>
        /// NewHullGirderPropertyCurve writes each member's name into mBendingOrShear, and
        /// GetHullGirderPropertiesCurve searches for it there, so renaming a member stops stored
        /// curves from being found.
        /// </summary>
        public enum HullGirderPropertyCurves
        {
            Neutral_axis_Z, Moment_of_inertia_Iy_n50, Moment_of_inertia_Iz_n50, Breadth_at_WL, EquivalentDeckLineVD, ZDeckCorner, InnerBottomHeight_CL,
            // the rule calculator (155) reads these HSLC curves
            ZD,
            MinIyn50,
        }

        //The HullGirderCurve conditions are originally based on the spelling how it was in the SQL before it was move to ms access
        public const string HULL_GIRDER_PROP_CURVE_CONDITION = "RuleCalc HullGirderCurve";

        /// <summary>
        /// Returns the selected series linearly interpolated at xPos, using rule values when
        /// ruleORuser is zero and user values otherwise. pointFound is false and the result 0 when
        /// xPos lies outside the first and last positions widened by 1e-6, or when the curve has
        /// fewer than two distinct points.
        /// </summary>
        public static double Get_BM_SF_CurveValueAtX(ShipDataDS.CMomentAndShearForceCurves curve, int ruleORuser, double xPos, out bool pointFound) {
            double returnValue = 0;
            List<double> Positions = new List<double>();
            List<double> curveByRuleValues = new List<double>();
            List<double> curveByUserValues = new List<double>();
            ShipDataDS.CMomentAndShearForceCurves user = null;
            // Points for sheet is always looked up from the Rule generated curve (CCurveValues) if there exist a customized curve while showing in the sheet
            // This sheets should show the customized data when customized curve is present
            if (ruleORuser != 0) {
                // From here on, curve refers to the user curve if one was found, so its point rows
                // and its mAllowUserCurve flag are the ones used below.
                user = csisShipDataDSF.GetUserCurve(curve.Table.DataSet as ShipDataDS, curve);
                if (user != null) {
                    curve = user;
                }
            }

            foreach (ShipDataDS.CCurveValues row in curve.GetCCurveValuesRows()) {
                Positions.Add(row.mXAP);
                curveByRuleValues.Add(row.mValueByRule);
                curveByUserValues.Add(row.mValueByUser);
            }
            // Exchange sort: each out-of-order pair is swapped in all three lists together, so
            // index i still refers to one point's position and both of its values. Positions then
            // ascend, e.g. 20, 10, 15 becomes 10, 20, 15 and then 10, 15, 20.
            for (int i = 0; i < Positions.Count - 1; i++) {
                for (int j = i + 1; j < Positions.Count; j++) {
                    double xAP1 = (double)Positions[i];
                    double xAP2 = (double)Positions[j];
                    if (xAP2 < xAP1) {
                        //Bubblesort
                        double valUser1 = (double)curveByUserValues[i];
                        double valUser2 = (double)curveByUserValues[j];
                        double valRule1 = (double)curveByRuleValues[i];
                        double valRule2 = (double)curveByRuleValues[j];

                        Positions[i] = xAP2;
                        Positions[j] = xAP1;
                        curveByUserValues[i] = valUser2;
                        curveByUserValues[j] = valUser1;
                        curveByRuleValues[i] = valRule2;
                        curveByRuleValues[j] = valRule1;
                    }
                }
            }

            double tolerance = 1e-6;

            // Eliminate doublets
            for (int i = 0; i < Positions.Count - 1; i++) {
                for (int j = i + 1; j < Positions.Count; j++) {
                    double xAP1 = (double)Positions[i];
                    double xAP2 = (double)Positions[j];
                    // Positions within 1e-6 count as one point. The earlier row stays and, for
                    // each series, takes whichever value has the larger magnitude, e.g. rule
                    // values -300 and 250 at the same x leave -300.
                    if (Math.Abs(xAP1 - xAP2) < tolerance) {

                        //Take max of value in case of doublet

                        double valUser1 = (double)curveByUserValues[i];
                        double valUser2 = (double)curveByUserValues[j];
                        double valRule1 = (double)curveByRuleValues[i];
                        double valRule2 = (double)curveByRuleValues[j];
                        if (Math.Abs(valUser2) > Math.Abs(valUser1)) {
                            curveByUserValues[i] = valUser2;
                        }
                        if (Math.Abs(valRule2) > Math.Abs(valRule1)) {
                            curveByRuleValues[i] = valRule2;
                        }

                        //Remove double
                        Positions.RemoveAt(j);
                        curveByUserValues.RemoveAt(j);
                        curveByRuleValues.RemoveAt(j);
                        // After RemoveAt the next row has moved into slot j, so j is stepped back
                        // to compare that row with position i too; without this, a third
                        // coincident point would be skipped.
                        j = j - 1;
                    }
                }
            }


            List<double> proper;

            // Get rule
            if (ruleORuser == 0) {
                proper = curveByRuleValues;
            }
            else {
                // User values are used only when the chosen curve allows a user curve and either a
                // user curve replaced it above or it is itself marked UserDefined. In every other
                // case, including ruleORuser 0, rule values are used.
                if (curve.mAllowUserCurve) {
                    // User curve was found, or was user curve type has been selected above
                    if (user != null || curve.mHogOrSag == (string)CSRCurveHogOrSag.UserDefined) {
                        proper = curveByUserValues;
                    }
                    else {
                        proper = curveByRuleValues;
                    }
                }
                else {
                    proper = curveByRuleValues;
                }
            }

            pointFound = false;

            // Segments are scanned in ascending order and the loop stops at the first match. An
            // xPos exactly on a shared point is therefore taken from the earlier segment, which
            // gives the same value there as the later one.
            for (int i = 0; i < Positions.Count - 1 && pointFound == false; i++) {
                double firstPos = Positions[i];
                double lastPos = Positions[i + 1];

                if (xPos > firstPos - tolerance && xPos < lastPos + tolerance) // Give extra tolerance to allow the point to be inside
                {
                    pointFound = true;
                    double firstVal = proper[i];
                    double lastVal = proper[i + 1];
                    if (lastPos - firstPos < tolerance) // Should not happen with the eliminate of doublets in the above loop
                    {
                        returnValue = firstVal;
                    }
                    else {
                        // Linear interpolation, e.g. points (10, 100) and (20, 200) with xPos 12.5
                        // give 100 + 100 * 2.5 / 10 = 125. Within the tolerance band just outside
                        // a segment, the formula extrapolates slightly.
                        returnValue = firstVal + (lastVal - firstVal) * (xPos - firstPos) / (lastPos - firstPos);
                    }
                }
            }




            return returnValue;
        }

        /// <summary>
        /// True when GetUserCurve finds a user curve for this curve in the curve's own ShipDataDS.
        /// </summary>
        public static bool BM_SF_UserCurveExists(ShipDataDS.CMomentAndShearForceCurves curve) {
           return ( csisShipDataDSF.GetUserCurve(curve.Table.DataSet as ShipDataDS, curve) != null );
        }

        /// <summary>
        /// Same lookup without the found flag, so a caller cannot tell an out-of-range xPos from a
        /// real value of 0.
        /// </summary>
        public static double Get_BM_SF_CurveValueAtX(ShipDataDS.CMomentAndShearForceCurves curve, int ruleORuser, double xPos) {
            bool dummy;
            return Get_BM_SF_CurveValueAtX(curve, ruleORuser, xPos, out dummy);
        }

        /// <summary>
        /// Fills Positions and curveValues with the sorted, merged points of the curve, choosing
        /// rule or user values by the same rules as Get_BM_SF_CurveValueAtX. Returns false and adds
        /// nothing if curve, curveValues or Positions is null. The lists are appended to, not
        /// cleared, so entries line up by index only if both lists start with equal counts.
        /// </summary>
        public static bool Get_BM_SF_CurveValues(ShipDataDS.CMomentAndShearForceCurves curve, int ruleORuser, System.Collections.ArrayList Positions, System.Collections.ArrayList curveValues) {
            bool bReturn;
            List<double> PositionsTemp = new List<double>();
            List<double> curveByRuleValues = new List<double>();
            List<double> curveByUserValues = new List<double>();
            bReturn = false;
            if (curve != null) {
                if (curveValues != null) {
                    if (Positions != null) {
                        ShipDataDS.CMomentAndShearForceCurves user = null;
                        // Points for sheet is always looked up from the Rule generated curve (CCurveValues) if there exist a customized curve while showing in the sheet
                        // This sheets should show the customized data when customized curve is present
                        if (ruleORuser != 0) {
                            // As in Get_BM_SF_CurveValueAtX, a found user curve replaces curve,
                            // and its rows and flags are read from here on.
                            user = csisShipDataDSF.GetUserCurve(curve.Table.DataSet as ShipDataDS, curve);
                            if (user != null) {
                                curve = user;
                            }
                        }

                        foreach (ShipDataDS.CCurveValues row in curve.GetCCurveValuesRows()) {
                            PositionsTemp.Add(row.mXAP);
                            curveByRuleValues.Add(row.mValueByRule);
                            curveByUserValues.Add(row.mValueByUser);
                        }

                        // The sort and merge below match those in Get_BM_SF_CurveValueAtX, so both
                        // methods see the same points for a curve.
                        for (int i = 0; i < PositionsTemp.Count - 1; i++)
                        {
                            for (int j = i + 1; j < PositionsTemp.Count; j++)
                            {
                                double xAP1 = PositionsTemp[i];
                                double xAP2 = PositionsTemp[j];
                                if (xAP2 < xAP1)
                                {
                                    //Bubblesort
                                    double valUser1 = curveByUserValues[i];
                                    double valUser2 = curveByUserValues[j];
                                    double valRule1 = curveByRuleValues[i];
                                    double valRule2 = curveByRuleValues[j];

                                    PositionsTemp[i] = xAP2;
                                    PositionsTemp[j] = xAP1;
                                    curveByUserValues[i] = valUser2;
                                    curveByUserValues[j] = valUser1;
                                    curveByRuleValues[i] = valRule2;
                                    curveByRuleValues[j] = valRule1;
                                }
                            }
                        }

                        double tolerance = 1e-6;

                        for (int i = 0; i < PositionsTemp.Count-1; i++) {
                            for (int j = i + 1; j < PositionsTemp.Count; j++) {

                                double xAP1 = PositionsTemp[i];
                                double xAP2 = PositionsTemp[j];
                                if (Math.Abs(xAP1 - xAP2) < tolerance) {

                                    //Take max of value in case of duplicate

                                    double valUser1 = curveByUserValues[i];
                                    double valUser2 = curveByUserValues[j];
                                    double valRule1 = curveByRuleValues[i];
                                    double valRule2 = curveByRuleValues[j];
                                    if (Math.Abs(valUser2)>Math.Abs(valUser1)) {
                                        curveByUserValues[i] = valUser2;
                                    }
                                    if (Math.Abs(valRule2) > Math.Abs(valRule1)) {
                                        curveByRuleValues[i] = valRule2;
                                    }

                                    //Remove duplicate
                                    PositionsTemp.RemoveAt(j);
                                    curveByUserValues.RemoveAt(j);
                                    curveByRuleValues.RemoveAt(j);
                                    j = j - 1;
                                }
                            }
                        }

                        // Put result into sheet
                        if (ruleORuser == 0) {
                            foreach (double u in curveByRuleValues) {
                                curveValues.Add(u);
                            }
                        }
                        else {
                            if (curve.mAllowUserCurve) {
                                // User curve was found, or was user curve type has been selected above
                                if (user != null || curve.mHogOrSag == (string)CSRCurveHogOrSag.UserDefined) {
                                    foreach (double u in curveByUserValues) {
                                        curveValues.Add(u);
                                    }
                                }
                                else {
                                    foreach (double u in curveByRuleValues) {
                                        curveValues.Add(u);
                                    }
                                }
                            }
                            else {
                                foreach (double u in curveByRuleValues) {
                                    curveValues.Add(u);
                                }
                            }
                        }
                        // Positions are added after the values, in the same ascending order, so
                        // entry k of each list describes the same point.
                        foreach (double xav in PositionsTemp) {
                            Positions.Add(xav);
                        }
                        // True even when the curve has no point rows; the lists then gain nothing.
                        bReturn = true;
                    }
                }
            }
            return bReturn;
        }

        public static ShipDataDS.CMomentAndShearForceCurves GetHullGirderPropertiesCurve(ShipDataDS shipData,
            HullGirderPropertyCurves type) {
            // DataTable.Select uses a filter built from the enum name. FirstOrDefault gives null
            // when no row matches and the first row when several match.
            return ((ShipDataDS.CMomentAndShearForceCurves[])shipData.CMomentAndShearForceCurvesTable
                .Select("mBendingOrShear = '" + type.ToString() + "'")).FirstOrDefault();
        }

        //Notice: When creating in this way, make sure to call UpdateAreaOfBendingAndShear at the correct time
        public static ShipDataDS.CMomentAndShearForceCurves GetOrMakeHullGirderPropertiesCurve(ShipDataDS shipData,
            HullGirderPropertyCurves type) {
            // A missing curve is created and added to the table, so a second call with the same
            // type finds it instead of making another.
            ShipDataDS.CMomentAndShearForceCurves curve = GetHullGirderPropertiesCurve(shipData, type);
            if (curve == null) {
                curve = NewHullGirderPropertyCurve(shipData, type);
            }
            return curve;
        }

        public static ShipDataDS.CMomentAndShearForceCurves[] GetHullGirderPropertiesCurves(ShipDataDS shipData) {
            // Selects every row whose mCondition equals HULL_GIRDER_PROP_CURVE_CONDITION, which
            // includes each curve made by NewHullGirderPropertyCurve.
            return (ShipDataDS.CMomentAndShearForceCurves[])shipData.CMomentAndShearForceCurvesTable
                .Select("mCondition = '" + HULL_GIRDER_PROP_CURVE_CONDITION + "'");
        }

        /// <summary>
        /// Obsolete with error set to true, so any call to this method fails to compile.
        /// </summary>
        [Obsolete("Don't use!? Best regards Rowan", true)]
        public static ShipDataDS.CMomentAndShearForceCurves[] GetOrMakeHullGirderPropertiesCurves(ShipDataDS shipData) {
            return new[] {
                GetOrMakeHullGirderPropertiesCurve(shipData, HullGirderPropertyCurves.Moment_of_inertia_Iy_n50),
                GetOrMakeHullGirderPropertiesCurve(shipData, HullGirderPropertyCurves.Moment_of_inertia_Iz_n50),
                GetOrMakeHullGirderPropertiesCurve(shipData, HullGirderPropertyCurves.Neutral_axis_Z),
                GetOrMakeHullGirderPropertiesCurve(shipData, HullGirderPropertyCurves.Breadth_at_WL)
            };
        }

        private static ShipDataDS.CMomentAndShearForceCurves NewHullGirderPropertyCurve(ShipDataDS shipData,
            HullGirderPropertyCurves type) {
            // Creates the row and sets every column to a fixed value, except the type name and
            // description, before adding it. The row therefore enters the table fully set.
            ShipDataDS.CMomentAndShearForceCurves curve =
                (ShipDataDS.CMomentAndShearForceCurves) shipData.CMomentAndShearForceCurvesTable.NewRow();
            curve.mShipType = "UserCurve"; // Not displayed in GUI
            curve.mBendingOrShear = type.ToString(); // How the curve are seached for in the repo
            curve.mStillWaterOrWave = string.Empty; // Not displayed in GUI
            curve.mCondition = HULL_GIRDER_PROP_CURVE_CONDITION;
            curve.mHogOrSag = (string)CSRCurveHogOrSag.UserDefined; // Not really used
            // Underscores become spaces, e.g. Moment_of_inertia_Iy_n50 gives Moment of inertia Iy
            // n50.
            curve.mDescription = type.ToString().Replace("_", " ");
            curve.mCurveType = "Curve";
            curve.C_OID = Guid.NewGuid().ToString(); // Always new
            curve.mAllowRuleCurve = false; // Always user defined because there is no rule defining those curves
            curve.mAllowUserCurve = true;
            curve.mIndex = 1;

            // Update database
            shipData.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(curve);

            return curve;
        }

        /// <summary>
        /// Appends one point to a curve. The value goes into the user column when isUserDef is true
        /// and into the rule column otherwise, and the other column is not assigned here. mK is set
        /// to 0, and the row is linked to the curve through the curve's id.
        /// </summary>
        public static ShipDataDS.CCurveValues AddCurveValue(ShipDataDS shipData,
            ShipDataDS.CMomentAndShearForceCurves curve,
            string frame, double xap, double value, bool isUserDef = true) {

            ShipDataDS.CCurveValues newRow = shipData.CCurveValuesTable.NewCCurveValues();
            newRow.CMomentAndShearForceCurves_Id = curve.CMomentAndShearForceCurves_Id;
            newRow.mFrame = frame;
            newRow.mXAP = xap;
            newRow.mK = 0;
            if (isUserDef) {
                newRow.mValueByUser = value;
            } else {
                newRow.mValueByRule = value;
            }
            newRow.mIsUserDefined = isUserDef;
            shipData.CCurveValuesTable.Rows.Add(newRow);

            return newRow;
        }
    }
}
