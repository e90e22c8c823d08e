namespace GALDALOR.BRIX.Rules.Runtime {
    /// <summary>
    /// Rule services
    /// Services provided by rule runtime to rules.
    /// </summary>
    public interface IRuleServices {
        /// <summary>
        /// Services are registered and looked up by a string id.
        /// </summary>
        object GetService(string serviceId);
        void AddService(string serviceId, object service);
        void RemoveService(string serviceId);

        IRuleRuntimeServices RuntimeServices {get;}
        RuleEngine RuleEngine {get;}
    }
}
