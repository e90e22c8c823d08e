/*
 * Base for undo/redo actions with cacheable script text: GenerateScript stores Script(), and
 * GetGeneratedScript returns that cache or, if empty, calls Script() afresh.
 */
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.Common.Core.UndoRedo
{
    public abstract class BaseUndoRedoAction : IUndoRedoAction
    {
        private string _script;
        public abstract void Undo();
        public abstract void Redo();
        public abstract string Script();

        public virtual void GenerateScript()
        {
            _script = Script();
        }

        public string GetGeneratedScript()
        {
            return string.IsNullOrEmpty(_script) ? Script() : _script;
        }
    }
}
