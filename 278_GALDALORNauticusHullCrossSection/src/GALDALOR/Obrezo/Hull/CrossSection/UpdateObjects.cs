/*
 * Executing calls Update on PilotObject with PilotObjectToUpdateFrom, and the command can execute
 * once command state and a target object exist. It derives from ScriptCommand, but its empty
 * Journalize writes neither script lines nor an EndScript marker.
 */
using GALDALOR.Obrezo.Hull.CsisModel;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
    public class UpdateObjects 
        :ScriptCommand
    {
        public MPilotObject PilotObject = null;
        public MPilotObject PilotObjectToUpdateFrom = null;

        public UpdateObjects()
            : base()
        {
        }

        public override string ToString()
        {
            return ("UpdateObjects ");
        }

        public override bool Execute()
        {
            PilotObject.Update(PilotObjectToUpdateFrom);
            return true;
        }

        public override bool CanExecute()
        {
            if (CsComponent.Commands == null)
                return false;

            if (PilotObject == null)
                return false;

            return true;
        }

        public override void Journalize(string journalFile)
        {
        }
    }


}
