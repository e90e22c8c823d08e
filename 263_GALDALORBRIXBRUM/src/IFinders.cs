namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Finders the unit of work hands out by interface name; callers use them through IFinder.
	/// </summary>
	public interface IAccountabilityFinder : IFinder { }
	public interface IAssociativeFunctionFinder : IFinder { }
	public interface IBudgetFinder : IFinder { }
	public interface IComponentFinder : IFinder { }
	public interface IMaintenanceScopeFinder : IFinder { }
	public interface IOperatingScopeFinder : IFinder { }
	public interface IOrganisationUnitFinder : IFinder { Party FindByShortName(string aShortName); }
	public interface IPersonFinder : IFinder { Party FindByShortName(string aShortName); }
	public interface IPresenceFinder : IFinder { }
	public interface IProductFinder : IFinder { }
	public interface IQualitativeRecordingProtocolFinder : IFinder { }
	public interface IResourceProvisionFinder : IFinder { }
	public interface IStartFunctionFinder : IFinder { }
}
