/*
 * Declares the callback signatures for the vacuum warning and reset events.
 */
namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
	public delegate void VacuumWarningEventHandler(bool warn);

	public delegate void VacuumResetEventHandler();
}
