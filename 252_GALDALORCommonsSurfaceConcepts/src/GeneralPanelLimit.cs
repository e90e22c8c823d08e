/*
 * A limit of a 3D general panel that registers its limiting surface and its value as data-flow
 * inputs of the parent panel.
 */
namespace GALDALOR.Commons.SurfaceConcepts
{
    using GALDALOR.Commons.DataFlow;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Service.Model;

    public class GeneralPanelLimit : SurfaceLimitConcept
    {
        public GeneralPanelLimit()
        {

        }

        public GeneralPanelLimit(CompositeConcept parent, string name) : base(parent, name)
        {

        }

        /// <summary>
        /// Does nothing unless the parent is a GeneralPanel3DBase; the surface is added only when
        /// set.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            GeneralPanel3DBase generalPanel = this.GetParent() as GeneralPanel3DBase;
            if (generalPanel == null)
            {
                return;
            }

            if (this.Surface.HasValue)
            {
                generalPanel.AddReference(this.Surface.Value);
            }
           
            generalPanel.AddReference(this.Value);
        }

        public void UpdateRelations()
        {
            this.UpdateReferences();
            this.UpdateDataFlowRelations();
        }


    }
}
