/*
 * Declares whether a standard span applies, its length, and first and second X start and end
 * positions, all in millimetres.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IStandardSpanProvider
    {
        bool IsStandardSpanApplied { get; }
        double StandardSpanInMillimeter { get; }
        double XEndInMillimeter { get; }
        double SecondXEndInMillimeter { get; }
        double XStartInMillimeter { get; }
        double SecondXStartInMillimeter { get; }
    }
}
