using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    // Plates, cut-outs and pillars of the structural model, as the geometry commands find them in a
    // selection (beside IStiffener).

    public interface IPlate : IRelationalObject
    {
    }

    public interface ICutOut : IRelationalObject
    {
    }

    public interface IPillar : IRelationalObject
    {
    }
}
