namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Snapshot of one compartment held by <see cref="LoadCaseState"/>.
    /// </summary>
    public class CompartmentState
    {
    }
}
