namespace GALDALOR.NMCP.Explorer.ViewModel
{
    using System.IO;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.NMCP.WorkflowManager.Models;
    using Microsoft.Win32;

    /// <summary>
    /// Define View model to support export engine excitation data.
    /// </summary>
    internal class ExportEngineExcitationDataViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Engine excitation.
        /// </summary>
        private IEngineExcitationFile _engineExcitationFile;

        /// <summary>
        /// Excitation library.
        /// </summary>
        private IExcitationLibrary _excitationLibrary;

        /// <summary>
        /// Status to indicate it is Original file or not.
        /// </summary>
        private bool _isOriginalFile = true;

        /// <summary>
        /// Status to indicate it is Nauticus file or not.
        /// </summary>
        private bool _isNauticusFile;

        /// <summary>
        /// Status to indicate it is XML file or not.
        /// </summary>
        private bool _isXmlFile;

        /// <summary>
        /// Export command.
        /// </summary>
        private ICommand _exportCommand;

        /// <summary>
        /// Gets or sets property EngineExcitationFile.
        /// </summary>
        public IEngineExcitationFile EngineExcitationFile
        {
            get
            {
                return this._engineExcitationFile;
            }

            set
            {
                this._engineExcitationFile = value;
            }
        }

        /// <summary>
        /// Gets or sets property EngineExcitationLibrary.
        /// </summary>
        public IExcitationLibrary EngineExcitationLibrary
        {
            get
            {
                return this._excitationLibrary;
            }

            set
            {
                this._excitationLibrary = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is original file or not.
        /// </summary>
        public bool IsOriginalFile
        {
            get
            {
                return this._isOriginalFile;
            }

            set
            {
                this._isOriginalFile = value;
                // The second argument to OnPropertyChanged is passed as true in all three format
                // setters; keep it the same if another format flag is added.
                this.OnPropertyChanged("IsOriginalFile", true);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is Nauticus file or not.
        /// </summary>
        public bool IsNauticusFile
        {
            get
            {
                return this._isNauticusFile;
            }

            set
            {
                this._isNauticusFile = value;
                this.OnPropertyChanged("IsNauticusFile", true);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is XML file or not.
        /// </summary>
        public bool IsXmlFile
        {
            get
            {
                return this._isXmlFile;
            }

            set
            {
                this._isXmlFile = value;
                this.OnPropertyChanged("IsXmlFile", true);
            }
        }

        /// <summary>
        /// Gets the command to export engine excitation file.
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                return this._exportCommand
                        ?? (this._exportCommand = new DelegateCommand(
                                this.ExportModel,
                                () => true));
            }
        }

        #region ExportModel
        /// <summary>
        /// Export engine excitation file content.
        /// </summary>
        private void ExportModel()
        {
            // The flags are checked in a fixed order and the first true one wins, so if more than
            // one is set, Original beats Nauticus and Nauticus beats XML. If none is set, nothing
            // is exported and no dialog opens.
            if (this.IsOriginalFile)
            {
                this.ExportToOriginal();
                return;
            }

            if (this.IsNauticusFile)
            {
                this.ExportToNauticus();
                return;
            }

            if (this.IsXmlFile)
            {
                this.ExportToXml();
                return;
            }
        }

        /// <summary>
        /// Export engine excitation file content to original.
        /// </summary>
        private void ExportToOriginal()
        {
            string filerIndex = "Text file(*.txt)|*.txt";
            this.Export(filerIndex, ExportType.Original);
        }

        /// <summary>
        /// Export engine excitation file content to Nauticus.
        /// </summary>
        private void ExportToNauticus()
        {
            string filerIndex = "Text file(*.txt)|*.txt";
            this.Export(filerIndex, ExportType.Nauticus);
        }

        /// <summary>
        /// Export engine excitation file content to Xm file.
        /// </summary>
        private void ExportToXml()
        {
            string filerIndex = "XML Files (*.xml)|*.xml";
            this.Export(filerIndex, ExportType.Xml);
        }

        /// <summary>
        /// Triggered when Export is clicked.
        /// </summary>
        /// <param name="filter">Export filer.</param>
        /// <param name="exportType">Export type.</param>
        private void Export(string filter, ExportType exportType)
        {
            // OverwritePrompt makes the dialog ask before replacing an existing file, so the
            // writes below replace the file without asking again.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = filter,
                OverwritePrompt = true,
                Title = "Save Nauticus Torsional Vibration excitation data"
            };

            // ShowDialog returns a nullable bool; a cancelled or closed dialog counts as false,
            // and then nothing is read or written.
            if (saveFileDialog.ShowDialog().GetValueOrDefault())
            {
                string exportFilePath = saveFileDialog.FileName;
                // The converted content is loaded into an Excitation object for every format, the
                // Original one too, which never uses it. So a failure to convert or deserialize
                // stops the Original export as well.
                var excitation = ObjectXMLSerializer<Excitation>.Load(
                                    this.EngineExcitationLibrary.ExportNauticusFileContent(this.EngineExcitationFile));
                switch (exportType)
                {
                    case ExportType.Original:
                        // A null result writes no file, yet the confirmation message below is
                        // still shown with the chosen path.
                        var bytes = this.EngineExcitationLibrary.ExportOriginalFileContent(this.EngineExcitationFile, null);
                        if (bytes != null)
                        {
                            // Encoding.Default is the machine's ANSI code page in .NET Framework,
                            // so the text decoded here depends on the system locale.
                            string fileContent = Encoding.Default.GetString(bytes);
                            // StreamWriter without an encoding writes UTF-8 with no byte order
                            // mark, so the saved bytes can differ from the original bytes when
                            // they hold non-ASCII characters.
                            using (StreamWriter outputFile = new StreamWriter(exportFilePath))
                            {
                                outputFile.Write(fileContent);
                            }
                        }

                        break;
                    case ExportType.Nauticus:
                        string content = Excitation.PreviewConvertedData(excitation);
                        // saveFileDialog.FileName is the same value as exportFilePath.
                        using (StreamWriter outputFile = new StreamWriter(saveFileDialog.FileName))
                        {
                            outputFile.Write(content);
                        }

                        break;
                    // Every value that is neither Original nor Nauticus ends up here and is saved
                    // as XML.
                    default:
                        ObjectXMLSerializer<Excitation>.Save(excitation, exportFilePath);
                        break;
                }

                // This runs after any case that does not throw, so it confirms the path even when
                // the Original case wrote nothing.
                MessageBox.Show("Excitation file saved to: " + exportFilePath, "Export excitation file", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        #endregion
    }
}
