/*
 * Qualitative recording contract whose one operation, MakePresence, yields an IPresence.
 */
namespace GALDALOR.BRIX.BRUM {
    public interface IAbsence : IQualitativeRecording {
        IPresence MakePresence();
    }
}
