/*
 * Sets the from and to frame numbers of the single extent held by a cross-section extent model and
 * journals the change as a command line. CanExecute refuses while ScriptID still holds its initial
 * "Undefined" value, and Execute fails only when cse is null.
 */
using GALDALOR.Nauticus.Hull.Model;

namespace  GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Summary description for AlterCrossSectionExtent.
    /// </summary>
    internal class AlterCrossSectionExtent : GeometryBase
    {
        public string ScriptID = "Undefined";
        public string startX = "";
        public string endX   = "";
        
        public CrossSectionComponent Component = null;
        public MCrossSectionExtent cse = null;

        public AlterCrossSectionExtent()
        {

        }

        public override string ToString()
        {
            return  "AlterCrossSectionExtent " + ScriptID;
        }
        public override bool Execute()
        {
            if(cse == null)
                return false;
            // startX and endX are frame numbers as strings, stored exactly as given.
            cse.Extent.FromFrameNo = startX;
            cse.Extent.ToFrameNo = endX;  
            return true;
        }

        public override bool CanExecute()
        {
            if(ScriptID == "Undefined") 
                return false;
            return true;
        }

        public override void Journalize(string journalFile)
        {
            string nameP = ScriptID;
            string cmd;
            // ScriptID names the target in the journal line, and all three values are written
            // quoted.
            cmd = "CrossSection.Commands.AlterCrossSectionExtent(\"" + nameP + "\", \"" + startX + "\",\"" + endX + "\");";						
            HullCommandBase.JournalFileWrite(journalFile, cmd);
        }
    }
}
