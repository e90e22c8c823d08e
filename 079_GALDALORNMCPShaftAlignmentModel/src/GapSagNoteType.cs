/*
 * Tags gap and sag entries with a note marker, and the None member's description is a single
 * space.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public enum GapSagNoteType
    {
        [System.ComponentModel.Description(" ")]
        None,
        [System.ComponentModel.Description("NOTE!")]
        ReferPairedFlanges,
        [System.ComponentModel.Description("NOTE*")]
        ReferOpenPositionElements
    }
}
