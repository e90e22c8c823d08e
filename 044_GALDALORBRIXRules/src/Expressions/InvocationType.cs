/*
 * Distinguishes call kinds: static, instance or global methods, static or instance properties, and
 * creating new instances.
 */
namespace GALDALOR.BRIX.Rules.Expressions{
    public enum InvocationType
    {
        StaticMethod,
        InstanceMethod,
        GlobalMethod,
        StaticProperty,
        InstanceProperty,
        NewInstance
    }
}
