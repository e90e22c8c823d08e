using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents add inertia to group action
    /// </summary>
    public class AddToGroupAction : BaseUndoRedoAction
    {
        /// <summary>
        /// Holds direct references, so undo and redo act on these exact objects and not on lookups
        /// by name or id.
        /// </summary>
        private readonly BaseComponent _component;
        private readonly Inertia _inertia;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddToGroupAction"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="inertia">The inertia.</param>
        public AddToGroupAction(BaseComponent component, Inertia inertia)
        {
            _component = component;
            _inertia = inertia;
        }

        /// <summary>
        /// Undo last change.
        /// </summary>
        public override void Undo()
        {
            _component.Remove(_inertia);
        }

        /// <summary>
        /// Redo last change.
        /// </summary>
        public override void Redo()
        {
            _component.Add(_inertia);
        }

        /// <summary>
        /// Generated mql script of the action
        /// </summary>
        /// <returns>Returns the mql script</returns>
        public override string Script()
        {
            var script = string.Empty;
            // Gives an empty script when either side is null, while Undo and Redo would throw in
            // that case.
            if (_inertia != null && _component != null)
            {
                script = string.Format("{0}.Add({1});", _component.ScriptableName, _inertia.ScriptableName);
            }

            return script;
        }
    }
}
