/*
 * Element card contract exposing an integer Eid and an array of node ids.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public interface IElementCard
    {
        int Eid { get; }
        int[] Nodes { get; }
    }
}
