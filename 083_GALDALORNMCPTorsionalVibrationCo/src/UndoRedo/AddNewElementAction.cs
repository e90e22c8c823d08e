using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents add new element action
    /// </summary>
    public abstract class AddNewElementAction : BaseUndoRedoAction
    {
        private Element _element;
        private Element _backupElement;
        private readonly ITvcModel _dataModel;

        /// <summary>
        ///  Initializes a new instance of the <see cref="AddNewElementAction"/> class.
        /// </summary>
        /// <param name="dataModel">The data model.</param>
        /// <param name="element">The element.</param>
        protected AddNewElementAction(ITvcModel dataModel, Element element)
        {
            _dataModel = dataModel;
            _element = element;
        }

        protected Element Element
        {
            get
            {
                return _element;
            }
        }

        protected ITvcModel DataModel
        {
            get
            {
                return _dataModel;
            }
        }

        /// <summary>
        /// Undo last change.
        /// </summary>
        public override void Undo()
        {
            // Looks the element up by script name rather than by reference, because after a second
            // redo the model holds a clone, not Element.
            Element oldElement = TvcDataModelHelper.FindElementByScriptName(DataModel, Element.ScriptableName);
            DataModel.Remove(oldElement);
        }

        /// <summary>
        /// Redo last change.
        /// </summary>
        public override void Redo()
        {
            if (_backupElement == null)
            {
                DataModel.Add(Element);
                // The first redo adds the live instance and keeps a clone; later redos add a fresh
                // clone so the model never gets back an object that an undo removed.
                _backupElement = Element.Clone() as Element;
            }
            else
            {
                DataModel.Add(_backupElement.Clone() as Element);
            }
        }

        /// <summary>
        /// Generate script
        /// </summary>
        public override void GenerateScript()
        {
            // Backup the element for re-generate script
            _element = Element.Clone() as Element;

            base.GenerateScript();
        }
    }
}
