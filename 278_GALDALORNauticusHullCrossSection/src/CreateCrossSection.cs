/*
 * A command that makes a new cross section at X_Pos inside the current extent and makes it the
 * current cross section. An existing section with the same script id, compared case-insensitively,
 * is replaced in place. Journalize writes the matching script line.
 */
using System;

using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class CreateCrossSection : GeometryBase
    {
        public string ScriptID = "Undefined";
        public CrossSectionComponent Component;

        public override string ToString()
        {
            return "CreateCrossSection " + ScriptID;
        }

        public override bool Execute()
        {
            MCrossSection cs = new MCrossSection();
            cs.ScriptId = this.ScriptID;
            cs.Name = this.ScriptID;
            cs.XPos = X_Pos;

            MCrossSectionExtent extent = this.Component.Commands.CurrentCrossSectionExtent;

            bool alreadyExist = false;
            for (int i = 0; i < extent.CrossSections.Count; i++)
            {
                MCrossSection oldCs = extent.CrossSections[i];

                // If the new section is inserted at index i before the old one is removed, it
                // takes the old section's position. The order of sections in the extent stays the
                // same.
                if (oldCs.ScriptId.ToLower() == this.ScriptID.ToLower())
                {
                    alreadyExist = true;
                    extent.CrossSections.Insert(i, cs);
                    extent.CrossSections.Remove(oldCs);
                    break;
                }
            }
            if (!alreadyExist)
            {
                extent.CrossSections.Add(cs);
            }

            cs.Parent = extent;
            this.Component.Commands.CurrentCrossSection = cs;


            return true;
        }

        public override bool CanExecute()
        {
            // Is there anything that can tell us if it's necessary or possible to execute anything

            if (ScriptID == "Undefined")
            {
                // "Undefined" is the default for ScriptID, so a command whose id was never set
                // does not run.
                return false;
            }

            return true;
        }

        public override void Journalize(string journalFile)
        {
            string crossSectionScriptId = this.ScriptID;
            double xPos = this.X_Pos;
            MCrossSectionExtent extent = this.Component.Commands.CurrentCrossSectionExtent;
            MCrossSection cs = this.Component.Commands.CurrentCrossSection;

            // Nothing is written if no current extent or cross section exists.
            if (extent == null || cs == null)
            {
                return;
            }
            string crossSectScriptId = cs.ScriptId;

            // The extent id is written without quotes, so the script uses it as a variable name.
            // The section id is written as a quoted string.
            HullCommandBase.JournalFileWrite(journalFile,
                "var " + crossSectScriptId + " = CrossSection.Commands.CreateCrossSection(" + extent.ScriptId + " ,\"" + crossSectionScriptId + "\");");
        }

    }
}
