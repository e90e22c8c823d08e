using System;

namespace GALDALOR.BRIX.Basis
{
	// the configuration interface that all pluggable tools use. It must be used by all our tools to 
	// offer a unified configuration structure
	/// <summary>
	/// All pluggable tools use this interface to take configuration parameters (such as database connection info)
	/// and check and initialise themselves.
	/// </summary>
	public interface IConfigure
	{
		/// <summary>
		/// IConfigure.Configure sets context properties in all our tools.
		/// Context properties are used to specify what service is to be used.
		/// There are special properties within the IConfigure reserved for this purpose. Such as 
		/// ConnectionType.
		/// Connection String
		/// SecurityAuth
		/// LogAppender
		///   LogAppender, RollingFileAppender
		///   LogAppender, RemotingAppender
		///   LogAppender, ConsoleAppender
		///   LogAppender, AdoNetAppender
		///   LogAppender, UdpAppender
		/// LoggingLevel
		/// Configure() is not supposed to fail (it might throw an exception; handled
		/// by client code).
		/// </summary>
		/// <param name="toolContext">The ContextPropertyCollection contains key/value pairs to configure the tool with</param>
		/// <returns>True if configured OK</returns>
		bool Configure(ref ContextPropertyCollection toolContext);

		/// <summary>
		/// VerifyConfiguration will read the current, and inspect, that all values
		/// are correct and that future calls to the tool will succeed.
		/// If there are errors in the configuration that are correctable (or the caller will want to
		/// correct/set well-known values such as ConnectionType at runtime) they should be set - VerifyConfiguration
		/// types.
		/// VerifyConfiguration Can throw an exception if it is not possible to set configuration.
		/// </summary>
		/// <param name="toolContext">The configured Context Property collection to be verified.</param>
		/// <returns>True if configuration is OK</returns>
		bool VerifyConfiguration(ref ContextPropertyCollection toolContext);

	}
}
