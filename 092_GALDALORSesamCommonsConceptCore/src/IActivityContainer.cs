namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A folder that activities (analyses and their sequences) may be placed under.
    /// </summary>
    public interface IActivityContainer
    {
    }
}
