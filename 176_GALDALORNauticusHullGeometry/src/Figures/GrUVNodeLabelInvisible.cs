/*
 * Node label whose Visible always reads false; GrUVNodeInvisible uses it.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrUVNodeLabelInvisible : GrUVNodeLabel
    {
        public override bool Visible => false;
    }
}
