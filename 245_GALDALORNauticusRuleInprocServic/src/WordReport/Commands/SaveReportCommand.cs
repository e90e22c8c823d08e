/*
 * Carries out the save step shared by the Word reports. The command parameter must be the sequence
 * of WordReportPosition rows. CanExecute enables the command once any row is selected and the
 * content is flagged as prepared. Execute builds a default name from the selected frames and the
 * time, asks for a target file, removes any existing file and passes the path without extension to
 * the report-specific action.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Commands
{
    internal class SaveReportCommand : ISaveReportCommand
    {
        private readonly SynchronizationContext _synchronizationContext;
        private readonly string _defaultFileName;
        private readonly Action<IEnumerable<CrossSectionResult>, string> _executeAction;

        public event EventHandler CanExecuteChanged = delegate { };

        public SaveReportCommand(SynchronizationContext synchronizationContext, string defaultFileName, Action<IEnumerable<CrossSectionResult>, string> executeAction)
        {
            _synchronizationContext = synchronizationContext;
            _defaultFileName = defaultFileName;
            _executeAction = executeAction;
        }
        /// <summary>
        /// Setting this flag does not raise CanExecuteChanged by itself; bound controls see the new
        /// value only after InvalidateCanExecute.
        /// </summary>
        public bool IsReportContentPrepared { get; set; }

        public void InvalidateCanExecute(object sender)
        {
            // Raises the event directly when already on the captured context; otherwise it posts
            // the call, which returns before the handlers run on that context.
            if (_synchronizationContext == SynchronizationContext.Current)
            {
                InvokeCanExecuteChanged(sender);
            }
            else
            {
                _synchronizationContext.Post(InvokeCanExecuteChanged, sender);
            }
        }

        public bool CanExecute(object parameter)
        {
            // A parameter of another type, or one with no selected position, disables the command
            // whatever IsReportContentPrepared holds.
            if(parameter is IEnumerable<WordReportPosition> positions)
                if (positions.Any(position => position.IsSelected))
                    return IsReportContentPrepared;
            return false;
        }

        public void Execute(object parameter)
        {
            //Generate the filename automatically and open the folder, reason is that TaskModelRunner saves results in Analysis Subfolder
            IEnumerable<CrossSectionResult> crossSectionResults = ((IEnumerable<WordReportPosition>)parameter).Where(position => position.IsSelected).Select(position => position.CrossSectionResult);
            // crossSectionResults is a deferred query, so both the name loop and the action read
            // IsSelected again when they enumerate it.
            var workspaceFacade = new WorkspaceFacade();
            WorkspaceInfo.InitializeSpecialVesselFolder(workspaceFacade.ShipData.CsisShipData.VesselId);
            var workspaceFolder = new DirectoryInfo(Path.Combine(workspaceFacade.WorkspaceDirectory.FullName, "Report"));

            if (!workspaceFolder.Exists)
            {
                workspaceFolder.Create();
            }

            // Each selected frame adds an underscore and its position, e.g. frames 10 and 25 give
            // ReportPrescriptive_10_25_ followed by the time stamp.
            string framePositions = "";
            foreach(CrossSectionResult analysesResult in crossSectionResults)
            {
                framePositions = framePositions + "_" + analysesResult.FramePos;
            }
            // H has no leading zero, so 9:05 gives 905 while 14:05 gives 1405.
            string dateTime = string.Format("{0:yyyy-MM-dd_Hmm}", DateTime.Now);
            string AutoGenFileName = _defaultFileName + framePositions + "_" + dateTime;

            var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                                 {
                                     OverwritePrompt = true,
                                     DefaultExt = ".docx",
                                     InitialDirectory = workspaceFolder.FullName,
                                     FileName = AutoGenFileName + ".docx",
                                     Filter = "Word Report (.docx)|*.docx",
                                     Title = "Word Report"
                                 };
            // A cancelled dialog returns false or null, and nothing is deleted or generated.
            if (saveFileDialog.ShowDialog(Application.Current.MainWindow) != true)
            {
                return;
            }

            // The finally block restores the cursor even when the delete or the action throws, or
            // when the path check returns early.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                if (File.Exists(saveFileDialog.FileName))
                {
                    File.Delete(saveFileDialog.FileName);
                }

                var directory = Path.GetDirectoryName(saveFileDialog.FileName);
                var fileName = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
                if (directory == null || string.IsNullOrEmpty(fileName))
                {
                    LogService.Error($"The path to save report {saveFileDialog.FileName} is not valid.", true, false);
                    return;
                }

                // The action gets the chosen path without its extension, e.g. Report\r.docx
                // becomes Report\r.
                var filePathWithoutExtension = Path.Combine(directory, fileName);
                _executeAction(crossSectionResults, filePathWithoutExtension);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void InvokeCanExecuteChanged(object sender)
        {
            CanExecuteChanged(sender, EventArgs.Empty);
        }
    }
}
