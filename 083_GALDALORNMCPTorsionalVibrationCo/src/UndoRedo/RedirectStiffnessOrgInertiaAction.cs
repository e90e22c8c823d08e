using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents pointing the origin end of a shaft at another inertia.
    /// </summary>
    public class RedirectStiffnessOrgInertiaAction : BaseUndoRedoAction
    {
        protected readonly ITvcModel DataModel;
        protected readonly Stiffness Stiffness;
        protected readonly Inertia OldInertia;
        protected readonly Inertia NewInertia;

        public RedirectStiffnessOrgInertiaAction(ITvcModel dataModel, Stiffness stiffness, Inertia inertia)
            : this(dataModel, stiffness, TvcDataModelHelper.FindElementByGuid(dataModel, stiffness.OriginalInertiaOid) as Inertia, inertia)
        {
        }

        protected RedirectStiffnessOrgInertiaAction(ITvcModel dataModel, Stiffness stiffness, Inertia oldInertia, Inertia newInertia)
        {
            DataModel = dataModel;
            Stiffness = stiffness;
            OldInertia = oldInertia;
            NewInertia = newInertia;
        }

        public override void Undo()
        {
            Set(OldInertia);
        }

        public override void Redo()
        {
            Set(NewInertia);
        }

        protected virtual void Set(Inertia inertia)
        {
            Stiffness.SetOrgInertia(inertia);
            DataModel.ChangeProperty(Stiffness);
        }

        public override string Script()
        {
            return string.Format("{0}.SetOrgInertia({1});", Stiffness.ScriptableName, NewInertia.ScriptableName);
        }
    }
}
