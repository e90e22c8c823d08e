namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
	/// <summary>
	/// Interface for bootstrapping the application.
	/// </summary>
	public interface IBootstrapper
	{
		/// <summary>
		/// Does bootstrapping and starts the shell.
		/// </summary>
		void Run();

		/// <summary>
		/// Runs the workbench startup tasks.
		/// </summary>
		void RunStartup();

		/// <summary>
		/// Exits the application.
		/// </summary>
		void Exit();
	}
}
