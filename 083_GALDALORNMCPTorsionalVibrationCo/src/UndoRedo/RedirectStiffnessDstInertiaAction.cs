using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents pointing the destination end of a shaft at another inertia.
    /// </summary>
    public class RedirectStiffnessDstInertiaAction : RedirectStiffnessOrgInertiaAction
    {
        public RedirectStiffnessDstInertiaAction(ITvcModel dataModel, Stiffness stiffness, Inertia inertia)
            : base(dataModel, stiffness, TvcDataModelHelper.FindElementByGuid(dataModel, stiffness.DestinationInertiaOid) as Inertia, inertia)
        {
        }

        protected override void Set(Inertia inertia)
        {
            Stiffness.SetDstInertia(inertia);
            DataModel.ChangeProperty(Stiffness);
        }

        public override string Script()
        {
            return string.Format("{0}.SetDstInertia({1});", Stiffness.ScriptableName, NewInertia.ScriptableName);
        }
    }
}
