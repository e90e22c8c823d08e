namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Reads and writes concept template files.
    /// </summary>
    public interface IConceptTemplateService
    {
        IConceptTemplate ImportTemplate(string filePath);

        void ExportTemplate(IConceptTemplate conceptTemplate, string filePath);
    }
}
