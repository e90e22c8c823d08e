using System;

// ReSharper disable CheckNamespace
// ReSharper disable InheritdocConsiderUsage
#pragma warning disable 1591

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Annotations
{
    /// <summary>
    ///   Indicates that marked symbol is used implicitly
    ///   (e.g. via reflection, in external library), so this symbol
    ///   will not be marked as unused (as well as by other usage inspections)
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [UsedImplicitly]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        /// <summary>
        /// The parameterless form uses the Default kind and target flags.
        /// </summary>
        public UsedImplicitlyAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
        {
        }

        public UsedImplicitlyAttribute([NotNull] ImplicitUseKindFlags useKindFlags)
            : this(useKindFlags, ImplicitUseTargetFlags.Default)
        {
        }

        public UsedImplicitlyAttribute([NotNull] ImplicitUseTargetFlags targetFlags)
            : this(ImplicitUseKindFlags.Default, targetFlags)
        {
        }

        /// <summary>
        /// Every other constructor delegates here; the two flag sets are stored as given.
        /// </summary>
        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        public ImplicitUseKindFlags UseKindFlags { get; private set; }

        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }

    /// <summary>
    ///   Should be used on attributes and causes ReSharper
    ///   to not mark symbols marked with such attributes as unused
    ///   (as well as by other usage inspections)
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.GenericParameter)]
    [UsedImplicitly]
    public sealed class MeansImplicitUseAttribute : Attribute
    {
        public MeansImplicitUseAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
        {
        }

        public MeansImplicitUseAttribute([NotNull] ImplicitUseKindFlags useKindFlags)
            : this(useKindFlags, ImplicitUseTargetFlags.Default)
        {
        }

        public MeansImplicitUseAttribute([NotNull] ImplicitUseTargetFlags targetFlags)
            : this(ImplicitUseKindFlags.Default, targetFlags)
        {
        }

        public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags { get; private set; }

        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }

    /// <summary>
    /// Bit flags, so kinds can be combined. Default is 7 (Access 1 + Assign 2 +
    /// InstantiatedWithFixedConstructorSignature 4).
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// InstantiatedNoFixedConstructorSignature (8) is left out of Default.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary> Only entity marked with attribute considered used </summary>
        Access = 1,

        /// <summary> Indicates implicit assignment to a member </summary>
        Assign = 2,

        /// <summary> 
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary> Indicates implicit instantiation of a type </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }

    /// <summary>
    /// Specify what is considered used implicitly when marked with <see cref="MeansImplicitUseAttribute"/> or <see cref="UsedImplicitlyAttribute"/>
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default covers only the marked symbol itself, not its members.
        /// </summary>
        Default = Itself,
        Itself = 1,

        /// <summary> Members of entity marked with attribute are considered used </summary>
        Members = 2,

        /// <summary> Entity marked with attribute and all its members are considered used </summary>
        WithMembers = Itself | Members
    }

    /// <summary>
    /// The marked element is never null (a parameter, field, property or return value).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
