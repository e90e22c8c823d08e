/*
 * Contract for a load that exposes a read-only integer Sid value.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public interface IReferencingLoad
    {
        int Sid { get; }
    }
}
