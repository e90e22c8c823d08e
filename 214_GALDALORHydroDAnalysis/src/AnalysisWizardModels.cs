/*
 * Adds constructors to partial wizard and preference model classes, passing their services or
 * source concept straight to the base class. It also makes the Maximum KG plot wizard and the
 * stability plot and report wizards return null for their default output folder.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
  public partial class AnalysisPreferenceModel
  {
    public AnalysisPreferenceModel(IPreferencesService preferencesService, ILocalizationService localizationService) : base(preferencesService, localizationService)
    {
    }
  }

  public partial class MaximumKgAnalysisPlotWizardModel
  {
    private MaximumKgAnalysisPlotOrientation orientation;

    private MaximumKgAnalysisPlotResultType resultType;

    public MaximumKgAnalysisPlotWizardModel(Concept source) : base(source)
    {
    }

    /// <summary>
    /// No default folder concept is supplied; the stability plot and report wizards below do the
    /// same.
    /// </summary>
    protected override CompositeConcept GetDefaultPlotFolder() => null;
  }

  public partial class StabilityAnalysisPlotWizardModel
  {
    public StabilityAnalysisPlotWizardModel(Concept source) : base(source)
    {
    }

    protected override CompositeConcept GetDefaultPlotFolder() => null;
  }

  public partial class StabilityAnalysisReportWizardModel
  {
    public StabilityAnalysisReportWizardModel(Concept source) : base(source)
    {
    }

    protected override CompositeConcept GetDefaultReportFolder() => null;
  }
}
