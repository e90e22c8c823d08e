namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Cargo tank data of a load case; LoadCaseInfo refuses a load case whose data is not valid.
    /// </summary>
    public interface ICargoTankLoadCaseInfo
    {
        bool IsValid { get; }
    }
}
