using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    /// <summary>
    /// A plate of an imported panel whose limit could not be used: the panel, the plate, the limit's OCX
    /// reference and the message, as the import diagnostics write them to the plate limit tables.
    /// </summary>
    public class PlateLimitWarning : IImportWarning
    {
        public Concept PanelConcept { get; }
        public string PlateName { get; }
        public IExternalReference LimitReference { get; }
        public string Message { get; }
        public bool IsRootCause { get; }
        public EnumImportWarningCategory Category { get; }

        public PlateLimitWarning(Concept panelConcept, string plateName, IExternalReference limitReference, string message,
            bool isRootCause, EnumImportWarningCategory category)
        {
            PanelConcept = panelConcept;
            PlateName = plateName;
            LimitReference = limitReference;
            Message = message;
            IsRootCause = isRootCause;
            Category = category;
        }
    }
}
