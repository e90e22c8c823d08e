/*
 * Callback that an element visit invokes once for each element it reaches.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public interface IElementExecute
    {
        void Execute(Element element);
    }
}
