namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// A concept stored as a template, to be added again later.
    /// </summary>
    public interface IConceptTemplate
    {
    }
}
