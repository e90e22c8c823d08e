/*
 * Adds a copied element through the base add-element action and overrides only its script. The
 * script clones the source element by the name it was given, then adds the copy to the model.
 */
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents adding a deep copy of an element; the script clones the original by name.
    /// </summary>
    public class CopyAction : AddNewElementAction
    {
        private readonly string _originalName;

        public CopyAction(ITvcModel dataModel, string originalName, Element element)
            : base(dataModel, element)
        {
            _originalName = originalName;
        }

        public override string Script()
        {
            var script = string.Empty;
            // With no element, the script stays an empty string rather than referring to a missing
            // copy.
            if (Element != null)
            {
                // The original is named by the stored string as given, not looked up.
                script += string.Format("{0} = {1}.Clone();\r\n", Element.ScriptableName, _originalName);
                script += string.Format("{0}.Add({1});", this.DataModel.ScriptableName, Element.ScriptableName);
            }

            return script;
        }
    }
}
