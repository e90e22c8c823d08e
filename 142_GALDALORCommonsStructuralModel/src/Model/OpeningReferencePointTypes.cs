/*
 * Reference points for placing an opening. The Description attributes give the display text, while
 * FrameBasis and ChamferBottomCenter have none. Center comes first, so it is the default.
 */
using System.ComponentModel;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum OpeningReferencePointTypes
    {
        [Description("Center")]
        Center,
        [Description("Bottom-Left")]
        BottomLeft,
        [Description("Bottom-Right")]
        BottomRight,
        [Description("Bottom-Center")]
        BottomCenter,
        [Description("Top-Left")]
        TopLeft,
        [Description("Top-Right")]
        TopRight,
        [Description("Top-Center")]
        TopCenter,
        // the detailed cut-out dialog (189): reference points of the two-radii openings
        FrameBasis,
        ChamferBottomCenter
    }

}
