using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// Opens a calculation in its tool, as the calculations view does for the one the user picks.
    /// </summary>
    public interface ICalculationOpener
    {
        void ActivateCalculation(ICalculation calculation, bool activated, string openedBy, string lockedBy, string offlineBy);
    }

    /// <summary>
    /// Values and OK action of the add/edit calculation dialog. A new calculation is added under
    /// the tree object of the selected node with the chosen tool, started from a calculation file
    /// when one is given, saved in the background and opened when asked; an edited one gets its
    /// new values saved.
    /// </summary>
    public class AddEditCalculationViewModel : NotifyPropertyChangedBase
    {
        private readonly ITreeObject _parent;
        private readonly ILightCalculation _calculation;
        private string _calculationName;
        private string _productName;
        private string _comments;
        private string _calculationFile;
        private CalculationStatus _status = CalculationStatus.Draft;
        private ICalculationTool _selectedTool;
        private CalculationTools _tools;

        public AddEditCalculationViewModel(TreeNode parentTreeNode) : this(parentTreeNode?.TreeObject, null)
        {
        }

        public AddEditCalculationViewModel(ILightCalculation calculation, TreeNode parentTreeNode) : this(parentTreeNode?.TreeObject, calculation)
        {
        }

        public AddEditCalculationViewModel(ITreeObject parent, ILightCalculation calculation)
        {
            _parent = parent;
            _calculation = calculation;
            if (calculation != null)
            {
                _calculationName = calculation.Name;
                _productName = calculation.ProductName;
                _comments = calculation.Comments;
                _status = calculation.Status;
            }

            OkCommand = new DelegateCommand(() => Save(), () => true);
        }

        public event CalculationAddedUpdatedEventHandler CalculationAddedUpdated;

        /// <summary>
        /// Opens the new calculation after it is added (the calculations view).
        /// </summary>
        public ICalculationOpener OpenCalculationOwner { get; set; }

        public bool IsNewCalculation => _calculation == null;

        public string Title => IsNewCalculation ? "Add calculation" : "Edit calculation";

        public ICommand OkCommand { get; }

        public string CalculationName
        {
            get { return _calculationName; }
            set { _calculationName = value; OnPropertyChanged("CalculationName", false); }
        }

        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; OnPropertyChanged("ProductName", false); }
        }

        public string Comments
        {
            get { return _comments; }
            set { _comments = value; OnPropertyChanged("Comments", false); }
        }

        public CalculationStatus Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status", false); }
        }

        /// <summary>
        /// The Nauticus tools a new calculation can be made with.
        /// </summary>
        public CalculationTools Tools => _tools ?? (_tools = ServiceContainer.Current.GetObject<ICalculationToolLibrary>().ToolsFromNauticus);

        public ICalculationTool SelectedTool
        {
            get { return _selectedTool; }
            set { _selectedTool = value; OnPropertyChanged("SelectedTool", false); }
        }

        /// <summary>
        /// A calculation file of the tool that the new calculation starts from; empty for a new,
        /// empty calculation.
        /// </summary>
        public string CalculationFile
        {
            get { return _calculationFile; }
            set { _calculationFile = value; OnPropertyChanged("CalculationFile", false); }
        }

        /// <summary>
        /// Whether the new calculation is opened in its tool once it is added.
        /// </summary>
        public bool OpenAfterAdding { get; set; } = true;

        public string ErrorMsg { get; private set; }

        /// <summary>
        /// Checks the values and keeps the reason in ErrorMsg: a name, unique in the node, and for a
        /// new calculation a tool and an existing calculation file, when one is given.
        /// </summary>
        public bool IsCalculationPropertiesValid
        {
            get
            {
                ErrorMsg = string.Empty;
                if (string.IsNullOrWhiteSpace(CalculationName))
                    ErrorMsg = "Please enter a calculation name.";
                else if (_parent?.LightCalculations != null && _parent.LightCalculations.Any(c => c != _calculation && string.Equals(c.Name, CalculationName.Trim(), StringComparison.OrdinalIgnoreCase)))
                    ErrorMsg = $"A calculation named '{CalculationName.Trim()}' already exists.";
                else if (IsNewCalculation && SelectedTool == null)
                    ErrorMsg = "Please select a tool.";
                else if (IsNewCalculation && !string.IsNullOrEmpty(CalculationFile) && !File.Exists(CalculationFile))
                    ErrorMsg = $"The calculation file '{CalculationFile}' does not exist.";
                return ErrorMsg.Length == 0;
            }
        }

        /// <summary>
        /// Adds or updates the calculation; returns it, or null when the values are not valid.
        /// </summary>
        public ICalculation Save()
        {
            if (!IsCalculationPropertiesValid || (IsNewCalculation && _parent == null))
            {
                return null;
            }

            var calculation = IsNewCalculation ? _parent.AddCalculation(CalculationName.Trim()) : _calculation.Calculation;
            calculation.CalculationName = CalculationName.Trim();
            calculation.ProductName = ProductName;
            calculation.Comments = Comments;
            calculation.Status = Status;
            if (IsNewCalculation)
            {
                calculation.ToolType = ToolType.Nauticus;
                calculation.ProgID = SelectedTool.ActivateIdentifier;
                calculation.ToolVersion = SelectedTool.VersionNauticusToolLocal;
                calculation.History = DateTime.Now + " - Created by " + Environment.UserName.ToUpper();
                if (!string.IsNullOrEmpty(CalculationFile))
                {
                    calculation.AddAttachment(CalculationFile, Path.GetFileName(CalculationFile));
                }
            }
            else
            {
                calculation.LastModified = DateTime.Now;
                calculation.History = DateTime.Now + " - Properties Changed by " + Environment.UserName.ToUpper();
            }

            var saving = ServiceContainer.Current.GetObject<IBackgroundSaving>();
            saving.Save(Title, calculation, IsNewCalculation ? SavingType.Add : SavingType.Edit);

            CalculationAddedUpdated?.Invoke(calculation as ILightCalculation ?? _calculation, IsNewCalculation);
            if (IsNewCalculation && OpenAfterAdding)
            {
                OpenCalculationOwner?.ActivateCalculation(calculation, false, null, null, null);
            }

            return calculation;
        }
    }
}
