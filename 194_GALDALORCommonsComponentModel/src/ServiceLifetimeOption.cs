/*
 * Lifetime passed at registration; SingleInstance is value zero and the default.
 */
namespace GALDALOR.Commons.ComponentModel
{
    public enum ServiceLifetimeOption
    {
        SingleInstance,
        InstancePerDependency,
        InstancePerLifetimeScope,
    }
}
