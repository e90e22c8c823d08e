using System.Collections.Generic;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// The copy-calculations dialog: the ongoing projects to copy to, the one chosen (ProjectNameText, the current project at
    /// first) and whether the explorer then goes to the copy.
    /// </summary>
    public class CopyCalculationsViewModel : NotifyPropertyChangedBase
    {
        private string _projectNameText;

        public IList<string> ProjectNames { get; set; }

        public IList<string> FilteredProjectNames { get; set; }

        public string CurrentProjectName { get; set; }

        public string ProjectNameText
        {
            get => _projectNameText ?? CurrentProjectName;
            set { _projectNameText = value; OnPropertyChanged(nameof(ProjectNameText), false); }
        }

        public bool IsRedirectNeeded { get; set; }
    }
}
