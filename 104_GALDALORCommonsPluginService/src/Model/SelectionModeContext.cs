using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// Contains status on the current active selection mode, supports only one active mode at one time. Replacing multiple booleans.
    /// </summary>
    public class SelectionModeContext
    {
        public List<SelectionModeActive> Entries;

        public SelectionModeContext()
        {
            // Starts with WaterplaneArea active, matching the fallback used by
            // GetCurrentSelectedMode.
            Entries = new List<SelectionModeActive>()
            {
                new SelectionModeActive(){ SelectionMode = SelectionModeEnum.Trim, IsActive = false},
                new SelectionModeActive(){ SelectionMode = SelectionModeEnum.WaterlinePosition, IsActive = false},
                new SelectionModeActive(){ SelectionMode = SelectionModeEnum.WaterplaneArea, IsActive = true}
            };
        }

        /// <summary>
        /// Retreives the status for the selection mode by giving the selection mode type as INPUT.
        /// Returned value is a boolean. Selection mode available as SelectionModeEnum.
        /// </summary>
        public bool GetSelectionModeStatus(SelectionModeEnum selectionMode)
        {
            var entryWithSelectionMode = Entries.Where(entry => entry.SelectionMode == selectionMode);
            // A mode that is missing or listed more than once is reported as inactive.
            if (entryWithSelectionMode == null || entryWithSelectionMode.Count() != 1)
            {
                return false;
            }

            return entryWithSelectionMode.ElementAt(0).IsActive;
        }

        /// <summary>
        /// Sets the status for the selection mode by giving the selection mode type as INPUT.
        /// INPUT value is boolean. Selection mode available as SelectionModeEnum. Will automatically set other selection modes from boolean true to false, only one can be active at the time.
        /// </summary>
        public void SetSelectionMode(SelectionModeEnum selectionMode, bool newStatus)
        {
            var indexOfEntry = Entries.FindIndex(entry => entry.SelectionMode == selectionMode);
            if (indexOfEntry >= 0)
            {
                // The entry is replaced with a new object rather than changed in place; other
                // references to the old entry keep its old state.
                Entries[indexOfEntry] = new SelectionModeActive() { SelectionMode = selectionMode, IsActive = newStatus };
                // Setting a mode to false does not turn any other mode on, so nothing may be
                // active afterwards.
                if (newStatus == true) // Set other selection types to false if it isnt the one we want to set the status for.
                {
                    foreach (var entry in Entries)
                    {
                        if (entry.SelectionMode != selectionMode)
                        {
                            entry.IsActive = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns what Selection mode is currently selected. Return result can be Trim, WaterlinePosition or WaterplaneArea. They are published as SelectionModeEnum.
        /// Method WILL ASSUME THAT WATERPLANE AREA IS CURRENTLY ACTIVE IF STATUS LIST IS CORRUPT.
        /// </summary>
        public SelectionModeEnum GetCurrentSelectedMode()
        {
            var activeMode = Entries.Where(keyPair => keyPair.IsActive);
            // With no active mode or several active ones, this falls back to WaterplaneArea.
            if (activeMode == null || activeMode.Count() != 1)
            {
              return SelectionModeEnum.WaterplaneArea;
            }
            return activeMode.ElementAt(0).SelectionMode;
        }

        public class SelectionModeActive
        {
            public SelectionModeEnum SelectionMode;
            public bool IsActive;
        }
    }
}
