namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// An item that is shown as one data source of its own.
    /// </summary>
    public interface ISingleDataSource
    {
        DataSource Data { get; }
    }
}
