// Stand-in for the BRIX licensing service, which checks licences out of the maker's licence server.
// No licence server can be had here, so every check-out is refused with a LicensingException; no handle is
// ever handed out, so there is nothing to check in or free.
namespace GALDALOR.BRIX.Licensing
{
	public class LicensingService : ILicensingService
	{
		private const long NoLicenceServer = -1;

		public string Context { get; set; }

		public long CheckOut(string name, float version)
		{
			throw new LicensingException(NoLicenceServer, NoLicenceServer, "No licence server is available for '" + name + "' " + version + ".");
		}

		public void CheckIn(long handle) { }

		public long DaysLeft(long handle)
		{
			throw new LicensingException(NoLicenceServer, NoLicenceServer, "No licence is checked out under handle " + handle + ".");
		}

		public bool IsDemoVersion(long handle)
		{
			throw new LicensingException(NoLicenceServer, NoLicenceServer, "No licence is checked out under handle " + handle + ".");
		}

		public void FreeAll() { }
	}
}
