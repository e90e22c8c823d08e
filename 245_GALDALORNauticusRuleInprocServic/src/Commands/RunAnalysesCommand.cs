/*
 * WPF command that starts rule analyses for a transverse bulkhead part or cross-section part
 * passed as the command parameter. CanExecute allows it only when task models are loaded, no
 * calculation is running, the part's rooms are up to date and at least one analysis on its
 * structural object can calculate. Execute hands the part to the matching service method, and
 * requery is driven by WPF's CommandManager.
 */
using System;
using System.Linq;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.RuleInprocService.Commands
{
    public class RunAnalysesCommand : ICommand
    {
        private readonly IRuleCalculationsInprocService _ruleCalculationsInprocService;

        public RunAnalysesCommand(IRuleCalculationsInprocService ruleCalculationsInprocService)
        {
            if (ruleCalculationsInprocService == null)
                throw new ArgumentNullException("ruleCalculationsInprocService");
            _ruleCalculationsInprocService = ruleCalculationsInprocService;

        }

        public bool CanExecute(object parameter)
        {
            if (!_ruleCalculationsInprocService.TaskModelsLoaded)
                return false;
            if (_ruleCalculationsInprocService.IsCalculating)
                return false;
            
            // The bulkhead type is tested first, so a parameter matching both types takes this
            // path. Any other parameter type disables the command.
            if (parameter is TransverseBulkheadPart transversePart)
            {
                if (!transversePart.AreRoomsUpToDate())
                {
                    return false;
                }

                // A bulkhead part accepts a structural object of either bulkhead or cross-section
                // type, and only the first match is examined.
                var structuralObject = transversePart.StructuralObjects.FirstOrDefault(a => a.Type == StructuralType.TransverseBulkhead || a.Type == StructuralType.CrossSection);

                if (structuralObject != null)
                {
                    return structuralObject.Analyses.OfType<TransverseBulkheadAnalyses>().Any(a => a.CanCalculate());
                }

                return false;
            }
            else if (parameter is CrossSectionPart crossSectionPart)
            {

                if (!crossSectionPart.AreRoomsUpToDate())
                {
                    return false;
                }

                // Here only a cross-section structural object counts, and only its
                // CrossSectionAnalyses entries are asked CanCalculate.
                var structuralObject = crossSectionPart.StructuralObjects.FirstOrDefault(a => a.Type == StructuralType.CrossSection);
                if (structuralObject != null)
                {
                    return structuralObject.Analyses.OfType<CrossSectionAnalyses>().Any(a => a.CanCalculate());
                }
                return false;
            } 

            return false;
        }

        public void Execute(object parameter)
        {
            // The busy cursor is set before the jobs start. The report dock window is then closed
            // whether or not a job was started.
            MouseCursor.SetBusyState();

            if (parameter is TransverseBulkheadPart transverseBulkheadPart)
            {
                _ruleCalculationsInprocService.RunTransverseBulkheadAnalysesJobs(transverseBulkheadPart);
            }
            else if (parameter is CrossSectionPart crossSectionPart)
            {
                _ruleCalculationsInprocService.RunCrossSectionAnalysesJobs(crossSectionPart);
            }

            var dockService = ServiceContainer.Current?.Resolve<IDockDialogService>(); 
            dockService?.Close("Cross section analyses reports");
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers attach to CommandManager.RequerySuggested, so WPF re-evaluates CanExecute
            // on its own requery cycles; Invalidate forces one.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Invalidate()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
