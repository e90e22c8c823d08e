/*
 * Provides a WPF command that, when executed, shows a busy cursor and raises a started event. It
 * then runs the repair on the workspace's current cross-section calculation part and raises a
 * completed event afterwards. Execute hands off to an async void method, so completion reaches
 * callers only through CalcCompletedEvent. RepairImportAndWait gives non-UI callers the same work
 * as an awaitable Task. The shared static RepairImport clears the "Update Scantlings" log category
 * and ends the undo transaction inside a data-flow suspension scope; if anything throws, it
 * cancels the transaction and logs the error.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using SigmaService = GALDALOR.Commons.ComponentModel.ServiceContainer;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Commands
{
    public class RepairImportCommand : ICommand
    {
        /// <summary>
        /// Calculation has completed
        /// </summary>
        public delegate void CalculationCompletedCallback();

        /// <summary>
        /// Raised only when the current item is a cross-section calculation; the early return skips
        /// it, so a CalcStartedEvent may have no matching completion.
        /// </summary>
        public event CalculationCompletedCallback CalcCompletedEvent;

        protected virtual void RaiseCalcCompletedEvent()
        {
            // The null check covers the case of no subscribers, where invoking the delegate would
            // throw NullReferenceException.
            if (CalcCompletedEvent != null)
            {
                CalcCompletedEvent();
            }
        }
        /// <summary>
        /// Calculation has started
        /// </summary>

        public delegate void CalculationStartedCallback();

        public event CalculationStartedCallback CalcStartedEvent;

        protected virtual void RaiseCalcStartedEvent()
        {
            if (CalcStartedEvent != null)
            {
                CalcStartedEvent();
            }
        }

        /// <summary>
        /// Subscriptions go to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its
        /// own input and focus triggers instead of this class raising the event.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Returns false for every parameter, so WPF shows a bound button or menu item as disabled
        /// and does not invoke Execute through it.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return false;
        }

        public void Execute(object parameter)
        {
            MouseCursor.SetBusyState();
            RaiseCalcStartedEvent();

            RepairImport();
        }

        private async void RepairImport()
        {
            ICrossSectionPart crossSectionPart;
            // Proceeds only when the workspace's current item is a cross-section calculation;
            // otherwise it returns after Execute has already raised CalcStartedEvent.
            if (!PluginWorkspace.CurrentInstance().CurrentItemIsCrossSectionCalculation(out crossSectionPart))
            {
                return;
            }
            // The awaited static method catches and logs its own exceptions, since failures from
            // an async void method could not reach Execute's caller.
            await RepairImport(crossSectionPart);
            RaiseCalcCompletedEvent();
        }

        /// <summary>
        /// UI-independent version of Execute: provides deterministic completion.
        /// </summary>
        public static async Task RepairImportAndWait(
            ICrossSectionPart part,
            bool increasePlateThickness,
            bool reducePlateThickness,
            bool increaseStiffenerScantlings,
            bool reduceStiffenerScantlings,
            bool increaseTransStiffenerScantlings,
            bool reduceTransStiffenerScantlings)
        {
            // These flags are ignored.
            await RepairImport(part);
        }

        private static async Task RepairImport(ICrossSectionPart part)
        {
            // Parts that are not also workspace items are skipped with no logging and no undo
            // calls.
            if (!(part is IWorkspaceItem)) return;
            
            // The undo service may be absent from the container, hence the null checks before each
            // use.
            var undoRedoService = SigmaService.Current.Resolve<IUndoRedoService>();

            try
            {
                // The using block disposes the suspension scope before control reaches the catch,
                // so the scope ends whether or not the body throws.
                using (new SuspendDataFlowServiceScope(false))
                {
                    LogService.ClearMessageCategory("Update Scantlings");

                    if (undoRedoService != null)
                        undoRedoService.EndUndoTransaction();
                }
            }
            catch (Exception ex)
            {
                // On failure the undo transaction is cancelled rather than ended, then the
                // exception message is logged.
                if (undoRedoService != null)
                    undoRedoService.CancelUndoTransaction();

                LogService.Error("Error: UpdateScantlings: " + ex.Message, true, false);
            }
        }

        private static string GetScriptCommand(ICrossSectionPart part, bool increasePlateThickness, bool reducePlateThickness, bool increaseStiffenerScantlings, bool reduceStiffenerScantlings)
        {
            // Passes the name "UpdateScantlings", a null second argument, the part and the four
            // plate and stiffener flags in this order; the transverse stiffener flags play no
            // part.
            return GeometryScriptCommandsBase.GetScriptCommand("UpdateScantlings", null, part, increasePlateThickness, reducePlateThickness, increaseStiffenerScantlings, reduceStiffenerScantlings);
        }

        private static void NotifyAncestorPartChanged(IRelationalObject scantlingsObject)
        {
            var part = scantlingsObject.GetAncestor<StructuralPartModel>();
            NotifyStructuralPartChanged(part);
        }
        private static void NotifyStructuralPartChanged(StructuralPartModel part)
        {
            part.NotifyStructurePropertiesChanged();
            // The as cast yields null for a non-structural parent, and the is check is false for
            // null, so only container parents get the second notification.
            var parent = part.GetParent() as StructuralPartModel;
            // In multi web frame case,  part might be multi web frame(usually) or single web frame(web girder case).if part is an instance object, its corresponding global model object(parent) should be notified as well.
            if (parent is ICrossSectionCalculationPartContainer)
            {
                parent.NotifyStructurePropertiesChanged();
            }
        }

        private static void UpdatePlateThickness(Plate plate, double requiredThickness)
        {
            // Writes the same millimetre value to the plate and, when one exists, to its global
            // model plate, keeping both thicknesses equal.
            plate.T.ValueInMillimeter = requiredThickness;
            var compPlate = plate.GetCorrespondingGlobalModelPlateIfExisting();
            if (compPlate != null)
                compPlate.T.ValueInMillimeter = requiredThickness;
        }
    }
}
