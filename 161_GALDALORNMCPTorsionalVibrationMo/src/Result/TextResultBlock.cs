/*
 * Holds one titled section of text output.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class TextResultBlock
    {
        public string Title { get; set; }
        public string Content { get; set; }
    }
}
