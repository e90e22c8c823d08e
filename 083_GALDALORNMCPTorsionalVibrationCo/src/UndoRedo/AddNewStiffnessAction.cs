using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents add new stiffness action
    /// </summary>
    public class AddNewStiffnessAction : AddNewElementAction
    {
        private readonly string _orgInertiaName;
        private readonly string _dstInertiaName;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddNewStiffnessAction"/> class.
        /// </summary>
        /// <param name="dataModel">The data model.</param>
        /// <param name="element">The stiffness element</param>
        public AddNewStiffnessAction(ITvcModel dataModel, Stiffness element)
            : base(dataModel, element)
        {
            if (element != null)
            {
                // Both inertias must already be in the model; a missing one leaves a null here and
                // the name read throws.
                var orgInertia = TvcDataModelHelper.FindElementByGuid(DataModel, element.OriginalInertiaOid);
                var dstInertia = TvcDataModelHelper.FindElementByGuid(DataModel, element.DestinationInertiaOid);

                // Names are captured now so the script still names the inertias after they are
                // renamed or removed.
                _orgInertiaName = orgInertia.ScriptableName;
                _dstInertiaName = dstInertia.ScriptableName;
            }
        }

        /// <summary>
        /// Generated mql script of the action
        /// </summary>
        /// <returns>
        /// Returns the mql script
        /// </returns>
        public override string Script()
        {
            var script = string.Empty;
            if (Element != null)
            {
                // Two lines: construct the stiffness between the two inertias, then add it to the
                // model, e.g. "S1 = new Stiffness(I1, I2);".
                script += string.Format("{0} = new {1}({2}, {3});\r\n", Element.ScriptableName, Element.GetType().Name, _orgInertiaName, _dstInertiaName);
                script += string.Format("{0}.Add({1});", this.DataModel.ScriptableName, Element.ScriptableName);
            }

            return script;
        }
    }
}
