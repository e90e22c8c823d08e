/*
 * Empty class with no members; any meaning comes from its type alone.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class RequestCloseApplicationMenuMessage
    {
    }
}
