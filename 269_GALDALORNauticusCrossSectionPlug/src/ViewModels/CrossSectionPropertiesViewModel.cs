using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// The selected cross-section part as the part panel shows it: its properties, editing its positions in the
    /// cross-section dialog and updating its outer shell from the hull form.
    /// </summary>
    public class CrossSectionPropertiesViewModel : Observable
    {
        public CrossSectionPropertiesViewModel()
        {
        }

        public CrossSectionPropertiesViewModel(CrossSectionPart part)
        {
            Part = part;
        }

        /// <summary>
        /// The shown part; null until a part is selected.
        /// </summary>
        public CrossSectionPart Part { get; }

        /// <summary>
        /// Refreshes the shown values after the part's positions were evaluated anew.
        /// </summary>
        public void UpdatePositions()
        {
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Opens the cross-section dialog on the part to edit its name, position and extent.
        /// </summary>
        public void EditCrossSection()
        {
            if (CrossSectionCommands.EditCrossSection(Part))
                UpdatePositions();
        }

        public void UpdateOuterShellFromHullform()
        {
            CrossSectionCommands.UpdateOuterShellFromHullForm(Part);
        }
    }
}
