/*
 * Renames a cross section, or moves the frame range of one of its extents, inside a cross-section
 * extent model, and records the rename as a journal command line. Callers fill the public fields
 * first. CanExecute then requires a target section script ID, and Execute applies the change to
 * every cross section in cse whose script ID matches.
 */
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Summary description for AlterCrossSection.
    /// </summary>
    public class AlterCrossSection : GeometryBase
    {
        /// <summary>
        /// cs_ScriptID selects the cross sections to change. A non-empty csex_ScriptID switches
        /// Execute from renaming the section to editing the extent with that script ID.
        /// </summary>
        public string cs_ScriptID = "";
        public string csex_ScriptID = "";

        /// <summary>
        /// Frame numbers are kept as strings and are copied unchanged into the extent's FromFrameNo
        /// and ToFrameNo.
        /// </summary>
        public string fPos = "";
        public string tPos = "";
        public string name = "";
                
        public CrossSectionComponent Component = null;
        public MCrossSectionExtent cse = null;

        public AlterCrossSection()
        {
        }

        public override bool Execute()
        {
            if(cse == null)
                return false;
            
            for(int i = 0; i < cse.CrossSections.Count; ++i)
            {
                MCrossSection section = cse.CrossSections[i];
                if(section.ScriptId == cs_ScriptID)
                {
                    // An empty extent ID means rename only, and the section's extents are left as
                    // they are.
                    if(csex_ScriptID == "")
                    {
                        section.Name = name;
                    }
                    else  // Just change one of the extents
                    {                        
                        for(int j = 0; j < section.Extents.Count; ++j)
                        {
                            MExtent extent = section.Extents[j];
                            if(extent != null && extent.ScriptId == csex_ScriptID)
                            {
                                extent.FromFrameNo = fPos;
                                extent.ToFrameNo = tPos;
                                // Within each matching section, only the first extent with this
                                // script ID is changed.
                                break;
                            }
                        }
                    }
                }
            }
            // Returns true even when no section matched; it returns false only when cse is null.
            return true;
        }

        public override bool CanExecute()
        {
            if(cs_ScriptID == "")
                return false;
            return true;
        }

        public override void Journalize(string journalFile)
        {
            string cmd;
            // The journal line carries the extent model's script ID, then the quoted section ID
            // and new name.
            cmd = "CrossSection.Commands.AlterCrossSection(" + cse.ScriptId + ",\"" + cs_ScriptID + "\",\"" + name + "\");";						
            HullCommandBase.JournalFileWrite(journalFile, cmd);
        }
    }
}
