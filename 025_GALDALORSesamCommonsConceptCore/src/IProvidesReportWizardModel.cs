/*
 * Lets a workspace concept report whether it can build a report wizard model and then build one,
 * with the check meant to come first.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public interface IProvidesReportWizardModel : IConcept, IWorkspaceObject, IRelationalObject
    {
        bool CanCreateReportWizardModel();
        ReportWizardModel CreateReportWizardModel();
    }
}
