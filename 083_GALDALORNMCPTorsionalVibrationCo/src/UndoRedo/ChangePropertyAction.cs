using System;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    public class ChangePropertyAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly Element _element;
        private readonly string _propertyName;
        private readonly object _oldValue;
        private readonly object _newValue;
        
        /// <summary>
        /// Preifx of property name
        /// </summary>
        private readonly string _prefix;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePropertyAction"/> class.
        /// </summary>
        /// <param name="dataModel">the data model</param>
        /// <param name="element">The element.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="prefix">The prefix string</param>
        public ChangePropertyAction(ITvcModel dataModel, Element element, string propertyName, object oldValue, object newValue, string prefix)
        {
            _dataModel = dataModel;
            // A clone keeps the element's script name from the time of the edit; SetValue finds
            // the live element by that name, unless the Name itself is the changed property.
            _element = element.Clone() as Element;
            _propertyName = propertyName;
            _oldValue = oldValue;
            _newValue = newValue;
            _prefix = prefix;
        }

        /// <summary>
        /// Undo last change.
        /// </summary>
        public override void Undo()
        {
            SetValue(_oldValue);
        }

        /// <summary>
        /// Redo last change.
        /// </summary>
        public override void Redo()
        {
            SetValue(_newValue);
        }

        /// <summary>
        /// Generated mql script of the action
        /// </summary>
        /// <returns>Returns the script</returns>
        public override string Script()
        {
            // Strings are quoted and bools lowered to match script literals, e.g. true -> "true",
            // "A" -> "\"A\"". A null new value throws here.
            string newStringValue = _newValue is string ?
                    "\"" + _newValue + "\"" :
                    _newValue is bool ? _newValue.ToString().ToLower() : _newValue.ToString();

            if (_newValue.GetType().IsEnum)
            {
                // Enums are qualified by their type name, e.g. a value Fixed of enum Mode becomes
                // "Mode.Fixed".
                newStringValue = _newValue.GetType().Name + "." + newStringValue;
            }

            string prefix = string.IsNullOrEmpty(_prefix) ? _propertyName : _prefix + "." + _propertyName;

            // When the Name property itself changes, the old value is the object's script name, so
            // the line reads "Old.Name = \"New\";".
            return string.Format("{0}.{1} = {2};", prefix == "Name" ? _oldValue : _element.ScriptableName, prefix, newStringValue);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetValue(object value)
        {
            Type type = _element.GetType();
            // When Name is the changed property, the live element carries the other value after an
            // undo or redo, and the clone's name on the first redo, which runs after the edit.
            Element element = null;
            if (_propertyName == "Name" && string.IsNullOrEmpty(_prefix))
            {
                element = TvcDataModelHelper.FindElementByScriptName(_dataModel, (Equals(value, _oldValue) ? _newValue : _oldValue) as string);
            }
            element = element ?? TvcDataModelHelper.FindElementByScriptName(_dataModel, _element.ScriptableName);

            // The model is only told about the change when the value was actually set.
            if (TvcDataModelHelper.SetValue(type, _propertyName, element, value))
            {
                _dataModel.ChangeProperty(element);
            }
        }
    }
}
