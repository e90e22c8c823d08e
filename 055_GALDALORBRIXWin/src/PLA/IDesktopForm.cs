/*
 * Contract for a form that exposes its desktop controller and initialises.
 */
namespace GALDALOR.BRIX.Win.PLA
{
	public interface IDesktopForm
	{
		IDesktopController DesktopController
		{
			get;
		}

		void Initialise();
	}
}
