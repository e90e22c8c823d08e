namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum StiffenerType
    {
        /// <summary>
        /// Undefined comes last, so the default value is Longitudinal, not Undefined.
        /// </summary>
        Longitudinal,
        Transverse,
        Vertical,
        Undefined,
        // names the cross-section plugin (269) uses
        Bracket,
        FB,
        Local,
        Web,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        Beam,
        TypeA,
        // names the transverse bulkhead plugin (206) uses
        VerticalGirder,
        // names the hull geometry figures (176) use
        Group,
        Virtual,
        // the AVEVA XML import (058) marks its face plates with this
        FacePlate,
        // the scantlings 2D editor (189): a stiffener along a Bezier curve
        Bezier,
        // the scantlings editor (189): stiffeners added in the 2D cross-section and in the 3D model
        Circumferential,
        Normal,
        // the span entries (189): the type whose span entries are not editable
        IsW
        // the rule-base regression tests (304): the girders of a cross-section panel's stiffener groups
        , Girder
    }
}
