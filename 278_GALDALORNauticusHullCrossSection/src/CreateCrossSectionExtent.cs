/*
 * A command that adds a new cross-section extent with a frame range to the component. CanExecute
 * requires a script id and both frame numbers. Journalize writes a SelectExtent script line.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    internal class CreateCrossSectionExtent : GeometryBase
    {
        public string ScriptID = "Undefined";
        public string FromFrameNo;
        public string ToFrameNo;
        public CrossSectionComponent Component;

        public override string ToString()
        {
            return "CreateCrossSectionExtent " + ScriptID;
        }

        public override bool Execute()
        {
            MCrossSectionExtent cse = new MCrossSectionExtent();

            cse.ScriptId = ScriptID;
            cse.Name = ScriptID;
            MExtent extent = cse.Extent;

            extent.FromFrameNo = FromFrameNo;
            extent.ToFrameNo = ToFrameNo;

            // The extent is appended without checking for an existing extent with the same id.
            this.Component.CrossSectionExtents.Add(cse);
            return true;
        }

        /// <summary>
        /// Requires ScriptID to differ from its "Undefined" default and both frame numbers to be
        /// set.
        /// </summary>
        public override bool CanExecute()
        {
            // Is there anything that can tell us if it's necessary or possible to execute anything

            if (ScriptID == "Undefined")
            {
                return false;
            }

            if (FromFrameNo == null)
            {
                return false;
            }

            if (ToFrameNo == null)
            {
                return false;
            }

            return true;
        }

        public override void Journalize(string journalFile)
        {
            string scriptId = this.ScriptID;
            string fromFrameNo = FromFrameNo;
            string toFrameNo = ToFrameNo;

            // The id is written both as the variable name and as the quoted argument, followed by
            // the quoted "false" argument.
            HullCommandBase.JournalFileWrite(journalFile,
                "var " + ScriptID + " = CrossSection.Commands.SelectExtent(\"" + ScriptID + "\",\"false\");");
        }

    }
}
