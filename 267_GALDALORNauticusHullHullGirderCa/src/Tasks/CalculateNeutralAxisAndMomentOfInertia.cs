/*
 * Reads a ship, a cross-section and three optional settings from the execution context, and passes
 * them to a generator that computes the hull girder's neutral axis and moment of inertia. The
 * string properties hold context key names, not the values themselves; ExecuteTask looks each one
 * up when it runs. Missing settings fall back to defaults and add a warning. A missing ship or
 * cross-section is logged as an error and skips the calculation, and a missing error list makes
 * the task throw.
 */
using System;
using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks
{
    public class CalculateNeutralAxisAndMomentOfInertia : Task
    {
        //input
        private string _crossSection = string.Empty;
        /// <summary>
        /// Each field holds the context key under which its value is looked up.
        /// </summary>
        private string _efficiencyType = string.Empty;
        private string _subtractCutOuts = string.Empty;
        private string _corrosionFraction = string.Empty;

        //output
        private string _errorList = string.Empty;
        /// <summary>
        /// Key of the ship object that is read from the context and passed to the calculation.
        /// </summary>
        private string _ship = string.Empty;

        
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "CrossSection")]
        public string CrossSection
        {
            get { return _crossSection; }
            set { _crossSection = value; }
        }
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "EfficiencyType")]
        public string EfficiencyType
        {
            get { return _efficiencyType; }
            set { _efficiencyType = value; }
        }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "SubtractCutOuts")]
        public string SubtractCutOuts
        {
            get { return _subtractCutOuts; }
            set { _subtractCutOuts = value; }
        }

       

        /// <summary>
        /// The value found under this key is passed to the generator unchanged as the corrosion
        /// fraction.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "CorrosionFractionPercent")]
        public string CorrosionFractionPercent
        {
            get { return _corrosionFraction; }
            set { _corrosionFraction = value; }
        }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "ErrorList")]
        public string ErrorList
        {
            get { return _errorList; }
            set { _errorList = value; }
        }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Ship")]
        public string Ship
        {
            get { return _ship; }
            set { _ship = value; }
        }

        


        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // Each `as` cast gives null when the stored value is of another type, so a wrong type
            // is handled the same as a missing input.
            RuleErrorList errorList = context[_errorList] as Weldetec.TaskExecution.RuleErrorList;
            GALDALOR.Nauticus.Hull.Model.Ship ship = context[_ship] as GALDALOR.Nauticus.Hull.Model.Ship;
            MCrossSection crossSection = context[_crossSection] as MCrossSection;
            MEnumEfficiencyType? efficiencyType = context[_efficiencyType] as MEnumEfficiencyType?;
            bool? isCutOutsSubtracted = context[_subtractCutOuts] as bool?;
            // The value must be a boxed double: a boxed int such as 5 gives null here, so the code
            // warns and uses 0.
            double? corrosionFraction = context[_corrosionFraction] as double?;

          
            if(errorList != null)
            {
                // The ship and cross-section checks are independent, so both errors can be
                // reported in one run.
                if (ship == null)
                {
                    errorList.AddError("Ship was not loaded correctly.", "Ship was not found on the context.");
                }
                if (crossSection == null)
                {
                    errorList.AddError($"MCrossSection is not given in the neutral axis and moment of inertia calculations.", "");
                }

                // Cut-outs are subtracted by default unless the context supplies a bool saying
                // otherwise.
                bool isCutOutsSubtractedFlag = true;
                if(!isCutOutsSubtracted.HasValue)
                {
                    errorList.AddWarning("Whether cut-outs are subtracted or disregarded is not given. Subtracting cut-outs is used as default value.", "The input variable, isCutOutsSubtracted, in the neutral axis and moment of inertia calculation is not given.");
                }
                else
                {
                    isCutOutsSubtractedFlag = isCutOutsSubtracted.Value;
                }

                // Bending efficiency is the fallback when no efficiency type is supplied.
                MEnumEfficiencyType efficiencyTypeFlag = MEnumEfficiencyType.Bending;
                if (!efficiencyType.HasValue)
                {
                    errorList.AddWarning("EfficiencyType is not given. Bending efficiency is used as default value.", "The input variable, efficiencyType, in the neutral axis and moment of inertia calculations is not given.");
                }
                else
                {
                    efficiencyTypeFlag = efficiencyType.Value;
                }

                // Zero corrosion is the fallback, so a missing value gives uncorroded section
                // properties.
                double corrosionFractionValue = 0.0;
                if (!corrosionFraction.HasValue)
                {
                    errorList.AddWarning("The corrosion fraction is not given. 0 is used as default value.", "The input variable, corrosionFraction, in the neutral axis and moment of inertia calculations is not given.");
                }
                else
                {
                    corrosionFractionValue = corrosionFraction.Value;
                }

                // Warnings never block the calculation; only a missing ship or cross-section skips
                // it, and any results or errors go through the shared error list.
                if(ship!=null && crossSection!=null)
                { 
                    //running the requested analysis distinctively
                    new CalculateNeutralAxisAndMomentOfInertia_Generator().RunCalculateHullGirderProperties(ship, crossSection, efficiencyTypeFlag, isCutOutsSubtractedFlag, corrosionFractionValue, errorList);
                }
            }
            else
            {
                // Without an error list there is nowhere to record problems, so the task fails
                // outright instead of continuing.
                throw new Exception("Task: CalcNeutralAxisAndMomentOfInertia errorList is not initialized");
            }
        }
    }
}
