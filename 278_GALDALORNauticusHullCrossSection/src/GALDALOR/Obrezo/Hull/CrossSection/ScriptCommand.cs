/*
 * Brackets a group of journal lines between a StartScript and an EndScript marker; Execute and
 * CanExecute always succeed, so the command only contributes text to the journal. JournalizeStart
 * comes first: it emits a "//" separator, the StartScript marker and, when a start object is
 * given, a var declaration naming it by its script id. Journalize later writes the collected
 * ScriptLines, the EndScript marker and a closing "//".
 */
using System.Collections.Generic;
using GALDALOR.Obrezo.Hull.CsisModel;


using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
    public class ScriptCommand :GeometryBase
    {
        public List<string> ScriptLines = new List<string>();
        public string EndText = "";
        public string StartText = "";

        public ScriptCommand() : base()
        {
        }

        public override bool Execute()
        {
            return true;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Journalize(string journalFile)
        {
            foreach (string s in ScriptLines)
            {
                JournalFileWrite(journalFile, s);
            }
            JournalFileWrite(journalFile, "EndScript(\"" + EndText + "\");");
            JournalFileWrite(journalFile, "//");
        }

        public void JournalizeStart(string journalFile, MPilotObject startObject)
        {
            JournalFileWrite(journalFile, "//");  // Make sure to end a ScriptLine
            JournalFileWrite(journalFile, "StartScript(\"" + StartText + "\");");
            if (startObject != null)
            {
                JournalFileWrite(journalFile, "var " + startObject.ScriptId + " = " + startObject.GetScriptPrefix() + ";");
            }
        }
    }
}
