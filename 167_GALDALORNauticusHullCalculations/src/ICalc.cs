/*
 * Contracts for a runnable calculation job: naming, an executability check with a reason, start,
 * status and stop, progress and completion events, and its parameter collection.
 */
namespace GALDALOR.Nauticus.Hull.Calculations
{
    public interface ICalc
    {
        string Name { get; }
        string CallingContext { get; set; }
        string WhyCantExecute { get; }
        bool CanExecute();
        bool Execute();
        bool IsRunning();
        void Kill();
        event CalcBase.CalcProgressChangedEventHandler ProgressChanged;
        event CalcBase.DoneCalcEventHandler DoneCalculation;
        ParameterCollection ExecutionParameters { get; }
        bool DebugStartUpToNotepad { get; set; }
    }

    /// <summary>
    /// These are the vessel, position and result-file properties shared by calculation jobs.
    /// </summary>
    public interface ICommonCalcProperties
    {
        string VesselId { get; set; }
        string XPos { get; set; }
        string ResultFile { get; set; }
    }
}
