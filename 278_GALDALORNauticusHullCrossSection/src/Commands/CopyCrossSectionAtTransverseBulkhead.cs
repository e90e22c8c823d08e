/*
 * Copies the cross section whose script ID matches ScriptID and gives the copy a script ID that is
 * unique across both the ordinary and the transverse bulkhead extents. When the current extent is
 * one of the transverse bulkhead extents, the copy is inserted first in it and made current.
 * CanExecute and Journalize both treat the default "Undefined" ID as not set.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CrossSection.OM;

namespace GALDALOR.Nauticus.Hull.CrossSection.Commands
{
    /// <summary>
    /// CommandPath="CrossSectionComponent/CopyCrossSectionAtTransverseBulkhead"
    /// CommandType="execute"
    /// AllowUndoRedo="True"
    /// </summary>
    class CopyCrossSectionAtTransverseBulkhead : GeometryBase
    {
        /// <summary>
        /// Supplies the extents that are searched and the command state that holds the current
        /// extent and cross section; it must be set before Execute.
        /// </summary>
        public CrossSectionComponent Component;

        /// <summary>
        /// The default "Undefined" makes CanExecute return false and Journalize write nothing.
        /// </summary>
        public string ScriptID = "Undefined";

        /// <summary>
        /// Receives the copy made by a successful Execute.
        /// </summary>
        public MCrossSection CrossSection;

        public override string ToString()
        {
            return "CopyCrossSection " + this.ScriptID;
        }


        public override bool Execute()
        {
            bool curLoading = false;
            List<string> scriptIdList = new List<string>();
            MCrossSection result = null;
            MCrossSectionExtent curExtent = this.Component.Commands.CurrentCrossSectionExtent;

            // The source is looked up only in the ordinary extents. If several cross sections
            // share the ID, the last one visited wins because result is overwritten.
            foreach (MCrossSectionExtent extent in this.Component.CrossSectionExtents)
            {
                foreach (MCrossSection cs in extent.CrossSections)
                {
                    scriptIdList.Add(cs.ScriptId);
                    if (cs.ScriptId == this.ScriptID)
                    {
                        result = cs;
                    }
                }
            }


            // These extents only add their IDs to the clash list and decide, by script ID, whether
            // the current extent is a transverse bulkhead extent.
            foreach (MCrossSectionExtent extent in this.Component.TransBulkheadExtents)
            {
                if (curExtent.ScriptId == extent.ScriptId)
                {
                    curLoading = true;
                }

                foreach (MCrossSection cs in extent.CrossSections)
                {
                     scriptIdList.Add(cs.ScriptId);
                }
            }

            if (result != null)
            {
                // The new ID is checked against every ID gathered from both extent lists.
                string newScriptId = MPilotObject.GetUniqueScriptID(scriptIdList.ToArray(), "Scantlings");
                MCrossSection newCS = result.Copy();
                newCS.ScriptId = newScriptId;
                // Otherwise the copy is still returned through CrossSection but is placed in no
                // extent.
                if (curLoading)
                {
                    curExtent.CrossSections.Insert(0, newCS);
                    this.Component.Commands.CurrentCrossSection = newCS;
                }

                this.CrossSection = newCS;
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool CanExecute()
        {
            if (this.ScriptID == "Undefined")
                return false;
            return true;
        }

        public override void Journalize(string journalFile)
        {
            if (this.ScriptID == "Undefined")
                return;

            // Writes a script line that assigns the command result to a variable named after the
            // source ID.
            GALDALOR.Nauticus.Hull.Model.HullCommandBase.JournalFileWrite(journalFile, "var " + ScriptID + " = CrossSection.Commands.CopyCrossSectionAtTransverseBulkhead(\"" + ScriptID + "\");");
        }
    }
}
