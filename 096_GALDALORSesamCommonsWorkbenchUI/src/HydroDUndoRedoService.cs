/*
 * Sets up the base undo/redo service, built on a script builder and a journal service, to use the
 * RemoveCommand undo command type.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    using GALDALOR.Commons.ModelCore;

    public class HydroDUndoRedoService : UndoRedoService
    {
        public HydroDUndoRedoService(IScriptBuilder scriptBuilder, IJournalService journalService)
            : base(scriptBuilder, journalService)
        {
            this.UndoCommandType = UndoCommandType.RemoveCommand;
        }
    }
}
