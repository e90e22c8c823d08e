/*
 * Element card contract that adds a read-only integer Pid.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public interface IElementWithPropertyCard : IElementCard
    {
        int Pid { get; }
    }
}
