namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum OpeningMode
    {
        /// <summary>
        /// The last two modes match the Node and Stiffener references of StartAt.
        /// </summary>
        SegmentCentered,
        DistanceFromNode,
        DistanceFromStiffener,
        // names the cross-section plugin (269) uses
        Rectangle,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        Arc,
    }
}
