using System.Collections.Generic;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents the multipule change property action
    /// </summary>
    public class MultipuleChangePropertyAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly IList<Element> _elements;
        private readonly string _propertyName;
        private readonly object _oldValue;
        private readonly object _newValue;
        /// <summary>
        /// A clone of the whole model data taken before the change; Undo restores all of it instead
        /// of undoing each element.
        /// </summary>
        private readonly TvcDataModelData _backupDataModel;
        
        /// <summary>
        /// Preifx of property name
        /// </summary>
        private readonly string _prefix;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipuleChangePropertyAction"/> class.
        /// </summary>
        /// <param name="dataModel">The data model.</param>
        /// <param name="elements">The elements.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="backupDataModel">The backup data model</param>
        /// <param name="prefix">The prefix string</param>
        public MultipuleChangePropertyAction(ITvcModel dataModel, IList<Element> elements, string propertyName, object oldValue, object newValue, TvcDataModelData backupDataModel, string prefix)
        {
            _dataModel = dataModel;
            _elements = new List<Element>();
            foreach (Element element in elements)
            {
                _elements.Add(element.Clone() as Element);
            }

            _propertyName = propertyName;
            _oldValue = oldValue;
            _newValue = newValue;
            // Cloned here and again on each Undo, so restoring never hands the model this stored
            // copy, and later edits cannot corrupt it.
            _backupDataModel = backupDataModel.Clone();
            _prefix = prefix;
        }


        /// <summary>
        /// Undo last change.
        /// </summary>
        public override void Undo()
        {
            // Undo replaces the whole model data, so any other change made since this action also
            // gets rolled back.
            _dataModel.Data = _backupDataModel.Clone();
            _dataModel.ChangeProperty(_elements);
        }

        /// <summary>
        /// Redo last change.
        /// </summary>
        public override void Redo()
        {
            foreach (Element element in _elements)
            {
                Element elementToChange = TvcDataModelHelper.FindElementByScriptName(_dataModel, element.ScriptableName);
                // Elements no longer in the model are skipped without error, but ChangeProperty is
                // still told about all of them.
                if (elementToChange != null)
                {
                    TvcDataModelHelper.SetValue(elementToChange.GetType(), _propertyName, elementToChange, _newValue);
                }
            }

            _dataModel.ChangeProperty(_elements);
        }

        /// <summary>
        /// Generated mql script of the action
        /// </summary>
        /// <returns>Returns the mql script</returns>
        public override string Script()
        {
            string script = string.Empty;
            string newStringValue = _newValue is string ?
                    "\"" + _newValue + "\"" :
                    _newValue is bool ? _newValue.ToString().ToLower() : _newValue.ToString();

            // Enum values are written as "TypeName.Value" so the script resolves them.
            if (_newValue.GetType().IsEnum)
            {
                newStringValue = _newValue.GetType().Name + "." + newStringValue;
            }

            string prefix = string.IsNullOrEmpty(_prefix) ? _propertyName : _prefix + "." + _propertyName;
            foreach (Element element in _elements)
            {
                // One line per element, each ending in CRLF; with a Name change every line uses
                // the single shared old value as its target.
                script += string.Format("{0}.{1} = {2};\r\n", prefix == "Name" ? _oldValue : element.ScriptableName, prefix, newStringValue);
            }

            return script;
        }
    }
}
