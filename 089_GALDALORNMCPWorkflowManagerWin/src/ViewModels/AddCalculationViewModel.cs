/*
 * Holds the values of a calculation dialog and reports each change through PropertyChanged. Every
 * setter goes through Set, which ignores an equal value and otherwise stores it, marks the model
 * dirty and raises PropertyChanged under the name of the calling property. Status also raises
 * CalculationStatusChanged when the new text parses as a CalculationStatus.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Win.ViewModels
{
    /// <summary>
    /// Values of the add/edit calculation dialog, bound to its text boxes and combos.
    /// </summary>
    public class AddCalculationViewModel : INotifyPropertyChanged
    {
        private string _calculationReference;
        private string _calculationName;
        private string _comments;
        /// <summary>
        /// The initializer bypasses Set, so the construction time is the starting value and IsDirty
        /// stays false.
        /// </summary>
        private DateTime _lastModifiedDate = DateTime.Now;
        private string _ruleName;
        private string _ruleChapter;
        private string _ruleVersion;
        private string _status;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when Status is set to the name of a calculation status.
        /// </summary>
        public event Action<CalculationStatus> CalculationStatusChanged;

        /// <summary>
        /// True once any value has been changed.
        /// </summary>
        public bool IsDirty { get; private set; }

        public string CalculationReference { get => _calculationReference; set => Set(ref _calculationReference, value); }
        public string CalculationName { get => _calculationName; set => Set(ref _calculationName, value); }
        public string Comments { get => _comments; set => Set(ref _comments, value); }
        public DateTime LastModifiedDate { get => _lastModifiedDate; set => Set(ref _lastModifiedDate, value); }
        public string RuleName { get => _ruleName; set => Set(ref _ruleName, value); }
        public string RuleChapter { get => _ruleChapter; set => Set(ref _ruleChapter, value); }
        public string RuleVersion { get => _ruleVersion; set => Set(ref _ruleVersion, value); }

        public string Status
        {
            get => _status;
            set
            {
                // The event fires only when the text really changed and parses. Setting the same
                // text twice raises it once; null or unparsable text raises only PropertyChanged.
                if (Set(ref _status, value) && Enum.TryParse(value, out CalculationStatus status))
                    CalculationStatusChanged?.Invoke(status);
            }
        }

        /// <summary>
        /// object.Equals treats two nulls as equal and compares strings by value. CallerMemberName
        /// fills in the property name, so setters pass nothing.
        /// </summary>
        private bool Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value))
                return false;
            field = value;
            // Nothing resets the flag, so setting a value back to its original still leaves the
            // model dirty.
            IsDirty = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }
    }
}
