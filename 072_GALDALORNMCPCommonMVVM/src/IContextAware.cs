namespace GALDALOR.NMCP.Common.MVVM
{
    /// <summary>
    /// A view model that gets its calculation context from the tool, then loads and saves its model.
    /// </summary>
    public interface IContextAware
    {
        CalculationContext CalculationContext { get; set; }

        void Load();

        void Save(string fileName);
    }
}
