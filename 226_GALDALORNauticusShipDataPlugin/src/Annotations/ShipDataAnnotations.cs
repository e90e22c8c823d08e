using System;

namespace GALDALOR.Nauticus.ShipData.Plugin.Annotations
{
    /// <summary>
    /// Default is 7, meaning Access, Assign and InstantiatedWithFixedConstructorSignature together.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = 7,
        /// <summary>Only entity marked with attribute considered used</summary>
        Access = 1,
        /// <summary>Indicates implicit assignment to a member</summary>
        Assign = 2,
        /// <summary>Indicates implicit instantiation of a type with fixed constructor signature. That means any unused constructor parameters won't be reported as such.</summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>Indicates implicit instantiation of a type</summary>
        InstantiatedNoFixedConstructorSignature = 8
    }


    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default and Itself share the value 1, so they are the same flag.
        /// </summary>
        Default = 1,
        Itself = 1,
        /// <summary>Members of entity marked with attribute are considered used</summary>
        Members = 2,
        WithMembers = Itself | Members
    }

    /// <summary>
    /// Marks a member that is used without a visible caller (through bindings or reflection).
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        public UsedImplicitlyAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
        {
        }

        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        public ImplicitUseKindFlags UseKindFlags { get; }

        public ImplicitUseTargetFlags TargetFlags { get; }
    }

    /// <summary>
    /// Marks the method that raises PropertyChanged for the property it is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a value that is never null (a parameter that must be given, a result that is always set).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.ReturnValue)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
