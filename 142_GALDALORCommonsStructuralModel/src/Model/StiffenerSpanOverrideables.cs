/*
 * Values of a stiffener's span that can be overridden; Undefined is first and is the default.
 */
using System;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum StiffenerSpanOverrideables
    {
        Undefined,
        Span,
        BendingSpan,
        ShearSpan,
        Xe_HS1,
        Xe_HS2,
        f_bdg,
        f_shr,
        Spacing,
        SpacingLower,
        SpacingUpper,
        WebAnglePlate,
    }
}
