/*
 * Writes the report sections of a calculation output from a data model and calculation context,
 * all three held in readonly fields set once by the constructor. Generate is the entry point: it
 * writes the rule version line, then the results for the model's input type, then input data,
 * header and out-of-range warnings.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// Generating results for report
    /// </summary>
    public partial class ResultGenerator
    {
        /// <summary>
        /// calculation output
        /// </summary>
        private readonly CalculationOutput _output;

        /// <summary>
        /// data source of 
        /// </summary>
        private readonly DataModel _model;

        /// <summary>
        /// calculation context
        /// </summary>
        private readonly CalculationContext _context;

        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="model">data source(not include output)</param>
        /// <param name="output">calculation output</param>
        /// <param name="context">calculation context</param>
        public ResultGenerator(DataModel model, CalculationOutput output, CalculationContext context)
        {
            this._output = output;
            this._model = model;
            this._context = context;
        }

        /// <summary>
        /// generate all related results in document
        /// </summary>
        public void Generate()
        {
            GenerateRuleVersionMessage();
            // Any input type other than MainPropulsion takes the tunnel thruster branch, and the
            // two branches call their requirement and intermediate writers in opposite order.
            if (_model.InputType == InputTypeEnum.MainPropulsion)
            {
                GenerateMainPropIntermediateCalcResult();

                GenerateMainPropRequirementOutputResult();
            }
            else
            {
                GenerateTunnelThrusterRequirementResult();
                GenerateTunnelThrusterIntermediateCalcResult();
            }

            GenerateInputDataResult();
            GenerateHeader();

            GenerateOutOfRangeWarnings();
        }

        /// <summary>
        /// Generate rule version message
        /// </summary>
        private void GenerateRuleVersionMessage()
        {
            #region 1.Rule version

            var doc = _output.RuleVersionDoc;

            // This default, the model's own rule version, survives only when UseOldRuleVersion is
            // true or the lookup below throws.
            string resultValue = $"Results are based on: Rule {_model.RuleVersion.Description()}";

            if (!_model.UseOldRuleVersion)
            {
                try
                {
                    // Takes the RuleVersionEnum member with the highest value; any exception is
                    // swallowed, leaving the model's version in the message.
                    var maxRuleVersion = SolverUtility.GetMemberWithHighestValue<Model.RuleVersionEnum>();
                    resultValue = $"Results are based on: Rule {maxRuleVersion.Description()}";
                }
                catch
                {
                }
            }

            FlowDocumentReport.WriteText(doc, resultValue, true, true);
            // Writes empty text after the version line, separating it from what follows.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);
            #endregion
        }
    }
}
