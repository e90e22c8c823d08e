/*
 * Asks the user where to save a Word report, then builds a property dictionary and passes it with
 * the ship to the injected ReportRunner. The properties come from fixed entries, pipe-separated
 * generic data and table entries. The Report folder under the workspace is created if missing and
 * offered as the dialog's start folder. The wait cursor shows only while the report is produced
 * and is reset even if that throws. The result is the runner's result, or false when the dialog is
 * cancelled or the chosen path cannot be split.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using Microsoft.Win32;
using Application = System.Windows.Application;

namespace GALDALOR.Nauticus.RuleInprocService.TaskModel
{
    class GenericDataReportTaskModelRunner
    {

        private readonly ReportRunner _reportRunner;
        public GenericDataReportTaskModelRunner(ReportRunner reportRunner)
        {
            _reportRunner = reportRunner;
        }

        public bool MakeReport(string reportFileName, string templatePath,string templateFile, Ship ship, string[] genericData, Dictionary<string, object> iTableList)
        {
            var inputFileLoadedAndChecked = false;
            var ws = new WorkspaceFacade().WorkspaceDirectory;
            var directoryInfo = new DirectoryInfo(Path.Combine(ws.FullName, "Report"));
            if (!directoryInfo.Exists) { directoryInfo.Create(); }
            // H gives the hour without a leading zero and mm two-digit minutes, so 9:05 yields a
            // suffix ending _905 and 21:05 one ending _2105.
            var dateTime = $"{DateTime.Now:yyyy-MM-dd_Hmm}";
            var filenamePlusDate = reportFileName + "_" + dateTime;
            var saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".docx",
                InitialDirectory = directoryInfo.FullName,
                FileName = filenamePlusDate + ".docx",
                Filter = "Word Report (.docx)|*.docx",
                Title = "Word Report",
                OverwritePrompt = true
            };
            if (saveFileDialog.ShowDialog(Application.Current.MainWindow) == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                try
                {
                    // An existing file at the chosen path is removed before the run; the dialog
                    // has already asked the user to confirm overwriting it.
                    if (File.Exists(saveFileDialog.FileName))
                    {
                        File.Delete(saveFileDialog.FileName);
                    }

                    var path = Path.GetDirectoryName(saveFileDialog.FileName);
                    var fileName = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);

                    if (path == null || string.IsNullOrEmpty(fileName))
                    {
                        LogService.Error($"The path to save report {saveFileDialog.FileName} is not valid.");
                    }
                    else
                    {
                        // The extension is dropped, so ReportFile holds the folder plus the bare
                        // file name, not the .docx path.
                        var filePath = Path.Combine(path, fileName);
                        var shipId = ship.IdData.ShipID;
                        var props = new Dictionary<string, object>
                        {
                            {"ProgVerName", ConfigurationManager.AppSettings["StatusBarName"]},
                            {"ShipId", shipId},
                            {"ReportFile", filePath},
                            {"TemplatePath",templatePath},
                            {"TemplateFile",templateFile},
                            {"CreationDate", DateTime.Now.ToString("MM/dd/yyyy hh:mm tt")}
                    };

                        for (var i = 0; i < genericData.Count(); i++)
                        {
                            // An entry like "Key|a|b|Value" adds Key mapped to Value; entries with
                            // fewer than four fields are skipped, and Add throws if the key
                            // already exists, including the six fixed keys.
                            var tmp = genericData[i].Split('|');
                            if (tmp.Count() > 3)
                                props.Add(tmp[0], tmp[3]);
                        }
                        foreach (var item in iTableList)
                        {
                            // Indexer assignment lets table entries replace fixed or generic-data
                            // values that have the same key.
                            props[item.Key] = item.Value;
                        }

                        inputFileLoadedAndChecked = _reportRunner.Run(filePath,ship, null, props);
                    }
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }

            return inputFileLoadedAndChecked;
        }
    }
}
