/*
 * Two layout directions: Horizontal is zero and Vertical is one.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public enum AlignDirection
    {
        Horizontal = 0,
        Vertical,
    }  
}
