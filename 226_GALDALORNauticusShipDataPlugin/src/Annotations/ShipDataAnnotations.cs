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
}
