using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Base of the cross-section plugin's panel property view models shown in the generic parent view: each names
    /// the cross-section part its selection lies in, and the property grid reads and sets its read-only and
    /// selection-echo flags.
    /// </summary>
    public abstract class CrossSectionPluginViewModelBase : ParentControlSubItemViewModelBase
    {
        /// <summary>
        /// The cross-section part the shown object belongs to, null when none.
        /// </summary>
        protected abstract CrossSectionPart Part { get; }

        /// <summary>
        /// True while the grid may not be edited (add-node mode off).
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Set by the view while it publishes a selection made in its own grid, so the view model does not react to it.
        /// </summary>
        public bool DontReactOnSelectionChanged { get; set; }

        /// <summary>
        /// Set while a selection from the 3D view is handled: the grid only moves its focus to the selected node.
        /// </summary>
        public bool DontReactOnSelectionChangeForProperties { get; set; }

        /// <summary>
        /// Whether the grid shows the name, and the HDF5 name, of the selected object.
        /// </summary>
        public bool ShouldShowName { get; set; }

        public bool ShouldShowHDF5Name { get; set; }

        /// <summary>
        /// After an edit of the shown object: checks the cross section's results against its last change, so the
        /// calculation ribbon warns when they are out of date.
        /// </summary>
        protected void SetResultsOutOfDate()
        {
            CrossSectionCommands.CheckResultStatus();
        }
    }
}
