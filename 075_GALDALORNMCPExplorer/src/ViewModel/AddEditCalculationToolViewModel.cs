using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// The add/edit calculation tool dialog: the tool's file (chosen only for a new tool), name, type, rule edition and
    /// reference, responsible unit and descriptions; PackageTool writes them onto the library's tool.
    /// </summary>
    public class AddEditCalculationToolViewModel : NotifyPropertyChangedBase
    {
        private string _originalPath;
        private string _calculationToolName;

        public AddEditCalculationToolViewModel()
        {
        }

        public AddEditCalculationToolViewModel(ICalculationTool tool)
        {
            IsNew = false;
            _originalPath = tool.OriginalPath;
            _calculationToolName = tool.Name;
            ToolType = tool.ToolTypeDescription;
            RuleEdition = tool.RuleEdition;
            RuleReference = tool.RuleReference;
            ResponsibleUnit = tool.ResponsibleUnit;
            Description = tool.Description;
            RevisionDescription = tool.RevisionDescription;
        }

        public string Title { get; set; }

        /// <summary>
        /// Only a new tool takes a file; an existing one changes its file by check in.
        /// </summary>
        public bool IsNew { get; } = true;

        public string OriginalPath
        {
            get => _originalPath;
            set
            {
                _originalPath = value;
                OnPropertyChanged(nameof(OriginalPath));
                // A tool without a name yet is named after its file.
                if (string.IsNullOrEmpty(CalculationToolName))
                    CalculationToolName = Path.GetFileNameWithoutExtension(value);
            }
        }

        public string CalculationToolName
        {
            get => _calculationToolName;
            set { _calculationToolName = value; OnPropertyChanged(nameof(CalculationToolName)); }
        }

        public IList<string> ToolTypes => Enum.GetNames(typeof(ToolType));

        public string ToolType { get; set; }

        public string RuleEdition { get; set; }

        public string RuleReference { get; set; }

        public string ResponsibleUnit { get; set; }

        public string Description { get; set; }

        public string RevisionDescription { get; set; }

        /// <summary>
        /// What keeps the dialog from closing with OK: a new tool without an existing file, or a tool without a name;
        /// null when it may close.
        /// </summary>
        public string Error =>
            IsNew && !File.Exists(OriginalPath) ? "Select the file of the tool." :
            string.IsNullOrWhiteSpace(CalculationToolName) ? "The tool needs a name." : null;

        /// <summary>
        /// Writes the dialog's fields onto the tool with the action of this revision; a tool just added gets its
        /// revision date, and its file is made read-only now that it is in the library.
        /// </summary>
        public void PackageTool(ref ICalculationTool tool, ActionType action)
        {
            if (action != ActionType.Add)
                tool.InitialMissingAttributes();
            tool.Name = CalculationToolName.Trim();
            tool.ToolTypeDescription = ToolType;
            tool.RuleEdition = RuleEdition;
            tool.RuleReference = RuleReference;
            tool.ResponsibleUnit = ResponsibleUnit;
            tool.Description = Description;
            tool.RevisionDescription = RevisionDescription;
            tool.RevisionAction = action;
            if (action == ActionType.Add)
            {
                tool.RevisionDateSort = DateTime.Now;
                File.SetAttributes(OriginalPath, FileAttributes.ReadOnly);
            }
        }
    }
}
