using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

namespace GALDALOR.HydroD.Analysis
{
    public partial class WadamAnalysis
    {
        /// <summary>
        /// The input file the analysis writes into its run folder, and the listing Wadam writes beside it.
        /// </summary>
        internal const string InputFileName = "WADAM1.FEM";
        internal const string ListingFileName = "WADAM1.LIS";

        /// <summary>
        /// The bodies' 6x6 mass blocks on the diagonal: the loading condition's mass matrix.
        /// </summary>
        public Matrix GetGlobalMassMatrix() => GetMassMatrix();

        public int BodyCount => NumberOfBodies;

        /// <summary>
        /// Writes the input file into the run folder before Wadam (if asked) is started on it.
        /// </summary>
        protected override void ExecutionStarting(object context)
        {
            base.ExecutionStarting(context);
            var wadamContext = (WadamAnalysisContext)context;
            if (!wadamContext.GenerateInputFile)
                return;
            System.IO.Directory.CreateDirectory(wadamContext.WorkingDirectory);
            File.WriteAllText(Path.Combine(wadamContext.WorkingDirectory, InputFileName), wadamContext.Wadam1FemContentAll);
        }

        public IEnumerable<string> GetInputFiles()
        {
            if (GetPhysicalPath() == null)
                yield break;
            var file = Path.Combine(GetPhysicalPath(), InputFileName);
            if (File.Exists(file))
                yield return file;
        }

        public IEnumerable<string> GetOutputFiles()
        {
            if (GetPhysicalPath() == null)
                yield break;
            var file = Path.Combine(GetPhysicalPath(), ListingFileName);
            if (File.Exists(file))
                yield return file;
        }

        /// <summary>
        /// When the output file operation was last changed.
        /// </summary>
        public DateTime LastTimeOutputFileOperationTypeChanged { get; private set; }

        private void OnChanged(string propertyName) => RaisePropertyChanged(propertyName);

        /// <summary>
        /// The run command: executes the analysis in the background when it can be executed.
        /// </summary>
        private void DoAction() => ExecuteAsync();

        private bool CanDoAction() => CanExecute();

        /// <summary>
        /// A run must prepare the input file or run Wadam, and Wadam alone needs an input file prepared before.
        /// </summary>
        private ValidationResult ValidateExecuteWadamAnalysis(string propertyName, object value)
        {
            if (!DataPreparation && !ExecuteAnalysis)
                return new ValidationResult(this.GetLocalizedString<WadamAnalysis>(LocalizationKeys.WadamDataPreparationAndExecuteAnalysisBothOff));
            if (!DataPreparation && !GetInputFiles().Any())
                return new ValidationResult(this.GetLocalizedString<WadamAnalysis>(LocalizationKeys.WadamNoInputFilesDataPreparationOffAndExecuteAnalysisOn));
            return ValidationResult.Success;
        }

        // The rules of these properties are carried by their other attributes (RequiredReference, ValidParent,
        // EnableBy); these checks add none.
        private ValidationResult ValidateHydroModel(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateLoadingCondition(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateDiscardMorisonModel(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateHydroModelBoundaryType(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateUseMorisonModel(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateWadamLite(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateIncludeDampingFromMorisonModel(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateWaveType(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateCalculateDriftForces(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateUseRollDamping(string propertyName, object value) => ValidationResult.Success;
        private ValidationResult ValidateUseStochasticLinearization(string propertyName, object value) => ValidationResult.Success;
    }
}
