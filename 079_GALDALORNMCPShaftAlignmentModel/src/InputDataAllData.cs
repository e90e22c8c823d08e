/*
 * Builds a plain-text report that echoes the input of a shaft alignment model: per-condition
 * flags, bearings, shaft elements, shrink fits, joints, concentrated masses, external loads,
 * propeller, shaft generators, verification supports and optimization limits. GetRichTextResult
 * creates one StringBuilder and passes it through a fixed sequence of private Output methods, each
 * appending its own section. Most condition-dependent sections are first written into a local
 * buffer and copied into the result only when some value is non-zero, so empty sections vanish.
 * Operating conditions are numbered by their order in the supplied sequence, which is enumerated
 * repeatedly with Count and ElementAt. Wide tables are split into groups of 10, 4 or 5 conditions.
 */
using GALDALOR.NMCP.ShaftAlignment.Solver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using System.Globalization;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// 输入数据录入类
    /// </summary>
    public class InputDataAllData
    {
        /// <summary>
        /// Magnitudes at or below 1e-9 in a quantity's Amount count as zero when deciding whether a
        /// condition-dependent block has real input to show; the test used is Math.Abs(x - 0) &gt;
        /// EPSILON.
        /// </summary>
        private const double EPSILON = 0.000000001;

        /// <summary>
        /// These nine strings are both section headings written to the report and dispatch keys.
        /// The bearing ones select a field in GetConditionInputValue and a unit in GetUnit and
        /// GetUnitHeaderName. The verification ones select the check in
        /// HaveVerifInOneCertainCondition. Each must therefore stay distinct from the others in its
        /// group.
        /// </summary>
        private const string BearingThermExpVer = "BEARING - ThermalExpansionVertical:";
        private const string BearingThermExpHor = "BEARING - ThermalExpansionHorizontal:";
        private const string BearingHullDef = "BEARING - HullDeflection:";
        private const string BearingWear = "BEARING - Wear:";
        private const string BearingReactionPointCorr = "BEARING - ReactionPointCorr:";
        private const string BearingVerticalOffsetCorr = "BEARING - VerticalOffsetCorr:";
        private const string ShaftVerificationTempSupport = "TEMP SUPPORT - Condition dependent:";
        private const string ShaftVerificationJack = "JACK - Condition dependent:";
        private const string ShaftVerificationGapSag = "GAP & SAG - Condition dependent:";

        private readonly string _name;
        /// <summary>
        /// The order of _ocs defines the numbers shown as Cond n or Load-Cond n. Several sections
        /// also match positions in it against conditionalInput lists by index, so it must enumerate
        /// in the same order every time it is walked.
        /// </summary>
        private readonly IEnumerable<OperatingCondition> _ocs;
        /// <summary>
        /// Source of bearings, elements, propeller, reference condition and optimization text; the
        /// section methods read it directly.
        /// </summary>
        private readonly DataModel _dataModel;

        /// <summary>
        /// Stores the three references as given, without copying or validation. resultName becomes
        /// the report title, and GetRichTextResult calls ToUpper on it, so a null name throws
        /// there.
        /// </summary>
        public InputDataAllData(DataModel dataModel, IEnumerable<OperatingCondition> ocs, string resultName)
        {
            this._dataModel = dataModel;
            this._ocs = ocs;
            this._name = resultName;
        }

        public string GetRichTextResult()
        {
            StringBuilder result = new StringBuilder();
            // The title is upper-cased with the current culture and followed by a dashed rule of
            // fixed width.
            result.Append(this._name.ToUpper() + StringSeporator.CrLf);
            result.Append("---------------------------------------------------------------------------------------" +
        StringSeporator.CrLf);

            // The note is written only when a model is present and its flag says bearing vertical
            // offsets are referenced to the shaft center.
            if (this._dataModel != null && this._dataModel.UseShaftCenterAsBearingVerticalOffsetRef)
            {
                result.AppendLine("NOTE: Shaft center is used as reference point for bearing vertical offset (OffsetVertical)");
                result.AppendLine();
            }

            // OC
            this.OutputGeneralSettingInConditions(result);

            // BearingNonConditionDependentInput
            this.OutputBearingNonConditionDependentInput(result);

            // BearingConditionInput
            this.OutputBearingConditionInput(result);

            // ShaftInput
            this.OutputShaftInput(result);

            // ShrinkFit
            this.OutputShrinkFitInput(result);

            // Joint
            this.OutputJointInput(result);

            // ConcentratedMassInput
            this.OutputConcentratedMassInput(result);

            // ExternalLoadInput
            this.OutputExternalLoadInput(result);

            // PropellerInput
            this.OutputPropellerInput(result);

            // ShaftGeneratorSetting
            this.OutputShaftGeneratorSetting(result);

            // ShaftVerificationInput
            this.OutputShaftVerificationInput(result);

            // OptimizationLimitInput
            this.OutputOptimizationLimitsInput(result);

            // Every section method appends to the same builder, so the order of the calls above is
            // the order of sections in the returned text.
            return result.ToString();
        }

        /// <summary>
        /// 总体设定
        /// </summary>
        /// <param name="result">Richtext形式的结果</param>
        private void OutputGeneralSettingInConditions(StringBuilder result)
        {
            int ocNum = this._ocs.Count();
            // Tables hold up to 10 conditions each: tableNum is the integer quotient plus one,
            // reduced by one when the count divides evenly. For 23 conditions that gives 2+1 = 3
            // tables (10, 10 and 3 columns); for 20 it gives 3-1 = 2; for 0 it gives 0, so only
            // the heading is written.
            int tableNum = ((ocNum - ocNum % 10) / 10) + 1;
            if (ocNum % 10 == 0)
            {
                tableNum--;
            }

            result.AppendLine();
            result.AppendLine("GENERAL SETTINGS IN OPERATING CONDITIONS (Y: Yes; N: No):");

            for (int i = 0; i < tableNum; i++)
            {
                // A blank line separates consecutive tables; none precedes the first.
                if (i > 0)
                {
                    result.AppendLine();
                }

                result.Append("Condition Id".PadRight(24));
                for (int j = 0; j < 10; j++)
                {
                    // The id row uses 1-based numbers tested with <=, while the flag rows below
                    // use 0-based indexes tested with <. Both select the same up-to-10 conditions
                    // of table i; for example, table 1 covers conditions 11 to 20, which are
                    // indexes 10 to 19.
                    int count = i * 10 + j + 1;
                    if (count <= ocNum)
                    {
                        result.Append(count.ToString().PadRight(5));
                    }
                }

                result.AppendLine();
                result.Append("Omit Buoyancy in Water".PadRight(24));
                for (int j = 0; j < 10; j++)
                {
                    int count = i * 10 + j;
                    if (count < ocNum)
                    {
                        // Each flag is written as Y when it is true and N otherwise, in
                        // 5-character columns that line up under the ids.
                        if (this._ocs.ElementAt(count).OmitBuoyancy == true)
                        {
                            result.Append("Y".PadRight(5));
                        }
                        else
                        {
                            result.Append("N".PadRight(5));
                        }
                    }
                }

                result.AppendLine();
                result.Append("Omit Buoyancy in Oil".PadRight(24));
                for (int j = 0; j < 10; j++)
                {
                    int count = i * 10 + j;
                    if (count < ocNum)
                    {
                        if (this._ocs.ElementAt(count).OmitBuoyancyInOil == true)
                        {
                            result.Append("Y".PadRight(5));
                        }
                        else
                        {
                            result.Append("N".PadRight(5));
                        }
                    }
                }

                result.AppendLine();
                // The remaining rows repeat the same pattern, one per OperatingCondition flag,
                // each with a 24-wide label. Adding a flag means copying one of these blocks and
                // keeping both widths.
                result.Append("Whirling/Axial".PadRight(24));
                for (int j = 0; j < 10; j++)
                {
                    int count = i * 10 + j;
                    if (count < ocNum)
                    {
                        if (this._ocs.ElementAt(count).WhirlingAndAxialAnalysis == true)
                        {
                            result.Append("Y".PadRight(5));
                        }
                        else
                        {
                            result.Append("N".PadRight(5));
                        }
                    }
                }

                result.AppendLine();
                result.Append("Show Campbell Diagram".PadRight(24));
                for (int j = 0; j < 10; j++)
                {
                    int count = i * 10 + j;
                    if (count < ocNum)
                    {
                        if (this._ocs.ElementAt(count).showCampbellDiagram == true)
                        {
                            result.Append("Y".PadRight(5));
                        }
                        else
                        {
                            result.Append("N".PadRight(5));
                        }
                    }
                }

                result.AppendLine();
                result.Append("Optimization".PadRight(24));
                for (int j = 0; j < 10; j++)
                {
                    int count = i * 10 + j;
                    if (count < ocNum)
                    {
                        // This is the same flag that later decides whether
                        // OutputOptimizationLimitsInput appends the limits section.
                        if (this._ocs.ElementAt(count).OptimizeOffsets == true)
                        {
                            result.Append("Y".PadRight(5));
                        }
                        else
                        {
                            result.Append("N".PadRight(5));
                        }
                    }
                }

                // Ends the last flag row so the next table or section starts on a fresh line.
                result.AppendLine();
            }
        }

        private void OutputBearingNonConditionDependentInput(StringBuilder result)
        {
            // With no bearings the whole section, including its heading, is omitted.
            if (this._dataModel.Bearings.Count > 0)
            {
                result.AppendLine();
                result.AppendLine("BEARINGS - Non condition dependent:");
                // Two tables follow for the same bearing list: geometry and offsets first, then
                // stiffnesses. Each row repeats Id, Description and Position, so the tables can be
                // read on their own.
                result.AppendLine("Id".PadRight(6) +
                    "Description".PadRight(15) +
                    "Position".PadRight(12) +
                    "Extension".PadRight(12) +
                    "Clearance".PadRight(12) +
                    "Offset(V)".PadRight(12) +
                    "Offset(H)".PadRight(12));

                // The unit row uses the same column widths as the values below it. Changing a
                // width in one place needs the same change in the matching value padding.
                result.AppendLine(" ".PadRight(6) +
                    "[-]".PadRight(15) +
                    UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(12) +
                    UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(12) +
                    UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim().PadRight(12) +
                    UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim().PadRight(12) +
                    UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim().PadRight(12));

                foreach (Bearing bg in this._dataModel.Bearings)
                {
                    string index = bg.Index.ToString(CultureInfo.InvariantCulture).PadRight(6);
                    // Descriptions are passed through SaUtilities.FormattedString with width 15
                    // and padded to 15, which keeps the later columns aligned.
                    string description = SaUtilities.FormattedString(bg.Description, 15).PadRight(15);
                    string position = UnitSettingMgr.GetDisplayNumber(bg.Position, "Length (large)").PadRight(12);
                    string extension = UnitSettingMgr.GetDisplayNumber(bg.Extension, "Length (small)").PadRight(12);
                    // Clearance and both offsets are shown in the Length (very small) unit,
                    // matching the last three unit headers.
                    string clearance = UnitSettingMgr.GetDisplayNumber(bg.Clearance, "Length (very small)").PadRight(12);
                    string offsetVertical = UnitSettingMgr.GetDisplayNumber(bg.OffsetVertical, "Length (very small)").PadRight(12);
                    string offsetHorizontal = UnitSettingMgr.GetDisplayNumber(bg.OffsetHorizontal, "Length (very small)").PadRight(12);

                    result.AppendLine(index +
                        description +
                        position +
                        extension +
                        clearance +
                        offsetVertical +
                        offsetHorizontal);
                }

                result.AppendLine();
                result.AppendLine("Id".PadRight(6) +
                    "Description".PadRight(15) +
                    "Position".PadRight(30) +
                    "Stiffness".PadRight(12));
                // The 33 spaces equal the 6+15+12 width of Id, Description and Position. This
                // places the stiffness sub-headings above the four stiffness columns.
                result.AppendLine(" ".PadRight(33) +
                    "Struct(V)".PadRight(14) +
                    "Struct(H)".PadRight(14) +
                    "LubricantFilm".PadRight(18) +
                    "Axial".PadRight(14));
                result.AppendLine(" ".PadRight(6) +
                    "[-]".PadRight(15) +
                    UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(12) +
                    UnitSettingMgr.GetUnitHeaderName("Stiffness (pedestal)").Trim().PadRight(14) +
                    UnitSettingMgr.GetUnitHeaderName("Stiffness (pedestal)").Trim().PadRight(14) +
                    UnitSettingMgr.GetUnitHeaderName("Stiffness (pedestal)").Trim().PadRight(18) +
                    UnitSettingMgr.GetUnitHeaderName("Stiffness (pedestal)").Trim().PadRight(14));

                foreach (Bearing bg in this._dataModel.Bearings)
                {
                    string index = bg.Index.ToString(CultureInfo.InvariantCulture).PadRight(6);
                    string description = SaUtilities.FormattedString(bg.Description, 15).PadRight(15);
                    string position = UnitSettingMgr.GetDisplayNumber(bg.Position, "Length (large)").PadRight(12);

                    // The first two columns take StiffnessStructuralVertical and
                    // StiffnessStructuralHorizontal, the 18-wide third takes StiffnessOilFilm and
                    // the last takes StiffnessAxial. That order matches the Struct(V), Struct(H),
                    // LubricantFilm and Axial sub-headings.
                    string stiffnessOilVertical = UnitSettingMgr.GetDisplayNumber(bg.StiffnessStructuralVertical, "Stiffness (pedestal)").PadRight(14);
                    string stiffnessOilHorizontal = UnitSettingMgr.GetDisplayNumber(bg.StiffnessStructuralHorizontal, "Stiffness (pedestal)").PadRight(14);
                    string stiffnessOilRadial = UnitSettingMgr.GetDisplayNumber(bg.StiffnessOilFilm, "Stiffness (pedestal)").PadRight(18);
                    string stiffnessSipxial = UnitSettingMgr.GetDisplayNumber(bg.StiffnessAxial, "Stiffness (pedestal)").PadRight(14);
                    result.AppendLine(index +
                        description +
                        position +
                        stiffnessOilVertical +
                        stiffnessOilHorizontal +
                        stiffnessOilRadial +
                        stiffnessSipxial);
                }

                // A trailing blank line closes the bearing block before the condition-dependent
                // bearing tables.
                result.AppendLine();
            }
        }

        private void OutputBearingConditionInput(StringBuilder result)
        {
            // Six bearing quantities each get their own table set through the shared routine, in
            // the order the heading constants list them. Any table set whose values are all zero
            // is dropped.
            int ocNum = this._ocs.Count();

            // 台板垂直位移
            this.OutputBearingConditionalInput(result, BearingThermExpVer, ocNum);

            // 台板横向位移
            this.OutputBearingConditionalInput(result, BearingThermExpHor, ocNum);

            // 船体变形
            this.OutputBearingConditionalInput(result, BearingHullDef, ocNum);

            // Output bearing wear
            this.OutputBearingConditionalInput(result, BearingWear, ocNum);

            // 轴承反作用点调整量
            this.OutputBearingConditionalInput(result, BearingReactionPointCorr, ocNum);

            // 轴承应力补偿值
            this.OutputBearingConditionalInput(result, BearingVerticalOffsetCorr, ocNum);
        }

        private void OutputBearingConditionalInput(StringBuilder result, string conditionInputType, int operatingConditionCount)
        {
            // Conditions are shown four per table. 10 conditions give (10-2)/4+1 = 3 tables, 8
            // give 2+1-1 = 2, and 0 give none, in which case nothing is emitted.
            int generatedTable = (operatingConditionCount - operatingConditionCount % 4) / 4 + 1;

            // 如果是整4
            if (operatingConditionCount % 4 == 0)
            {
                generatedTable--;
            }

            // The block is assembled in a local buffer and copied into result only after a
            // non-zero value has been seen.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(conditionInputType);

            bool haveConditionInput = false;
            for (int i = 0; i < generatedTable; i++)
            {
                sb.Append("Id".PadRight(6) + "Description".PadRight(15) + "Position".PadRight(12));
                // j runs 1 to 4 as a 1-based condition number. For table i it labels conditions
                // 4i+1 to 4i+4 and stops at the last existing condition.
                for (int j = 1; j < 5; j++)
                {
                    int ocCount = i * 4 + j;
                    if (ocCount <= operatingConditionCount)
                    {
                        sb.Append(("Load-Cond " + ocCount.ToString()).PadRight(14));
                    }
                }

                sb.AppendLine();

                sb.Append(" ".PadRight(6) + "[-]".PadRight(15) + UnitSettingMgr.GetUnitHeaderName("Length (large)").PadRight(12));

                // The unit pair depends on the quantity: reaction point correction uses Length
                // (small) and all other bearing quantities use Length (very small). The header
                // name and the display unit come from two helpers that must agree.
                string positionUnit = GetUnit(conditionInputType);
                string headerUnit = GetUnitHeaderName(conditionInputType);
                for (int j = 1; j < 5; j++)
                {
                    int ocCount = i * 4 + j;
                    if (ocCount <= operatingConditionCount)
                    {
                        sb.Append(headerUnit.PadRight(14));
                    }
                }

                sb.AppendLine();

                // topThreshold is the exclusive end index for this table. With 10 conditions,
                // table 2 starts at index 8 and (2+1)*4 = 12 is not below 10, so the end is 10 and
                // only indexes 8 and 9 are printed.
                int topThreshold = (i + 1) * 4 < operatingConditionCount ? (i + 1) * 4 : operatingConditionCount;
                // Every bearing gets a row in every table, even when its own values are all zero.
                // Only the all-zero check over the whole set can suppress output.
                foreach (Bearing bg in this._dataModel.Bearings)
                {
                    sb.Append(bg.Index.ToString(CultureInfo.InvariantCulture).PadRight(6) + SaUtilities.FormattedString(bg.Description, 15).PadRight(15) +
                        UnitSettingMgr.GetDisplayNumber(bg.Position, "Length (large)").PadRight(12));

                    for (int j = i * 4; j < topThreshold; j++)
                    {
                        // Defaults to zero formatted in the column unit. This value is shown when
                        // the bearing has no conditional input for this condition.
                        string v = UnitSettingMgr.GetDisplayNumber(0 * Length.Meter, positionUnit);
                        if (bg.HasConditionalInput(this._ocs.ElementAt(j)))
                        {
                            // The bearing's own conditionalInput list is reached through
                            // ConditionalInputIndex, so its entries need not be ordered like _ocs.
                            Quantity value = GetConditionInputValue(bg, bg.ConditionalInputIndex(this._ocs.ElementAt(j)), conditionInputType);
                            // A single value above EPSILON, from any bearing and any condition,
                            // marks the whole table set as worth printing.
                            if (Math.Abs(value.Amount - 0) > EPSILON)
                            {
                                haveConditionInput = true;
                            }

                            v = UnitSettingMgr.GetDisplayNumber(value, positionUnit);
                        }

                        sb.Append(v.PadRight(14));
                    }

                    sb.AppendLine();
                }

                sb.AppendLine();
            }

            // If every value was zero or missing, nothing reaches the result, not even the
            // heading.
            if (haveConditionInput)
            {
                result.Append(sb);
                result.AppendLine();
            }
        }

        private void OutputShaftInput(StringBuilder result)
        {
            // Skipped entirely when the model has no elements; no blank line is written before
            // this heading.
            if (this._dataModel.Elements.Count > 0)
            {
                result.AppendLine("Shaft elements:");
                result.AppendLine("Id".PadRight(5) +
                   "Description".PadRight(13) +
                   "Position".PadRight(9) +
                   "Length".PadRight(9) +
                   "DoAft".PadRight(8) +
                   "DoFwd".PadRight(8) +
                   "DiAft".PadRight(7) +
                   "DiFwd".PadRight(7) +
                   "Mass(cal)".PadRight(10) +
                   "Buoyancy".PadRight(9) +
                   "MassBuoy.".PadRight(9));
                result.AppendLine("[-]".PadRight(5) +
                    "[-]".PadRight(13) +
                    UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(9) +
                    UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(9) +
                    UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(8) +
                    UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(8) +
                    UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(7) +
                    UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(7) +
                    UnitSettingMgr.GetUnitHeaderName("Mass").Trim().PadRight(10) +
                    "[-]".PadRight(9) +
                    UnitSettingMgr.GetUnitHeaderName("Mass").Trim().PadRight(9));

                // Running totals of calculated mass and buoyancy mass over every listed element.
                // They are printed in a final Total row.
                Mass totalMass = new Mass();
                Mass totalBuoyancy = new Mass();
                // Rows are taken in the order ElementsByPosition yields them, and each row shows
                // the element's own Index.
                foreach (Shaft shaft in this._dataModel.ElementsByPosition)
                {
                    string elementIndex = shaft.Index.ToString(CultureInfo.InvariantCulture).PadRight(5);
                    // The description is formatted to width 12 and padded to 13, which leaves room
                    // before the Position column.
                    string elementDesc = SaUtilities.FormattedString(shaft.Description, 12).PadRight(13);
                    string elementPos = UnitSettingMgr.GetDisplayNumber(shaft.Position, "Length (large)").PadRight(9);
                    string elementLength = UnitSettingMgr.GetDisplayNumber(shaft.Length, "Length (small)").PadRight(9);
                    string elementDoAft = UnitSettingMgr.GetDisplayNumber(shaft.DiameterOuterAft, "Length (small)").PadRight(8);
                    string elementDoFwd = UnitSettingMgr.GetDisplayNumber(shaft.DiameterOuterFwd, "Length (small)").PadRight(8);
                    string elementDiAft = UnitSettingMgr.GetDisplayNumber(shaft.DiameterInner, "Length (small)").PadRight(7);
                    string elementDiFwd = UnitSettingMgr.GetDisplayNumber(shaft.DiameterInnerFwd, "Length (small)").PadRight(7);
                    // For Flange, ShrinkFit, Spacerring and Joint, the forward inner diameter
                    // column repeats the DiameterInner value. The test compares exact runtime
                    // types, so a subclass of these would show DiameterInnerFwd instead.
                    if (shaft.GetType() == typeof(Flange) || shaft.GetType() == typeof(ShrinkFit) ||
                        shaft.GetType() == typeof(Spacerring) || shaft.GetType() == typeof(Joint))
                    {
                        elementDiFwd = elementDiAft;
                    }
                    string elementMassCal = UnitSettingMgr.GetDisplayNumber(shaft.MassCalculated, "Mass").PadRight(10);
                    // Buoyancy is text supplied by the material properties rather than a number in
                    // a display unit, which is why its header is [-].
                    string elementBuoyancy = shaft.MaterialProperties.GetBuoyancyText().PadRight(9);
                    string elementMassBuoyancy = UnitSettingMgr.GetDisplayNumber(shaft.MassBuoyancy, "Mass").PadRight(9);

                    // Both totals use the unrounded quantities, so they can differ slightly from
                    // the sum of the displayed row values.
                    totalMass += shaft.MassCalculated;
                    totalBuoyancy += shaft.MassBuoyancy;
                    result.AppendLine(elementIndex +
                        elementDesc +
                        elementPos +
                        elementLength +
                        elementDoAft +
                        elementDoFwd +
                        elementDiAft +
                        elementDiFwd +
                        elementMassCal +
                        elementBuoyancy +
                        elementMassBuoyancy);
                }

                string totalMassDis = UnitSettingMgr.GetDisplayNumber(totalMass, "Mass");
                string totalMassBuoyDis = UnitSettingMgr.GetDisplayNumber(totalBuoyancy, "Mass");
                // The Total row leaves every column blank except the two mass columns, using the
                // same widths as the element rows.
                result.AppendLine("Total".PadRight(5) +
                    "".PadRight(13) +
                    "".PadRight(9) +
                    "".PadRight(9) +
                    "".PadRight(8) +
                    "".PadRight(8) +
                    "".PadRight(7) +
                    "".PadRight(7) +
                    totalMassDis.PadRight(10) +
                    "".PadRight(9) +
                    totalMassBuoyDis.PadRight(9));
            }
        }

        private void OutputShrinkFitInput(StringBuilder result)
        {
            bool haveShrinkFit = false;
            // The table is built in a local buffer and appended only if at least one ShrinkFit
            // element is found.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("SHRINK FIT:");
            sb.AppendLine("ID".PadRight(6) + "Description".PadRight(15) + "Position".PadRight(12) + "Length".PadRight(12) + "AftLength".PadRight(12) + "FwdLength".PadRight(12) + "Shift".PadRight(12) + "SRLength");
            sb.AppendLine("[-]".PadRight(6) + "[-]".PadRight(15) + UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(12));

            // i numbers shrink fits consecutively from 1 in the order they are met. It is
            // independent of the element Index used in other tables.
            int i = 1;
            foreach (Shaft shaft in this._dataModel.ElementsByPosition)
            {
                // Is a shrink fit
                if (shaft is ShrinkFit)
                {
                    haveShrinkFit = true;
                    ShrinkFit sf = shaft as ShrinkFit;
                    string index = i.ToString(CultureInfo.InvariantCulture).PadRight(6);
                    string Description = SaUtilities.FormattedString(sf.Description, 15).PadRight(15);
                    string position = UnitSettingMgr.GetDisplayNumber(sf.Position, "Length (large)").PadRight(12);
                    string length = UnitSettingMgr.GetDisplayNumber(sf.Length, "Length (small)").PadRight(12);
                    string aftlength = UnitSettingMgr.GetDisplayNumber(sf.AftLength, "Length (small)").PadRight(12);
                    string fwdlength = UnitSettingMgr.GetDisplayNumber(sf.ForwardLength, "Length (small)").PadRight(12);
                    string shift = UnitSettingMgr.GetDisplayNumber(sf.Shift, "Length (small)").PadRight(12);
                    string spacerRingLength = UnitSettingMgr.GetDisplayNumber(sf.SpacerRingLength, "Length (small)").PadRight(12);

                    sb.AppendLine(index + Description + position + length + aftlength + fwdlength + shift + spacerRingLength);
                    i++;
                }
            }

            if (haveShrinkFit)
            {
                result.AppendLine();
                result.Append(sb);
            }
        }

        private void OutputJointInput(StringBuilder result)
        {
            bool haveJoint = false;
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("JOINT:");
            sb.AppendLine("ID".PadRight(6) + "Description".PadRight(15) + "Position".PadRight(12) + "Bend. stiffness".PadRight(20) + "Shear stiffness".PadRight(20) + "Axial stiffness".PadRight(20));
            sb.AppendLine("[-]".PadRight(6) + "[-]".PadRight(15) + UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Stiffness (bending)").Trim().PadRight(20) + UnitSettingMgr.GetUnitHeaderName("Stiffness (pedestal)").Trim().PadRight(20) + UnitSettingMgr.GetUnitHeaderName("Stiffness (pedestal)").Trim().PadRight(20));
            // Joints are numbered 1, 2, ... in the order they are met, in the same way as shrink
            // fits.
            int i = 1;
            foreach (Shaft s in this._dataModel.ElementsByPosition)
            {
                // Is a joint
                if (s is Joint)
                {
                    haveJoint = true;
                    Joint sf = s as Joint;
                    string index = i.ToString(CultureInfo.InvariantCulture).PadRight(6);
                    string Description = SaUtilities.FormattedString(sf.Description, 15).PadRight(15);
                    string position = UnitSettingMgr.GetDisplayNumber(sf.Position, "Length (large)").PadRight(12);
                    // Bending stiffness uses the Stiffness (bending) unit, while shear and axial
                    // stiffness share the pedestal stiffness unit, matching the unit row above.
                    string bendingStiffness = UnitSettingMgr.GetDisplayNumber(sf.BendingStiffness, "Stiffness (bending)").PadRight(20);
                    string shearStiffness = UnitSettingMgr.GetDisplayNumber(sf.ShearStiffness, "Stiffness (pedestal)").PadRight(20);
                    string axialStiffness = UnitSettingMgr.GetDisplayNumber(sf.AxialStiffness, "Stiffness (pedestal)").PadRight(20);

                    sb.AppendLine(index + Description + position + bendingStiffness + shearStiffness + axialStiffness);
                    i++;
                }
            }

            if (haveJoint)
            {
                result.AppendLine();
                result.Append(sb);
            }
        }

        private void OutputConcentratedMassInput(StringBuilder result)
        {
            bool haveconcentratedMassInput = false;

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("CONCENTRATED MASS:");
            sb.AppendLine("ID".PadRight(6) + "Mass name".PadRight(15) + "Position".PadRight(12) + "Mass".PadRight(12));
            sb.AppendLine("[-]".PadRight(6) + "[-]".PadRight(15) + UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Mass").Trim().PadRight(12));
            foreach (Shaft shaft in this._dataModel.ElementsByPosition)
            {
                // An element is listed only when its concentrated mass is non-null and
                // DoubleHelper.AreEqual does not treat its Amount as 0. If no element qualifies,
                // the section is suppressed.
                if (shaft.MassConcentrated != null &&
                    !DoubleHelper.AreEqual(shaft.MassConcentrated.Amount, 0))
                {
                    haveconcentratedMassInput = true;
                    string index = shaft.Index.ToString(CultureInfo.InvariantCulture).PadRight(6);
                    string name = SaUtilities.FormattedString(shaft.MassName, 15).PadRight(15);
                    // The mass is placed at the forward end, except for a shrink fit, where it
                    // sits at mid-length. For example, PositionFwd 5.0 m and Length 0.4 m give 5.0
                    // - 0.2 = 4.8 m.
                    Length position = shaft.PositionFwd;
                    if (shaft is ShrinkFit)
                    {
                        position = shaft.PositionFwd - (shaft.Length / 2);
                    }

                    string positionDis = UnitSettingMgr.GetDisplayNumber(position, "Length (large)").PadRight(12);
                    string mass = UnitSettingMgr.GetDisplayNumber(shaft.MassConcentrated, "Mass").PadRight(12);

                    sb.AppendLine(index + name + positionDis + mass);
                }
            }

            if (haveconcentratedMassInput)
            {
                result.AppendLine();
                result.Append(sb);
            }
        }

        private void OutputExternalLoadInput(StringBuilder result)
        {
            // Each element gets its own LOADS block, emitted only when one of its conditional
            // inputs carries a non-zero load, moment, distributed load or axial offset. Elements
            // without conditional input are skipped.
            foreach (Shaft sf in this._dataModel.ElementsByPosition)
            {
                StringBuilder sfLD = new StringBuilder();
                if (sf.conditionalInput.Count > 0)
                {
                    bool haveExternalLoadInput = false;
                    // This first pass only decides whether anything is non-zero. The second pass
                    // below prints every condition, zero rows included, so a shown block is always
                    // complete.
                    for (int i = 0; i < sf.conditionalInput.Count; i++)
                    {
                        Force extLoadVer = sf.conditionalInput[i].ExternalLoadVertical;
                        MomentOfForce extMomentVer = sf.conditionalInput[i].ExternalMomentVertical;
                        Common.Unit.DistributedLoad distLoadVer = sf.conditionalInput[i].DistributedLoadVertical;
                        Length posOffsetAx = sf.conditionalInput[i].ExternalForceOffset;
                        Force extLoadHor = sf.conditionalInput[i].ExternalLoadHorizontal;
                        MomentOfForce extMomentHor = sf.conditionalInput[i].ExternalMomentHorizontal;

                        // Each of the six quantities is tested against EPSILON on its Amount, and
                        // one exceeding it is enough.
                        if (Math.Abs(extLoadVer.Amount - 0) > EPSILON ||
                            Math.Abs(extMomentVer.Amount - 0) > EPSILON ||
                            Math.Abs(distLoadVer.Amount - 0) > EPSILON ||
                            Math.Abs(posOffsetAx.Amount - 0) > EPSILON ||
                            Math.Abs(extLoadHor.Amount - 0) > EPSILON ||
                            Math.Abs(extMomentHor.Amount - 0) > EPSILON)
                        {
                            haveExternalLoadInput = true;
                        }
                    }

                    if (haveExternalLoadInput)
                    {
                        sfLD.AppendLine("LOADS - At forward position of " + sf.Name);
                        sfLD.AppendLine(
                            " ".PadRight(10) +
                            "Position".PadRight(12) +
                            "VerForce".PadRight(12) +
                            "VerMoment".PadRight(12) +
                            "VerDistrib".PadRight(12) +
                            "PosCorrAxi".PadRight(12) +
                            "HorForce".PadRight(12) +
                            "HorMoment".PadRight(12));
                        sfLD.AppendLine(" ".PadRight(10) +
                            UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(12) +
                            UnitSettingMgr.GetUnitHeaderName("Forces and loads").Trim().PadRight(12) +
                            UnitSettingMgr.GetUnitHeaderName("Bending moment").Trim().PadRight(12) +
                            UnitSettingMgr.GetUnitHeaderName("DistributedLoad").Trim().PadRight(12) +
                            UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(12) +
                            UnitSettingMgr.GetUnitHeaderName("Forces and loads").Trim().PadRight(12) +
                            UnitSettingMgr.GetUnitHeaderName("Bending moment").Trim().PadRight(12));

                        for (int i = 0; i < sf.conditionalInput.Count; i++)
                        {
                            // Rows are labelled by position in this element's conditionalInput
                            // list (Cond 1, Cond 2, ...), not by looking anything up in _ocs.
                            string conditionIndex = ("Cond " + (i + 1).ToString()).PadRight(10);
                            // The position column repeats the element's forward position on every
                            // row, matching the block heading.
                            string position = UnitSettingMgr.GetDisplayNumber(sf.PositionFwd, "Length (large)").PadRight(12);

                            Force extLoadVer = sf.conditionalInput[i].ExternalLoadVertical;
                            MomentOfForce extMomentVer = sf.conditionalInput[i].ExternalMomentVertical;
                            Common.Unit.DistributedLoad distLoadVer = sf.conditionalInput[i].DistributedLoadVertical;
                            Length posOffsetAx = sf.conditionalInput[i].ExternalForceOffset;
                            Force extLoadHor = sf.conditionalInput[i].ExternalLoadHorizontal;
                            MomentOfForce extMomentHor = sf.conditionalInput[i].ExternalMomentHorizontal;

                            string extLoadVerDis = UnitSettingMgr.GetDisplayNumber(extLoadVer, "Forces and loads").PadRight(12);
                            string extMomentVerDis = UnitSettingMgr.GetDisplayNumber(extMomentVer, "Bending moment").PadRight(12);
                            string distLoadVerDis = UnitSettingMgr.GetDisplayNumber(distLoadVer, "DistributedLoad").PadRight(12);
                            string posOffsetAxDis = UnitSettingMgr.GetDisplayNumber(posOffsetAx, "Length (small)").PadRight(12);
                            string extLoadHorDis = UnitSettingMgr.GetDisplayNumber(extLoadHor, "Forces and loads").PadRight(12);
                            string extMomentHorDis = UnitSettingMgr.GetDisplayNumber(extMomentHor, "Bending moment").PadRight(12);
                            sfLD.AppendLine(
                                conditionIndex + position + extLoadVerDis + extMomentVerDis + distLoadVerDis + posOffsetAxDis + extLoadHorDis + extMomentHorDis);
                        }

                        result.AppendLine();
                        result.Append(sfLD);
                    }
                }
            }
        }

        private void OutputPropellerInput(StringBuilder result)
        {
            int ocNum = this._ocs.Count();

            Propeller prop = null;
            Shaft shaftForProp = null;

            // The loop does not stop at the first match. If several elements carry a propeller,
            // the last one in Elements supplies both prop and shaftForProp.
            foreach (Shaft sh0 in this._dataModel.Elements)
            {
                if (sh0.Propeller != null)
                {
                    prop = sh0.Propeller;
                    shaftForProp = sh0;
                }
            }

            // The section depends on the model-level Propeller being set, while the values printed
            // below are read from prop found in the loop.
            if (this._dataModel.Propeller != null)
            {
                result.AppendLine();
                result.AppendLine("PROPELLER - Non condition dependent:");
                result.AppendLine("Position".PadRight(14) +
                    "MassInAir".PadRight(14) +
                    "Jp".PadRight(14) +
                    "Jd".PadRight(14));
                result.AppendLine(UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(14) +
                    UnitSettingMgr.GetUnitHeaderName("Mass").Trim().PadRight(14) +
                    UnitSettingMgr.GetUnitHeaderName("Mass moment of inertia").Trim().PadRight(14) +
                    UnitSettingMgr.GetUnitHeaderName("Mass moment of inertia").Trim().PadRight(14));

                // Position is rebuilt as a Length from its raw Amount taken as meters, then
                // converted to the display unit.
                string posDis = UnitSettingMgr.GetDisplayNumber(prop.Position.Amount * Length.Meter, "Length (large)").PadRight(14);
                string massInAirDis = UnitSettingMgr.GetDisplayNumber(prop.MassInAir, "Mass").PadRight(14);
                string jpDis = UnitSettingMgr.GetDisplayNumber(prop.PolarMassMomentOfInertia, "Mass moment of inertia").PadRight(14);
                string jdDis = UnitSettingMgr.GetDisplayNumber(prop.DiametralMassMomentOfInertia, "Mass moment of inertia").PadRight(14);

                result.AppendLine(posDis + massInAirDis + jpDis + jdDis);

                result.AppendLine();
                bool haveOcInput = false;
                // The condition table is considered only when the propeller's shaft has exactly
                // one conditional input per operating condition, so index i below addresses it
                // directly.
                if (shaftForProp != null &&
                    shaftForProp.conditionalInput.Count == ocNum)
                {
                    StringBuilder propLD = new StringBuilder();
                    propLD.AppendLine("PROPELLER - Condition dependent:");
                    propLD.AppendLine("Id".PadRight(14) +
                        "MassInWater".PadRight(14) +
                        "GravityOffset".PadRight(14) +
                        "d_m_a".PadRight(14) +
                        "d_m_w".PadRight(14) +
                        "d_Jp".PadRight(14) +
                        "d_Jd".PadRight(14));
                    propLD.AppendLine(" ".PadRight(14) +
                        UnitSettingMgr.GetUnitHeaderName("Mass").Trim().PadRight(14) +
                        UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim().PadRight(14) +
                        UnitSettingMgr.GetUnitHeaderName("Mass").Trim().PadRight(14) +
                        UnitSettingMgr.GetUnitHeaderName("Mass").Trim().PadRight(14) +
                        UnitSettingMgr.GetUnitHeaderName("Mass moment of inertia").Trim().PadRight(14) +
                        UnitSettingMgr.GetUnitHeaderName("Mass moment of inertia").Trim().PadRight(14));
                    for (int i = 0; i < ocNum; i++)
                    {
                        string ocIdDis = ("Cond " + (i + 1).ToString()).PadRight(14);

                        Mass massInWater = shaftForProp.conditionalInput[i].MassInWater;
                        Length gravityOffset = shaftForProp.conditionalInput[i].GravityOffset;
                        Mass eMassAny = shaftForProp.conditionalInput[i].EntrainedWaterMassAxial;
                        Mass eMassAll = shaftForProp.conditionalInput[i].EntrainedWaterMass;
                        MassMomentOfInertia eJp = shaftForProp.conditionalInput[i].EntrainedPolarMassMoment;
                        MassMomentOfInertia eJd = shaftForProp.conditionalInput[i].EntrainedDiametralMassMoment;
                        // A condition counts as real input when mass in water differs from mass in
                        // air under the != operator, or when any of the five other values exceeds
                        // EPSILON.
                        if (massInWater != prop.MassInAir || Math.Abs(eMassAll.Amount - 0) > EPSILON ||
                           Math.Abs(gravityOffset.Amount - 0) > EPSILON ||
                           Math.Abs(eMassAny.Amount - 0) > EPSILON ||
                           Math.Abs(eJp.Amount - 0) > EPSILON ||
                           Math.Abs(eJd.Amount - 0) > EPSILON)
                        {
                            haveOcInput = true;
                        }

                        string massInWaterDis = UnitSettingMgr.GetDisplayNumber(massInWater, "Mass").PadRight(14);
                        string gravityOffsetDis = UnitSettingMgr.GetDisplayNumber(gravityOffset, "Length (very small)").PadRight(14);
                        string eMassAnyDis = UnitSettingMgr.GetDisplayNumber(eMassAny, "Mass").PadRight(14);
                        string eMassAllDis = UnitSettingMgr.GetDisplayNumber(eMassAll, "Mass").PadRight(14);
                        string eJpDis = UnitSettingMgr.GetDisplayNumber(eJp, "Mass moment of inertia").PadRight(14);
                        string eJdDis = UnitSettingMgr.GetDisplayNumber(eJd, "Mass moment of inertia").PadRight(14);
                        propLD.AppendLine(ocIdDis +
                            massInWaterDis +
                            gravityOffsetDis +
                            eMassAnyDis +
                            eMassAllDis +
                            eJpDis +
                            eJdDis);
                    }

                    // When any condition qualified, all rows are appended together, including
                    // conditions with nothing changed.
                    if (haveOcInput)
                    {
                        result.Append(propLD);
                        result.AppendLine();
                    }
                }

                // The legend for the non-condition columns is always written. The six explanations
                // of condition columns follow only when the condition table was printed.
                result.AppendLine("Propeller mass in air (MassInAir)");
                result.AppendLine("Polar mass moment Of inertia (Jp)");
                result.AppendLine("Diametral mass moment Of inertia (Jd)");
                if (haveOcInput)
                {
                    result.AppendLine("Propeller mass in water (MassInWater)");
                    result.AppendLine("Gravity center position correction (GravityOffset)");
                    result.AppendLine("Additional mass due to entrained water for axial vibration calculation(d_m_a)");
                    result.AppendLine("Additional mass due to entrained water for whirling vibration calculation(d_m_w)");
                    result.AppendLine("Polar mass moment Of inertia of entrained water (d_Jp)");
                    result.AppendLine("Diametral mass moment Of inertia of entrained water (d_Jd)");
                }

                result.AppendLine();
            }
        }

        private void OutputShaftGeneratorSetting(StringBuilder result)
        {
            // Consider magnetic force of shaft generator
            if (this._dataModel.ConsiderMagneticForce && this._dataModel.ReferenceCondition != null)
            {
                // sgIndex numbers only the generators actually printed. It advances inside the
                // inner check, so skipped elements leave no gaps in the numbering.
                int sgIndex = 1;
                // This is the label column width. The longest label, Horizontal initial
                // eccentricity:, has 32 characters, which leaves at least four spaces before each
                // value.
                int sgRowGap = 36;
                foreach (Shaft sf in this._dataModel.Elements)
                {
                    // Shaft with SG installed
                    if (sf.ConsiderMagneticForce && Math.Abs(sf.UMP.Amount) > 0)
                    {
                        // Both initial balance offsets must be non-null for the generator to be
                        // listed at all. Otherwise its settings and conditions are omitted and it
                        // takes no number.
                        if (sf.InitialBalanceOffsetVertical != null &&
                            sf.InitialBalanceOffsetHorizontal != null)
                        {
                            result.AppendLine(string.Format("Shaft Generator #{0} - Non condition dependent:", sgIndex));
                            result.AppendLine("Consider magnetic force:".PadRight(sgRowGap) + "True");

                            result.AppendLine("Position:".PadRight(sgRowGap) + UnitSettingMgr.GetDisplayString(sf.PositionFwd, "Length (large)", true));
                            result.AppendLine("Air gap:".PadRight(sgRowGap) + UnitSettingMgr.GetDisplayString(sf.AirGap, "Length (very small)", true));
                            result.AppendLine("UMP:".PadRight(sgRowGap) + UnitSettingMgr.GetDisplayString(sf.UMP, "Stiffness (pedestal)", true));
                            result.AppendLine("Reference condition:".PadRight(sgRowGap) + SaUtilities.FormattedString(sf.ReferenceCondition, 30));
                            result.AppendLine("Vertical initial eccentricity:".PadRight(sgRowGap) + UnitSettingMgr.GetDisplayString(sf.InitialEccentricityVertical, "Length (very small)", true));
                            result.AppendLine("Horizontal initial eccentricity:".PadRight(sgRowGap) + UnitSettingMgr.GetDisplayString(sf.InitialEccentricityHorizontal, "Length (very small)", true));
                            // OffsetsCorrection and ApplyToOpenCondition are printed in their
                            // invariant-culture string form rather than through a display unit.
                            result.AppendLine("Offset correction:".PadRight(sgRowGap) + sf.OffsetsCorrection.ToString(CultureInfo.InvariantCulture));
                            result.AppendLine("Apply to open condition:".PadRight(sgRowGap) + sf.ApplyToOpenCondition.ToString(CultureInfo.InvariantCulture));
                            result.AppendLine();

                            // 有负荷补正项目 
                            bool isOutputShaftGeneratorLoad = false;
                            int ocNum = this._ocs.Count();
                            // The condition table needs three things: OffsetsCorrection equal to
                            // SaUtilities.ConditionDependentState[1], exactly one conditional
                            // input per operating condition, and a reference-condition index below
                            // the list count.
                            if (sf.OffsetsCorrection == SaUtilities.ConditionDependentState[1])
                            {
                                if (sf.conditionalInput?.Count > 0)
                                {
                                    // 各本船状態数的输入
                                    if (sf.conditionalInput?.Count == ocNum)
                                    {
                                        // 存在reference condition
                                        int refOcIndex = sf.ConditionalInputIndex(this._dataModel.ReferenceCondition);
                                        // refOcIndex is the position of the model's reference
                                        // condition in this element's list. Only its bound is
                                        // checked; the value itself is not printed.
                                        if (refOcIndex < sf.conditionalInput?.Count)
                                        {
                                            StringBuilder sfLD = new StringBuilder();
                                            sfLD.AppendLine(string.Format("Shaft Generator #{0} - Condition dependent:", sgIndex));
                                            sfLD.AppendLine("Id".PadRight(14) +
                                            "ThermalExpansionVertical".PadRight(26) +
                                            "HullDeflection".PadRight(20));
                                            sfLD.AppendLine(" ".PadRight(14) +
                                                UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim().PadRight(26) +
                                                UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim().PadRight(20));
                                            // Rows run over ocNum, which equals the list count at
                                            // this point, so conditionalInput[i] is always in
                                            // range.
                                            for (int i = 0; i < ocNum; i++)
                                            {
                                                // 各本船状態数的输入
                                                sfLD.AppendLine(string.Format("Cond {0}", i + 1).PadRight(14) +
                                                                UnitSettingMgr.GetDisplayNumber(sf.conditionalInput[i].ThermalExpansionVertical, "Length (very small)").PadRight(26) +
                                                                UnitSettingMgr.GetDisplayNumber(sf.conditionalInput[i].HullDeflection, "Length (very small)").PadRight(20));

                                                // 是否有Load情報为输入
                                                if (sf.conditionalInput[i].ThermalExpansionVertical.Amount != 0 ||
                                                   sf.conditionalInput[i].HullDeflection.Amount != 0)
                                                {
                                                    // This test uses exact != 0 on the Amounts rather
                                                    // than EPSILON, so any non-zero thermal expansion or
                                                    // hull deflection causes the table to be appended.
                                                    isOutputShaftGeneratorLoad = true;
                                                }
                                            }

                                            // 有负荷情報时，输出Load情報
                                            if (isOutputShaftGeneratorLoad)
                                            {
                                                result.Append(sfLD);
                                                result.AppendLine();
                                            }
                                        }
                                    }
                                }
                            }

                            // Incremented after the generator's block so the next listed generator
                            // gets the next number.
                            sgIndex++;
                        }
                    }
                }
            }
        }

        private void OutputShaftVerificationInput(StringBuilder result)
        {
            // Temporary supports get two parts, a status table and an offset table. Jacks and gap
            // & sag get only the status part. All three use five conditions per table.
            this.OutputShaftVerificationInput(result, ShaftVerificationTempSupport, 2, 5);

            this.OutputShaftVerificationInput(result, ShaftVerificationJack, 1, 5);

            this.OutputShaftVerificationInput(result, ShaftVerificationGapSag, 1, 5);
        }

        private void OutputOptimizationLimitsInput(StringBuilder result)
        {
            // The limits come pre-formatted from the model and are appended only when at least one
            // condition has OptimizeOffsets set.
            if (this._ocs.Any(oc => oc.OptimizeOffsets))
            {
                StringBuilder optim = this._dataModel.GetOptimizationInformation();
                result.AppendLine();
                result.Append(optim);
            }
        }

        private void OutputShaftVerificationInput(StringBuilder result, string verificationType, int partNum, int columNum = 5)
        {
            int ocNum = this._ocs.Count();
            // Tables hold columNum conditions each. With 12 conditions and 5 columns, (12-2)/5+1 =
            // 3 tables of 5, 5 and 2 columns; with 10 conditions, 3-1 = 2 tables.
            int gennerateTableNum = ((ocNum - ocNum % columNum) / columNum) + 1;

            // 如果是整数
            if (ocNum % columNum == 0)
            {
                gennerateTableNum--;
            }

            // Everything is collected here and copied into result only if some element has this
            // verification type.
            StringBuilder sbVerification = new StringBuilder();

            sbVerification.AppendLine(verificationType);

            // 条件输入结果的标志
            bool hasVerificationInput = false;

            // Part 0 prints the status per condition, labelled Cond n. Part 1 prints the temporary
            // support offset, labelled Offset-Cn, and only the temporary support call asks for it.
            for (int i = 0; i < partNum; i++)
            {
                for (int j = 0; j < gennerateTableNum; j++)
                {
                    // descIndex resets for every table, so row numbers and the Temp Sup or Jack
                    // labels restart at 1 in each group of conditions and in each part.
                    int descIndex = 1;
                    sbVerification.Append("Id".PadRight(6) + "Description".PadRight(15) + "Position".PadRight(12));
                    for (int k = 0; k < columNum; k++)
                    {
                        int columIndex = j * columNum + k + 1;
                        if (columIndex <= ocNum)
                        {
                            sbVerification.Append(i == 0 ? ("Cond " + columIndex.ToString()).PadRight(12) : ("Offset-C" + columIndex.ToString()).PadRight(12));
                        }
                    }

                    sbVerification.AppendLine();
                    sbVerification.Append("".PadRight(6) + "[-]".PadRight(15) + UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(12));
                    for (int k = 0; k < columNum; k++)
                    {
                        // The unit row counts 0-based with < while the name row above counts
                        // 1-based with <=. Both cover the same columns of table j.
                        int columIndex = j * columNum + k;
                        if (columIndex < ocNum)
                        {
                            sbVerification.Append(i == 0 ? ("[-]").PadRight(12) : UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim().PadRight(12));
                        }
                    }

                    sbVerification.AppendLine();
                    foreach (Shaft shaftF in this._dataModel.ElementsByPosition)
                    {
                        // An element appears in every table once it has this verification in any
                        // of its conditions, even if none of this table's conditions has it. Those
                        // columns then show - or a zero offset.
                        if (this.HaveSpecifiedVerification(shaftF, verificationType))
                        {
                            hasVerificationInput = true;

                            // Verification description
                            string verifDesc = OutputVerifDescrip(shaftF, verificationType, descIndex);

                            // For gap & sag on a shrink fit this returns Position; in every other
                            // case it returns PositionFwd.
                            Length position = GetVerificationPosition(shaftF, verificationType);

                            // 输出基本的状态和编号
                            sbVerification.Append(descIndex.ToString(CultureInfo.InvariantCulture).PadRight(6) + verifDesc.PadRight(15) + UnitSettingMgr.GetDisplayNumber(position, "Length (large)").Trim().PadRight(12));

                            if (i == 0)
                            {
                                for (int k = 0; k < columNum; k++)
                                {
                                    int oc = j * columNum + k;
                                    if (oc < ocNum)
                                    {
                                        string display = this.OutputVerificationStatus(shaftF, verificationType, oc);
                                        sbVerification.Append(display.PadRight(12));
                                    }
                                }
                            }
                            else
                            {
                                for (int k = 0; k < columNum; k++)
                                {
                                    int oc = j * columNum + k;
                                    if (oc < ocNum)
                                    {
                                        // For a condition with a temporary support, the offset
                                        // comes from the entry located by ConditionalInputIndex;
                                        // otherwise zero is shown in the same unit. Values are
                                        // trimmed before padding to 12.
                                        string display = shaftF.HasTempSupport(this._ocs.ElementAt(oc)) ? UnitSettingMgr.GetDisplayNumber(shaftF.conditionalInput[shaftF.ConditionalInputIndex(this._ocs.ElementAt(oc))].TemporarySupportOffset, "Length (very small)").Trim().PadRight(12) : UnitSettingMgr.GetDisplayNumber(0 * Length.Meter, "Length (very small)").Trim().PadRight(12);
                                        sbVerification.Append(display);
                                    }
                                }
                            }

                            sbVerification.AppendLine();
                            descIndex++;
                        }
                    }

                    sbVerification.AppendLine();
                }
            }

            // If no element has this verification type, the heading and the empty table headers
            // are discarded.
            if (hasVerificationInput)
            {
                result.Append(sbVerification);
                result.AppendLine();
            }
        }

        // 检查按照verification type进行
        private bool HaveSpecifiedVerification(Shaft shaft, string verificationType)
        {
            // 对于shaft，存在指定verification的插入条件
            for (int j = 0; j < shaft.conditionalInput.Count; j++)
            {
                // j indexes the shaft's conditionalInput list but is passed on as an index into
                // _ocs. The shaft must therefore have no more conditional inputs than there are
                // operating conditions, or ElementAt throws ArgumentOutOfRangeException.
                if (this.HaveVerifInOneCertainCondition(shaft, verificationType, j))
                {
                    return true;
                }
            }

            // An element with an empty conditionalInput list never has a verification.
            return false;
        }

        private bool HaveVerifInOneCertainCondition(Shaft shaft, string verificationType, int ocIndex)
        {
            bool haveVerif = false;
            // The verification type string selects which per-condition check applies. An
            // unrecognized type yields false.
            if (verificationType == ShaftVerificationTempSupport)
            {
                if (shaft.HasTempSupport(this._ocs.ElementAt(ocIndex)))
                {
                    haveVerif = true;
                }
            }
            else if (verificationType == ShaftVerificationJack)
            {
                if (shaft.HasJackInCondition(this._ocs.ElementAt(ocIndex)))
                {
                    haveVerif = true;
                }
            }
            else if (verificationType == ShaftVerificationGapSag)
            {
                // Gap & sag applies only to flanges and shrink fits that are open in the
                // condition. Other element types never report it.
                if (shaft is Flange || shaft is ShrinkFit)
                {
                    if (shaft.IsOpenInCondition(this._ocs.ElementAt(ocIndex)))
                    {
                        haveVerif = true;
                    }
                }
            }

            return haveVerif;
        }

        private string OutputVerificationStatus(Shaft shaft, string verificationType, int ocIndex)
        {
            // Status cells read True or -, except for gap & sag, where they read Open or -.
            string result = this.HaveVerifInOneCertainCondition(shaft, verificationType, ocIndex) ? "True" : "-";
            if (verificationType == ShaftVerificationGapSag)
            {
                result = this.HaveVerifInOneCertainCondition(shaft, verificationType, ocIndex) ? "Open" : "-";
            }

            return result;
        }

        private static string OutputVerifDescrip(Shaft shaft, string verificationType, int index)
        {
            if (verificationType == ShaftVerificationTempSupport)
            {
                // Temporary supports and jacks get a generated label with the running row number,
                // whereas gap & sag rows show the element's own description.
                return "Temp Sup " + index.ToString();
            }
            else if (verificationType == ShaftVerificationJack)
            {
                return "Jack " + index.ToString();
            }
            else if (verificationType == ShaftVerificationGapSag)
            {
                // Gap & Sag
                return shaft.Description;
            }

            // An unrecognized verification type gets an empty description.
            return string.Empty;
        }

        private static Length GetVerificationPosition(Shaft shaft, string verificationType)
        {
            if ((verificationType == ShaftVerificationGapSag) && (shaft is ShrinkFit))
            {
                return shaft.Position;
            }

            return shaft.PositionFwd;
        }

        private static string GetUnitHeaderName(string conditionInputType)
        {
            // Must agree with GetUnit: reaction point correction columns are headed and displayed
            // in Length (small), and all other bearing quantities in Length (very small).
            if (conditionInputType == BearingReactionPointCorr)
            {
                return UnitSettingMgr.GetUnitHeaderName("Length (small)");
            }
            else
            {
                return UnitSettingMgr.GetUnitHeaderName("Length (very small)");
            }
        }

        private static string GetUnit(string conditionType)
        {
            // Returns the unit key passed to GetDisplayNumber for the bearing condition values,
            // including the zero shown for missing input.
            if (conditionType == BearingReactionPointCorr)
            {
                return "Length (small)";
            }
            else
            {
                return "Length (very small)";
            }
        }

        private static Length GetConditionInputValue(Bearing bearing, int ocNum, string conditionInputType)
        {
            // Starts at zero, so an unrecognized type returns zero meters. ocNum here is the index
            // into the bearing's conditionalInput list obtained from ConditionalInputIndex.
            Length value = 0 * Length.Meter;
            switch (conditionInputType)
            {
                // Each heading constant maps to one Length field of the selected conditional input
                // entry.
                case BearingThermExpVer:
                    value = bearing.conditionalInput[ocNum].ThermalExpansionVertical;
                    break;
                case BearingThermExpHor:
                    value = bearing.conditionalInput[ocNum].ThermalExpansionHorizontal;
                    break;
                case BearingHullDef:
                    value = bearing.conditionalInput[ocNum].HullDeflection;
                    break;
                case BearingWear:
                    value = bearing.conditionalInput[ocNum].Wear;
                    break;
                case BearingReactionPointCorr:
                    value = bearing.conditionalInput[ocNum].PositionReactionPointCorrection;
                    break;
                case BearingVerticalOffsetCorr:
                    value = bearing.conditionalInput[ocNum].VerticalOffsetCorrection;
                    break;
            }

            return value;
        }
    }
}
