/*
 * Declares five event handler signatures, all returning void; two carry data, either two admin
 * flags or an ICalculation, and three take no arguments.
 */
using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public delegate void AdminRightChangedEventHandler(bool isToolAdmin, bool isOrgAdmin);

    public delegate void CalculationActivatedEventHandler(GALDALOR.NMCP.WorkflowManager.Models.ICalculation calculation);

    public delegate void LoadComponentsCompletedEventHandler();

    public delegate void UpgradeVersionNeededEventHandler();

    public delegate void VersionNotUpdatedEventHandler();
}
