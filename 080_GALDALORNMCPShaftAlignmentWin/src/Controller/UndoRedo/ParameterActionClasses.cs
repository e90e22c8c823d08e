/*
 * Turns property edits into script text for the undo/redo history. Each action builds its
 * JavaScript assignment once in the constructor and returns it from Script(). The shared base
 * leaves Undo and Redo empty, so these actions carry only their script.
 */
using GALDALOR.NMCP.Common.Core.Interface;
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Win.Controller.UndoRedo
{
    abstract class SaBaseUndoRedoAction : Common.Core.UndoRedo.BaseUndoRedoAction
    {
        public override void Undo()
        {
            
        }

        public override void Redo()
        {
            
        }
    }

    class ChangePropertyAction : SaBaseUndoRedoAction
    {
        private readonly string _script = string.Empty;

        internal ChangePropertyAction(IScriptableObject obj, string propertyName, object newValue, string prefix)
        {
            // Strings become quoted literals with backslashes and quotes escaped, and booleans
            // become true or false. Other values use invariant culture, so 1.5 is never written as
            // 1,5.
            string assignmentString = (newValue is string)
                                          ? "\"" + newValue.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""
                                          : (newValue is bool) ? newValue.ToString().ToLower() : System.Convert.ToString(newValue, System.Globalization.CultureInfo.InvariantCulture);
            // newValue must not be null, since GetType is called on it. Enums are prefixed with
            // their type name, e.g. PropellerSkew.Skewed.
            if (newValue.GetType().IsEnum)
            {
                assignmentString = newValue.GetType().Name + "." + assignmentString;
            }
            string property = string.IsNullOrEmpty(prefix) ? propertyName : prefix + "." + propertyName;
            // Example: ScriptableName s1, an empty prefix, property Length and value 2.5 give
            // "s1.Length = 2.5;".
            _script = string.Format("{0}.{1} = {2};", obj.ScriptableName, property, assignmentString);
        }

        public override string Script()
        {
            return _script;
        }
    }

    class MultipleChangePropertyAction : SaBaseUndoRedoAction
    {
        private readonly string _script = string.Empty;

        internal MultipleChangePropertyAction(IList<IScriptableObject> objs, string propertyName, object newValue, string prefix)
        {
            string assignmentString = (newValue is string)
                                          ? "\"" + newValue.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""
                                          : (newValue is bool) ? newValue.ToString().ToLower() : System.Convert.ToString(newValue, System.Globalization.CultureInfo.InvariantCulture);
            if (newValue.GetType().IsEnum)
            {
                assignmentString = newValue.GetType().Name + "." + assignmentString;
            }

            string property = string.IsNullOrEmpty(prefix) ? propertyName : prefix + "." + propertyName;
            // Builds a loop over a literal array of the objects' script names and assigns the
            // value in the loop body.
            _script = "for ( var obj in [";
            foreach (var obj in objs)
            {
                _script += " ";
                _script += obj.ScriptableName;
                _script += ",";
            }
            // Drops the comma after the last name. Example: with a and b this gives "for ( var obj
            // in [ a, b ])" followed by a block that assigns obj.P.
            _script = _script.Substring(0, _script.Length - 1);
            _script += " ])\r\n{\r\n";
            _script += string.Format("    obj.{0} = {1};\r\n", property, assignmentString);
            _script += "}";
        }

        public override string Script()
        {
            return _script;
        }
    }
}
