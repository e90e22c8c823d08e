using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Asks for the name of a new rulebase, table or interface. The name must be new among the loaded
    /// ones; the file goes beside the project file, named after it with the kind's extension.
    /// </summary>
    public class NewFileDialog : Form
    {
        public enum NewFileType
        {
            Rulebase,
            Table,
            Interface
        }

        private readonly TextBox _textBoxName = new TextBox();
        private readonly NewFileType _fileType;
        private readonly List<string> _existingNames;

        public NewFileDialog(NewFileType fileType, List<string> existingNames)
        {
            _fileType = fileType;
            _existingNames = existingNames;
            Text = "New " + fileType;
            NameDialogLayout.Build(this, fileType + " name", _textBoxName, CheckName);
        }

        private string CheckName()
        {
            if (InstanceName.Length == 0)
                return "Enter a name.";
            if (_existingNames.Contains(InstanceName))
                return "A " + _fileType.ToString().ToLower() + " named " + InstanceName + " is already loaded.";
            return null;
        }

        /// <summary>
        /// The project file path; the new file goes in its folder.
        /// </summary>
        public string DefaultPath { get; set; }

        public string InstanceName
        {
            get { return _textBoxName.Text.Trim(); }
        }

        public string Path
        {
            get
            {
                string extension = _fileType == NewFileType.Rulebase ? Constants.ExtensionRulebase
                    : _fileType == NewFileType.Table ? Constants.ExtensionTable : Constants.ExtensionInterface;
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(DefaultPath), InstanceName + extension);
            }
        }
    }
}
