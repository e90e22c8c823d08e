/*
 * Declares delegate types for view-model events and callbacks. Parameterless ones cover the
 * password, admin, export-option, copy-option, panel-position and status-bar steps. Typed ones
 * carry a project name, a project proxy, a UI enabled flag, an added or updated calculation with a
 * new flag, or the imported calculations.
 */
using System.Security.Cryptography;
using System.Security.Policy;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    internal delegate void PasswordInitiatedEventHandler();

    internal delegate void  IsSetAdminCompletedEventHandler();

    internal delegate void ShowExportExcitationOptionsEventHandler();

    public delegate void ProjectRedirectEventHandler(string projectName);

    public delegate void AdjustPanelPositionsDelegate();

    public delegate void CreateEditProjectCompletedEventHander(WorkflowManager.Models.ILightProjectProxy proxy);

    public delegate void UpdateUIFromBackgroundWorker(bool enabled);

    public delegate void ShowCopyOptionsEventHandler();

    public delegate void CalculationAddedUpdatedEventHandler(WorkflowManager.Models.ILightCalculation calculation, bool isNewCalculation);

    public delegate void ImportCompletedEventHandler(System.Collections.Generic.IList<WorkflowManager.Models.ICalculation> calculations);

    public delegate void UpdateStatusBarTextDelegate();
}
