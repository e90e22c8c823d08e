using System.Linq;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents add new component (gear, clutch, damper, engine, coupling) action
    /// </summary>
    public class AddNewBaseComponentAction : AddNewElementAction
    {
        private readonly string[] _inertiaNames;

        public AddNewBaseComponentAction(ITvcModel dataModel, BaseComponent element)
            : base(dataModel, element)
        {
            // Names are captured now, as for a new stiffness, so the script still names the
            // grouped inertias after they are renamed.
            _inertiaNames = element == null
                ? new string[0]
                : element.ListInertiaOid.Select(oid => TvcDataModelHelper.FindElementByGuid(dataModel, oid))
                    .Where(inertia => inertia != null).Select(inertia => inertia.ScriptableName).ToArray();
        }

        /// <summary>
        /// Constructs the component, adds it to the model, then adds each grouped inertia to it.
        /// </summary>
        public override string Script()
        {
            var script = string.Empty;
            if (Element != null)
            {
                script += string.Format("{0} = new {1}();\r\n", Element.ScriptableName, Element.GetType().Name);
                script += string.Format("{0}.Add({1});", this.DataModel.ScriptableName, Element.ScriptableName);
                foreach (var name in _inertiaNames)
                {
                    script += string.Format("\r\n{0}.Add({1});", Element.ScriptableName, name);
                }
            }

            return script;
        }
    }
}
