using System;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Common.Win.Interop
{
    /// <summary>
    /// Tracks the mapping between a calculation, its original NMP file, and the current editing file.
    /// This allows proper file management in internal web view scenarios where files are copied to temp locations.
    /// </summary>
    internal class CalculationFileTracking
    {
        /// <summary>
        /// Gets the calculation associated with this file context
        /// </summary>
        public ICalculation Calculation { get; }

        /// <summary>
        /// Gets the path to the original calc file in the temp directory (before editing)
        /// </summary>
        public string OriginalTempFilePath { get; }

        /// <summary>
        /// Gets the path to the file currently being edited (stays constant, updated by save_as)
        /// </summary>
        public string CurrentEditingFilePath { get; private set; }

        /// <summary>
        /// Gets whether a "save as" operation has occurred, changing the file being edited
        /// </summary>
        public bool HasBeenSavedAs => !string.Equals(OriginalTempFilePath, CurrentEditingFilePath, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new NMP file context
        /// </summary>
        /// <param name="calculation">The calculation this file belongs to</param>
        /// <param name="originalTempFilePath">Path to the original file in temp directory</param>
        public CalculationFileTracking(ICalculation calculation, string originalTempFilePath)
        {
            // A calculation is required; the original path is stored as given without validation.
            Calculation = calculation ?? throw new ArgumentNullException(nameof(calculation));
            OriginalTempFilePath = originalTempFilePath;
            // Both paths start equal, so HasBeenSavedAs is false until UpdateCurrentFile sets a
            // different path.
            CurrentEditingFilePath = originalTempFilePath; // Initially, current editing file is the same as original
        }

        /// <summary>
        /// Updates the file currently being edited (for save_as operations)
        /// </summary>
        /// <param name="newFilePath">The new file path after save_as</param>
        public void UpdateCurrentFile(string newFilePath)
        {
            // Rejects empty paths too, so the current path never becomes empty through this
            // method.
            if (string.IsNullOrEmpty(newFilePath))
                throw new ArgumentNullException(nameof(newFilePath));

            CurrentEditingFilePath = newFilePath;
        }

        /// <summary>
        /// String representation for debugging
        /// </summary>
        public override string ToString()
        {
            // Paths compare case-insensitively, so a save as that only changes letter case does
            // not count as saved-as.
            return $"Calc: {Calculation.CalculationName}, Temp: {OriginalTempFilePath}, Current: {CurrentEditingFilePath}, " +
                   $"SavedAs: {HasBeenSavedAs}";
        }
    }
}
