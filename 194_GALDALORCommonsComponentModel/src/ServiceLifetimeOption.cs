namespace GALDALOR.Commons.ComponentModel
{
    /// <summary>
    /// Controls how many instances a registration yields when resolved.
    /// </summary>
    public enum ServiceLifetimeOption
    {
        SingleInstance,
        InstancePerDependency,
        InstancePerLifetimeScope,
        // Other names the callers use for the same options.
        Singleton = SingleInstance,
        Transient = InstancePerDependency,
        Session = InstancePerLifetimeScope,
        RequestOrThreadScope = InstancePerLifetimeScope
    }
}
