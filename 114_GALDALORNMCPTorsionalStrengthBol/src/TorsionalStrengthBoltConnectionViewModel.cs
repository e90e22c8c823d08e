/*
 * Drives the torsional strength bolt connection screen. The constructor sets up a fresh data model
 * and a rule-based solver, ConfigureContext fixes the display unit for each quantity type, and
 * Load makes sure both result objects exist on the model. Printing is allowed only while the model
 * reports no error. For the report, ReportBoltsOrPinsData builds a table with one column per
 * fastener kind and names each row through ReportRowHeader, which reads a property's description,
 * unit and symbol by reflection. Three iterators hand out property expressions for the nominal
 * load inputs and the two result groups.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.TorsionalStrengthBoltConnection
{
    public class TorsionalStrengthBoltConnectionViewModel : ViewModelBase<DataModel, DataModel>
    {
        /// <summary>
        /// A null model counts as free of errors, so with no model CanPrint is true. Otherwise the
        /// model's own HasError flag decides.
        /// </summary>
        protected override bool HasErrorInModel
        {
            get
            {
                if (this.Model == null)
                {
                    return false;
                }

                return this.Model.HasError;
            }
        }

        public override bool CanPrint => !this.HasErrorInModel;

        /// <summary>
        /// Runs the base load first and then reads Model. Any missing result object is replaced
        /// with an empty one, so expressions that reach through FrictionBoltsAndFittedBoltsResult
        /// or FittedBoltsAndShearPinsResult, like those in the result iterators below, do not meet
        /// null. Result objects that already exist are kept.
        /// </summary>
        public override void Load()
        {
            base.Load();

            DataModel model = this.Model;

            if (model != null)
            {
                if (model.FrictionBoltsAndFittedBoltsResult == null)
                {
                    model.FrictionBoltsAndFittedBoltsResult = new FrictionBoltsAndFittedBoltsResult();
                }

                if (model.FittedBoltsAndShearPinsResult == null)
                {
                    model.FittedBoltsAndShearPinsResult = new FittedBoltsAndShearPinsResult();
                }
            }
        }

        /// <summary>
        /// Each view model starts with its own model from DataModel.CreateInstance and its own
        /// RuleBasedSolver.
        /// </summary>
        public TorsionalStrengthBoltConnectionViewModel()
        {
            this.Model = DataModel.CreateInstance();
            this.Solver = new RuleBasedSolver();
        }

        /// <summary>
        /// Registers one display unit per quantity type. ReportRowHeader later asks the calculation
        /// context for a unit name by a property's declared type, so the header of a Length
        /// property relates to the unit registered here for Length.
        /// </summary>
        protected override void ConfigureContext(CalculationContext context)
        {
            context.RegisterUnit<Length>(Length.Millimeter);
            context.RegisterUnit<RateOfEnergy>(RateOfEnergy.kW);
            context.RegisterUnit<RotationalSpeed>(RotationalSpeed.rpm);
            context.RegisterUnit<MomentOfForce>(MomentOfForce.KilonewtonMeter);
            context.RegisterUnit<Percentage>(Percentage.Hundredth);
            // Stress is composed as newtons per square millimetre and given the explicit label
            // N/mm^2.
            context.RegisterUnit<ForcePerUnitArea>(Force.Newton / Area.MillimeterSquared, "N/mm^2");
        }

        /// <summary>
        /// Writes the Bolts/Pins table. The header row has one column each for friction bolts,
        /// fitted bolts and shear pins, followed by one row per quantity. Each data row starts with
        /// the cells from ReportRowHeader and then takes exactly three value cells in that column
        /// order.
        /// </summary>
        private void ReportBoltsOrPinsData(RTFBuilder builder, DataModel dataModel)
        {
            // The empty top-left cell is 40 wide to match the header cells below it: name 30, unit
            // 5 and symbol 5 add up to 40, so the value columns of every row line up.
            int descriptionColumnWidth = 40;
            int normalColumnWidth = 20;

            builder.AddHeadline("Bolts/Pins", RTFAlignment.Left, true, ViewModelBase<DataModel, DataModel>.HeaderTextSize);
            RTFTable table = builder.AddTable();
            RTFTableRow row = table.AddRow();
            row.AddCell(string.Empty, descriptionColumnWidth);
            row.AddCell("Friction bolts", normalColumnWidth);
            row.AddCell("Fitted bolts", normalColumnWidth);
            row.AddCell("Shear pins", normalColumnWidth);

            row = table.AddRow();
            // The row is named after the friction-bolt property. The value cells read the class
            // name from each of the three mechanical-property objects, which are passed as the
            // target in place of the data model.
            this.ReportRowHeader(dataModel, () => dataModel.MecPropertyFrictionBolts, row);
            this.ReportPropertyValue(dataModel.MecPropertyFrictionBolts, () => dataModel.MecPropertyFrictionBolts.MechanicalPropertyClassName, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel.MecPropertyFittedBolts, () => dataModel.MecPropertyFittedBolts.MechanicalPropertyClassName, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel.MecPropertyShearPins, () => dataModel.MecPropertyShearPins.MechanicalPropertyClassName, row, normalColumnWidth);

            row = table.AddRow();
            this.ReportRowHeader(dataModel, () => dataModel.NumberOfFrictionBolts, row);
            this.ReportPropertyValue(dataModel, () => dataModel.NumberOfFrictionBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.NumberOfFittedBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.NumberOfShearPins, row, normalColumnWidth);

            row = table.AddRow();
            this.ReportRowHeader(dataModel, () => dataModel.MinDiameterFrictionBolts, row);
            this.ReportPropertyValue(dataModel, () => dataModel.MinDiameterFrictionBolts, row, normalColumnWidth);
            // Quantities that apply to only some fastener kinds get an empty cell in the other
            // columns, so the three columns stay in place. Here minimum diameter applies to
            // friction bolts alone.
            this.ReportEmptyCell(row, normalColumnWidth);
            this.ReportEmptyCell(row, normalColumnWidth);

            row = table.AddRow();
            this.ReportRowHeader(dataModel, () => dataModel.ShearDiameterFittedBolts, row);
            this.ReportEmptyCell(row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.ShearDiameterFittedBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.ShearDiameterShearPins, row, normalColumnWidth);

            row = table.AddRow();
            this.ReportRowHeader(dataModel, () => dataModel.UtsFrictionBolts, row);
            this.ReportPropertyValue(dataModel, () => dataModel.UtsFrictionBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.UtsFittedBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.UtsShearPins, row, normalColumnWidth);

            row = table.AddRow();
            this.ReportRowHeader(dataModel, () => dataModel.YSFrictionBolts, row);
            this.ReportPropertyValue(dataModel, () => dataModel.YSFrictionBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.YSFittedBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.YSShearPins, row, normalColumnWidth);

            row = table.AddRow();
            this.ReportRowHeader(dataModel, () => dataModel.PitchDiameterFrictionBolts, row);
            this.ReportPropertyValue(dataModel, () => dataModel.PitchDiameterFrictionBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.PitchDiameterFittedBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.PitchDiameterShearPins, row, normalColumnWidth);

            row = table.AddRow();
            this.ReportRowHeader(dataModel, () => dataModel.PretensionStressFrictionBolts, row);
            this.ReportPropertyValue(dataModel, () => dataModel.PretensionStressFrictionBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.PretensionStressFittedBolts, row, normalColumnWidth);
            // Shear pins have no pretension value, so their column is left blank in this row and
            // the next.
            this.ReportEmptyCell(row, normalColumnWidth);

            row = table.AddRow();
            this.ReportRowHeader(dataModel, () => dataModel.PretensionToYSFrictionBolts, row);
            this.ReportPropertyValue(dataModel, () => dataModel.PretensionToYSFrictionBolts, row, normalColumnWidth);
            this.ReportPropertyValue(dataModel, () => dataModel.PretensionToYSFittedBolts, row, normalColumnWidth);
            this.ReportEmptyCell(row, normalColumnWidth);
        }

        private void ReportEmptyCell(RTFTableRow row, double width)
        {
            row.AddCell(string.Empty, width);
        }

        /// <summary>
        /// Adds the label cells for one row from the property the expression points to: its
        /// description name in a cell 30 wide, then a unit cell and a symbol cell, each 5 wide.
        /// When no property can be resolved, no cell is added. When the property carries no
        /// ParameterDescriptionAttribute, the symbol cell is left out, so the header spans 35
        /// instead of 40.
        /// </summary>
        private void ReportRowHeader(object target, Expression<Func<object>> expression, RTFTableRow row)
        {
            PropertyInfo propertyInfo = ReflectionHelper.GetPropertyInfo(expression);
            if (propertyInfo != null)
            {
                row.AddCell(ReflectionHelper.GetDescriptionName(propertyInfo), 30);
                string unitName = this.CalculationContext.GetUnitName(propertyInfo.PropertyType);
                // A missing unit name still produces a blank cell, so the symbol cell keeps its
                // position.
                if (!string.IsNullOrEmpty(unitName))
                {
                    row.AddCell(unitName, 5);
                }
                else
                {
                    row.AddCell(string.Empty, 5);
                }

                ParameterDescriptionAttribute parameterDescriptionAttribute = ReflectionHelper.GetAttribute<ParameterDescriptionAttribute>(propertyInfo);
                if (parameterDescriptionAttribute != null)
                {
                    if (!string.IsNullOrEmpty(parameterDescriptionAttribute.Symbol))
                    {
                        row.AddCell(RtfHelper.GetDisplaySymbol(parameterDescriptionAttribute.Symbol), 5);
                    }
                    else
                    {
                        row.AddCell(string.Empty, 5);
                    }
                }
            }
        }

        /// <summary>
        /// The iterators are lazy and each lambda captures this, so Model is read only when a
        /// consumer evaluates an expression, not when the sequence is built. The yield order is the
        /// order callers see. These four are the nominal load inputs.
        /// </summary>
        private IEnumerable<Expression<Func<object>>> GetNominalLoadProperty()
        {
            yield return () => Model.Power;
            yield return () => Model.RotationalSpeed;
            yield return () => Model.NominalTorque;
            yield return () => Model.FrictionCoefficient;
        }

        /// <summary>
        /// Lists the results that compare friction bolts with fitted bolts. Each expression reaches
        /// through FrictionBoltsAndFittedBoltsResult, which Load fills in if it was null.
        /// </summary>
        private IEnumerable<Expression<Func<object>>> GetFrictionBoltsResultProperty()
        {
            yield return () => Model.FrictionBoltsAndFittedBoltsResult.FrictionBoltsTorqueCapacity;
            yield return () => Model.FrictionBoltsAndFittedBoltsResult.FittedBoltsTorqueCapacity;
            yield return () => Model.FrictionBoltsAndFittedBoltsResult.SafetyFactorVsSlip;
        }

        /// <summary>
        /// Uses the same pattern for the results that compare fitted bolts with shear pins, read
        /// through FittedBoltsAndShearPinsResult.
        /// </summary>
        private IEnumerable<Expression<Func<object>>> GetFittedBoltsOrShearPinsResultProperty()
        {
            yield return () => Model.FittedBoltsAndShearPinsResult.FittedBoltsTorqueCapacity;
            yield return () => Model.FittedBoltsAndShearPinsResult.ShearPinsTorqueCapacity;
            yield return () => Model.FittedBoltsAndShearPinsResult.SafetyFactorVsShear;
        }
    }
}
