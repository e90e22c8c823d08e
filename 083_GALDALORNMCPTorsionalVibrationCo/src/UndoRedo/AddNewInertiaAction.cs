using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents add new inertia action
    /// </summary>
    public class AddNewInertiaAction : AddNewElementAction
    {
        public AddNewInertiaAction(ITvcModel dataModel, Inertia element)
            : base(dataModel, element)
        {
        }

        /// <summary>
        /// Two lines: construct the inertia, then add it to the model, e.g. "I1 = new Inertia();".
        /// </summary>
        public override string Script()
        {
            var script = string.Empty;
            if (Element != null)
            {
                script += string.Format("{0} = new {1}();\r\n", Element.ScriptableName, Element.GetType().Name);
                script += string.Format("{0}.Add({1});", this.DataModel.ScriptableName, Element.ScriptableName);
            }

            return script;
        }
    }
}
