/*
 * Small load contracts: ILoad exposes LLC, ILoadWithComplexNumbers exposes COMPLX, and ILoadOnNode
 * exposes settable NDOF and NODENO.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Loads
{
    public interface ILoad
    {
        int LLC { get; }
    }

    public interface ILoadWithComplexNumbers
    {
        int COMPLX { get; }
    }

    public interface ILoadOnNode
    {
        int NDOF { get; set; }
        int NODENO { get; set; }
    }
}
